/*
 * Writable clip margins reached through IDwPicture.Clip, one short per side, with the bottom side
 * named Buttom.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwPictureClip : IDwReadOnlyPictureClip, IDw<IDwPictureClip>, IDw
{
    new short Buttom { get; set; }

    new short Left { get; set; }

    new short Right { get; set; }

    new short Top { get; set; }
}
