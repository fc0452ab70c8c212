using System;
using System.Collections.Generic;

namespace RalmeLia.Commons
{
    /// <summary>
    /// Argument guards. Each returns the value it checked.
    /// </summary>
    public static class Check
    {
        /// <summary>
        /// For a non-nullable value type T the null test never holds, so such values always pass.
        /// </summary>
        public static T NotNull<T>(T value, string parameterName)
        {
            if (value is null)
            {
                throw new ArgumentNullException(parameterName);
            }

            return value;
        }

        public static string NotEmpty(string value, string parameterName)
        {
            if (value is null)
            {
                throw new ArgumentNullException(parameterName);
            }

            // Whitespace-only text counts as empty: "  " throws ArgumentException, not
            // ArgumentNullException.
            if (value.Trim().Length == 0)
            {
                throw new ArgumentException($"The argument '{parameterName}' cannot be empty.", parameterName);
            }

            return value;
        }

        /// <summary>
        /// A null collection throws ArgumentNullException here, before the count is tested.
        /// </summary>
        public static IReadOnlyCollection<T> NotEmpty<T>(IReadOnlyCollection<T> value, string parameterName)
        {
            NotNull(value, parameterName);

            if (value.Count == 0)
            {
                throw new ArgumentException($"The collection '{parameterName}' cannot be empty.", parameterName);
            }

            return value;
        }
    }
}
