/*
 * Writable Xslfop settings with one flag, Print.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwPdfXslfop : IDwReadOnlyPdfXslfop, IDw<IDwPdfXslfop>, IDw
{
    new bool Print { get; set; }
}
