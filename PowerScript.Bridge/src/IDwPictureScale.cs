/*
 * Writable X and Y scale values held as shorts, reached through IDwPicture.Scale.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwPictureScale : IDwReadOnlyPictureScale, IDw<IDwPictureScale>, IDw
{
    new short X { get; set; }

    new short Y { get; set; }
}
