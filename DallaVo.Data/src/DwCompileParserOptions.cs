/*
 * Sets a compile's source kind to "Dw" and takes its declared type from the data source's
 * ModelType.
 */
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    internal class DwCompileParserOptions : CompileParserOptions
    {
        public DwCompileParserOptions(string expression, IDwMeta dwMeta, DwCompileParserData customData = null) : base(expression, "Dw", dwMeta.ModelType, dwMeta, customData)
        {

        }
    }
}
