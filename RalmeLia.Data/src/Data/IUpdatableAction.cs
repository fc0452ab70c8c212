/*
 * An updatable item whose work is a delegate that receives an ISaveContext.
 */
namespace RalmeLia.Data
{
    using System;

    internal interface IUpdatableAction : IUpdatable 
    {
        Action<ISaveContext> SaveAction { get; }
    }
}
