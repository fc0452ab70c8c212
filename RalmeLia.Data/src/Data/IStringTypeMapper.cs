/*
 * Declares the lookup of a string TypeMapping by Unicode, key-or-index use and an optional maximum
 * length.
 */
namespace RalmeLia.Data
{
    public interface IStringTypeMapper
    {
        TypeMapping FindMapping(
            bool unicode,
            bool keyOrIndex,
            int? maxLength);
    }
}
