/*
 * JSON reader for SQL preview statements; it cannot write. Each row of the incoming array, after
 * NormalizeRows, becomes one statement, so [["text", [p]]] yields one statement with one
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using PowerServer.Core;

internal sealed class RequestSqlPreviewConverter : JsonConverter<IList<RequestSqlPreviewSqlStatement>>
{
    public RequestSqlPreviewConverter()
    {
    }
    public override IList<RequestSqlPreviewSqlStatement> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        var returnList = new List<RequestSqlPreviewSqlStatement>();

        // A JSON null or other non-list value skips the loop and gives an empty list.
        if (JsonSerializer.Deserialize(ref reader, typeof(List<object[]>), options) is List<object[]> list)
        {
            foreach (var item in ArgumentArrayConverter.NormalizeRows(list))
            {
                var statement = new RequestSqlPreviewSqlStatement();

                foreach (var mixItem in item)
                {
                    // If a row holds several strings, the last one becomes the statement text;
                    // items that are neither strings nor lists are ignored.
                    if (mixItem is string stringValue)
                    {
                        statement.SecureSqlStatement = stringValue;
                    }
                    else if (mixItem is IList<object> innerList)
                    {
                        var paramter = SqlParameter.Create(innerList, true);
                        statement.Parameters.Add(paramter);
                    }
                }

                returnList.Add(statement);
            }
        }

        return returnList;
    }

    public override void Write(Utf8JsonWriter writer, IList<RequestSqlPreviewSqlStatement> value, JsonSerializerOptions options)
    {
        // Serializing this property always fails, so the type is only ever read.
        throw new NotSupportedException();
    }
}
