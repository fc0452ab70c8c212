/*
 * Records whether any method added through AddMethod is marked for query, and passes every method
 * on to the base metadata.
 */
using RalmeLia.Expressions;

namespace DallaVo.Data;

public class DwCompileMethodMetadata : CompileMethodMetadata
{
    public bool HasForQuery { get; private set; }

    public DwCompileMethodMetadata(string name, PbExprMethodDataInfo method) : base(name, method)
    {
    }

    public DwCompileMethodMetadata(CompileMethodMetadata metadata) : base(metadata)
    {
    }

    public override void AddMethod(MethodDataInfo<System.Linq.Expressions.Expression, System.Linq.Expressions.ParameterExpression> method)
    {
        // The flag is only ever set to true, so later non-query methods never clear it; the cast
        // throws for any other method type.
        if (((PbExprMethodDataInfo)method).IsForQuery)
        { 
            HasForQuery = ((PbExprMethodDataInfo)method).IsForQuery;
        }
        
        base.AddMethod(method);
    }
}
