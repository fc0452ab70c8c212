// Parser of DataWindow expressions, the grammar of DataWindowParser.cs: generated with the
// command below it gives the same rules, labels, token uses and serialized ATN.
// Generated with: antlr4 -Dlanguage=CSharp -visitor -no-listener -package DataWindow.Grammar.Antlr DataWindowParser.g4
parser grammar DataWindowParser;

options { tokenVocab = DataWindowLexer; }

dw_expression
    : expression                                                                    # expression_common
    | dw_expression bop=( TOKEN_OP_EQUAL | TOKEN_OP_NEQ | TOKEN_OP_NOTEQ ) dw_expression   # dw_expression_relational
    | dw_expression bop=( TOKEN_KEY_AND | TOKEN_KEY_OR ) dw_expression                     # dw_expression_andor
    | TOKEN_KEY_NOT dw_expression                                                    # dw_expression_not
    | TOKEN_OP_LPARENT dw_expression TOKEN_OP_RPARENT                                # dw_expression_parentheses
    | dw_expression TOKEN_KEY_NOT? TOKEN_KEY_IN expression_list                       # dw_expression_in
    | dw_expression TOKEN_KEY_NOT? TOKEN_KEY_BETWEEN dw_expression TOKEN_KEY_AND dw_expression   # dw_expressoin_between
    | dw_expression TOKEN_KEY_NOT? TOKEN_KEY_LIKE literal ( TOKEN_KEY_ESCAPE literal )?          # dw_expression_like
    ;

expression_primary
    : TOKEN_OP_LPARENT expression_primary TOKEN_OP_RPARENT
    | expression_new
    | expression_isnull_function
    | expression_if_function
    | expression_case_function
    | expression_for_function
    | expression_other_function
    | literal
    | dw_column
    ;

dw_column
    : TOKEN_COLUMN
    ;

expression_isnull_function
    : TOKEN_FN_ISNULL TOKEN_OP_LPARENT dw_expression TOKEN_OP_RPARENT
    ;

expression_if_function
    : TOKEN_FN_IF TOKEN_OP_LPARENT dw_expression TOKEN_OP_COMMA dw_expression TOKEN_OP_COMMA dw_expression TOKEN_OP_RPARENT
    ;

expression_case_function
    : TOKEN_FN_CASE TOKEN_OP_LPARENT factor=dw_expression expression_case_when+ ( TOKEN_KEY_ELSE coda=dw_expression )? TOKEN_OP_RPARENT
    ;

expression_case_when
    : TOKEN_KEY_WHEN expression_case_when_value ( TOKEN_OP_COMMA expression_case_when_value )* TOKEN_KEY_THEN dw_expression
    ;

expression_case_when_value
    : dw_expression                                                                  # when_value
    | dw_expression TOKEN_KEY_TO dw_expression                                       # when_to
    | TOKEN_KEY_IS op=( TOKEN_OP_EQUAL | TOKEN_OP_NEQ | TOKEN_OP_GT | TOKEN_OP_LT | TOKEN_OP_GE | TOKEN_OP_LE ) dw_expression   # when_is
    ;

expression_for_function
    : TOKEN_IDENTIFIER expression_for_query
    ;

expression_for_query
    : TOKEN_OP_LPARENT expression_for_query TOKEN_OP_RPARENT
    | ( TOKEN_IDENTIFIER | TOKEN_COLUMN | dw_expression ) expression_for_range expression_for_distinct?
    ;

expression_for_range
    : TOKEN_KEY_FOR ( TOKEN_KEY_ALL | TOKEN_KEY_GROUP TOKEN_CONST_INTEGER )
    ;

expression_for_distinct
    : TOKEN_KEY_DISTINCT dw_expression? ( TOKEN_OP_COMMA dw_expression )*
    ;

expression_list
    : TOKEN_OP_LPARENT expression_list TOKEN_OP_RPARENT
    | dw_expression? ( TOKEN_OP_COMMA ( expression_for_query | dw_expression ) )*
    ;

expression
    : expression_primary                                                             # expression_atom
    | TOKEN_OP_LPARENT expression TOKEN_OP_RPARENT                                   # expression_parentheses
    | expression bop=TOKEN_OP_CARET expression                                       # expression_caret
    | expression bop=( TOKEN_OP_STAR | TOKEN_OP_SLASH | TOKEN_OP_MODULUS ) expression  # expression_multiplicative
    | expression bop=( TOKEN_OP_PLUS | TOKEN_OP_DASH ) expression                    # expression_additive
    | expression bop=( TOKEN_OP_GT | TOKEN_OP_LT | TOKEN_OP_GE | TOKEN_OP_LE | TOKEN_OP_BANGEQ | TOKEN_OP_VERSUS | TOKEN_OP_EITHER | TOKEN_OP_EQUALEQUAL ) expression   # expression_relational
    | expression bop=( TOKEN_OP_AND | TOKEN_OP_OR ) expression                       # expression_andor
    | expression TOKEN_OP_QUES expression TOKEN_OP_COLON expression                  # expression_ternary
    | TOKEN_OP_BANG expression                                                       # expression_not
    | prefix=( TOKEN_OP_PLUS | TOKEN_OP_DASH ) expression                            # expression_unitary
    | TOKEN_IDENTIFIER                                                               # identifier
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

literal
    : TOKEN_CONST_INTEGER | TOKEN_CONST_FLOAT | TOKEN_CONST_DECIMAL | TOKEN_CONST_DOUBLE | TOKEN_CONST_STRING
    | TOKEN_KEY_TRUE | TOKEN_KEY_FALSE | TOKEN_CONST_TIME | TOKEN_CONST_DATE
    ;
