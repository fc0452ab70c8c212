// Lexer of the SELECT statements that a DataWindow retrieves (see SqlSelectParser.g4).
// Generated with: antlr4 -Dlanguage=CSharp -visitor -no-listener -package SqlSelect.Grammar.Antlr SqlSelectLexer.g4
lexer grammar SqlSelectLexer;

// Keywords, case-insensitive.
TOKEN_KEY_SELECT    : S E L E C T ;
TOKEN_KEY_DISTINCT  : D I S T I N C T ;
TOKEN_KEY_ALL       : A L L ;
TOKEN_KEY_TOP       : T O P ;
TOKEN_KEY_AS        : A S ;
TOKEN_KEY_FROM      : F R O M ;
TOKEN_KEY_JOIN      : J O I N ;
TOKEN_KEY_INNER     : I N N E R ;
TOKEN_KEY_LEFT      : L E F T ;
TOKEN_KEY_RIGHT     : R I G H T ;
TOKEN_KEY_FULL      : F U L L ;
TOKEN_KEY_OUTER     : O U T E R ;
TOKEN_KEY_CROSS     : C R O S S ;
TOKEN_KEY_ON        : O N ;
TOKEN_KEY_WHERE     : W H E R E ;
TOKEN_KEY_GROUP     : G R O U P ;
TOKEN_KEY_BY        : B Y ;
TOKEN_KEY_HAVING    : H A V I N G ;
TOKEN_KEY_ORDER     : O R D E R ;
TOKEN_KEY_ASC       : A S C ;
TOKEN_KEY_DESC      : D E S C ;
TOKEN_KEY_UNION     : U N I O N ;
TOKEN_KEY_AND       : A N D ;
TOKEN_KEY_OR        : O R ;
TOKEN_KEY_NOT       : N O T ;
TOKEN_KEY_IN        : I N ;
TOKEN_KEY_IS        : I S ;
TOKEN_KEY_NULL      : N U L L ;
TOKEN_KEY_BETWEEN   : B E T W E E N ;
TOKEN_KEY_LIKE      : L I K E ;
TOKEN_KEY_CASE      : C A S E ;
TOKEN_KEY_WHEN      : W H E N ;
TOKEN_KEY_THEN      : T H E N ;
TOKEN_KEY_ELSE      : E L S E ;
TOKEN_KEY_END       : E N D ;

// A parenthesised text is one token, nested parentheses and quoted texts included:
// function arguments, IN lists, sub-queries and grouped conditions are taken as they stand.
TOKEN_PARENTHESES   : '(' ( TOKEN_PARENTHESES | STRING | QUOTED_NAME | ~[()'"] )* ')' ;

// Operators.
TOKEN_OP_OUTER_LEFT : '*=' ;
TOKEN_OP_OUTER_RIGHT: '=*' ;
TOKEN_OP_NE         : '<>' ;
TOKEN_OP_BANGEQ     : '!=' ;
TOKEN_OP_GE         : '>=' ;
TOKEN_OP_LE         : '<=' ;
TOKEN_OP_EQUAL      : '=' ;
TOKEN_OP_GT         : '>' ;
TOKEN_OP_LT         : '<' ;
TOKEN_OP_CONCAT     : '||' ;
TOKEN_OP_PLUS       : '+' ;
TOKEN_OP_DASH       : '-' ;
TOKEN_OP_STAR       : '*' ;
TOKEN_OP_SLASH      : '/' ;
TOKEN_OP_MODULUS    : '%' ;
TOKEN_OP_DOT        : '.' ;
TOKEN_OP_COMMA      : ',' ;
TOKEN_OP_COLON      : ':' ;

// Literals.
TOKEN_CONST_STRING  : [nN]? STRING ;
TOKEN_CONST_NUMBER  : ( DIGIT+ ( '.' DIGIT* )? | '.' DIGIT+ ) ( [eE] [+-]? DIGIT+ )? ;

// Names: plain, "quoted", [bracketed] or `back-quoted`.
TOKEN_IDENTIFIER    : NAME_START NAME_PART* | QUOTED_NAME ;

BLANK               : [ \t\r\n\f]+ -> skip ;
SL_COMMENT          : '--' ~[\r\n]* -> channel(HIDDEN) ;
ML_COMMENT          : '/*' .*? '*/' -> channel(HIDDEN) ;

fragment STRING     : '\'' ( ~'\'' | '\'\'' )* '\'' ;
fragment QUOTED_NAME: '"' ( ~'"' | '""' )* '"' | '[' ~']'* ']' | '`' ~'`'* '`' ;
fragment NAME_START : [\p{L}_] ;
fragment NAME_PART  : [\p{L}0-9_$#@] ;
fragment DIGIT      : [0-9] ;

fragment A : [aA] ; fragment B : [bB] ; fragment C : [cC] ; fragment D : [dD] ;
fragment E : [eE] ; fragment F : [fF] ; fragment G : [gG] ; fragment H : [hH] ;
fragment I : [iI] ; fragment J : [jJ] ; fragment K : [kK] ; fragment L : [lL] ;
fragment M : [mM] ; fragment N : [nN] ; fragment O : [oO] ; fragment P : [pP] ;
fragment Q : [qQ] ; fragment R : [rR] ; fragment S : [sS] ; fragment T : [tT] ;
fragment U : [uU] ; fragment V : [vV] ; fragment W : [wW] ; fragment X : [xX] ;
fragment Y : [yY] ; fragment Z : [zZ] ;
