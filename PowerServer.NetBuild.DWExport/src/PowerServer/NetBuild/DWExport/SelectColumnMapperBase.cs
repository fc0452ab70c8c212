/*
 * Holds the default check. Crosstab and Composite DataWindows are refused and every other style is
 * accepted. Both mappers call this check before testing their SQL prefix.
 */
using DallaVo.Data;

namespace PowerServer.NetBuild.DWExport
{
    internal abstract class SelectColumnMapperBase : ISelectColumnMapper
    {
        public abstract bool MappingDwColumn(IDwMeta dwMeta);

        public virtual bool CanMappingDwColumn(IDwMeta dwMeta)
        {
            if (dwMeta.DataWindow.Processing == DwStyle.Crosstab || dwMeta.DataWindow.Processing == DwStyle.Composite)
            {
                return false;
            }
            return true;
        }
    }
}
