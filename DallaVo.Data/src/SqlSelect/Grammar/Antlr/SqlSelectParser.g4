// Parser of the SELECT statements that a DataWindow retrieves: the select list is parsed item by
// item (SqlSelectAnalyzer, SelectItemBuilder); FROM with its joins, WHERE, GROUP BY, HAVING,
// ORDER BY and UNION are only recognised. Arguments are written :name.
// Generated with: antlr4 -Dlanguage=CSharp -visitor -no-listener -package SqlSelect.Grammar.Antlr SqlSelectParser.g4
parser grammar SqlSelectParser;

options { tokenVocab = SqlSelectLexer; }

// The query after UNION runs to the end of the text, as the whole does.
sqlselect
    : select_clause ( union=TOKEN_KEY_UNION ( TOKEN_KEY_ALL | TOKEN_KEY_DISTINCT )? sqlselect )? EOF
    ;

select_clause
    : TOKEN_KEY_SELECT select_list
      ( TOKEN_KEY_FROM expression ( TOKEN_KEY_AS? alias )?
        ( TOKEN_OP_COMMA expression ( TOKEN_KEY_AS? alias )?
        | ( TOKEN_KEY_INNER
          | ( TOKEN_KEY_LEFT | TOKEN_KEY_RIGHT | TOKEN_KEY_FULL ) TOKEN_KEY_OUTER?
          | TOKEN_KEY_CROSS
          )? TOKEN_KEY_JOIN expression ( TOKEN_KEY_AS? alias )? ( TOKEN_KEY_ON expression )?
        )*
      )?
      ( TOKEN_KEY_WHERE expression )?
      ( TOKEN_KEY_GROUP TOKEN_KEY_BY expression ( TOKEN_OP_COMMA expression )* )?
      ( TOKEN_KEY_HAVING expression )?
      ( TOKEN_KEY_ORDER TOKEN_KEY_BY expression ( TOKEN_KEY_ASC | TOKEN_KEY_DESC )?
        ( TOKEN_OP_COMMA expression ( TOKEN_KEY_ASC | TOKEN_KEY_DESC )? )* )?
    ;

// DISTINCT, ALL and TOP belong to the first item, so its offset and text include them.
select_list
    : select_item ( TOKEN_OP_COMMA select_item )*
    ;

select_item
    : ( TOKEN_KEY_DISTINCT | TOKEN_KEY_ALL )? ( TOKEN_KEY_TOP ( TOKEN_CONST_NUMBER | TOKEN_PARENTHESES ) )?
      select_item_value ( TOKEN_KEY_AS? alias )?
    ;

// "*" and "t.*" carry the star directly; a plain column reference is a column_name.
select_item_value
    : TOKEN_OP_STAR
    | ( TOKEN_IDENTIFIER TOKEN_OP_DOT )+ TOKEN_OP_STAR
    | column_name
    | expression
    ;

// column, table.column or schema.table.column
column_name
    : TOKEN_IDENTIFIER ( TOKEN_OP_DOT TOKEN_IDENTIFIER )*
    ;

alias
    : TOKEN_IDENTIFIER
    | TOKEN_CONST_STRING
    ;

// Alternatives listed first bind tighter.
expression
    : expression_primary                                                     # expression_atom
    | TOKEN_OP_COLON TOKEN_IDENTIFIER                                        # expression_argument
    | expression bop=TOKEN_OP_DOT expression                                 # expression_dot
    | expression TOKEN_PARENTHESES                                           # expression_function
    | TOKEN_KEY_CASE con=expression? expression_when+
      ( TOKEN_KEY_ELSE def=expression )? TOKEN_KEY_END                       # expression_casewhen
    | expression bop=( TOKEN_OP_STAR | TOKEN_OP_SLASH | TOKEN_OP_MODULUS ) expression      # expression_multiplicative
    | expression bop=( TOKEN_OP_PLUS | TOKEN_OP_DASH | TOKEN_OP_CONCAT ) expression        # expression_additive
    | expression ( bop=( TOKEN_OP_EQUAL | TOKEN_OP_NE | TOKEN_OP_BANGEQ | TOKEN_OP_GT | TOKEN_OP_LT
                       | TOKEN_OP_GE | TOKEN_OP_LE | TOKEN_OP_OUTER_LEFT | TOKEN_OP_OUTER_RIGHT )
                 | TOKEN_KEY_NOT? bop=TOKEN_KEY_LIKE ) expression            # expression_relational
    | expression TOKEN_KEY_IS TOKEN_KEY_NOT? TOKEN_KEY_NULL                  # expression_isnull
    | expression TOKEN_KEY_NOT? TOKEN_KEY_IN TOKEN_PARENTHESES               # expression_in
    | expression TOKEN_KEY_NOT? TOKEN_KEY_BETWEEN expression TOKEN_KEY_AND expression      # expression_between
    | TOKEN_KEY_NOT expression                                               # expression_not
    | expression bop=TOKEN_KEY_AND expression                                # expression_and
    | expression bop=TOKEN_KEY_OR expression                                 # expression_or
    ;

// LEFT and RIGHT are also function names, as in left(name, 3).
expression_primary
    : literal
    | TOKEN_IDENTIFIER
    | TOKEN_KEY_LEFT
    | TOKEN_KEY_RIGHT
    | TOKEN_PARENTHESES
    | ( TOKEN_OP_PLUS | TOKEN_OP_DASH ) expression_primary
    ;

expression_when
    : TOKEN_KEY_WHEN expression TOKEN_KEY_THEN expression
    ;

literal
    : TOKEN_CONST_STRING
    | TOKEN_CONST_NUMBER
    | TOKEN_KEY_NULL
    ;
