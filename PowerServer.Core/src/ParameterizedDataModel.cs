using RalmeLia.Data;
using System.Collections.Generic;

internal sealed partial class ParameterizedDataModel : DynamicModelSetBase
{
    private readonly DataFormatHandler _formatHandler;
    private readonly IReadOnlyList<ParamValue> _parameters;

    /// <summary>
    /// Defaults to no models, no parameters, index -1 and data format Json.
    /// </summary>
    public ParameterizedDataModel() : this(null, null, -1, DataFormat.Json)
    {
    }

    public ParameterizedDataModel(IReadOnlyList<DynamicModel> models, IEnumerable<ParamValue> parameters, int index, DataFormat dataFormat)
        : base(models, index, dataFormat)
    {
        // The format handler is chosen once from the data format at construction.
        _formatHandler = DataFormatHandlers.Get(dataFormat);
        _parameters = CreateParameters(parameters);
    }

    /// <summary>
    /// The output parameters the result set came with; none when it came with none.
    /// </summary>
    private static IReadOnlyList<ParamValue> CreateParameters(IEnumerable<ParamValue> parameters) => parameters?.ToList() ?? new List<ParamValue>();
}
