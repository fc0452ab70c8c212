/*
 * Model-set result whose constructors pass straight to the base; the parameterless one uses a null
 * list, format code -1 and JSON values.
 */
using RalmeLia.Data;
using System.Collections.Generic;

internal sealed class DynamicModelResult : DynamicModelSetBase
{
    #region [ Ctors ]

    public DynamicModelResult()
        : this(null!, -1, DataFormat.Json)
    {
    }

    public DynamicModelResult(IReadOnlyList<DynamicModel> result, int dataFormat, DataFormat valueFormat)
        : base(result, dataFormat, valueFormat)
    {
    }

    #endregion
}
