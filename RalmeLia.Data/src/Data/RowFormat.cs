/*
 * Internal row formats, named Normal, Simple and Delete.
 */
namespace RalmeLia.Data
{
    internal enum RowFormat
    {
        Normal,
        Simple,
        Delete
    }
}
