/*
 * Source-kind tag "Dw" under which expression methods and refactor parser options are registered.
 */
namespace DallaVo.Data
{
    internal class DwSourceKind
    {
        public const string Dw = nameof(Dw);
    }
}
