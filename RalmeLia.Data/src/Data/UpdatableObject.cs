/*
 * Pairs a custom trackable with the parameters given to Track, as an OtherUpdatable-type updatable
 * that is passed to the executor unchanged.
 */
namespace RalmeLia.Data
{
    internal class UpdatableObject : IUpdatable
    {
        public UpdatableObject(IMapperTrackable mapperTrackable, object[] parms)
        {
            MapperTrackable = mapperTrackable;
            Parms = parms;
        }
        public IMapperTrackable MapperTrackable { get;  }
        public object[] Parms { get; }
        public UpdateType UpdateType
        {
            get
            {
                return UpdateType.OtherUpdatable;
            }
        }
    }
}
