/*
 * Writable help settings: a DwHelpCommand, a file name and a nested IDwHelpTypeId.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwHelp : IDwReadOnlyHelp, IDw<IDwHelp>, IDw
{
    new DwHelpCommand Command { get; set; }

    new string File { get; set; }

    new IDwHelpTypeId TypeId { get; set; }
}
