/*
 * Holds the rows of data values that are written out as C# text. DWDataItemT4Metadata keeps a list
 * of DataItem entries and joins them into one line. Each DataItem turns its value into a C#
 * expression chosen by its Type, so the joined line reads like a list of assignments. Date text is
 * normalized through DataTypeUtils.ToSafeDateTimeString before it is embedded.
 */
using System;
using System.Collections.Generic;

namespace PowerServer.NetBuild.DWExport;

public class DWDataItemT4Metadata
{
    public DWDataItemT4Metadata()
    {
        Items = new List<DataItem>();
    }

    public IList<DataItem> Items { get; }

    /// <summary>
    /// Joins each item's text with " , ". For example, items "a = 1" and "b = 2" give "a = 1 , b =
    /// 2" plus the separator's leading space.
    /// </summary>
    public override string ToString()
    {
        var str = new System.Text.StringBuilder();
        foreach (var item in Items)
        {
            str.Append(item.ToString());
            str.Append(" , ");
        }

        // Drops the last comma and the space after it, which follow the final item; an empty list
        // yields an empty string.
        if (str.Length > 1) str = str.Remove(str.Length - 2, 2);

        return str.ToString();
    }
}

public class DataItem
{
    public DataItem(string name, Type type, object value)
    {
        Name = name;
        Type = type;
        Value = value;
    }

    public string Name { get; }

    public Type Type { get; }

    public object Value { get; }

    /// <summary>
    /// Builds "Name = expression", where the expression form is picked from the declared Type and
    /// not from the runtime type of Value.
    /// </summary>
    public override string ToString()
    {
        var str = new System.Text.StringBuilder();
        str.Append(Name + " = ");

        // A null value, or a non-string value whose text is "null" in any case, is written as the
        // literal null; a string-typed "null" is still quoted.
        if (Value == null || Type != typeof(string) &&
            Value.ToString().Equals("null", StringComparison.OrdinalIgnoreCase))
        {
            str.Append("null");
        }
        else if (Type != null)
        {
            // Unwraps Nullable<T>, so int? and int are formatted alike.
            var useType = Nullable.GetUnderlyingType(Type) ?? Type;

            // Strings are wrapped in quotes without escaping, dates become DateTime.Parse("...")
            // calls, decimals get an m suffix (12.5 gives 12.5m), Guids become new Guid("...")
            // calls, and TimeSpan text has ":000000" removed before it goes into TimeSpan.Parse.
            if (useType == typeof(string))
                str.Append("\"" + Value + "\"");
            else if (useType == typeof(DateTime) || useType == typeof(DateTime?))
                str.Append("DateTime.Parse(\"" + Value.ToString()?.ToSafeDateTimeString() + "\")");
            else if (useType == typeof(decimal) || useType == typeof(decimal?))
                str.Append($"{Value}m");
            else if (useType == typeof(Guid) || useType == typeof(Guid?))
                str.Append($"new Guid(\"{Value}\")");
            else if (useType == typeof(TimeSpan) || useType == typeof(TimeSpan?))
                str.Append("TimeSpan.Parse(\"" + Value.ToString().Replace(":000000", "") + "\")");
            else if (useType == typeof(bool) || useType == typeof(bool?))
            {
                // Text that is already true or false, in any case, is only lowercased.
                if (Value.ToString().Equals("true", StringComparison.OrdinalIgnoreCase) ||
                    Value.ToString().Equals("false", StringComparison.OrdinalIgnoreCase))
                {
                    str.Append(Value.ToString().ToLower());
                }
                else
                {
                    // Any other text maps to true unless it is exactly "0", so "1" and "Y" both
                    // give true.
                    var val = Value.ToString() != "0" ? "true" : "false";
                    str.Append(val);
                }
            }
            else
            {
                // Other types append Value through its own ToString.
                str.Append(Value);
            }
        }

        return str.ToString();
    }
}
