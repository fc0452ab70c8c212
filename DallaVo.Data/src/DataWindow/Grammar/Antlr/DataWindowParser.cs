namespace DataWindow.Grammar.Antlr {
    using System;
    using System.IO;
    using Antlr4.Runtime;
    using Antlr4.Runtime.Atn;
    using Antlr4.Runtime.Misc;
    using Antlr4.Runtime.Tree;
    using DFA = Antlr4.Runtime.Dfa.DFA;
    #pragma warning disable 162, 219, 419
    using Antlr4.Runtime.Sharpen;


    [System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.7.2")]
    [System.CLSCompliant(false)]
    public class DataWindowParser : Parser {
        public const int
                TOKEN_OP_NEQ = 1,     TOKEN_OP_NOTEQ = 2,     TOKEN_KEY_OR = 3,     TOKEN_KEY_AND = 4,     TOKEN_KEY_NOT = 5,     TOKEN_KEY_LIKE = 6,     TOKEN_KEY_ESCAPE = 7,     TOKEN_KEY_IN = 8,     TOKEN_KEY_BETWEEN = 9,
                TOKEN_KEY_WHEN = 10,     TOKEN_KEY_THEN = 11,     TOKEN_KEY_ELSE = 12,     TOKEN_KEY_TO = 13,     TOKEN_KEY_IS = 14,     TOKEN_KEY_FOR = 15,     TOKEN_KEY_ALL = 16,     TOKEN_KEY_GROUP = 17,     TOKEN_KEY_DISTINCT = 18,     TOKEN_FN_IF = 19,
                TOKEN_FN_CASE = 20,     TOKEN_FN_ISNULL = 21,     TOKEN_COLUMN = 22,     TOKEN_CONST_STRING = 23,     TOKEN_OP_LPARENT = 24,     TOKEN_OP_RPARENT = 25,     TOKEN_OP_LBRACE = 26,     TOKEN_OP_RBRACE = 27,     TOKEN_OP_EQUALEQUAL = 28,     TOKEN_OP_BANGEQ = 29,
                TOKEN_OP_GE = 30,     TOKEN_OP_LE = 31,     TOKEN_OP_OR = 32,     TOKEN_OP_AND = 33,     TOKEN_OP_PLUS = 34,     TOKEN_OP_DASH = 35,     TOKEN_OP_STAR = 36,     TOKEN_OP_CARET = 37,     TOKEN_OP_SLASH = 38,     TOKEN_OP_MODULUS = 39,
                TOKEN_OP_EQUAL = 40,     TOKEN_OP_GT = 41,     TOKEN_OP_LT = 42,     TOKEN_OP_QUES = 43,     TOKEN_OP_BANG = 44,     TOKEN_OP_VERSUS = 45,     TOKEN_OP_EITHER = 46,     TOKEN_OP_COLON = 47,     TOKEN_OP_COMMA = 48,     TOKEN_KEY_TRUE = 49,
                TOKEN_KEY_FALSE = 50,     TOKEN_KEY_NEW = 51,     TOKEN_IDENTIFIER = 52,     BLANK = 53,     SL_COMMENT = 54,     ML_COMMENT = 55,     TOKEN_CONST_INTEGER = 56,     TOKEN_CONST_FLOAT = 57,     TOKEN_CONST_DECIMAL = 58,     TOKEN_CONST_DOUBLE = 59,
                TOKEN_CONST_DATE = 60,     TOKEN_CONST_TIME = 61;
        public const int
            RULE_dw_expression = 0, RULE_expression_primary = 1, RULE_dw_column = 2, RULE_expression_isnull_function = 3, RULE_expression_if_function = 4,
            RULE_expression_case_function = 5, RULE_expression_case_when = 6, RULE_expression_case_when_value = 7, RULE_expression_for_function = 8, RULE_expression_for_query = 9,
            RULE_expression_for_range = 10, RULE_expression_for_distinct = 11, RULE_expression_list = 12, RULE_expression = 13, RULE_expression_new = 14,
            RULE_expression_new_props = 15, RULE_expression_assign = 16, RULE_expression_other_function = 17, RULE_literal = 18;
        public static readonly string[] ruleNames = {
                "dw_expression", "expression_primary", "dw_column", "expression_isnull_function", "expression_if_function", "expression_case_function",
                "expression_case_when", "expression_case_when_value", "expression_for_function", "expression_for_query", "expression_for_range",
                "expression_for_distinct", "expression_list", "expression", "expression_new", "expression_new_props", "expression_assign", "expression_other_function",
                "literal"
        };

        private static readonly string[] _LiteralNames = {
                null, "'<>'", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, "'('", "')'", "'{'", "'}'", "'=='", "'!='", "'>='", "'<='", "'||'", "'&&'", "'+'", "'-'", "'*'", "'^'",
                "'/'", "'%'", "'='", "'>'", "'<'", "'?'", "'!'", "'&'", "'|'", "':'", "','"
        };
        private static readonly string[] _SymbolicNames = {
                null, "TOKEN_OP_NEQ", "TOKEN_OP_NOTEQ", "TOKEN_KEY_OR", "TOKEN_KEY_AND", "TOKEN_KEY_NOT", "TOKEN_KEY_LIKE", "TOKEN_KEY_ESCAPE",
                "TOKEN_KEY_IN", "TOKEN_KEY_BETWEEN", "TOKEN_KEY_WHEN", "TOKEN_KEY_THEN", "TOKEN_KEY_ELSE", "TOKEN_KEY_TO", "TOKEN_KEY_IS",
                "TOKEN_KEY_FOR", "TOKEN_KEY_ALL", "TOKEN_KEY_GROUP", "TOKEN_KEY_DISTINCT", "TOKEN_FN_IF", "TOKEN_FN_CASE", "TOKEN_FN_ISNULL",
                "TOKEN_COLUMN", "TOKEN_CONST_STRING", "TOKEN_OP_LPARENT", "TOKEN_OP_RPARENT", "TOKEN_OP_LBRACE", "TOKEN_OP_RBRACE", "TOKEN_OP_EQUALEQUAL",
                "TOKEN_OP_BANGEQ", "TOKEN_OP_GE", "TOKEN_OP_LE", "TOKEN_OP_OR", "TOKEN_OP_AND", "TOKEN_OP_PLUS", "TOKEN_OP_DASH", "TOKEN_OP_STAR",
                "TOKEN_OP_CARET", "TOKEN_OP_SLASH", "TOKEN_OP_MODULUS", "TOKEN_OP_EQUAL", "TOKEN_OP_GT", "TOKEN_OP_LT", "TOKEN_OP_QUES",
                "TOKEN_OP_BANG", "TOKEN_OP_VERSUS", "TOKEN_OP_EITHER", "TOKEN_OP_COLON", "TOKEN_OP_COMMA", "TOKEN_KEY_TRUE", "TOKEN_KEY_FALSE",
                "TOKEN_KEY_NEW", "TOKEN_IDENTIFIER", "BLANK", "SL_COMMENT", "ML_COMMENT", "TOKEN_CONST_INTEGER", "TOKEN_CONST_FLOAT", "TOKEN_CONST_DECIMAL",
                "TOKEN_CONST_DOUBLE", "TOKEN_CONST_DATE", "TOKEN_CONST_TIME"
        };
        public static readonly IVocabulary DefaultVocabulary = new Vocabulary(_LiteralNames, _SymbolicNames);

        [NotNull]
        public override IVocabulary Vocabulary {
            get {
                return DefaultVocabulary;
            }
        }

        static DataWindowParser() {
            decisionToDFA = new DFA[_ATN.NumberOfDecisions];
            for (int i = 0; i < _ATN.NumberOfDecisions; i++) {
                decisionToDFA[i] = new DFA(_ATN.GetDecisionState(i), i);
            }

        }

        public DataWindowParser(ITokenStream input) : this(input, Console.Out, Console.Error) { }
        public DataWindowParser(ITokenStream input, TextWriter output, TextWriter errorOutput)
            : base(input, output, errorOutput) {
            Interpreter = new ParserATNSimulator(this, _ATN, decisionToDFA, sharedContextCache);
        }

        public override string GrammarFileName { get { return "DataWindowParser.g4"; } }

        public override string[] RuleNames { get { return ruleNames; } }

        public override string SerializedAtn { get { return new string(_serializedATN); } }

        static char[] _serializedATN = {
                '\u0003', '悋', 'Ꜫ', '脳', '맭', '䅼', '㯧', '瞆', '奤', '\u0003', '?', 'Ď', '\u0004', '\u0002', '\t', '\u0002', '\u0004', '\u0003', '\t', '\u0003',
                '\u0004', '\u0004', '\t', '\u0004', '\u0004', '\u0005', '\t', '\u0005', '\u0004', '\u0006', '\t', '\u0006', '\u0004', '\u0007', '\t', '\u0007', '\u0004', '\u0008', '\t', '\u0008',
                '\u0004', '\t', '\t', '\t', '\u0004', '\n', '\t', '\n', '\u0004', '\u000B', '\t', '\u000B', '\u0004', '\u000C', '\t', '\u000C', '\u0004', '\r', '\t', '\r',
                '\u0004', '\u000E', '\t', '\u000E', '\u0004', '\u000F', '\t', '\u000F', '\u0004', '\u0010', '\t', '\u0010', '\u0004', '\u0011', '\t', '\u0011', '\u0004', '\u0012', '\t', '\u0012',
                '\u0004', '\u0013', '\t', '\u0013', '\u0004', '\u0014', '\t', '\u0014', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002',
                '\u0003', '\u0002', '\u0003', '\u0002', '\u0005', '\u0002', '1', '\n', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003',
                '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0005', '\u0002', ';', '\n', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002',
                '\u0003', '\u0002', '\u0003', '\u0002', '\u0005', '\u0002', 'D', '\n', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0005', '\u0002', 'J',
                '\n', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0003', '\u0002', '\u0005', '\u0002', 'P', '\n', '\u0002', '\u0007', '\u0002', 'R', '\n', '\u0002',
                '\u000C', '\u0002', '\u000E', '\u0002', 'U', '\u000B', '\u0002', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003',
                '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0003', '\u0005', '\u0003', 'c', '\n', '\u0003', '\u0003', '\u0004', '\u0003',
                '\u0004', '\u0003', '\u0005', '\u0003', '\u0005', '\u0003', '\u0005', '\u0003', '\u0005', '\u0003', '\u0005', '\u0003', '\u0006', '\u0003', '\u0006', '\u0003', '\u0006', '\u0003', '\u0006', '\u0003',
                '\u0006', '\u0003', '\u0006', '\u0003', '\u0006', '\u0003', '\u0006', '\u0003', '\u0006', '\u0003', '\u0007', '\u0003', '\u0007', '\u0003', '\u0007', '\u0003', '\u0007', '\u0006', '\u0007', 'y',
                '\n', '\u0007', '\r', '\u0007', '\u000E', '\u0007', 'z', '\u0003', '\u0007', '\u0003', '\u0007', '\u0005', '\u0007', '\u007F', '\n', '\u0007', '\u0003', '\u0007', '\u0003', '\u0007',
                '\u0003', '\u0008', '\u0003', '\u0008', '\u0003', '\u0008', '\u0003', '\u0008', '\u0007', '\u0008', '\u0087', '\n', '\u0008', '\u000C', '\u0008', '\u000E', '\u0008', '\u008A', '\u000B', '\u0008',
                '\u0003', '\u0008', '\u0003', '\u0008', '\u0003', '\u0008', '\u0003', '\t', '\u0003', '\t', '\u0003', '\t', '\u0003', '\t', '\u0003', '\t', '\u0003', '\t', '\u0003', '\t',
                '\u0003', '\t', '\u0005', '\t', '\u0097', '\n', '\t', '\u0003', '\n', '\u0003', '\n', '\u0003', '\n', '\u0003', '\u000B', '\u0003', '\u000B', '\u0003', '\u000B', '\u0003',
                '\u000B', '\u0003', '\u000B', '\u0003', '\u000B', '\u0003', '\u000B', '\u0005', '\u000B', '£', '\n', '\u000B', '\u0003', '\u000B', '\u0003', '\u000B', '\u0005', '\u000B', '§', '\n',
                '\u000B', '\u0005', '\u000B', '©', '\n', '\u000B', '\u0003', '\u000C', '\u0003', '\u000C', '\u0003', '\u000C', '\u0003', '\u000C', '\u0005', '\u000C', '¯', '\n', '\u000C', '\u0003',
                '\r', '\u0003', '\r', '\u0005', '\r', '³', '\n', '\r', '\u0003', '\r', '\u0003', '\r', '\u0007', '\r', '·', '\n', '\r', '\u000C', '\r', '\u000E',
                '\r', 'º', '\u000B', '\r', '\u0003', '\u000E', '\u0003', '\u000E', '\u0003', '\u000E', '\u0003', '\u000E', '\u0003', '\u000E', '\u0005', '\u000E', 'Á', '\n', '\u000E', '\u0003',
                '\u000E', '\u0003', '\u000E', '\u0003', '\u000E', '\u0005', '\u000E', 'Æ', '\n', '\u000E', '\u0007', '\u000E', 'È', '\n', '\u000E', '\u000C', '\u000E', '\u000E', '\u000E', 'Ë',
                '\u000B', '\u000E', '\u0005', '\u000E', 'Í', '\n', '\u000E', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003',
                '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0005', '\u000F', 'Ú', '\n', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F',
                '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F',
                '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0003', '\u000F', '\u0007', '\u000F', 'ñ', '\n',
                '\u000F', '\u000C', '\u000F', '\u000E', '\u000F', 'ô', '\u000B', '\u000F', '\u0003', '\u0010', '\u0003', '\u0010', '\u0003', '\u0010', '\u0003', '\u0010', '\u0003', '\u0010', '\u0003', '\u0011',
                '\u0003', '\u0011', '\u0003', '\u0011', '\u0007', '\u0011', 'þ', '\n', '\u0011', '\u000C', '\u0011', '\u000E', '\u0011', 'ā', '\u000B', '\u0011', '\u0003', '\u0012', '\u0003', '\u0012',
                '\u0003', '\u0012', '\u0003', '\u0012', '\u0003', '\u0013', '\u0003', '\u0013', '\u0003', '\u0013', '\u0003', '\u0013', '\u0003', '\u0013', '\u0003', '\u0014', '\u0003', '\u0014', '\u0003', '\u0014',
                '\u0002', '\u0004', '\u0002', '\u001C', '\u0015', '\u0002', '\u0004', '\u0006', '\u0008', '\n', '\u000C', '\u000E', '\u0010', '\u0012', '\u0014', '\u0016', '\u0018', '\u001A', '\u001C', '\u001E',
                ' ', '"', '$', '&', '\u0002', '\n', '\u0004', '\u0002', '\u0003', '\u0004', '*', '*', '\u0003', '\u0002', '\u0005', '\u0006', '\u0005', '\u0002', '\u0003', '\u0003',
                ' ', '!', '*', ',', '\u0003', '\u0002', '$', '%', '\u0004', '\u0002', '&', '&', '(', ')', '\u0005', '\u0002', '\u001E', '!', '+', ',',
                '/', '0', '\u0003', '\u0002', '"', '#', '\u0005', '\u0002', '\u0019', '\u0019', '3', '4', ':', '?', '\u0002', 'Ĩ', '\u0002', '0', '\u0003', '\u0002',
                '\u0002', '\u0002', '\u0004', 'b', '\u0003', '\u0002', '\u0002', '\u0002', '\u0006', 'd', '\u0003', '\u0002', '\u0002', '\u0002', '\u0008', 'f', '\u0003', '\u0002', '\u0002', '\u0002',
                '\n', 'k', '\u0003', '\u0002', '\u0002', '\u0002', '\u000C', 't', '\u0003', '\u0002', '\u0002', '\u0002', '\u000E', '\u0082', '\u0003', '\u0002', '\u0002', '\u0002', '\u0010', '\u0096',
                '\u0003', '\u0002', '\u0002', '\u0002', '\u0012', '\u0098', '\u0003', '\u0002', '\u0002', '\u0002', '\u0014', '¨', '\u0003', '\u0002', '\u0002', '\u0002', '\u0016', 'ª', '\u0003', '\u0002',
                '\u0002', '\u0002', '\u0018', '°', '\u0003', '\u0002', '\u0002', '\u0002', '\u001A', 'Ì', '\u0003', '\u0002', '\u0002', '\u0002', '\u001C', 'Ù', '\u0003', '\u0002', '\u0002', '\u0002',
                '\u001E', 'õ', '\u0003', '\u0002', '\u0002', '\u0002', ' ', 'ú', '\u0003', '\u0002', '\u0002', '\u0002', '"', 'Ă', '\u0003', '\u0002', '\u0002', '\u0002', '$', 'Ć',
                '\u0003', '\u0002', '\u0002', '\u0002', '&', 'ċ', '\u0003', '\u0002', '\u0002', '\u0002', '(', ')', '\u0008', '\u0002', '\u0001', '\u0002', ')', '1', '\u0005', '\u001C',
                '\u000F', '\u0002', '*', '+', '\u0007', '\u0007', '\u0002', '\u0002', '+', '1', '\u0005', '\u0002', '\u0002', '\u0007', ',', '-', '\u0007', '\u001A', '\u0002', '\u0002',
                '-', '.', '\u0005', '\u0002', '\u0002', '\u0002', '.', '/', '\u0007', '\u001B', '\u0002', '\u0002', '/', '1', '\u0003', '\u0002', '\u0002', '\u0002', '0', '(',
                '\u0003', '\u0002', '\u0002', '\u0002', '0', '*', '\u0003', '\u0002', '\u0002', '\u0002', '0', ',', '\u0003', '\u0002', '\u0002', '\u0002', '1', 'S', '\u0003', '\u0002',
                '\u0002', '\u0002', '2', '3', '\u000C', '\t', '\u0002', '\u0002', '3', '4', '\t', '\u0002', '\u0002', '\u0002', '4', 'R', '\u0005', '\u0002', '\u0002', '\n',
                '5', '6', '\u000C', '\u0008', '\u0002', '\u0002', '6', '7', '\t', '\u0003', '\u0002', '\u0002', '7', 'R', '\u0005', '\u0002', '\u0002', '\t', '8', ':',
                '\u000C', '\u0004', '\u0002', '\u0002', '9', ';', '\u0007', '\u0007', '\u0002', '\u0002', ':', '9', '\u0003', '\u0002', '\u0002', '\u0002', ':', ';', '\u0003', '\u0002',
                '\u0002', '\u0002', ';', '<', '\u0003', '\u0002', '\u0002', '\u0002', '<', '=', '\u0007', '\u000B', '\u0002', '\u0002', '=', '>', '\u0005', '\u0002', '\u0002', '\u0002',
                '>', '?', '\u0007', '\u0006', '\u0002', '\u0002', '?', '@', '\u0005', '\u0002', '\u0002', '\u0005', '@', 'R', '\u0003', '\u0002', '\u0002', '\u0002', 'A', 'C',
                '\u000C', '\u0005', '\u0002', '\u0002', 'B', 'D', '\u0007', '\u0007', '\u0002', '\u0002', 'C', 'B', '\u0003', '\u0002', '\u0002', '\u0002', 'C', 'D', '\u0003', '\u0002',
                '\u0002', '\u0002', 'D', 'E', '\u0003', '\u0002', '\u0002', '\u0002', 'E', 'F', '\u0007', '\n', '\u0002', '\u0002', 'F', 'R', '\u0005', '\u001A', '\u000E', '\u0002',
                'G', 'I', '\u000C', '\u0003', '\u0002', '\u0002', 'H', 'J', '\u0007', '\u0007', '\u0002', '\u0002', 'I', 'H', '\u0003', '\u0002', '\u0002', '\u0002', 'I', 'J',
                '\u0003', '\u0002', '\u0002', '\u0002', 'J', 'K', '\u0003', '\u0002', '\u0002', '\u0002', 'K', 'L', '\u0007', '\u0008', '\u0002', '\u0002', 'L', 'O', '\u0005', '&',
                '\u0014', '\u0002', 'M', 'N', '\u0007', '\t', '\u0002', '\u0002', 'N', 'P', '\u0005', '&', '\u0014', '\u0002', 'O', 'M', '\u0003', '\u0002', '\u0002', '\u0002',
                'O', 'P', '\u0003', '\u0002', '\u0002', '\u0002', 'P', 'R', '\u0003', '\u0002', '\u0002', '\u0002', 'Q', '2', '\u0003', '\u0002', '\u0002', '\u0002', 'Q', '5',
                '\u0003', '\u0002', '\u0002', '\u0002', 'Q', '8', '\u0003', '\u0002', '\u0002', '\u0002', 'Q', 'A', '\u0003', '\u0002', '\u0002', '\u0002', 'Q', 'G', '\u0003', '\u0002',
                '\u0002', '\u0002', 'R', 'U', '\u0003', '\u0002', '\u0002', '\u0002', 'S', 'Q', '\u0003', '\u0002', '\u0002', '\u0002', 'S', 'T', '\u0003', '\u0002', '\u0002', '\u0002',
                'T', '\u0003', '\u0003', '\u0002', '\u0002', '\u0002', 'U', 'S', '\u0003', '\u0002', '\u0002', '\u0002', 'V', 'W', '\u0007', '\u001A', '\u0002', '\u0002', 'W', 'X',
                '\u0005', '\u0004', '\u0003', '\u0002', 'X', 'Y', '\u0007', '\u001B', '\u0002', '\u0002', 'Y', 'c', '\u0003', '\u0002', '\u0002', '\u0002', 'Z', 'c', '\u0005', '\u001E',
                '\u0010', '\u0002', '[', 'c', '\u0005', '\u0008', '\u0005', '\u0002', '\\', 'c', '\u0005', '\n', '\u0006', '\u0002', ']', 'c', '\u0005', '\u000C', '\u0007', '\u0002',
                '^', 'c', '\u0005', '\u0012', '\n', '\u0002', '_', 'c', '\u0005', '$', '\u0013', '\u0002', '`', 'c', '\u0005', '&', '\u0014', '\u0002', 'a', 'c',
                '\u0005', '\u0006', '\u0004', '\u0002', 'b', 'V', '\u0003', '\u0002', '\u0002', '\u0002', 'b', 'Z', '\u0003', '\u0002', '\u0002', '\u0002', 'b', '[', '\u0003', '\u0002',
                '\u0002', '\u0002', 'b', '\\', '\u0003', '\u0002', '\u0002', '\u0002', 'b', ']', '\u0003', '\u0002', '\u0002', '\u0002', 'b', '^', '\u0003', '\u0002', '\u0002', '\u0002',
                'b', '_', '\u0003', '\u0002', '\u0002', '\u0002', 'b', '`', '\u0003', '\u0002', '\u0002', '\u0002', 'b', 'a', '\u0003', '\u0002', '\u0002', '\u0002', 'c', '\u0005',
                '\u0003', '\u0002', '\u0002', '\u0002', 'd', 'e', '\u0007', '\u0018', '\u0002', '\u0002', 'e', '\u0007', '\u0003', '\u0002', '\u0002', '\u0002', 'f', 'g', '\u0007', '\u0017',
                '\u0002', '\u0002', 'g', 'h', '\u0007', '\u001A', '\u0002', '\u0002', 'h', 'i', '\u0005', '\u0002', '\u0002', '\u0002', 'i', 'j', '\u0007', '\u001B', '\u0002', '\u0002',
                'j', '\t', '\u0003', '\u0002', '\u0002', '\u0002', 'k', 'l', '\u0007', '\u0015', '\u0002', '\u0002', 'l', 'm', '\u0007', '\u001A', '\u0002', '\u0002', 'm', 'n',
                '\u0005', '\u0002', '\u0002', '\u0002', 'n', 'o', '\u0007', '2', '\u0002', '\u0002', 'o', 'p', '\u0005', '\u0002', '\u0002', '\u0002', 'p', 'q', '\u0007', '2',
                '\u0002', '\u0002', 'q', 'r', '\u0005', '\u0002', '\u0002', '\u0002', 'r', 's', '\u0007', '\u001B', '\u0002', '\u0002', 's', '\u000B', '\u0003', '\u0002', '\u0002', '\u0002',
                't', 'u', '\u0007', '\u0016', '\u0002', '\u0002', 'u', 'v', '\u0007', '\u001A', '\u0002', '\u0002', 'v', 'x', '\u0005', '\u0002', '\u0002', '\u0002', 'w', 'y',
                '\u0005', '\u000E', '\u0008', '\u0002', 'x', 'w', '\u0003', '\u0002', '\u0002', '\u0002', 'y', 'z', '\u0003', '\u0002', '\u0002', '\u0002', 'z', 'x', '\u0003', '\u0002',
                '\u0002', '\u0002', 'z', '{', '\u0003', '\u0002', '\u0002', '\u0002', '{', '~', '\u0003', '\u0002', '\u0002', '\u0002', '|', '}', '\u0007', '\u000E', '\u0002', '\u0002',
                '}', '\u007F', '\u0005', '\u0002', '\u0002', '\u0002', '~', '|', '\u0003', '\u0002', '\u0002', '\u0002', '~', '\u007F', '\u0003', '\u0002', '\u0002', '\u0002', '\u007F', '\u0080',
                '\u0003', '\u0002', '\u0002', '\u0002', '\u0080', '\u0081', '\u0007', '\u001B', '\u0002', '\u0002', '\u0081', '\r', '\u0003', '\u0002', '\u0002', '\u0002', '\u0082', '\u0083', '\u0007', '\u000C',
                '\u0002', '\u0002', '\u0083', '\u0088', '\u0005', '\u0010', '\t', '\u0002', '\u0084', '\u0085', '\u0007', '2', '\u0002', '\u0002', '\u0085', '\u0087', '\u0005', '\u0010', '\t', '\u0002',
                '\u0086', '\u0084', '\u0003', '\u0002', '\u0002', '\u0002', '\u0087', '\u008A', '\u0003', '\u0002', '\u0002', '\u0002', '\u0088', '\u0086', '\u0003', '\u0002', '\u0002', '\u0002', '\u0088', '\u0089',
                '\u0003', '\u0002', '\u0002', '\u0002', '\u0089', '\u008B', '\u0003', '\u0002', '\u0002', '\u0002', '\u008A', '\u0088', '\u0003', '\u0002', '\u0002', '\u0002', '\u008B', '\u008C', '\u0007', '\r',
                '\u0002', '\u0002', '\u008C', '\u008D', '\u0005', '\u0002', '\u0002', '\u0002', '\u008D', '\u000F', '\u0003', '\u0002', '\u0002', '\u0002', '\u008E', '\u0097', '\u0005', '\u0002', '\u0002', '\u0002',
                '\u008F', '\u0090', '\u0005', '\u0002', '\u0002', '\u0002', '\u0090', '\u0091', '\u0007', '\u000F', '\u0002', '\u0002', '\u0091', '\u0092', '\u0005', '\u0002', '\u0002', '\u0002', '\u0092', '\u0097',
                '\u0003', '\u0002', '\u0002', '\u0002', '\u0093', '\u0094', '\u0007', '\u0010', '\u0002', '\u0002', '\u0094', '\u0095', '\t', '\u0004', '\u0002', '\u0002', '\u0095', '\u0097', '\u0005', '\u0002',
                '\u0002', '\u0002', '\u0096', '\u008E', '\u0003', '\u0002', '\u0002', '\u0002', '\u0096', '\u008F', '\u0003', '\u0002', '\u0002', '\u0002', '\u0096', '\u0093', '\u0003', '\u0002', '\u0002', '\u0002',
                '\u0097', '\u0011', '\u0003', '\u0002', '\u0002', '\u0002', '\u0098', '\u0099', '\u0007', '6', '\u0002', '\u0002', '\u0099', '\u009A', '\u0005', '\u0014', '\u000B', '\u0002', '\u009A', '\u0013',
                '\u0003', '\u0002', '\u0002', '\u0002', '\u009B', '\u009C', '\u0007', '\u001A', '\u0002', '\u0002', '\u009C', '\u009D', '\u0005', '\u0014', '\u000B', '\u0002', '\u009D', '\u009E', '\u0007', '\u001B',
                '\u0002', '\u0002', '\u009E', '©', '\u0003', '\u0002', '\u0002', '\u0002', '\u009F', '£', '\u0007', '6', '\u0002', '\u0002', '\u00A0', '£', '\u0007', '\u0018', '\u0002', '\u0002',
                '¡', '£', '\u0005', '\u0002', '\u0002', '\u0002', '¢', '\u009F', '\u0003', '\u0002', '\u0002', '\u0002', '¢', '\u00A0', '\u0003', '\u0002', '\u0002', '\u0002', '¢', '¡',
                '\u0003', '\u0002', '\u0002', '\u0002', '£', '¤', '\u0003', '\u0002', '\u0002', '\u0002', '¤', '¦', '\u0005', '\u0016', '\u000C', '\u0002', '¥', '§', '\u0005', '\u0018',
                '\r', '\u0002', '¦', '¥', '\u0003', '\u0002', '\u0002', '\u0002', '¦', '§', '\u0003', '\u0002', '\u0002', '\u0002', '§', '©', '\u0003', '\u0002', '\u0002', '\u0002',
                '¨', '\u009B', '\u0003', '\u0002', '\u0002', '\u0002', '¨', '¢', '\u0003', '\u0002', '\u0002', '\u0002', '©', '\u0015', '\u0003', '\u0002', '\u0002', '\u0002', 'ª', '®',
                '\u0007', '\u0011', '\u0002', '\u0002', '«', '¯', '\u0007', '\u0012', '\u0002', '\u0002', '¬', '\u00AD', '\u0007', '\u0013', '\u0002', '\u0002', '\u00AD', '¯', '\u0007', ':',
                '\u0002', '\u0002', '®', '«', '\u0003', '\u0002', '\u0002', '\u0002', '®', '¬', '\u0003', '\u0002', '\u0002', '\u0002', '¯', '\u0017', '\u0003', '\u0002', '\u0002', '\u0002',
                '°', '²', '\u0007', '\u0014', '\u0002', '\u0002', '±', '³', '\u0005', '\u0002', '\u0002', '\u0002', '²', '±', '\u0003', '\u0002', '\u0002', '\u0002', '²', '³',
                '\u0003', '\u0002', '\u0002', '\u0002', '³', '¸', '\u0003', '\u0002', '\u0002', '\u0002', '´', 'µ', '\u0007', '2', '\u0002', '\u0002', 'µ', '·', '\u0005', '\u0002',
                '\u0002', '\u0002', '¶', '´', '\u0003', '\u0002', '\u0002', '\u0002', '·', 'º', '\u0003', '\u0002', '\u0002', '\u0002', '¸', '¶', '\u0003', '\u0002', '\u0002', '\u0002',
                '¸', '¹', '\u0003', '\u0002', '\u0002', '\u0002', '¹', '\u0019', '\u0003', '\u0002', '\u0002', '\u0002', 'º', '¸', '\u0003', '\u0002', '\u0002', '\u0002', '»', '¼',
                '\u0007', '\u001A', '\u0002', '\u0002', '¼', '½', '\u0005', '\u001A', '\u000E', '\u0002', '½', '¾', '\u0007', '\u001B', '\u0002', '\u0002', '¾', 'Í', '\u0003', '\u0002',
                '\u0002', '\u0002', '¿', 'Á', '\u0005', '\u0002', '\u0002', '\u0002', 'À', '¿', '\u0003', '\u0002', '\u0002', '\u0002', 'À', 'Á', '\u0003', '\u0002', '\u0002', '\u0002',
                'Á', 'É', '\u0003', '\u0002', '\u0002', '\u0002', 'Â', 'Å', '\u0007', '2', '\u0002', '\u0002', 'Ã', 'Æ', '\u0005', '\u0014', '\u000B', '\u0002', 'Ä', 'Æ',
                '\u0005', '\u0002', '\u0002', '\u0002', 'Å', 'Ã', '\u0003', '\u0002', '\u0002', '\u0002', 'Å', 'Ä', '\u0003', '\u0002', '\u0002', '\u0002', 'Æ', 'È', '\u0003', '\u0002',
                '\u0002', '\u0002', 'Ç', 'Â', '\u0003', '\u0002', '\u0002', '\u0002', 'È', 'Ë', '\u0003', '\u0002', '\u0002', '\u0002', 'É', 'Ç', '\u0003', '\u0002', '\u0002', '\u0002',
                'É', 'Ê', '\u0003', '\u0002', '\u0002', '\u0002', 'Ê', 'Í', '\u0003', '\u0002', '\u0002', '\u0002', 'Ë', 'É', '\u0003', '\u0002', '\u0002', '\u0002', 'Ì', '»',
                '\u0003', '\u0002', '\u0002', '\u0002', 'Ì', 'À', '\u0003', '\u0002', '\u0002', '\u0002', 'Í', '\u001B', '\u0003', '\u0002', '\u0002', '\u0002', 'Î', 'Ï', '\u0008', '\u000F',
                '\u0001', '\u0002', 'Ï', 'Ú', '\u0005', '\u0004', '\u0003', '\u0002', 'Ð', 'Ñ', '\u0007', '\u001A', '\u0002', '\u0002', 'Ñ', 'Ò', '\u0005', '\u001C', '\u000F', '\u0002',
                'Ò', 'Ó', '\u0007', '\u001B', '\u0002', '\u0002', 'Ó', 'Ú', '\u0003', '\u0002', '\u0002', '\u0002', 'Ô', 'Õ', '\u0007', '.', '\u0002', '\u0002', 'Õ', 'Ú',
                '\u0005', '\u001C', '\u000F', '\u0005', 'Ö', '×', '\t', '\u0005', '\u0002', '\u0002', '×', 'Ú', '\u0005', '\u001C', '\u000F', '\u0004', 'Ø', 'Ú', '\u0007', '6',
                '\u0002', '\u0002', 'Ù', 'Î', '\u0003', '\u0002', '\u0002', '\u0002', 'Ù', 'Ð', '\u0003', '\u0002', '\u0002', '\u0002', 'Ù', 'Ô', '\u0003', '\u0002', '\u0002', '\u0002',
                'Ù', 'Ö', '\u0003', '\u0002', '\u0002', '\u0002', 'Ù', 'Ø', '\u0003', '\u0002', '\u0002', '\u0002', 'Ú', 'ò', '\u0003', '\u0002', '\u0002', '\u0002', 'Û', 'Ü',
                '\u000C', '\u000B', '\u0002', '\u0002', 'Ü', 'Ý', '\u0007', '\'', '\u0002', '\u0002', 'Ý', 'ñ', '\u0005', '\u001C', '\u000F', '\u000C', 'Þ', 'ß', '\u000C', '\n',
                '\u0002', '\u0002', 'ß', 'à', '\t', '\u0006', '\u0002', '\u0002', 'à', 'ñ', '\u0005', '\u001C', '\u000F', '\u000B', 'á', 'â', '\u000C', '\t', '\u0002', '\u0002',
                'â', 'ã', '\t', '\u0005', '\u0002', '\u0002', 'ã', 'ñ', '\u0005', '\u001C', '\u000F', '\n', 'ä', 'å', '\u000C', '\u0008', '\u0002', '\u0002', 'å', 'æ',
                '\t', '\u0007', '\u0002', '\u0002', 'æ', 'ñ', '\u0005', '\u001C', '\u000F', '\t', 'ç', 'è', '\u000C', '\u0007', '\u0002', '\u0002', 'è', 'é', '\t', '\u0008',
                '\u0002', '\u0002', 'é', 'ñ', '\u0005', '\u001C', '\u000F', '\u0008', 'ê', 'ë', '\u000C', '\u0006', '\u0002', '\u0002', 'ë', 'ì', '\u0007', '-', '\u0002', '\u0002',
                'ì', 'í', '\u0005', '\u001C', '\u000F', '\u0002', 'í', 'î', '\u0007', '1', '\u0002', '\u0002', 'î', 'ï', '\u0005', '\u001C', '\u000F', '\u0007', 'ï', 'ñ',
                '\u0003', '\u0002', '\u0002', '\u0002', 'ð', 'Û', '\u0003', '\u0002', '\u0002', '\u0002', 'ð', 'Þ', '\u0003', '\u0002', '\u0002', '\u0002', 'ð', 'á', '\u0003', '\u0002',
                '\u0002', '\u0002', 'ð', 'ä', '\u0003', '\u0002', '\u0002', '\u0002', 'ð', 'ç', '\u0003', '\u0002', '\u0002', '\u0002', 'ð', 'ê', '\u0003', '\u0002', '\u0002', '\u0002',
                'ñ', 'ô', '\u0003', '\u0002', '\u0002', '\u0002', 'ò', 'ð', '\u0003', '\u0002', '\u0002', '\u0002', 'ò', 'ó', '\u0003', '\u0002', '\u0002', '\u0002', 'ó', '\u001D',
                '\u0003', '\u0002', '\u0002', '\u0002', 'ô', 'ò', '\u0003', '\u0002', '\u0002', '\u0002', 'õ', 'ö', '\u0007', '5', '\u0002', '\u0002', 'ö', '÷', '\u0007', '\u001C',
                '\u0002', '\u0002', '÷', 'ø', '\u0005', ' ', '\u0011', '\u0002', 'ø', 'ù', '\u0007', '\u001D', '\u0002', '\u0002', 'ù', '\u001F', '\u0003', '\u0002', '\u0002', '\u0002',
                'ú', 'ÿ', '\u0005', '"', '\u0012', '\u0002', 'û', 'ü', '\u0007', '2', '\u0002', '\u0002', 'ü', 'þ', '\u0005', '"', '\u0012', '\u0002', 'ý', 'û',
                '\u0003', '\u0002', '\u0002', '\u0002', 'þ', 'ā', '\u0003', '\u0002', '\u0002', '\u0002', 'ÿ', 'ý', '\u0003', '\u0002', '\u0002', '\u0002', 'ÿ', 'Ā', '\u0003', '\u0002',
                '\u0002', '\u0002', 'Ā', '!', '\u0003', '\u0002', '\u0002', '\u0002', 'ā', 'ÿ', '\u0003', '\u0002', '\u0002', '\u0002', 'Ă', 'ă', '\u0007', '6', '\u0002', '\u0002',
                'ă', 'Ą', '\u0007', '*', '\u0002', '\u0002', 'Ą', 'ą', '\u0005', '\u001C', '\u000F', '\u0002', 'ą', '#', '\u0003', '\u0002', '\u0002', '\u0002', 'Ć', 'ć',
                '\u0007', '6', '\u0002', '\u0002', 'ć', 'Ĉ', '\u0007', '\u001A', '\u0002', '\u0002', 'Ĉ', 'ĉ', '\u0005', '\u001A', '\u000E', '\u0002', 'ĉ', 'Ċ', '\u0007', '\u001B',
                '\u0002', '\u0002', 'Ċ', '%', '\u0003', '\u0002', '\u0002', '\u0002', 'ċ', 'Č', '\t', '\t', '\u0002', '\u0002', 'Č', '\'', '\u0003', '\u0002', '\u0002', '\u0002',
                '\u001C', '0', ':', 'C', 'I', 'O', 'Q', 'S', 'b', 'z', '~', '\u0088', '\u0096', '¢', '¦', '¨', '®', '²', '¸', 'À',
                'Å', 'É', 'Ì', 'Ù', 'ð', 'ò', 'ÿ'
        };

        public static readonly ATN _ATN =
    new ATNDeserializer().Deserialize(_serializedATN);

        protected static DFA[] decisionToDFA;
        protected static PredictionContextCache sharedContextCache =
    new PredictionContextCache();

        [RuleVersion(0)]
        public Dw_expressionContext dw_expression() {
            return dw_expression(0);
        }

        private Dw_expressionContext dw_expression(int _p) {
            ParserRuleContext _parentctx = Context;
            int _parentState = State;
            Dw_expressionContext _localctx = new Dw_expressionContext(Context, _parentState);
            Dw_expressionContext _prevctx = _localctx;
            int _startState = 0;
            EnterRecursionRule(_localctx, 0, RULE_dw_expression, _p);
            int _la;
            try {
                EnterOuterAlt(_localctx, 1); {
                    State = 46;
                    ErrorHandler.Sync(this);
                    switch (Interpreter.AdaptivePredict(TokenStream, 0, Context)) {
                        case 1: {
                            _localctx = new Expression_commonContext(_localctx);
                            Context = _localctx;
                            _prevctx = _localctx;

                            State = 39;
                            expression(0);
                            break;
                        }

                        case 2: {
                            _localctx = new Dw_expression_notContext(_localctx);
                            Context = _localctx;
                            _prevctx = _localctx;
                            State = 40;
                            Match(TOKEN_KEY_NOT);
                            State = 41;
                            dw_expression(5);
                            break;
                        }

                        case 3: {
                            _localctx = new Dw_expression_parenthesesContext(_localctx);
                            Context = _localctx;
                            _prevctx = _localctx;
                            State = 42;
                            Match(TOKEN_OP_LPARENT);
                            State = 43;
                            dw_expression(0);
                            State = 44;
                            Match(TOKEN_OP_RPARENT);
                            break;
                        }
                    }
                    Context.Stop = TokenStream.LT(-1);
                    State = 81;
                    ErrorHandler.Sync(this);
                    var alt = Interpreter.AdaptivePredict(TokenStream, 6, Context);
                    while (alt != 2 && alt != global::Antlr4.Runtime.Atn.ATN.INVALID_ALT_NUMBER) {
                        if (alt == 1) {
                            if (ParseListeners != null)
                                TriggerExitRuleEvent();
                            _prevctx = _localctx;
                            {
                                State = 79;
                                ErrorHandler.Sync(this);
                                switch (Interpreter.AdaptivePredict(TokenStream, 5, Context)) {
                                    case 1: {
                                        _localctx = new Dw_expression_relationalContext(new Dw_expressionContext(_parentctx, _parentState));
                                        PushNewRecursionContext(_localctx, _startState, RULE_dw_expression);
                                        State = 48;
                                        if (!(Precpred(Context, 7)))
                                            throw new FailedPredicateException(this, "Precpred(Context, 7)");
                                        State = 49;
                                        ((Dw_expression_relationalContext)_localctx).bop = TokenStream.LT(1);
                                        _la = TokenStream.LA(1);
                                        if (!(((_la & ~0x3f) == 0 && ((1L << _la) & ((1L << TOKEN_OP_NEQ) | (1L << TOKEN_OP_NOTEQ) | (1L << TOKEN_OP_EQUAL))) != 0))) {
                                            ((Dw_expression_relationalContext)_localctx).bop = ErrorHandler.RecoverInline(this);
                                        }
                                        else {
                                            ErrorHandler.ReportMatch(this);
                                            Consume();
                                        }
                                        State = 50;
                                        dw_expression(8);
                                        break;
                                    }

                                    case 2: {
                                        _localctx = new Dw_expression_andorContext(new Dw_expressionContext(_parentctx, _parentState));
                                        PushNewRecursionContext(_localctx, _startState, RULE_dw_expression);
                                        State = 51;
                                        if (!(Precpred(Context, 6)))
                                            throw new FailedPredicateException(this, "Precpred(Context, 6)");
                                        State = 52;
                                        ((Dw_expression_andorContext)_localctx).bop = TokenStream.LT(1);
                                        _la = TokenStream.LA(1);
                                        if (!(_la == TOKEN_KEY_OR || _la == TOKEN_KEY_AND)) {
                                            ((Dw_expression_andorContext)_localctx).bop = ErrorHandler.RecoverInline(this);
                                        }
                                        else {
                                            ErrorHandler.ReportMatch(this);
                                            Consume();
                                        }
                                        State = 53;
                                        dw_expression(7);
                                        break;
                                    }

                                    case 3: {
                                        _localctx = new Dw_expressoin_betweenContext(new Dw_expressionContext(_parentctx, _parentState));
                                        PushNewRecursionContext(_localctx, _startState, RULE_dw_expression);
                                        State = 54;
                                        if (!(Precpred(Context, 2)))
                                            throw new FailedPredicateException(this, "Precpred(Context, 2)");
                                        State = 56;
                                        ErrorHandler.Sync(this);
                                        _la = TokenStream.LA(1);
                                        if (_la == TOKEN_KEY_NOT) {
                                            {
                                                State = 55;
                                                Match(TOKEN_KEY_NOT);
                                            }
                                        }

                                        State = 58;
                                        Match(TOKEN_KEY_BETWEEN);
                                        State = 59;
                                        dw_expression(0);
                                        State = 60;
                                        Match(TOKEN_KEY_AND);
                                        State = 61;
                                        dw_expression(3);
                                        break;
                                    }

                                    case 4: {
                                        _localctx = new Dw_expression_inContext(new Dw_expressionContext(_parentctx, _parentState));
                                        PushNewRecursionContext(_localctx, _startState, RULE_dw_expression);
                                        State = 63;
                                        if (!(Precpred(Context, 3)))
                                            throw new FailedPredicateException(this, "Precpred(Context, 3)");
                                        State = 65;
                                        ErrorHandler.Sync(this);
                                        _la = TokenStream.LA(1);
                                        if (_la == TOKEN_KEY_NOT) {
                                            {
                                                State = 64;
                                                Match(TOKEN_KEY_NOT);
                                            }
                                        }

                                        State = 67;
                                        Match(TOKEN_KEY_IN);
                                        State = 68;
                                        expression_list();
                                        break;
                                    }

                                    case 5: {
                                        _localctx = new Dw_expression_likeContext(new Dw_expressionContext(_parentctx, _parentState));
                                        PushNewRecursionContext(_localctx, _startState, RULE_dw_expression);
                                        State = 69;
                                        if (!(Precpred(Context, 1)))
                                            throw new FailedPredicateException(this, "Precpred(Context, 1)");
                                        State = 71;
                                        ErrorHandler.Sync(this);
                                        _la = TokenStream.LA(1);
                                        if (_la == TOKEN_KEY_NOT) {
                                            {
                                                State = 70;
                                                Match(TOKEN_KEY_NOT);
                                            }
                                        }

                                        State = 73;
                                        Match(TOKEN_KEY_LIKE);
                                        State = 74;
                                        literal();
                                        State = 77;
                                        ErrorHandler.Sync(this);
                                        switch (Interpreter.AdaptivePredict(TokenStream, 4, Context)) {
                                            case 1: {
                                                State = 75;
                                                Match(TOKEN_KEY_ESCAPE);
                                                State = 76;
                                                literal();
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        State = 83;
                        ErrorHandler.Sync(this);
                        alt = Interpreter.AdaptivePredict(TokenStream, 6, Context);
                    }
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                UnrollRecursionContexts(_parentctx);
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_primaryContext expression_primary() {
            Expression_primaryContext _localctx = new Expression_primaryContext(Context, State);
            EnterRule(_localctx, 2, RULE_expression_primary);
            try {
                State = 96;
                ErrorHandler.Sync(this);
                switch (Interpreter.AdaptivePredict(TokenStream, 7, Context)) {
                    case 1:
                    EnterOuterAlt(_localctx, 1); {
                            State = 84;
                            Match(TOKEN_OP_LPARENT);
                            State = 85;
                            expression_primary();
                            State = 86;
                            Match(TOKEN_OP_RPARENT);
                        }
                        break;
                    case 2:
                    EnterOuterAlt(_localctx, 2); {
                            State = 88;
                            expression_new();
                        }
                        break;
                    case 3:
                    EnterOuterAlt(_localctx, 3); {
                            State = 89;
                            expression_isnull_function();
                        }
                        break;
                    case 4:
                    EnterOuterAlt(_localctx, 4); {
                            State = 90;
                            expression_if_function();
                        }
                        break;
                    case 5:
                    EnterOuterAlt(_localctx, 5); {
                            State = 91;
                            expression_case_function();
                        }
                        break;
                    case 6:
                    EnterOuterAlt(_localctx, 6); {
                            State = 92;
                            expression_for_function();
                        }
                        break;
                    case 7:
                    EnterOuterAlt(_localctx, 7); {
                            State = 93;
                            expression_other_function();
                        }
                        break;
                    case 8:
                    EnterOuterAlt(_localctx, 8); {
                            State = 94;
                            literal();
                        }
                        break;
                    case 9:
                    EnterOuterAlt(_localctx, 9); {
                            State = 95;
                            dw_column();
                        }
                        break;
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Dw_columnContext dw_column() {
            Dw_columnContext _localctx = new Dw_columnContext(Context, State);
            EnterRule(_localctx, 4, RULE_dw_column);
            try {
                EnterOuterAlt(_localctx, 1); {
                    State = 98;
                    Match(TOKEN_COLUMN);
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_isnull_functionContext expression_isnull_function() {
            Expression_isnull_functionContext _localctx = new Expression_isnull_functionContext(Context, State);
            EnterRule(_localctx, 6, RULE_expression_isnull_function);
            try {
                EnterOuterAlt(_localctx, 1); {
                    State = 100;
                    Match(TOKEN_FN_ISNULL);
                    State = 101;
                    Match(TOKEN_OP_LPARENT);
                    State = 102;
                    dw_expression(0);
                    State = 103;
                    Match(TOKEN_OP_RPARENT);
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_if_functionContext expression_if_function() {
            Expression_if_functionContext _localctx = new Expression_if_functionContext(Context, State);
            EnterRule(_localctx, 8, RULE_expression_if_function);
            try {
                EnterOuterAlt(_localctx, 1); {
                    State = 105;
                    Match(TOKEN_FN_IF);
                    State = 106;
                    Match(TOKEN_OP_LPARENT);
                    State = 107;
                    dw_expression(0);
                    State = 108;
                    Match(TOKEN_OP_COMMA);
                    State = 109;
                    dw_expression(0);
                    State = 110;
                    Match(TOKEN_OP_COMMA);
                    State = 111;
                    dw_expression(0);
                    State = 112;
                    Match(TOKEN_OP_RPARENT);
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_case_functionContext expression_case_function() {
            Expression_case_functionContext _localctx = new Expression_case_functionContext(Context, State);
            EnterRule(_localctx, 10, RULE_expression_case_function);
            try {
                int _la;
                EnterOuterAlt(_localctx, 1); {
                    State = 114;
                    Match(TOKEN_FN_CASE);
                    State = 115;
                    Match(TOKEN_OP_LPARENT);
                    State = 116;
                    ((Expression_case_functionContext)_localctx).factor = dw_expression(0);
                    State = 118;
                    ErrorHandler.Sync(this);
                    _la = TokenStream.LA(1);
                    do {
                        {
                            {
                                State = 117;
                                expression_case_when();
                            }
                        }
                        State = 120;
                        ErrorHandler.Sync(this);
                        _la = TokenStream.LA(1);
                    } while (_la == TOKEN_KEY_WHEN);
                    State = 124;
                    ErrorHandler.Sync(this);
                    _la = TokenStream.LA(1);
                    if (_la == TOKEN_KEY_ELSE) {
                        {
                            State = 122;
                            Match(TOKEN_KEY_ELSE);
                            State = 123;
                            ((Expression_case_functionContext)_localctx).coda = dw_expression(0);
                        }
                    }

                    State = 126;
                    Match(TOKEN_OP_RPARENT);
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_case_whenContext expression_case_when() {
            Expression_case_whenContext _localctx = new Expression_case_whenContext(Context, State);
            EnterRule(_localctx, 12, RULE_expression_case_when);
            int _la;
            try {
                EnterOuterAlt(_localctx, 1); {
                    State = 128;
                    Match(TOKEN_KEY_WHEN);
                    State = 129;
                    expression_case_when_value();
                    State = 134;
                    ErrorHandler.Sync(this);
                    _la = TokenStream.LA(1);
                    while (_la == TOKEN_OP_COMMA) {
                        {
                            {
                                State = 130;
                                Match(TOKEN_OP_COMMA);
                                State = 131;
                                expression_case_when_value();
                            }
                        }
                        State = 136;
                        ErrorHandler.Sync(this);
                        _la = TokenStream.LA(1);
                    }
                    State = 137;
                    Match(TOKEN_KEY_THEN);
                    State = 138;
                    dw_expression(0);
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_case_when_valueContext expression_case_when_value() {
            Expression_case_when_valueContext _localctx = new Expression_case_when_valueContext(Context, State);
            EnterRule(_localctx, 14, RULE_expression_case_when_value);
            int _la;
            try {
                State = 148;
                ErrorHandler.Sync(this);
                switch (Interpreter.AdaptivePredict(TokenStream, 11, Context)) {
                    case 1:
                    _localctx = new When_valueContext(_localctx);
                    EnterOuterAlt(_localctx, 1); {
                            State = 140;
                            dw_expression(0);
                        }
                        break;
                    case 2:
                    _localctx = new When_toContext(_localctx);
                    EnterOuterAlt(_localctx, 2); {
                            State = 141;
                            dw_expression(0);
                            State = 142;
                            Match(TOKEN_KEY_TO);
                            State = 143;
                            dw_expression(0);
                        }
                        break;
                    case 3:
                    _localctx = new When_isContext(_localctx);
                    EnterOuterAlt(_localctx, 3); {
                            State = 145;
                            Match(TOKEN_KEY_IS);
                            State = 146;
                            ((When_isContext)_localctx).op = TokenStream.LT(1);
                            _la = TokenStream.LA(1);
                            if (!(((((_la - 1)) & ~0x3f) == 0 && ((1L << (_la - 1)) & ((1L << (TOKEN_OP_NEQ - 1)) | (1L << (TOKEN_OP_EQUAL - 1)) | (1L << (TOKEN_OP_GE - 1)) | (1L << (TOKEN_OP_LE - 1)) | (1L << (TOKEN_OP_GT - 1)) | (1L << (TOKEN_OP_LT - 1)))) != 0))) {
                                ((When_isContext)_localctx).op = ErrorHandler.RecoverInline(this);
                            }
                            else {
                                ErrorHandler.ReportMatch(this);
                                Consume();
                            }
                            State = 147;
                            dw_expression(0);
                        }
                        break;
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_for_functionContext expression_for_function() {
            Expression_for_functionContext _localctx = new Expression_for_functionContext(Context, State);
            EnterRule(_localctx, 16, RULE_expression_for_function);
            try {
                EnterOuterAlt(_localctx, 1); {
                    State = 150;
                    Match(TOKEN_IDENTIFIER);
                    State = 151;
                    expression_for_query();
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_for_queryContext expression_for_query() {
            Expression_for_queryContext _localctx = new Expression_for_queryContext(Context, State);
            EnterRule(_localctx, 18, RULE_expression_for_query);
            try {
                State = 166;
                ErrorHandler.Sync(this);
                switch (Interpreter.AdaptivePredict(TokenStream, 14, Context)) {
                    case 1:
                    EnterOuterAlt(_localctx, 1); {
                            State = 153;
                            Match(TOKEN_OP_LPARENT);
                            State = 154;
                            expression_for_query();
                            State = 155;
                            Match(TOKEN_OP_RPARENT);
                        }
                        break;
                    case 2:
                    EnterOuterAlt(_localctx, 2); {
                            State = 160;
                            ErrorHandler.Sync(this);
                            switch (Interpreter.AdaptivePredict(TokenStream, 12, Context)) {
                                case 1: {
                                    State = 157;
                                    Match(TOKEN_IDENTIFIER);
                                }
                                break;

                                case 2: {
                                    State = 158;
                                    Match(TOKEN_COLUMN);
                                }
                                break;

                                case 3: {
                                    State = 159;
                                    dw_expression(0);
                                }
                                break;
                            }
                            State = 162;
                            expression_for_range();
                            State = 164;
                            ErrorHandler.Sync(this);
                            switch (Interpreter.AdaptivePredict(TokenStream, 13, Context)) {
                                case 1: {
                                    State = 163;
                                    expression_for_distinct();
                                }
                                break;
                            }
                        }
                        break;
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_for_rangeContext expression_for_range() {
            Expression_for_rangeContext _localctx = new Expression_for_rangeContext(Context, State);
            EnterRule(_localctx, 20, RULE_expression_for_range);
            try {
                EnterOuterAlt(_localctx, 1); {
                    State = 168;
                    Match(TOKEN_KEY_FOR);
                    State = 172;
                    ErrorHandler.Sync(this);
                    switch (TokenStream.LA(1)) {
                        case TOKEN_KEY_ALL: {
                            State = 169;
                            Match(TOKEN_KEY_ALL);
                        }
                        break;
                        case TOKEN_KEY_GROUP: {
                            State = 170;
                            Match(TOKEN_KEY_GROUP);
                            State = 171;
                            Match(TOKEN_CONST_INTEGER);
                        }
                        break;
                        default:
                        throw new NoViableAltException(this);
                    }
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_for_distinctContext expression_for_distinct() {
            Expression_for_distinctContext _localctx = new Expression_for_distinctContext(Context, State);
            EnterRule(_localctx, 22, RULE_expression_for_distinct);
            try {
                int _alt;
                EnterOuterAlt(_localctx, 1); {
                    State = 174;
                    Match(TOKEN_KEY_DISTINCT);
                    State = 176;
                    ErrorHandler.Sync(this);
                    switch (Interpreter.AdaptivePredict(TokenStream, 16, Context)) {
                        case 1: {
                            State = 175;
                            dw_expression(0);
                        }
                        break;
                    }
                    State = 182;
                    ErrorHandler.Sync(this);
                    _alt = Interpreter.AdaptivePredict(TokenStream, 17, Context);
                    while (_alt != 2 && _alt != global::Antlr4.Runtime.Atn.ATN.INVALID_ALT_NUMBER) {
                        if (_alt == 1) {
                            State = 178;
                            Match(TOKEN_OP_COMMA);
                            State = 179;
                            dw_expression(0);
                        }
                        State = 184;
                        ErrorHandler.Sync(this);
                        _alt = Interpreter.AdaptivePredict(TokenStream, 17, Context);
                    }
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_listContext expression_list() {
            Expression_listContext _localctx = new Expression_listContext(Context, State);
            EnterRule(_localctx, 24, RULE_expression_list);
            try {
                int _alt;
                State = 202;
                ErrorHandler.Sync(this);
                switch (Interpreter.AdaptivePredict(TokenStream, 21, Context)) {
                    case 1:
                    EnterOuterAlt(_localctx, 1); {
                            State = 185;
                            Match(TOKEN_OP_LPARENT);
                            State = 186;
                            expression_list();
                            State = 187;
                            Match(TOKEN_OP_RPARENT);
                        }
                        break;
                    case 2:
                    EnterOuterAlt(_localctx, 2); {
                            State = 190;
                            ErrorHandler.Sync(this);
                            switch (Interpreter.AdaptivePredict(TokenStream, 18, Context)) {
                                case 1: {
                                    State = 189;
                                    dw_expression(0);
                                }
                                break;
                            }
                            State = 199;
                            ErrorHandler.Sync(this);
                            _alt = Interpreter.AdaptivePredict(TokenStream, 20, Context);
                            while (_alt != 2 && _alt != global::Antlr4.Runtime.Atn.ATN.INVALID_ALT_NUMBER) {
                                if (_alt == 1) {
                                    {
                                        State = 192;
                                        Match(TOKEN_OP_COMMA);
                                        State = 195;
                                        ErrorHandler.Sync(this);
                                        switch (Interpreter.AdaptivePredict(TokenStream, 19, Context)) {
                                            case 1: {
                                                State = 193;
                                                expression_for_query();
                                            }
                                            break;

                                            case 2: {
                                                State = 194;
                                                dw_expression(0);
                                            }
                                            break;
                                        }
                                    }
                                }
                                State = 201;
                                ErrorHandler.Sync(this);
                                _alt = Interpreter.AdaptivePredict(TokenStream, 20, Context);
                            }
                        }
                        break;
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public ExpressionContext expression() {
            return expression(0);
        }

        private ExpressionContext expression(int _p) {
            ParserRuleContext _parentctx = Context;
            int _parentState = State;
            ExpressionContext _localctx = new ExpressionContext(Context, _parentState);
            ExpressionContext _prevctx = _localctx;
            int _startState = 26;
            EnterRecursionRule(_localctx, 26, RULE_expression, _p);
            int _la;
            try {
                int _alt;
                EnterOuterAlt(_localctx, 1); {
                    State = 215;
                    ErrorHandler.Sync(this);
                    switch (Interpreter.AdaptivePredict(TokenStream, 22, Context)) {
                        case 1: {
                            _localctx = new Expression_atomContext(_localctx);
                            Context = _localctx;
                            _prevctx = _localctx;

                            State = 205;
                            expression_primary();
                        }
                        break;

                        case 2: {
                            _localctx = new Expression_parenthesesContext(_localctx);
                            Context = _localctx;
                            _prevctx = _localctx;
                            State = 206;
                            Match(TOKEN_OP_LPARENT);
                            State = 207;
                            expression(0);
                            State = 208;
                            Match(TOKEN_OP_RPARENT);
                        }
                        break;

                        case 3: {
                            _localctx = new Expression_notContext(_localctx);
                            Context = _localctx;
                            _prevctx = _localctx;
                            State = 210;
                            Match(TOKEN_OP_BANG);
                            State = 211;
                            expression(3);
                        }
                        break;

                        case 4: {
                            _localctx = new Expression_unitaryContext(_localctx);
                            Context = _localctx;
                            _prevctx = _localctx;
                            State = 212;
                            ((Expression_unitaryContext)_localctx).prefix = TokenStream.LT(1);
                            _la = TokenStream.LA(1);
                            if (!(_la == TOKEN_OP_PLUS || _la == TOKEN_OP_DASH)) {
                                ((Expression_unitaryContext)_localctx).prefix = ErrorHandler.RecoverInline(this);
                            }
                            else {
                                ErrorHandler.ReportMatch(this);
                                Consume();
                            }
                            State = 213;
                            expression(2);
                        }
                        break;

                        case 5: {
                            _localctx = new IdentifierContext(_localctx);
                            Context = _localctx;
                            _prevctx = _localctx;
                            State = 214;
                            Match(TOKEN_IDENTIFIER);
                        }
                        break;
                    }
                    Context.Stop = TokenStream.LT(-1);
                    State = 240;
                    ErrorHandler.Sync(this);
                    _alt = Interpreter.AdaptivePredict(TokenStream, 24, Context);
                    while (_alt != 2 && _alt != global::Antlr4.Runtime.Atn.ATN.INVALID_ALT_NUMBER) {
                        if (_alt == 1) {
                            if (ParseListeners != null)
                                TriggerExitRuleEvent();
                            _prevctx = _localctx;
                            {
                                State = 238;
                                ErrorHandler.Sync(this);
                                switch (Interpreter.AdaptivePredict(TokenStream, 23, Context)) {
                                    case 1: {
                                        _localctx = new Expression_caretContext(new ExpressionContext(_parentctx, _parentState));
                                        PushNewRecursionContext(_localctx, _startState, RULE_expression);
                                        State = 217;
                                        if (!(Precpred(Context, 9)))
                                            throw new FailedPredicateException(this, "Precpred(Context, 9)");
                                        State = 218;
                                        ((Expression_caretContext)_localctx).bop = Match(TOKEN_OP_CARET);
                                        State = 219;
                                        expression(10);
                                        break;
                                    }

                                    case 2: {
                                        _localctx = new Expression_multiplicativeContext(new ExpressionContext(_parentctx, _parentState));
                                        PushNewRecursionContext(_localctx, _startState, RULE_expression);
                                        State = 220;
                                        if (!(Precpred(Context, 8)))
                                            throw new FailedPredicateException(this, "Precpred(Context, 8)");
                                        State = 221;
                                        ((Expression_multiplicativeContext)_localctx).bop = TokenStream.LT(1);
                                        _la = TokenStream.LA(1);
                                        if (!(((((_la - 36)) & ~0x3f) == 0 && ((1L << (_la - 36)) & ((1L << (TOKEN_OP_STAR - 36)) | (1L << (TOKEN_OP_SLASH - 36)) | (1L << (TOKEN_OP_MODULUS - 36)))) != 0))) {
                                            ((Expression_multiplicativeContext)_localctx).bop = ErrorHandler.RecoverInline(this);
                                        }
                                        else {
                                            ErrorHandler.ReportMatch(this);
                                            Consume();
                                        }
                                        State = 222;
                                        expression(9);
                                        break;
                                    }

                                    case 3: {
                                        _localctx = new Expression_additiveContext(new ExpressionContext(_parentctx, _parentState));
                                        PushNewRecursionContext(_localctx, _startState, RULE_expression);
                                        State = 223;
                                        if (!(Precpred(Context, 7)))
                                            throw new FailedPredicateException(this, "Precpred(Context, 7)");
                                        State = 224;
                                        ((Expression_additiveContext)_localctx).bop = TokenStream.LT(1);
                                        _la = TokenStream.LA(1);
                                        if (!(_la == TOKEN_OP_PLUS || _la == TOKEN_OP_DASH)) {
                                            ((Expression_additiveContext)_localctx).bop = ErrorHandler.RecoverInline(this);
                                        }
                                        else {
                                            ErrorHandler.ReportMatch(this);
                                            Consume();
                                        }
                                        State = 225;
                                        expression(8);
                                        break;
                                    }

                                    case 4: {
                                        _localctx = new Expression_relationalContext(new ExpressionContext(_parentctx, _parentState));
                                        PushNewRecursionContext(_localctx, _startState, RULE_expression);
                                        State = 226;
                                        if (!(Precpred(Context, 6)))
                                            throw new FailedPredicateException(this, "Precpred(Context, 6)");
                                        State = 227;
                                        ((Expression_relationalContext)_localctx).bop = TokenStream.LT(1);
                                        _la = TokenStream.LA(1);
                                        if (!(((((_la - 28)) & ~0x3f) == 0 && ((1L << (_la - 28)) & ((1L << (TOKEN_OP_EQUALEQUAL - 28)) | (1L << (TOKEN_OP_BANGEQ - 28)) | (1L << (TOKEN_OP_GE - 28)) | (1L << (TOKEN_OP_LE - 28)) | (1L << (TOKEN_OP_GT - 28)) | (1L << (TOKEN_OP_LT - 28)) | (1L << (TOKEN_OP_VERSUS - 28)) | (1L << (TOKEN_OP_EITHER - 28)))) != 0))) {
                                            ((Expression_relationalContext)_localctx).bop = ErrorHandler.RecoverInline(this);
                                        }
                                        else {
                                            ErrorHandler.ReportMatch(this);
                                            Consume();
                                        }
                                        State = 228;
                                        expression(7);
                                        break;
                                    }

                                    case 5: {
                                        _localctx = new Expression_andorContext(new ExpressionContext(_parentctx, _parentState));
                                        PushNewRecursionContext(_localctx, _startState, RULE_expression);
                                        State = 229;
                                        if (!(Precpred(Context, 5)))
                                            throw new FailedPredicateException(this, "Precpred(Context, 5)");
                                        State = 230;
                                        ((Expression_andorContext)_localctx).bop = TokenStream.LT(1);
                                        _la = TokenStream.LA(1);
                                        if (!(_la == TOKEN_OP_OR || _la == TOKEN_OP_AND)) {
                                            ((Expression_andorContext)_localctx).bop = ErrorHandler.RecoverInline(this);
                                        }
                                        else {
                                            ErrorHandler.ReportMatch(this);
                                            Consume();
                                        }
                                        State = 231;
                                        expression(6);
                                        break;
                                    }

                                    case 6: {
                                        _localctx = new Expression_ternaryContext(new ExpressionContext(_parentctx, _parentState));
                                        PushNewRecursionContext(_localctx, _startState, RULE_expression);
                                        State = 232;
                                        if (!(Precpred(Context, 4)))
                                            throw new FailedPredicateException(this, "Precpred(Context, 4)");
                                        State = 233;
                                        Match(TOKEN_OP_QUES);
                                        State = 234;
                                        expression(0);
                                        State = 235;
                                        Match(TOKEN_OP_COLON);
                                        State = 236;
                                        expression(5);
                                        break;
                                    }
                                }
                            }
                        }
                        State = 242;
                        ErrorHandler.Sync(this);
                        _alt = Interpreter.AdaptivePredict(TokenStream, 24, Context);
                    }
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                UnrollRecursionContexts(_parentctx);
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_newContext expression_new() {
            Expression_newContext _localctx = new Expression_newContext(Context, State);
            EnterRule(_localctx, 28, RULE_expression_new);
            try {
                EnterOuterAlt(_localctx, 1); {
                    State = 243;
                    Match(TOKEN_KEY_NEW);
                    State = 244;
                    Match(TOKEN_OP_LBRACE);
                    State = 245;
                    expression_new_props();
                    State = 246;
                    Match(TOKEN_OP_RBRACE);
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_new_propsContext expression_new_props() {
            Expression_new_propsContext _localctx = new Expression_new_propsContext(Context, State);
            EnterRule(_localctx, 30, RULE_expression_new_props);
            int _la;
            try {
                EnterOuterAlt(_localctx, 1); {
                    State = 248;
                    expression_assign();
                    State = 253;
                    ErrorHandler.Sync(this);
                    _la = TokenStream.LA(1);
                    while (_la == TOKEN_OP_COMMA) {
                        {
                            {
                                State = 249;
                                Match(TOKEN_OP_COMMA);
                                State = 250;
                                expression_assign();
                            }
                        }
                        State = 255;
                        ErrorHandler.Sync(this);
                        _la = TokenStream.LA(1);
                    }
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_assignContext expression_assign() {
            Expression_assignContext _localctx = new Expression_assignContext(Context, State);
            EnterRule(_localctx, 32, RULE_expression_assign);
            try {
                EnterOuterAlt(_localctx, 1); {
                    State = 256;
                    Match(TOKEN_IDENTIFIER);
                    State = 257;
                    Match(TOKEN_OP_EQUAL);
                    State = 258;
                    expression(0);
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public Expression_other_functionContext expression_other_function() {
            Expression_other_functionContext _localctx = new Expression_other_functionContext(Context, State);
            EnterRule(_localctx, 34, RULE_expression_other_function);
            try {
                EnterOuterAlt(_localctx, 1); {
                    State = 260;
                    Match(TOKEN_IDENTIFIER);
                    State = 261;
                    Match(TOKEN_OP_LPARENT);
                    State = 262;
                    expression_list();
                    State = 263;
                    Match(TOKEN_OP_RPARENT);
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        [RuleVersion(0)]
        public LiteralContext literal() {
            LiteralContext _localctx = new LiteralContext(Context, State);
            EnterRule(_localctx, 36, RULE_literal);
            int _la;
            try {
                EnterOuterAlt(_localctx, 1); {
                    State = 265;
                    _la = TokenStream.LA(1);
                    if (!(((((_la - 23)) & ~0x3f) == 0 && ((1L << (_la - 23)) & ((1L << (TOKEN_CONST_STRING - 23)) | (1L << (TOKEN_KEY_TRUE - 23)) | (1L << (TOKEN_KEY_FALSE - 23)) | (1L << (TOKEN_CONST_INTEGER - 23)) | (1L << (TOKEN_CONST_FLOAT - 23)) | (1L << (TOKEN_CONST_DECIMAL - 23)) | (1L << (TOKEN_CONST_DOUBLE - 23)) | (1L << (TOKEN_CONST_DATE - 23)) | (1L << (TOKEN_CONST_TIME - 23)))) != 0))) {
                        ErrorHandler.RecoverInline(this);
                    }
                    else {
                        ErrorHandler.ReportMatch(this);
                        Consume();
                    }
                }
            } catch (RecognitionException re) {
                _localctx.exception = re;
                ErrorHandler.ReportError(this, re);
                ErrorHandler.Recover(this, re);
            } finally {
                ExitRule();
            }
            return _localctx;
        }

        public override bool Sempred(RuleContext _localctx, int ruleIndex, int predIndex) {
            switch (ruleIndex) {
                case 0:
                return dw_expression_sempred((Dw_expressionContext)_localctx, predIndex);
                case 13:
                return expression_sempred((ExpressionContext)_localctx, predIndex);
            }
            return true;
        }
        private bool dw_expression_sempred(Dw_expressionContext _localctx, int predIndex) {
            switch (predIndex) {
                case 0:
                return Precpred(Context, 7);
                case 1:
                return Precpred(Context, 6);
                case 2:
                return Precpred(Context, 2);
                case 3:
                return Precpred(Context, 3);
                case 4:
                return Precpred(Context, 1);
            }
            return true;
        }
        private bool expression_sempred(ExpressionContext _localctx, int predIndex) {
            switch (predIndex) {
                case 5:
                return Precpred(Context, 9);
                case 6:
                return Precpred(Context, 8);
                case 7:
                return Precpred(Context, 7);
                case 8:
                return Precpred(Context, 6);
                case 9:
                return Precpred(Context, 5);
                case 10:
                return Precpred(Context, 4);
            }
            return true;
        }

        public class Dw_expressionContext : ParserRuleContext {
            public Dw_expressionContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_dw_expression; } }
            public Dw_expressionContext() { }
            public virtual void CopyFrom(Dw_expressionContext context) {
                base.CopyFrom(context);
            }
        }
        public class Expression_commonContext : Dw_expressionContext {
            public ExpressionContext expression() {
                return GetRuleContext<ExpressionContext>(0);
            }
            public Expression_commonContext(Dw_expressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_common(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Dw_expressoin_betweenContext : Dw_expressionContext {
            public Dw_expressionContext[] dw_expression() {
                return GetRuleContexts<Dw_expressionContext>();
            }
            public Dw_expressionContext dw_expression(int i) {
                return GetRuleContext<Dw_expressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_BETWEEN() { return GetToken(DataWindowParser.TOKEN_KEY_BETWEEN, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_AND() { return GetToken(DataWindowParser.TOKEN_KEY_AND, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_NOT() { return GetToken(DataWindowParser.TOKEN_KEY_NOT, 0); }
            public Dw_expressoin_betweenContext(Dw_expressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitDw_expressoin_between(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Dw_expression_inContext : Dw_expressionContext {
            public Dw_expressionContext dw_expression() {
                return GetRuleContext<Dw_expressionContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_IN() { return GetToken(DataWindowParser.TOKEN_KEY_IN, 0); }
            public Expression_listContext expression_list() {
                return GetRuleContext<Expression_listContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_NOT() { return GetToken(DataWindowParser.TOKEN_KEY_NOT, 0); }
            public Dw_expression_inContext(Dw_expressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitDw_expression_in(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Dw_expression_likeContext : Dw_expressionContext {
            public Dw_expressionContext dw_expression() {
                return GetRuleContext<Dw_expressionContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_LIKE() { return GetToken(DataWindowParser.TOKEN_KEY_LIKE, 0); }
            public LiteralContext[] literal() {
                return GetRuleContexts<LiteralContext>();
            }
            public LiteralContext literal(int i) {
                return GetRuleContext<LiteralContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_NOT() { return GetToken(DataWindowParser.TOKEN_KEY_NOT, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_ESCAPE() { return GetToken(DataWindowParser.TOKEN_KEY_ESCAPE, 0); }
            public Dw_expression_likeContext(Dw_expressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitDw_expression_like(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Dw_expression_relationalContext : Dw_expressionContext {
            public IToken bop;
            public Dw_expressionContext[] dw_expression() {
                return GetRuleContexts<Dw_expressionContext>();
            }
            public Dw_expressionContext dw_expression(int i) {
                return GetRuleContext<Dw_expressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_EQUAL() { return GetToken(DataWindowParser.TOKEN_OP_EQUAL, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_NEQ() { return GetToken(DataWindowParser.TOKEN_OP_NEQ, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_NOTEQ() { return GetToken(DataWindowParser.TOKEN_OP_NOTEQ, 0); }
            public Dw_expression_relationalContext(Dw_expressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitDw_expression_relational(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Dw_expression_andorContext : Dw_expressionContext {
            public IToken bop;
            public Dw_expressionContext[] dw_expression() {
                return GetRuleContexts<Dw_expressionContext>();
            }
            public Dw_expressionContext dw_expression(int i) {
                return GetRuleContext<Dw_expressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_AND() { return GetToken(DataWindowParser.TOKEN_KEY_AND, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_OR() { return GetToken(DataWindowParser.TOKEN_KEY_OR, 0); }
            public Dw_expression_andorContext(Dw_expressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitDw_expression_andor(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Dw_expression_notContext : Dw_expressionContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_NOT() { return GetToken(DataWindowParser.TOKEN_KEY_NOT, 0); }
            public Dw_expressionContext dw_expression() {
                return GetRuleContext<Dw_expressionContext>(0);
            }
            public Dw_expression_notContext(Dw_expressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitDw_expression_not(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Dw_expression_parenthesesContext : Dw_expressionContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LPARENT() { return GetToken(DataWindowParser.TOKEN_OP_LPARENT, 0); }
            public Dw_expressionContext dw_expression() {
                return GetRuleContext<Dw_expressionContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_RPARENT() { return GetToken(DataWindowParser.TOKEN_OP_RPARENT, 0); }
            public Dw_expression_parenthesesContext(Dw_expressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitDw_expression_parentheses(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_primaryContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LPARENT() { return GetToken(DataWindowParser.TOKEN_OP_LPARENT, 0); }
            public Expression_primaryContext expression_primary() {
                return GetRuleContext<Expression_primaryContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_RPARENT() { return GetToken(DataWindowParser.TOKEN_OP_RPARENT, 0); }
            public Expression_newContext expression_new() {
                return GetRuleContext<Expression_newContext>(0);
            }
            public Expression_isnull_functionContext expression_isnull_function() {
                return GetRuleContext<Expression_isnull_functionContext>(0);
            }
            public Expression_if_functionContext expression_if_function() {
                return GetRuleContext<Expression_if_functionContext>(0);
            }
            public Expression_case_functionContext expression_case_function() {
                return GetRuleContext<Expression_case_functionContext>(0);
            }
            public Expression_for_functionContext expression_for_function() {
                return GetRuleContext<Expression_for_functionContext>(0);
            }
            public Expression_other_functionContext expression_other_function() {
                return GetRuleContext<Expression_other_functionContext>(0);
            }
            public LiteralContext literal() {
                return GetRuleContext<LiteralContext>(0);
            }
            public Dw_columnContext dw_column() {
                return GetRuleContext<Dw_columnContext>(0);
            }
            public Expression_primaryContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_primary; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_primary(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Dw_columnContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_COLUMN() { return GetToken(DataWindowParser.TOKEN_COLUMN, 0); }
            public Dw_columnContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_dw_column; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitDw_column(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_isnull_functionContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_FN_ISNULL() { return GetToken(DataWindowParser.TOKEN_FN_ISNULL, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LPARENT() { return GetToken(DataWindowParser.TOKEN_OP_LPARENT, 0); }
            public Dw_expressionContext dw_expression() {
                return GetRuleContext<Dw_expressionContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_RPARENT() { return GetToken(DataWindowParser.TOKEN_OP_RPARENT, 0); }
            public Expression_isnull_functionContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_isnull_function; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_isnull_function(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_if_functionContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_FN_IF() { return GetToken(DataWindowParser.TOKEN_FN_IF, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LPARENT() { return GetToken(DataWindowParser.TOKEN_OP_LPARENT, 0); }
            public Dw_expressionContext[] dw_expression() {
                return GetRuleContexts<Dw_expressionContext>();
            }
            public Dw_expressionContext dw_expression(int i) {
                return GetRuleContext<Dw_expressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode[] TOKEN_OP_COMMA() { return GetTokens(DataWindowParser.TOKEN_OP_COMMA); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_COMMA(int i) {
                return GetToken(DataWindowParser.TOKEN_OP_COMMA, i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_RPARENT() { return GetToken(DataWindowParser.TOKEN_OP_RPARENT, 0); }
            public Expression_if_functionContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_if_function; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_if_function(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_case_functionContext : ParserRuleContext {
            public Dw_expressionContext factor;
            public Dw_expressionContext coda;
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_FN_CASE() { return GetToken(DataWindowParser.TOKEN_FN_CASE, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LPARENT() { return GetToken(DataWindowParser.TOKEN_OP_LPARENT, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_RPARENT() { return GetToken(DataWindowParser.TOKEN_OP_RPARENT, 0); }
            public Dw_expressionContext[] dw_expression() {
                return GetRuleContexts<Dw_expressionContext>();
            }
            public Dw_expressionContext dw_expression(int i) {
                return GetRuleContext<Dw_expressionContext>(i);
            }
            public Expression_case_whenContext[] expression_case_when() {
                return GetRuleContexts<Expression_case_whenContext>();
            }
            public Expression_case_whenContext expression_case_when(int i) {
                return GetRuleContext<Expression_case_whenContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_ELSE() { return GetToken(DataWindowParser.TOKEN_KEY_ELSE, 0); }
            public Expression_case_functionContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_case_function; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_case_function(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_case_whenContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_WHEN() { return GetToken(DataWindowParser.TOKEN_KEY_WHEN, 0); }
            public Expression_case_when_valueContext[] expression_case_when_value() {
                return GetRuleContexts<Expression_case_when_valueContext>();
            }
            public Expression_case_when_valueContext expression_case_when_value(int i) {
                return GetRuleContext<Expression_case_when_valueContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_THEN() { return GetToken(DataWindowParser.TOKEN_KEY_THEN, 0); }
            public Dw_expressionContext dw_expression() {
                return GetRuleContext<Dw_expressionContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode[] TOKEN_OP_COMMA() { return GetTokens(DataWindowParser.TOKEN_OP_COMMA); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_COMMA(int i) {
                return GetToken(DataWindowParser.TOKEN_OP_COMMA, i);
            }
            public Expression_case_whenContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_case_when; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_case_when(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_case_when_valueContext : ParserRuleContext {
            public Expression_case_when_valueContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_case_when_value; } }
            public Expression_case_when_valueContext() { }
            public virtual void CopyFrom(Expression_case_when_valueContext context) {
                base.CopyFrom(context);
            }
        }
        public class When_toContext : Expression_case_when_valueContext {
            public Dw_expressionContext[] dw_expression() {
                return GetRuleContexts<Dw_expressionContext>();
            }
            public Dw_expressionContext dw_expression(int i) {
                return GetRuleContext<Dw_expressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_TO() { return GetToken(DataWindowParser.TOKEN_KEY_TO, 0); }
            public When_toContext(Expression_case_when_valueContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitWhen_to(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class When_valueContext : Expression_case_when_valueContext {
            public Dw_expressionContext dw_expression() {
                return GetRuleContext<Dw_expressionContext>(0);
            }
            public When_valueContext(Expression_case_when_valueContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitWhen_value(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class When_isContext : Expression_case_when_valueContext {
            public IToken op;
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_IS() { return GetToken(DataWindowParser.TOKEN_KEY_IS, 0); }
            public Dw_expressionContext dw_expression() {
                return GetRuleContext<Dw_expressionContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_EQUAL() { return GetToken(DataWindowParser.TOKEN_OP_EQUAL, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_NEQ() { return GetToken(DataWindowParser.TOKEN_OP_NEQ, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_GT() { return GetToken(DataWindowParser.TOKEN_OP_GT, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LT() { return GetToken(DataWindowParser.TOKEN_OP_LT, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_GE() { return GetToken(DataWindowParser.TOKEN_OP_GE, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LE() { return GetToken(DataWindowParser.TOKEN_OP_LE, 0); }
            public When_isContext(Expression_case_when_valueContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitWhen_is(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_for_functionContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_IDENTIFIER() { return GetToken(DataWindowParser.TOKEN_IDENTIFIER, 0); }
            public Expression_for_queryContext expression_for_query() {
                return GetRuleContext<Expression_for_queryContext>(0);
            }
            public Expression_for_functionContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_for_function; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_for_function(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_for_queryContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LPARENT() { return GetToken(DataWindowParser.TOKEN_OP_LPARENT, 0); }
            public Expression_for_queryContext expression_for_query() {
                return GetRuleContext<Expression_for_queryContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_RPARENT() { return GetToken(DataWindowParser.TOKEN_OP_RPARENT, 0); }
            public Expression_for_rangeContext expression_for_range() {
                return GetRuleContext<Expression_for_rangeContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_IDENTIFIER() { return GetToken(DataWindowParser.TOKEN_IDENTIFIER, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_COLUMN() { return GetToken(DataWindowParser.TOKEN_COLUMN, 0); }
            public Dw_expressionContext dw_expression() {
                return GetRuleContext<Dw_expressionContext>(0);
            }
            public Expression_for_distinctContext expression_for_distinct() {
                return GetRuleContext<Expression_for_distinctContext>(0);
            }
            public Expression_for_queryContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_for_query; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_for_query(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_for_rangeContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_FOR() { return GetToken(DataWindowParser.TOKEN_KEY_FOR, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_ALL() { return GetToken(DataWindowParser.TOKEN_KEY_ALL, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_GROUP() { return GetToken(DataWindowParser.TOKEN_KEY_GROUP, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_CONST_INTEGER() { return GetToken(DataWindowParser.TOKEN_CONST_INTEGER, 0); }
            public Expression_for_rangeContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_for_range; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_for_range(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_for_distinctContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_DISTINCT() { return GetToken(DataWindowParser.TOKEN_KEY_DISTINCT, 0); }
            public Dw_expressionContext[] dw_expression() {
                return GetRuleContexts<Dw_expressionContext>();
            }
            public Dw_expressionContext dw_expression(int i) {
                return GetRuleContext<Dw_expressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode[] TOKEN_OP_COMMA() { return GetTokens(DataWindowParser.TOKEN_OP_COMMA); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_COMMA(int i) {
                return GetToken(DataWindowParser.TOKEN_OP_COMMA, i);
            }
            public Expression_for_distinctContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_for_distinct; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_for_distinct(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_listContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LPARENT() { return GetToken(DataWindowParser.TOKEN_OP_LPARENT, 0); }
            public Expression_listContext expression_list() {
                return GetRuleContext<Expression_listContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_RPARENT() { return GetToken(DataWindowParser.TOKEN_OP_RPARENT, 0); }
            public Dw_expressionContext[] dw_expression() {
                return GetRuleContexts<Dw_expressionContext>();
            }
            public Dw_expressionContext dw_expression(int i) {
                return GetRuleContext<Dw_expressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode[] TOKEN_OP_COMMA() { return GetTokens(DataWindowParser.TOKEN_OP_COMMA); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_COMMA(int i) {
                return GetToken(DataWindowParser.TOKEN_OP_COMMA, i);
            }
            public Expression_for_queryContext[] expression_for_query() {
                return GetRuleContexts<Expression_for_queryContext>();
            }
            public Expression_for_queryContext expression_for_query(int i) {
                return GetRuleContext<Expression_for_queryContext>(i);
            }
            public Expression_listContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_list; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_list(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class ExpressionContext : ParserRuleContext {
            public ExpressionContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression; } }
            public ExpressionContext() { }
            public virtual void CopyFrom(ExpressionContext context) {
                base.CopyFrom(context);
            }
        }
        public class Expression_atomContext : ExpressionContext {
            public Expression_primaryContext expression_primary() {
                return GetRuleContext<Expression_primaryContext>(0);
            }
            public Expression_atomContext(ExpressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_atom(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Expression_parenthesesContext : ExpressionContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LPARENT() { return GetToken(DataWindowParser.TOKEN_OP_LPARENT, 0); }
            public ExpressionContext expression() {
                return GetRuleContext<ExpressionContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_RPARENT() { return GetToken(DataWindowParser.TOKEN_OP_RPARENT, 0); }
            public Expression_parenthesesContext(ExpressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_parentheses(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Expression_notContext : ExpressionContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_BANG() { return GetToken(DataWindowParser.TOKEN_OP_BANG, 0); }
            public ExpressionContext expression() {
                return GetRuleContext<ExpressionContext>(0);
            }
            public Expression_notContext(ExpressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_not(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class IdentifierContext : ExpressionContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_IDENTIFIER() { return GetToken(DataWindowParser.TOKEN_IDENTIFIER, 0); }
            public IdentifierContext(ExpressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitIdentifier(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Expression_andorContext : ExpressionContext {
            public IToken bop;
            public ExpressionContext[] expression() {
                return GetRuleContexts<ExpressionContext>();
            }
            public ExpressionContext expression(int i) {
                return GetRuleContext<ExpressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_AND() { return GetToken(DataWindowParser.TOKEN_OP_AND, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_OR() { return GetToken(DataWindowParser.TOKEN_OP_OR, 0); }
            public Expression_andorContext(ExpressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_andor(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Expression_relationalContext : ExpressionContext {
            public IToken bop;
            public ExpressionContext[] expression() {
                return GetRuleContexts<ExpressionContext>();
            }
            public ExpressionContext expression(int i) {
                return GetRuleContext<ExpressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_GT() { return GetToken(DataWindowParser.TOKEN_OP_GT, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LT() { return GetToken(DataWindowParser.TOKEN_OP_LT, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_GE() { return GetToken(DataWindowParser.TOKEN_OP_GE, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LE() { return GetToken(DataWindowParser.TOKEN_OP_LE, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_BANGEQ() { return GetToken(DataWindowParser.TOKEN_OP_BANGEQ, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_VERSUS() { return GetToken(DataWindowParser.TOKEN_OP_VERSUS, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_EITHER() { return GetToken(DataWindowParser.TOKEN_OP_EITHER, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_EQUALEQUAL() { return GetToken(DataWindowParser.TOKEN_OP_EQUALEQUAL, 0); }
            public Expression_relationalContext(ExpressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_relational(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Expression_ternaryContext : ExpressionContext {
            public ExpressionContext[] expression() {
                return GetRuleContexts<ExpressionContext>();
            }
            public ExpressionContext expression(int i) {
                return GetRuleContext<ExpressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_QUES() { return GetToken(DataWindowParser.TOKEN_OP_QUES, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_COLON() { return GetToken(DataWindowParser.TOKEN_OP_COLON, 0); }
            public Expression_ternaryContext(ExpressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_ternary(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Expression_multiplicativeContext : ExpressionContext {
            public IToken bop;
            public ExpressionContext[] expression() {
                return GetRuleContexts<ExpressionContext>();
            }
            public ExpressionContext expression(int i) {
                return GetRuleContext<ExpressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_STAR() { return GetToken(DataWindowParser.TOKEN_OP_STAR, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_SLASH() { return GetToken(DataWindowParser.TOKEN_OP_SLASH, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_MODULUS() { return GetToken(DataWindowParser.TOKEN_OP_MODULUS, 0); }
            public Expression_multiplicativeContext(ExpressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_multiplicative(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Expression_unitaryContext : ExpressionContext {
            public IToken prefix;
            public ExpressionContext expression() {
                return GetRuleContext<ExpressionContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_PLUS() { return GetToken(DataWindowParser.TOKEN_OP_PLUS, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_DASH() { return GetToken(DataWindowParser.TOKEN_OP_DASH, 0); }
            public Expression_unitaryContext(ExpressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_unitary(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Expression_caretContext : ExpressionContext {
            public IToken bop;
            public ExpressionContext[] expression() {
                return GetRuleContexts<ExpressionContext>();
            }
            public ExpressionContext expression(int i) {
                return GetRuleContext<ExpressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_CARET() { return GetToken(DataWindowParser.TOKEN_OP_CARET, 0); }
            public Expression_caretContext(ExpressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_caret(this);
                else return visitor.VisitChildren(this);
            }
        }
        public class Expression_additiveContext : ExpressionContext {
            public IToken bop;
            public ExpressionContext[] expression() {
                return GetRuleContexts<ExpressionContext>();
            }
            public ExpressionContext expression(int i) {
                return GetRuleContext<ExpressionContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_PLUS() { return GetToken(DataWindowParser.TOKEN_OP_PLUS, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_DASH() { return GetToken(DataWindowParser.TOKEN_OP_DASH, 0); }
            public Expression_additiveContext(ExpressionContext context) { CopyFrom(context); }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_additive(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_newContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_NEW() { return GetToken(DataWindowParser.TOKEN_KEY_NEW, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LBRACE() { return GetToken(DataWindowParser.TOKEN_OP_LBRACE, 0); }
            public Expression_new_propsContext expression_new_props() {
                return GetRuleContext<Expression_new_propsContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_RBRACE() { return GetToken(DataWindowParser.TOKEN_OP_RBRACE, 0); }
            public Expression_newContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_new; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_new(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_new_propsContext : ParserRuleContext {
            public Expression_assignContext[] expression_assign() {
                return GetRuleContexts<Expression_assignContext>();
            }
            public Expression_assignContext expression_assign(int i) {
                return GetRuleContext<Expression_assignContext>(i);
            }
            public Antlr4.Runtime.Tree.ITerminalNode[] TOKEN_OP_COMMA() { return GetTokens(DataWindowParser.TOKEN_OP_COMMA); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_COMMA(int i) {
                return GetToken(DataWindowParser.TOKEN_OP_COMMA, i);
            }
            public Expression_new_propsContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_new_props; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_new_props(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_assignContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_IDENTIFIER() { return GetToken(DataWindowParser.TOKEN_IDENTIFIER, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_EQUAL() { return GetToken(DataWindowParser.TOKEN_OP_EQUAL, 0); }
            public ExpressionContext expression() {
                return GetRuleContext<ExpressionContext>(0);
            }
            public Expression_assignContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_assign; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_assign(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class Expression_other_functionContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_IDENTIFIER() { return GetToken(DataWindowParser.TOKEN_IDENTIFIER, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_LPARENT() { return GetToken(DataWindowParser.TOKEN_OP_LPARENT, 0); }
            public Expression_listContext expression_list() {
                return GetRuleContext<Expression_listContext>(0);
            }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_OP_RPARENT() { return GetToken(DataWindowParser.TOKEN_OP_RPARENT, 0); }
            public Expression_other_functionContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_expression_other_function; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitExpression_other_function(this);
                else return visitor.VisitChildren(this);
            }
        }

        public class LiteralContext : ParserRuleContext {
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_CONST_INTEGER() { return GetToken(DataWindowParser.TOKEN_CONST_INTEGER, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_CONST_FLOAT() { return GetToken(DataWindowParser.TOKEN_CONST_FLOAT, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_CONST_DECIMAL() { return GetToken(DataWindowParser.TOKEN_CONST_DECIMAL, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_CONST_DOUBLE() { return GetToken(DataWindowParser.TOKEN_CONST_DOUBLE, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_CONST_STRING() { return GetToken(DataWindowParser.TOKEN_CONST_STRING, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_TRUE() { return GetToken(DataWindowParser.TOKEN_KEY_TRUE, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_KEY_FALSE() { return GetToken(DataWindowParser.TOKEN_KEY_FALSE, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_CONST_TIME() { return GetToken(DataWindowParser.TOKEN_CONST_TIME, 0); }
            public Antlr4.Runtime.Tree.ITerminalNode TOKEN_CONST_DATE() { return GetToken(DataWindowParser.TOKEN_CONST_DATE, 0); }
            public LiteralContext(ParserRuleContext parent, int invokingState)
                    : base(parent, invokingState) {
            }
            public override int RuleIndex { get { return RULE_literal; } }
            public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
                IDataWindowParserVisitor<TResult> typedVisitor = visitor as IDataWindowParserVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitLiteral(this);
                else return visitor.VisitChildren(this);
            }
        }
    }
}
