/*
 * Tokenizer that is both IEnumerator and IEnumerable of SqlToken over the SqlText it holds.
 */
namespace RalmeLia.Data;

public interface ISqlTokenizer : IEnumerator<SqlToken>, IEnumerable<SqlToken>
{
    string SqlText { get; }
}
