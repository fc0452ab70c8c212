/*
 * Model states, with NotTracked set below the others at -1.
 */
namespace RalmeLia.Data
{
    public enum ModelState
    {
        NotTracked = -1,
        NotModified,
        Modified,
        New,
        /// <summary>
        /// Modified | New is 1 | 2 = 3, so Deleted follows as 4, and a bitwise test for Modified or
        /// New also matches NewModified.
        /// </summary>
        NewModified = Modified | New,
        Deleted
    }
}
