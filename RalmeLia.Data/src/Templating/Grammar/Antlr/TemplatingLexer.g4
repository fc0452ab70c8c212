/*
 * Tokens of the data templates (JSON or XML text with directives):
 *   @(expr ?? default)                     value of an expression
 *   @partial(name)                         nested report
 *   @foreach{ ... }                        loop over the rows
 *   @foreach(source orderby("a") groupby("b,c") orderby("d") into g){ ... }
 * Everything else is copied as TOKEN_OTHER; '{' and '}' are tokens of their own so that the
 * parser can pair them and find the end of a loop body.
 * C#: antlr4 -Dlanguage=CSharp -visitor -no-listener -package Templating.Grammar.Antlr TemplatingLexer.g4 TemplatingParser.g4
 */
lexer grammar TemplatingLexer;

TOKEN_EXPR        : '@(' PAREN_TEXT ')' ;
TOKEN_PARTIAL     : '@partial(' PAREN_TEXT ')' ;
TOKEN_KEY_FOREACH : '@foreach' -> pushMode(QUERY) ;
TOKEN_OP_LBRACKET : '{' ;
TOKEN_OP_RBRACE   : '}' ;
TOKEN_OTHER       : ~[@{}]+ | '@' ;

// text with balanced parentheses
fragment PAREN_TEXT : ( ~[()] | '(' PAREN_TEXT ')' )* ;

// the header of @foreach, up to the '{' that opens its body
mode QUERY;

QUERY_LBRACKET     : '{' -> type(TOKEN_OP_LBRACKET), popMode ;
TOKEN_OP_LPARENT   : '(' ;
TOKEN_OP_RPARENT   : ')' ;
TOKEN_KEY_GROUPBY  : 'groupby' ;
TOKEN_KEY_ORDERBY  : 'orderby' ;
TOKEN_KEY_INTO     : 'into' ;
TOKEN_CONST_STRING : '"' ~["]* '"' | '\'' ~[']* '\'' ;
TOKEN_IDENTIFIER   : [a-zA-Z_] [a-zA-Z_0-9]* ;
BLANK              : [ \t\r\n]+ -> skip ;
