/*
 * Picks a TypeMapping for byte arrays from key-or-index use and an optional size.
 */
namespace RalmeLia.Data;

public interface IByteArrayTypeMapper
{
    TypeMapping FindMapping(bool keyOrIndex, int? size);
}
