/*
 * Writable distill settings with one flag, CustomPostScript.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwPdfDistill : IDwReadOnlyPdfDistill, IDw<IDwPdfDistill>, IDw
{
    new bool CustomPostScript { get; set; }
}
