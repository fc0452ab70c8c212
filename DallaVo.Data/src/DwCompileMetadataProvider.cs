/*
 * Limits derived metadata providers to the "Dw" source kind.
 */
using RalmeLia.Expressions;
using System.Linq.Expressions;

namespace DallaVo.Data
{
    internal abstract class DwCompileMetadataProvider : CompileMetadataProvider
    {
        public override string[] SupportKinds => new[] { "Dw" };
    }
}
