/*
 * Cursor is 0 and the default, and the rest follow implicitly from 1 to 4.
 */
namespace PowerServer.Core
{
    public enum DynamicDeclareType
    {
        Cursor = 0,
        Procedure,
        SelectCommand,
        NonSelectCommand,
        SelectBlobBeginCommand
    }
}
