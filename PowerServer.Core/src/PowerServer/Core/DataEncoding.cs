/*
 * None (0) is the default, and each UTF form comes with and without a byte order mark.
 */
namespace PowerServer.Core
{
    internal enum DataEncoding
    {
        None = 0,

        Ansi = 1,
        Ascii = 2,

        Utf8Bom = 3,
        Utf8Nobom = 4,

        Utf16LeBom = 5,
        Utf16LeNoBom = 6,
        Utf16BeBom = 7,
        Utf16BeNoBom = 8
    }
}
