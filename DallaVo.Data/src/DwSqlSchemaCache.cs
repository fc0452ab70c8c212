/*
 * Holds settings for an in-memory schema cache: a sliding expiration defaulting to 1200 and a
 * MemoryCacheOptions instance created once per object and exposed read-only.
 */
using System;
using System.ComponentModel;
using Microsoft.Extensions.Caching.Memory;

namespace DallaVo.Data
{
    internal class DwSqlSchemaCache : IDwSqlSchemaCache
    {
        public long ItemSlidingExpiration { get; set; } = 1200;

        public DwSqlSchemaCache()
        {
            MemoryCacheOptions = new MemoryCacheOptions();
        }

        /// <summary>
        /// Kept only as a settable value; nothing in this class reads it.
        /// </summary>
        [Obsolete("The property is deprecated.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long CacheMemoryLimitMegabytes { get; set; }
        
        [Obsolete("The property is deprecated.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long PhysicalMemoryLimitPercentage { get; set; }
        
        public MemoryCacheOptions MemoryCacheOptions { get; }
    }
}
