/*
 * Embedded property that is filled by querying another model type. It holds the query selector,
 * the query expression and cascade flags. CascadeCreate can be set, while CascadeDelete and
 * IsQueryByKey are read-only.
 */
using System;

namespace RalmeLia.Data
{
    public interface IModelEmbedded : IEmbedded
    {
        Type ModelType { get; }

        QuerySelector QuerySelector { get; set; }

        string QueryExpression { get; set; }

        bool CascadeCreate { get; set; }

        bool CascadeDelete { get; }

        bool IsQueryByKey { get; }
    }
}
