namespace System
{
    using System;

    /// <summary>
    /// Interface for cloning.
    /// </summary>
    /// <typeparam name="TModel">
    /// The source and destination type.
    /// </typeparam>
    public interface ICloneable<TModel>
    {
        /// <summary>
        /// Clone new instance which is the same with the older instance.
        /// </summary>
        /// <returns>The new instance.</returns>
        TModel Clone();
    }
}
