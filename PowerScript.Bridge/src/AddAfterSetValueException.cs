/*
 * Exception for calling Add after SetValue or Index, with a fixed message.
 */
using System;

namespace PowerScript.Bridge
{
    internal class AddAfterSetValueException : InvalidOperationException
    {
        public AddAfterSetValueException() : base("Cannot call Add after calling SetValue or Index.")
        { }
    }
}
