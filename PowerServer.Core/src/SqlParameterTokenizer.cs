/*
 * Tokenizes SQL text through the base class and keeps the SQL helper, the type mapper, three
 * resolved prefix strings, the resulting tokens and a parameter list that starts out empty.
 */
using System.Collections.Generic;
using RalmeLia.Data;

internal sealed partial class SqlParameterTokenizer : SqlTokenizerBase
{
    private readonly ISqlGenerationHelper sqlHelper;

    private readonly ITypeMapper typeMapper;

    private readonly IList<string> prefixes;

    private readonly IList<string> tokens;

    private IReadOnlyList<IAdoDbParameter> parameters;

    private string sqlText;

    public SqlParameterTokenizer(string sql, ISqlGenerationHelper sqlHelper, ITypeMapper typeMapper) : base(sql)
    {
        this.sqlHelper = sqlHelper;

        this.typeMapper = typeMapper;

        this.prefixes = [StringResolver.Resolve(-1034320940), StringResolver.Resolve(-1034320932), StringResolver.Resolve(-1034320956)];

        // The base constructor has already received the same SQL text, so its tokens are ready at
        // this point.
        tokens = base.GetTokens();

        this.SetParameters(new List<IAdoDbParameter>());
    }

    private void SetParameters(IReadOnlyList<IAdoDbParameter> value) => parameters = value;
}
