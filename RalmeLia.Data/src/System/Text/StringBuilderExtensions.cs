using System.Collections.Generic;

namespace System.Text
{
    /// <summary>
    /// Defines extension methods for <see cref="StringBuilder"/>.
    /// </summary>
    internal static class StringBuilderExtensions
    {
        /// <summary>
        /// Appends the specified list of values to <paramref name="stringBuilder"/>.
        /// </summary>
        /// <param name="stringBuilder">The target string builder.</param>
        /// <param name="values">The list of values to append to <paramref name="stringBuilder"/>.</param>
        /// <param name="separator">The separator used to concatenate the values.</param>
        /// <returns>The string builder object.</returns>
        public static StringBuilder AppendValues(this StringBuilder stringBuilder, IEnumerable<string> values, string separator = ", ")
        {
            // Each string is appended as is, and a null entry adds no text but still gets a
            // separator.
            return stringBuilder.AppendValues(values, (sb, value) => sb.Append(value), separator);
        }

        /// <summary>
        /// Appends the specified list of values to <paramref name="stringBuilder"/>.
        /// </summary>
        /// <param name="stringBuilder">The target string builder.</param>
        /// <param name="separator">The separator used to concatenate the values.</param>
        /// <param name="values">The values to append to <paramref name="stringBuilder"/>.</param>
        /// <returns>The string builder object.</returns>
        public static StringBuilder AppendValues(this StringBuilder stringBuilder, string separator, params string[] values)
        {
            // With no values given, the params array is empty and the builder is returned
            // unchanged.
            return stringBuilder.AppendValues(values, (sb, value) => sb.Append(value), separator);
        }

        /// <summary>
        /// Appends the specified list of values to <paramref name="stringBuilder"/>.
        /// </summary>
        /// <param name="stringBuilder">The target string builder.</param>
        /// <param name="values">The list of values to append to <paramref name="stringBuilder"/>.</param>
        /// <param name="joinAction">The action used to append a given value.</param>
        /// <param name="separator">The separator used to concatenate the values.</param>
        /// <returns>The string builder object.</returns>
        public static StringBuilder AppendValues<T>(this StringBuilder stringBuilder, IEnumerable<T> values, Action<StringBuilder, T> joinAction, string separator = ", ")
        {
            // This flag records whether any separator was written, so only that one trailing
            // separator is ever trimmed.
            bool any = false;
            foreach (T value in values)
            {
                // If this action throws, the builder keeps whatever was already appended,
                // including a trailing separator.
                joinAction(stringBuilder, value);
                stringBuilder.Append(separator);
                any = true;
            }
            // On an empty sequence nothing was appended, so the builder is left exactly as it was
            // and no characters are removed.
            if (any)
                stringBuilder.Length -= separator.Length;
            return stringBuilder;
        }

        /// <summary>
        /// Appends the specified list of values to <paramref name="stringBuilder"/>.
        /// </summary>
        /// <param name="stringBuilder">The target string builder.</param>
        /// <param name="values">The list of values to append to <paramref name="stringBuilder"/>.</param>
        /// <param name="param">Additional parameter to pass to the append action.</param>
        /// <param name="joinAction">The action used to append a given value.</param>
        /// <param name="separator">The separator used to concatenate the values.</param>
        /// <returns>The string builder object.</returns>
        public static StringBuilder AppendValues<T, TParam>(this StringBuilder stringBuilder, IEnumerable<T> values, TParam param, Action<StringBuilder, T, TParam> joinAction, string separator = ", ")
        {
            bool any = false;
            foreach (T value in values)
            {
                joinAction(stringBuilder, value, param);
                stringBuilder.Append(separator);
                any = true;
            }
            if (any)
                stringBuilder.Length -= separator.Length;
            return stringBuilder;
        }

        /// <summary>
        /// Appends the specified list of values to <paramref name="stringBuilder"/>.
        /// </summary>
        /// <param name="stringBuilder">The target string builder.</param>
        /// <param name="values">The list of values to append to <paramref name="stringBuilder"/>.</param>
        /// <param name="param1">Additional parameter to pass to the append action.</param>
        /// <param name="param2">Additional parameter to pass to the append action.</param>
        /// <param name="joinAction">The action used to append a given value.</param>
        /// <param name="separator">The separator used to concatenate the values.</param>
        /// <returns>The string builder object.</returns>
        public static StringBuilder AppendValues<T, TParam1, TParam2>(this StringBuilder stringBuilder, IEnumerable<T> values, TParam1 param1, TParam2 param2, Action<StringBuilder, T, TParam1, TParam2> joinAction, string separator = ", ")
        {
            bool any = false;
            foreach (T value in values)
            {
                joinAction(stringBuilder, value, param1, param2);
                stringBuilder.Append(separator);
                any = true;
            }
            if (any)
                stringBuilder.Length -= separator.Length;
            return stringBuilder;
        }
    }
}
