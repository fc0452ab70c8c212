// ReSharper disable once CheckNamespace
using DallaVo.Data;

namespace RalmeLia.Data;

public static class DwFunctionManager
{
    /// <summary>
    /// This only forwards TClass to DwExpressionEvalFactory.Current, and any checks or duplicate
    /// handling happen there.
    /// </summary>
    public static void AddGlobalFunction<TClass>() where TClass : class
    {
        // 전역함수
        DwExpressionEvalFactory.Current.AddGlobalFunc<TClass>();
    }
}
