/*
 * Common expression language. The walking code (RalmeLia.Expressions.*ExpressionVisitor) reads
 * the children by position: binary nodes are left, operator, right; unary nodes are operator,
 * operand; parentheses are '(', inner, ')'; a call is name, '(', list, ')'; ternary is
 * cond, '?', a, ':', b.
 * Binding, tightest first: ! and unary + -, ^, * / %, + -, < > <= >=, == !=, &, |, &&, ||,
 * ?: (right to left); the binary operators group left to right.
 * C#: antlr4 -Dlanguage=CSharp -visitor -no-listener -package Common.Grammar.Antlr CommonLexer.g4 CommonParser.g4
 */
parser grammar CommonParser;

options { tokenVocab = CommonLexer; }

expression
    : expression_primary                                               # expression_atom
    | TOKEN_OP_LPARENT expression TOKEN_OP_RPARENT                     # expression_parentheses
    | TOKEN_OP_BANG expression                                         # expression_not
    | prefix=( TOKEN_OP_PLUS | TOKEN_OP_DASH ) expression              # expression_unitary
    | TOKEN_IDENTIFIER                                                 # identifier
    | expression bop=TOKEN_OP_CARET expression                         # expression_caret
    | expression bop=( TOKEN_OP_STAR | TOKEN_OP_SLASH | TOKEN_OP_MODULUS ) expression # expression_multiplicative
    | expression bop=( TOKEN_OP_PLUS | TOKEN_OP_DASH ) expression      # expression_additive
    | expression bop=( TOKEN_OP_GE | TOKEN_OP_LE | TOKEN_OP_GT | TOKEN_OP_LT ) expression # expression_relational
    | expression bop=( TOKEN_OP_EQUALEQUAL | TOKEN_OP_BANGEQ ) expression # expression_relational
    | expression bop=TOKEN_OP_VERSUS expression                        # expression_relational
    | expression bop=TOKEN_OP_EITHER expression                        # expression_relational
    | expression bop=TOKEN_OP_AND expression                           # expression_andor
    | expression bop=TOKEN_OP_OR expression                            # expression_andor
    | <assoc=right> expression TOKEN_OP_QUES expression TOKEN_OP_COLON expression # expression_ternary
    ;

expression_primary
    : TOKEN_OP_LPARENT expression_primary TOKEN_OP_RPARENT
    | expression_new
    | expression_other_function
    | literal
    ;

expression_new
    : TOKEN_KEY_NEW TOKEN_OP_LBRACE expression_new_props TOKEN_OP_RBRACE
    ;

expression_new_props
    : expression_assign ( TOKEN_OP_COMMA expression_assign )*
    ;

expression_assign
    : TOKEN_IDENTIFIER TOKEN_OP_EQUAL expression
    ;

expression_other_function
    : TOKEN_IDENTIFIER TOKEN_OP_LPARENT expression_list TOKEN_OP_RPARENT
    ;

expression_list
    : TOKEN_OP_LPARENT expression_list TOKEN_OP_RPARENT
    | expression? ( TOKEN_OP_COMMA expression )*
    ;

literal
    : TOKEN_CONST_STRING
    | TOKEN_KEY_TRUE
    | TOKEN_KEY_FALSE
    | TOKEN_CONST_INTEGER
    | TOKEN_CONST_FLOAT
    | TOKEN_CONST_DECIMAL
    | TOKEN_CONST_DOUBLE
    | TOKEN_CONST_DATE
    | TOKEN_CONST_TIME
    ;
