/*
 * Declares a named value source that can be read as a raw object, a string, or a nullable int,
 * bool, double, decimal or DateTime.
 */
using System;

namespace RalmeLia.Data
{
    internal interface IValueNodeReader
    {
        string Name { get; }

        object ReadValue();

        string ReadAsString();

        int? ReadAsInt32();

        bool? ReadAsBoolean();

        double? ReadAsDouble();

        decimal? ReadAsDecimal();

        DateTime? ReadAsDateTime();
    }
}
