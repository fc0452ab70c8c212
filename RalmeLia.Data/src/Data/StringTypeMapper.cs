using System;
using System.Collections.Concurrent;

namespace RalmeLia.Data
{
    /// <summary>
    /// Chooses a string mapping by unicode, key use and length: the key mapping for keys and
    /// indexes, the default one otherwise; a length other than the chosen mapping's size gives a
    /// bounded mapping up to the maximum bounded length, and the unbounded mapping above it.
    /// </summary>
    public class StringTypeMapper : IStringTypeMapper
    {
        /// <summary>
        /// GetOrAdd may run the factory more than once for the same length under concurrent calls,
        /// but only one mapping is stored and returned.
        /// </summary>
        private readonly ConcurrentDictionary<int, TypeMapping> _boundedAnsiMappings = new ConcurrentDictionary<int, TypeMapping>();
        private readonly ConcurrentDictionary<int, TypeMapping> _boundedUnicodeMappings = new ConcurrentDictionary<int, TypeMapping>();
        private readonly int _maxBoundedAnsiLength;
        private readonly TypeMapping _defaultAnsiMapping;
        private readonly TypeMapping _unboundedAnsiMapping;
        private readonly TypeMapping _keyAnsiMapping;
        private readonly Func<int, TypeMapping> _createBoundedAnsiMapping;
        private readonly int _maxBoundedUnicodeLength;
        private readonly TypeMapping _defaultUnicodeMapping;
        private readonly TypeMapping _unboundedUnicodeMapping;
        private readonly TypeMapping _keyUnicodeMapping;
        private readonly Func<int, TypeMapping> _createBoundedUnicodeMapping;

        public StringTypeMapper(
            int maxBoundedAnsiLength,
            TypeMapping defaultAnsiMapping,
            TypeMapping unboundedAnsiMapping,
            TypeMapping keyAnsiMapping,
            Func<int, TypeMapping> createBoundedAnsiMapping,
            int maxBoundedUnicodeLength,
            TypeMapping defaultUnicodeMapping,
            TypeMapping unboundedUnicodeMapping,
            TypeMapping keyUnicodeMapping,
            Func<int, TypeMapping> createBoundedUnicodeMapping)
        {
            _maxBoundedAnsiLength = maxBoundedAnsiLength;
            _defaultAnsiMapping = defaultAnsiMapping;
            _unboundedAnsiMapping = unboundedAnsiMapping;
            _keyAnsiMapping = keyAnsiMapping;
            _createBoundedAnsiMapping = createBoundedAnsiMapping;
            _maxBoundedUnicodeLength = maxBoundedUnicodeLength;
            _defaultUnicodeMapping = defaultUnicodeMapping;
            _unboundedUnicodeMapping = unboundedUnicodeMapping;
            _keyUnicodeMapping = keyUnicodeMapping;
            _createBoundedUnicodeMapping = createBoundedUnicodeMapping;
        }

        public virtual TypeMapping FindMapping(bool unicode, bool keyOrIndex, int? maxLength)
            => unicode
                ? FindMapping(keyOrIndex, maxLength, _maxBoundedUnicodeLength, _unboundedUnicodeMapping,
                    _defaultUnicodeMapping, _keyUnicodeMapping, _boundedUnicodeMappings, _createBoundedUnicodeMapping)
                : FindMapping(keyOrIndex, maxLength, _maxBoundedAnsiLength, _unboundedAnsiMapping,
                    _defaultAnsiMapping, _keyAnsiMapping, _boundedAnsiMappings, _createBoundedAnsiMapping);

        private static TypeMapping FindMapping(
            bool keyOrIndex,
            int? maxLength,
            int maxBoundedLength,
            TypeMapping unboundedMapping,
            TypeMapping defaultMapping,
            TypeMapping keyMapping,
            ConcurrentDictionary<int, TypeMapping> boundedMappings,
            Func<int, TypeMapping> createBoundedMapping)
        {
            // A null maxLength always returns the key or default mapping.
            var mapping = keyOrIndex ? keyMapping : defaultMapping;
            // For example, with a default mapping of size 255 and a maximum bounded length of
            // 4000: 255 returns the default, 100 a cached bounded mapping for 100, and 5000 the
            // unbounded mapping.
            if (maxLength.HasValue && maxLength != mapping.Size)
            {
                // A key column with a differing length loses the key mapping too. Zero or negative
                // lengths are not rejected and fall into the bounded branch.
                return maxLength <= maxBoundedLength
                    ? boundedMappings.GetOrAdd(maxLength.Value, createBoundedMapping)
                    : unboundedMapping;
            }

            return mapping;
        }
    }
}
