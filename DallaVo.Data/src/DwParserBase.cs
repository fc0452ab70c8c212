/*
 * Turns raw DataWindow expression text into an ANTLR dw_expression parse tree and caches the tree
 * under the DW_RAW_STRING category, using the raw text itself as the key. The cache provider comes
 * from the service provider passed in, so subclasses share whatever caching that provider gives.
 * On a cache miss the text is lexed and parsed, error output is captured into string builders, and
 * a SyntaxErrorException is thrown when errors were written.
 */
using Antlr4.Runtime;
using DataWindow.Grammar.Antlr;
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Expressions;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace DallaVo.Data
{
    abstract class DwParserBase
    {
        private readonly CacheCollection<string, DataWindowParser.Dw_expressionContext> _cache;
        public DwParserBase(IServiceProvider provider)
        {
            var _cacheProvider = provider.GetService<ICacheProvider>();
            // The key selector x => x makes the raw expression string its own cache key, so texts
            // that differ only in whitespace or case are parsed and cached separately.
            _cache = new CacheCollection<string, DataWindowParser.Dw_expressionContext>
                (_cacheProvider, DwCacheSourceKind.DW_RAW_STRING, x => x);
        }

        protected DataWindowParser.Dw_expressionContext GetContext(string raw)
        {
            var dwContext = _cache.GetOrSet(raw, () =>
            {
                var stream = CharStreams.fromString(raw);
                StringBuilder lexerErrors = new StringBuilder();
                // Lexer standard output goes to a discarded writer, while lexer error output
                // accumulates in lexerErrors.
                var lexer = new DataWindowLexer(stream, new StringWriter(), new StringWriter(lexerErrors));
                var tokenStream = new CommonTokenStream(lexer);

                StringBuilder parserErrors = new StringBuilder();

                // This parser writer also appends to lexerErrors, so anything the parser writes
                // through it throws below unconditionally, with no exemption for comment-only
                // input.
                var dwTextWriter = new StringWriter(lexerErrors);
                var winTextWriter = new StringWriter(parserErrors);

                var parser = new DataWindowParser(tokenStream, dwTextWriter, winTextWriter);
                var dwExpression = parser.dw_expression();

                if (lexerErrors.Length > 0)
                    throw new SyntaxErrorException(lexerErrors.ToString());

                // A parse error is ignored when every token is a comment or EOF, treating input
                // with no substantive tokens as valid.
                if (parserErrors.Length > 0)
                {
                    var allTokeinIsHiddenChannel = tokenStream.GetTokens()
                        .All(x => x.Type == DataWindowLexer.ML_COMMENT || x.Type == DataWindowLexer.SL_COMMENT || x.Type == TokenConstants.EOF);

                    if (!allTokeinIsHiddenChannel)
                        throw new SyntaxErrorException(parserErrors.ToString());
                }

                return dwExpression;
            });

            return dwContext;
        }
    }
}
