/*
 * Thrown when a two-dimensional operation meets an array of another rank.
 */
using System;

namespace PowerScript.Bridge
{
    internal class NotTwoDimensionalException : ArgumentException
    {
        public NotTwoDimensionalException() : base("Array was not a two-dimensional array.")
        { }
    }
}
