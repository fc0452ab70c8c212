/*
 * Writable Argument and Criteria strings, reached through IDwHelpTypeId.Retrieve.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwHelpRetrieve : IDwReadOnlyHelpRetrieve, IDw<IDwHelpRetrieve>, IDw
{
    new string Argument { get; set; }

    new string Criteria { get; set; }
}
