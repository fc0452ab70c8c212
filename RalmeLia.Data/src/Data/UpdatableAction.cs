/*
 * Wraps a save callback as an Action-type updatable so it reaches the executor in the same list as
 * model and SQL work.
 */
using System;
namespace RalmeLia.Data
{
    internal class UpdatableAction : IUpdatableAction, IUpdatable
    {
        public UpdatableAction(Action<ISaveContext> saveAction)
        {
            SaveAction = saveAction;
        }
        public UpdateType UpdateType
        {
            get
            {
                return UpdateType.Action;
            }
        }

        public Action<ISaveContext> SaveAction { get; }
    }
}
