/*
 * Internal kinds of updatable item; IUpdatable.UpdateType returns one of these.
 */
namespace RalmeLia.Data
{
    internal enum UpdateType
    {
        ModelUpdate,
        SqlUpdate,
        SqlBuilder,
        Action,
        OtherUpdatable
    }
}
