/*
 * Turns a DataFormat into the matching key formatter, node reader or node writer, then wraps a
 * reader or writer in a row-level formatter. On the read path, the setting is validated first,
 * then the raw text is parsed, and the result is accepted only when its root node is an array. On
 * the write path, an array node is opened first. Properties flagged to be ignored for the chosen
 * format are then dropped. Any DataFormat value not listed in a switch throws
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data;

internal class DataFormaterFactory
{
    public static IDataKeyFormater GetKeyFormater(DataFormat format)
        => format switch
        {
            DataFormat.Json => new JsonKeyFormater(),
            DataFormat.Text => new TextKeyFormater(),
            DataFormat.Xml => new XmlKeyFormater(),
            _ => throw new NotImplementedException(),
        };

    public static INodeReader GetDataReader(string raw, DataFormat format)
        => format switch
        {
            DataFormat.Text => TNodeReader.Parse(raw),
            DataFormat.Xml => XNodeReader.Parse(raw),
            DataFormat.Json => JsonProviderFactory.Create().GetNodeReader(raw),
            _ => throw new NotImplementedException(),
        };

    public static INodeWriter GetDataWriter(DataFormat format)
        => format switch
        {
            DataFormat.Text => new TNodeWriter(),
            DataFormat.Xml => new XNodeWriter(),
            DataFormat.Json => JsonProviderFactory.Create().GetNodeWriter(),
            _ => throw new NotImplementedException(),
        };

    public static IDataReadFormater<object?> GetReadFormater(string raw, DataFormat format, DataFormatSetting? setting = null, bool preserveChanges = false)
        => GetReadFormater<object?>(raw, null, format, setting, preserveChanges);

    /// <summary>
    /// An empty name-to-type map yields null model meta. Otherwise a model is built from the map
    /// and its metadata is used, so column names and types drive the writer.
    /// </summary>
    public static IDataWriteFormater<object?> GetWriteFormater(IDictionary<string, Type> properties, DataFormat format, DataFormatSetting? setting)
        => GetWriteFormater<object?>(properties.Any() ? ModelFactoryFactory.Create(properties).GetAccessor().ModelMeta : null, format, setting);

    /// <summary>
    /// The public overload always passes null model meta. That null reaches SimpleReadFormater
    /// through the null-forgiving operator, and a null setting is replaced with a default one.
    /// </summary>
    private static IDataReadFormater<TModel> GetReadFormater<TModel>(string raw, IModelMeta? modelMeta, DataFormat format, DataFormatSetting? setting, bool preserveChanges)
    {
        FormatUtils.CheckImportSetting(setting, modelMeta);

        // Parsing happens before the root check, so malformed text fails inside the format's
        // reader rather than with INCORRECT_DATAFORMAT.
        INodeReader nodeReader = GetDataReader(raw, format);
        if (nodeReader.NodeType == DataNodeType.Array)
        {
            return new SimpleReadFormater<TModel>(nodeReader, modelMeta!, setting ?? new DataFormatSetting());
        }
        throw new InvalidOperationException(Properties.Resource.INCORRECT_DATAFORMAT);
    }

    private static IDataWriteFormater<TModel> GetWriteFormater<TModel>(IModelMeta? modelMeta, DataFormat format, DataFormatSetting? setting = null, string? modelName = null)
    {
        INodeWriter nodeWriter = GetDataWriter(format);
        IEnumerable<string> ignoredProperties = new List<string>();
        // The array node is opened before the formatter is built, and the formatter writes each
        // row into it.
        INodeWriter arrayWriter = nodeWriter.WriteAsArray(modelName);

        // Skipped if model meta is null, as for an empty property map.
        if (modelMeta != null && typeof(PocoModelMeta).IsAssignableFrom(modelMeta.GetType()))
        {
            // This LINQ query is deferred, so it runs when SimpleWriteFormater enumerates it. A
            // property marked JSON-ignored is still written for XML, and the reverse.
            ignoredProperties = modelMeta.Properties.Where(x =>
            {
                IPocoProperty? pm = x as IPocoProperty;
                return pm != null && ((format == DataFormat.Json && pm.IsJsonIgnore) || (format == DataFormat.Xml && pm.IsXmlIgnore));
            }).Select(x => x.Name);
        }

        return new SimpleWriteFormater<TModel>(arrayWriter, modelMeta, ignoredProperties);
    }
}
