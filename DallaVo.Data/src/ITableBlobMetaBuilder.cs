/*
 * Declares a builder that works from a read-only list of property metadata.
 */
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
    interface ITableBlobMetaBuilder
    {
        void Build(IReadOnlyList<IPropertyMeta> properties);
    }
}
