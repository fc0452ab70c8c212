/*
 * Writable pie settings holding one replaceable IDwDispAttr.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwPie : IDwReadOnlyPie, IDw<IDwPie>, IDw
{
    new IDwDispAttr DispAttr { get; set; }
}
