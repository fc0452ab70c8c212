/*
 * Modifiable SQL builder. It adds parameters, gives the placeholder text for a parameter name,
 * resets itself, clones, and converts to a read-only builder.
 */
using System;

namespace RalmeLia.Data
{
    public interface ISqlBuilder : ISqlBuilderBase, ICloneable<ISqlBuilder>
    {
        ISqlReadOnlyBuilder ToReadOnly();

        bool AddParameters(params ISqlParameter[] parameters);
        
        string GetParameterPlacehold(string name);
        
        ISqlBuilder Reset();
    }
}
