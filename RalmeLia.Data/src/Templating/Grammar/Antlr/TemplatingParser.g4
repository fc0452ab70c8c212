/*
 * Data templates: a portal is a sequence of parts. The body of @foreach is the bodyExpr
 * between its braces; other braces of the text pair up as parentPart.
 * C#: antlr4 -Dlanguage=CSharp -visitor -no-listener -package Templating.Grammar.Antlr TemplatingLexer.g4 TemplatingParser.g4
 */
parser grammar TemplatingParser;

options { tokenVocab = TemplatingLexer; }

portal
    : part* EOF
    ;

part
    : TOKEN_EXPR                                # expr
    | TOKEN_PARTIAL                             # partial
    | TOKEN_OTHER                               # other
    | foreachExpr                               # foreach
    | TOKEN_OP_LBRACKET part* TOKEN_OP_RBRACE   # parentPart
    ;

// @foreach(query){ body }
foreachExpr
    : TOKEN_KEY_FOREACH foreachQueryExpr? TOKEN_OP_LBRACKET bodyExpr TOKEN_OP_RBRACE
    ;

// ( source? orderby("...")? groupby("...") orderby("...")? into name )
foreachQueryExpr
    : TOKEN_OP_LPARENT TOKEN_IDENTIFIER? orderByExpr? groupByExpr? foreachIntoExpr? TOKEN_OP_RPARENT
    ;

foreachIntoExpr
    : TOKEN_KEY_INTO TOKEN_IDENTIFIER
    ;

groupByExpr
    : TOKEN_KEY_GROUPBY TOKEN_OP_LPARENT TOKEN_CONST_STRING TOKEN_OP_RPARENT orderByExpr?
    ;

orderByExpr
    : TOKEN_KEY_ORDERBY TOKEN_OP_LPARENT TOKEN_CONST_STRING TOKEN_OP_RPARENT
    ;

// a braced block whose braces are kept in the output
objExpr
    : TOKEN_OP_LBRACKET bodyExpr TOKEN_OP_RBRACE
    ;

bodyExpr
    : part*
    ;
