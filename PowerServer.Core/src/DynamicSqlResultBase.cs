/*
 * Base for dynamic SQL results. It is built with an empty request and holds an integer result that
 * only subclasses can set.
 */
using PowerServer.Core;

internal abstract class DynamicSqlResultBase : BaseResult, IDynamicSqlBaseResult, IBaseResult
{
    private int _result;

    public DynamicSqlResultBase(ResultBase response) : base(new RequestMainDataBase(), response)
    {
    }

    public int Result
    {
        get { return _result; }

        protected set { _result = value; }
    }
}
