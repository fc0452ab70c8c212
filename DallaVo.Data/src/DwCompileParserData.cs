/*
 * Carries the IDwExpression for a Dw compile; it is passed through the parser options as custom
 * data.
 */
namespace DallaVo.Data
{
    internal class DwCompileParserData
    {
        public DwCompileParserData(IDwExpression dwExpression)
        {
            DwExpression = dwExpression;
        }

        public IDwExpression DwExpression { get; }
    }
}
