/*
 * Writable ink settings, all plain values. Width is a ushort, so unlike Height it cannot hold a
 * negative number.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwInk : IDwReadOnlyInk, IDw<IDwInk>, IDw
{
    new bool AntiAliased { get; set; }

    new int Color { get; set; }

    new int Height { get; set; }

    new bool IgnorePressure { get; set; }

    new DwInkPentip Pentip { get; set; }

    new short Transparency { get; set; }

    new ushort Width { get; set; }
}
