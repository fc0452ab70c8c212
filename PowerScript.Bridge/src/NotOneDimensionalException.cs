/*
 * Thrown when a one-dimensional operation meets an array of another rank.
 */
using System;

namespace PowerScript.Bridge
{
    internal class NotOneDimensionalException : ArgumentException
    {
        public NotOneDimensionalException() : base("Array was not a one-dimensional array.")
        { }
    }
}
