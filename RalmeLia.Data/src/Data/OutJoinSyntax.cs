/*
 * Selects how outer joins are written: PB syntax or ANSI syntax.
 */
namespace RalmeLia.Data
{
    public enum OutJoinSyntax
    {
        PB,
        ANSI
    }
}
