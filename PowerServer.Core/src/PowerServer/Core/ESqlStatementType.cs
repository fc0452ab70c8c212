/*
 * Nothing (0) is the default, and values are explicit up to Execute at 8.
 */
namespace PowerServer.Core;

public enum ESqlStatementType
{
    Nothing = 0,
    Select = 1,
    Insert = 2,
    Update = 3,
    Delete = 4,
    Selectblob = 5,
    Updateblob = 6,
    Procedure =7,
    Execute = 8
}
