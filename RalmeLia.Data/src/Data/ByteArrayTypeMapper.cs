using System;
using System.Collections.Concurrent;

namespace RalmeLia.Data
{
    /// <summary>
    /// Chooses a binary mapping by key use and size: the key mapping for keys and indexes, the
    /// default one otherwise; a size other than the chosen mapping's gives a bounded mapping up to
    /// the maximum bounded length, and the unbounded mapping above it.
    /// </summary>
    public class ByteArrayTypeMapper : IByteArrayTypeMapper
    {
        private readonly ConcurrentDictionary<int, TypeMapping> _boundedMappings = new ConcurrentDictionary<int, TypeMapping>();
        private readonly int _maxBoundedLength;
        private readonly TypeMapping _defaultMapping;
        private readonly TypeMapping _unboundedMapping;
        private readonly TypeMapping _keyMapping;
        private readonly Func<int, TypeMapping> _createBoundedMapping;

        public ByteArrayTypeMapper(
            int maxBoundedLength,
            TypeMapping defaultMapping,
            TypeMapping unboundedMapping,
            TypeMapping keyMapping,
            Func<int, TypeMapping> createBoundedMapping)
        {
            _maxBoundedLength = maxBoundedLength;
            _defaultMapping = defaultMapping;
            _unboundedMapping = unboundedMapping;
            _keyMapping = keyMapping;
            _createBoundedMapping = createBoundedMapping;
        }

        public virtual TypeMapping FindMapping(bool keyOrIndex, int? size)
        {
            var mapping = keyOrIndex ? _keyMapping : _defaultMapping;
            if (size.HasValue && size != mapping.Size)
            {
                return size <= _maxBoundedLength
                    ? _boundedMappings.GetOrAdd(size.Value, _createBoundedMapping)
                    : _unboundedMapping;
            }

            return mapping;
        }
    }
}
