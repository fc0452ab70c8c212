/*
 * Plain is 0, so an unset DwDataFormat reads as Plain.
 */
namespace PowerServer.Core;

public enum DwDataFormat
{
    Plain = 0,
    DwFormat = 1,
    DwFormatWithChildrenDw = 2
}
