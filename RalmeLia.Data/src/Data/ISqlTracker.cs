/*
 * Internal tracker that also exposes the IUpdatableSql it carries.
 */
namespace RalmeLia.Data;

internal interface ISqlTracker : IMapperTracker
{
    IUpdatableSql UpdatableSql { get; }
}
