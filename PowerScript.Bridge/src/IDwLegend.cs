/*
 * Writable legend that is itself an IExpressionable of DwLegendLocationType and has a replaceable
 * DispAttr.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwLegend : IDwReadOnlyLegend, IReadOnlyExpressionable<DwLegendLocationType>, IDw<IDwLegend>, IDw, IExpressionable<DwLegendLocationType>, IDw<IExpressionable<DwLegendLocationType>>
{
    new IDwDispAttr DispAttr { get; set; }
}
