// Lexer of DataWindow expressions (filters, computed fields, conditions) for DataWindowParser.
// The token types are fixed by the generated DataWindowParser.cs: the rules below stand in
// that order, and only the rules the parser names with a literal are single literals.
// Code also reads some numbers directly (DwLiteralExpressionVisitor, DwRelationalExpressionVisitor,
// CaseFunctionExpressionVisitor, DwParserBase).
// Generated with: antlr4 -Dlanguage=CSharp -visitor -no-listener -package DataWindow.Grammar.Antlr DataWindowLexer.g4
lexer grammar DataWindowLexer;

// Not equal at DataWindow level: "<>", and the SQL forms "^=" and "¬=".
// ("!=" is TOKEN_OP_BANGEQ, not equal within an expression.)
TOKEN_OP_NEQ        : '<>' ;
TOKEN_OP_NOTEQ      : '^=' | '¬=' ;

// Keywords, case-insensitive.
TOKEN_KEY_OR        : O R ;
TOKEN_KEY_AND       : A N D ;
TOKEN_KEY_NOT       : N O T ;
TOKEN_KEY_LIKE      : L I K E ;
TOKEN_KEY_ESCAPE    : E S C A P E ;
TOKEN_KEY_IN        : I N ;
TOKEN_KEY_BETWEEN   : B E T W E E N ;
TOKEN_KEY_WHEN      : W H E N ;
TOKEN_KEY_THEN      : T H E N ;
TOKEN_KEY_ELSE      : E L S E ;
TOKEN_KEY_TO        : T O ;
TOKEN_KEY_IS        : I S ;
TOKEN_KEY_FOR       : F O R ;
TOKEN_KEY_ALL       : A L L ;
TOKEN_KEY_GROUP     : G R O U P ;
TOKEN_KEY_DISTINCT  : D I S T I N C T ;

// Functions with their own syntax.
TOKEN_FN_IF         : I F ;
TOKEN_FN_CASE       : C A S E ;
TOKEN_FN_ISNULL     : I S N U L L ;

// A column by number: #1 is the first column.
TOKEN_COLUMN        : '#' DIGIT+ ;

// 'text' or "text"; ~ escapes the next character (~' ~" ~~).
TOKEN_CONST_STRING  : '"' ( ~[~"] | '~' . )* '"'
                    | '\'' ( ~[~'] | '~' . )* '\''
                    ;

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

TOKEN_IDENTIFIER    : [\p{L}_] [\p{L}0-9_$]* ;

BLANK               : [ \t\r\n\f]+ -> skip ;
SL_COMMENT          : '//' ~[\r\n]* -> channel(HIDDEN) ;
ML_COMMENT          : '/*' .*? '*/' -> channel(HIDDEN) ;

// Numbers: 12, 1.5f (float), 1.5 or 1.5m (decimal), 1e3 or 1.5d (double).
TOKEN_CONST_INTEGER : DIGIT+ ;
TOKEN_CONST_FLOAT   : NUMBER EXPONENT? 'f' ;
TOKEN_CONST_DECIMAL : DIGIT* '.' DIGIT+ | NUMBER 'm' ;
TOKEN_CONST_DOUBLE  : NUMBER EXPONENT 'd'? | NUMBER 'd' ;

// 2024-12-31 and 23:59:59 or 23:59:59.123456
TOKEN_CONST_DATE    : DIGIT DIGIT DIGIT DIGIT '-' DIGIT DIGIT? '-' DIGIT DIGIT? ;
TOKEN_CONST_TIME    : DIGIT DIGIT? ':' DIGIT DIGIT ':' DIGIT DIGIT ( '.' DIGIT+ )? ;

fragment NUMBER     : DIGIT+ ( '.' DIGIT+ )? | '.' DIGIT+ ;
fragment EXPONENT   : [eE] [+-]? DIGIT+ ;
fragment DIGIT      : [0-9] ;

fragment A : [aA] ; fragment B : [bB] ; fragment C : [cC] ; fragment D : [dD] ;
fragment E : [eE] ; fragment F : [fF] ; fragment G : [gG] ; fragment H : [hH] ;
fragment I : [iI] ; fragment J : [jJ] ; fragment K : [kK] ; fragment L : [lL] ;
fragment M : [mM] ; fragment N : [nN] ; fragment O : [oO] ; fragment P : [pP] ;
fragment Q : [qQ] ; fragment R : [rR] ; fragment S : [sS] ; fragment T : [tT] ;
fragment U : [uU] ; fragment V : [vV] ; fragment W : [wW] ; fragment X : [xX] ;
fragment Y : [yY] ; fragment Z : [zZ] ;
