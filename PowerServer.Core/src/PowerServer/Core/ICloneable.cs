/*
 * Clone returns T rather than object, and T must be a reference type.
 */
namespace PowerServer.Core;

public interface ICloneable<T>
    where T : class
{
    T Clone();
}
