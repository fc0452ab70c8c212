/*
 * Picks a column mapper for a DataWindow by asking each registered mapper, in list order, whether
 * it can handle it. The first that accepts is returned, or null if none does.
 */
using DallaVo.Data;
using System.Collections.Generic;

namespace PowerServer.NetBuild.DWExport
{
    internal static class SelectColumnMapperFactory
    {
        private static readonly IList<ISelectColumnMapper> mappers;
        static SelectColumnMapperFactory()
        {
            // The instances are created once and reused for every DataWindow, so mappers must not
            // keep per-call state.
            mappers = new List<ISelectColumnMapper>()
            {
                new SelectColumnMapper(),
                new PbSelectColumnMapper(),
            };
        }
        public static ISelectColumnMapper GetSelectColumnMapper(IDwMeta dwMeta)
        {
            foreach (var mapper in mappers)
            {
                if (mapper.CanMappingDwColumn(dwMeta))
                {
                    return mapper;
                }
            }
            return null;
        }
    }
}
