/*
 * Holds ink picture data and its background image as raw bytes.
 */
namespace DallaVo.Data;

public struct InkPicture
{
    public byte[] Data { get; set; }
    public byte[] BackImage { get; set; }
}
