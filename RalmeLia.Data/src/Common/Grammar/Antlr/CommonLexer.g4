/*
 * Tokens of the common expression language (a + b * 2, f(x, 'y'), a >= 1 && !b, c ? 1 : 2,
 * new { Name = 'x' }).
 * The order of the rules fixes the token type ids; LiteralExpressionVisitor relies on them
 * (TRUE 26, FALSE 27, CONST_STRING 33, INTEGER 34, FLOAT 35, DECIMAL 36, DOUBLE 37, DATE 38,
 * TIME 39).
 * C#: antlr4 -Dlanguage=CSharp -visitor -no-listener -package Common.Grammar.Antlr CommonLexer.g4 CommonParser.g4
 */
lexer grammar CommonLexer;

TOKEN_OP_LPARENT    : '(' ;
TOKEN_OP_RPARENT    : ')' ;
TOKEN_OP_LBRACE     : '{' ;
TOKEN_OP_RBRACE     : '}' ;
TOKEN_OP_EQUALEQUAL : '==' ;
TOKEN_OP_BANGEQ     : '!=' ;
TOKEN_OP_GE         : '>=' ;
TOKEN_OP_LE         : '<=' ;
TOKEN_OP_OR         : '||' ;
TOKEN_OP_AND        : '&&' ;
TOKEN_OP_PLUS       : '+' ;
TOKEN_OP_DASH       : '-' ;
TOKEN_OP_STAR       : '*' ;
TOKEN_OP_CARET      : '^' ;
TOKEN_OP_SLASH      : '/' ;
TOKEN_OP_MODULUS    : '%' ;
TOKEN_OP_EQUAL      : '=' ;
TOKEN_OP_GT         : '>' ;
TOKEN_OP_LT         : '<' ;
TOKEN_OP_QUES       : '?' ;
TOKEN_OP_BANG       : '!' ;
TOKEN_OP_VERSUS     : '&' ;
TOKEN_OP_EITHER     : '|' ;
TOKEN_OP_COLON      : ':' ;
TOKEN_OP_COMMA      : ',' ;

TOKEN_KEY_TRUE      : T R U E ;
TOKEN_KEY_FALSE     : F A L S E ;
TOKEN_KEY_NEW       : N E W ;

TOKEN_IDENTIFIER    : ID_START ID_PART* ;

BLANK               : [ \t\r\n\f\u00A0\u3000]+ -> skip ;
SL_COMMENT          : '//' ~[\r\n]* -> skip ;
ML_COMMENT          : '/*' .*? '*/' -> skip ;

// 'text' or "text" with backslash escapes; also \'text\' and \"text\" as they appear in
// escaped source text. LiteralExpressionVisitor strips the outer quotes.
TOKEN_CONST_STRING
    : '"' ( ~["\\\r\n] | '\\' . )* '"'
    | '\'' ( ~['\\\r\n] | '\\' . )* '\''
    | '\\"' .*? '\\"'
    | '\\\'' .*? '\\\''
    ;

TOKEN_CONST_INTEGER : DIGITS ;
TOKEN_CONST_FLOAT   : DIGITS ( '.' DIGITS )? EXPONENT? 'f' ;
TOKEN_CONST_DECIMAL : DIGITS ( '.' DIGITS )? 'm' ;
TOKEN_CONST_DOUBLE
    : DIGITS '.' DIGITS EXPONENT? 'd'?
    | DIGITS EXPONENT 'd'?
    | DIGITS 'd'
    ;
// 2024-01-31, optionally with a time of day: 2024-01-31 13:45:00
TOKEN_CONST_DATE    : DIGIT DIGIT DIGIT DIGIT '-' DIGIT DIGIT? '-' DIGIT DIGIT? ( [ T] TIME_OF_DAY )? ;
// 13:45:00 or 13:45:00.250
TOKEN_CONST_TIME    : TIME_OF_DAY ;

fragment TIME_OF_DAY : DIGIT DIGIT? ':' DIGIT DIGIT ':' DIGIT DIGIT ( '.' DIGITS )? ;
fragment DIGITS      : DIGIT+ ;
fragment DIGIT       : [0-9] ;
fragment EXPONENT    : [eE] [+-]? DIGITS ;
fragment ID_START    : [a-zA-Z_\u00C0-\u1FFF\u3040-\uD7FF\uF900-\uFFEF] ;
fragment ID_PART     : ID_START | DIGIT ;

fragment A : [aA] ; fragment E : [eE] ; fragment F : [fF] ; fragment L : [lL] ;
fragment N : [nN] ; fragment R : [rR] ; fragment S : [sS] ; fragment T : [tT] ;
fragment U : [uU] ; fragment W : [wW] ;
