/*
 * Parses raw expression text into an ANTLR ExpressionContext and memoises the tree for each exact
 * string, so repeated expressions are parsed once.
 */
using Antlr4.Runtime;
using Common.Grammar.Antlr;
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Commons;
using RalmeLia.Data;
using System;
using System.Data;
using System.IO;
using System.Linq.Expressions;
using System.Text;

namespace RalmeLia.Expressions;

internal abstract class ParserBase
{
    private readonly CacheCollection<string, CommonParser.ExpressionContext> _cache;
    public ParserBase(IServiceProvider provider)
    {
        // When no ICacheProvider is registered, GetService returns null and CacheCollection keeps
        // the trees in its own dictionary. The identity key generator makes each key RAW_STRING_
        // followed by the raw text.
        _cache = new CacheCollection<string, CommonParser.ExpressionContext>(provider.GetService<ICacheProvider>(), CacheSourceKind.RAW_STRING, x => x);
    }

    protected CommonParser.ExpressionContext GetContext(string raw)
    {
        return _cache.GetOrSet(raw, () =>
        {
            var parserOut = new StringWriter();
            var parserMsg = new StringBuilder();
            var parserError = new StringWriter(parserMsg);
            // Lexer errors go to the parser's error writer, so they are checked with its errors.
            var stream = new CommonTokenStream(new CommonLexer(CharStreams.fromString(raw), new StringWriter(), parserError));
            var parser = new CommonParser(stream, parserOut, parserError);
            var context = parser.expression();
            // Any lexer or parser message fails the parse with the text and the messages. Because
            // the throw happens inside the factory, GetOrSet stores nothing and the same text is
            // parsed again next time.
            if (parserMsg.Length > 0)
            {
                throw new SyntaxErrorException(raw + ", " + parserMsg.ToString());
            }
            return context;
        });
    }
}
