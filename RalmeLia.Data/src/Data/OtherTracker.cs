/*
 * Holds a custom trackable and its parameters so GetUpdatables can add it unchanged as
 * OtherTrackable work.
 */
namespace RalmeLia.Data
{
    internal class OtherTracker : IOtherTracker, IMapperTracker
    {
        public OtherTracker(UpdatableObject updatableObject)
        {
            this.UpdatableObject = updatableObject;
        }
        public UpdatableObject UpdatableObject { get; }
        public TrackerType TrackerType
        {
            get
            {
                return TrackerType.OtherTrackable;
            }
        }

    }
}
