/*
 * Wraps the given save callback in an UpdatableAction once, at construction, and reports its
 * tracker type as Action.
 */
using System;

namespace RalmeLia.Data
{
    internal class ActionTracker : IActionTracker
    {
        public ActionTracker(Action<ISaveContext> saveAction)
        {
            UpdatableAction = new UpdatableAction(saveAction);
        }

        #region "I  M A P P E R  O B J E C T  T R A C K E R"

        public IUpdatableAction UpdatableAction { get; }
        public TrackerType TrackerType => TrackerType.Action;

        #endregion
    }
}
