/*
 * Writable help type settings: Value, one string for each of ImportFile, SaveAs and the Set
 * members, and Retrieve as a nested IDwHelpRetrieve.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwHelpTypeId : IDwReadOnlyHelpTypeId, IDw<IDwHelpTypeId>, IDw
{
    new string Value { get; set; }

    new string ImportFile { get; set; }

    new IDwHelpRetrieve Retrieve { get; set; }

    new string SaveAs { get; set; }

    new string SetCrosstab { get; set; }

    new string SetFilter { get; set; }

    new string SetSort { get; set; }

    new string SetSortExpr { get; set; }
}
