/*
 * Parses a SQL string with the SqlSelect grammar and reduces it to an ISqlSelect. The result is
 * null when parsing fails, a union flag for union queries, and otherwise the list of select items
 * built by SelectItemBuilder. One stateless instance serves every call through the static Analyze,
 * and each call creates its own lexer, token stream and parser.
 */
using Antlr4.Runtime;
using RalmeLia.Data;
using SqlSelect.Grammar.Antlr;
using System.IO;
using System.Text;

namespace DallaVo.Data
{
    internal class SqlSelectAnalyzer
    {
        private static readonly SqlSelectAnalyzer _instance = new SqlSelectAnalyzer();

        private SqlSelectAnalyzer()
        {
        }

        public static ISqlSelect Analyze(string sql)
        {
            return _instance.ParseSql(sql);
        }

        private ISqlSelect ParseSql(string sql)
        {
            // 创建输入流
            var input = CharStreams.fromString(sql);

            // 创建lexer
            var lexer = new SqlSelectLexer(input, new StringWriter(), new StringWriter());

            // 创建词法符号的缓冲区
            var tokens = new CommonTokenStream(lexer);

            // 用来保存Syntax错误的字符串缓存
            var strBuffer = new StringBuilder();
            // 将strBuffer封装在StringWriter流中
            var errorWriter = new StringWriter(strBuffer);

            // 创建parser
            var parser = new SqlSelectParser(tokens, null, errorWriter);

            // 调用parser规则开始解析
            var context = parser.sqlselect();
            // The parser writes syntax errors into strBuffer, so any text there makes the result
            // null.
            if (strBuffer.Length <= 0)
            {
                // 词法解析的source输入流在EOF符处终止，在下面两种情况下，输入sql解析完成
                // 1) 上面也调了此方法，但解析在最外层的括号处终止了tokens输入流的监听，因此导致对source输入流的监听提前终止
                // 2) sql 中含有上下文无关的字符，在toke中无法找到对应的token，该字符会被丢弃
                tokens.Fill();
                // Size counts every token including EOF, so Index + 1 equal to Size means the
                // parse reached EOF. Any tokens left over mean trailing input the rule did not
                // cover, and null is returned.
                if (tokens.Size == tokens.Index + 1)
                {
                    return ParseSqlSelect(context);
                }
            }

            // 无法解析的sql
            return null;
        }

        /// <summary>
        /// Unions only set HasUnion; their select items are not parsed, so SelectClause stays null.
        /// </summary>
        private ISqlSelect ParseSqlSelect(SqlSelectParser.SqlselectContext context)
        {
            var sqlSelect = new SqlSelect();

            if (context.union != null)
            {
                sqlSelect.HasUnion = true;
            }
            else
            {
                var clauseContext = context.select_clause();
                sqlSelect.SelectClause = ParseSelectClause(clauseContext);
            }

            return sqlSelect;
        }

        /// <summary>
        /// Builds one SelectItem for each select-list entry, in source order.
        /// </summary>
        private ISelectClause ParseSelectClause(SqlSelectParser.Select_clauseContext context)
        {
            var items = new System.Collections.Generic.List<ISelectItem>();
            var selectItemsContext = context.select_list().select_item();
            foreach (var itemContext in selectItemsContext)
            {
                var item = SelectItemBuilder.Build(itemContext);
                items.Add(item);
            }
            return new SelectClause(items);
        }
    }
}
