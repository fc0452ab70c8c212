using RalmeLia.Data;
using System.Linq;

namespace DallaVo.Data
{
	/// <summary>
	/// Every overload here builds a fresh importer or exporter over the given store per call, so no
	/// state carries over between calls.
	/// </summary>
	public static class ModelStoreDataExtensions
	{
		#region JSON Support

		#region Import

		/// <overloads>
		/// Imports data from a JSON text.
		/// </overloads>
		/// <summary>
		/// Imports data from a JSON text and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="json">The value to be imported. </param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportJson<TModel>(this IModelStore<TModel> modelStore, string json)
		{
			// Passes -1 as startRow; the importer receives -1 rather than 0 as the start value.
			return ImportJson<TModel>(modelStore, json, -1);
		}

		/// <summary>
		/// Imports data from a JSON text and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="json">The value to be imported. </param>
		/// <param name="startRow">The row to start the import from. 0-based index.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportJson<TModel>(this IModelStore<TModel> modelStore, string json, int startRow)
		{
			// Passes -1 for endRow, which the parameter docs define as "to the end".
			return ImportJson<TModel>(modelStore, json, startRow, -1);
		}

		/// <summary>
		/// Imports data from a JSON text and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="json">The value to be imported. </param>
		/// <param name="startRow">The row to start the import from. 0-based index.</param>
		/// <param name="endRow">The row to end the import. -1 represents the end.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportJson<TModel>(this IModelStore<TModel> modelStore, string json, int startRow, int endRow)
		{
			// A startProperty of -1 is passed on as given, even though the docs describe the start
			// default as 0.
			return ImportJson<TModel>(modelStore, json, startRow, endRow, -1);
		}

		/// <summary>
		/// Imports data from a JSON text and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="json">The value to be imported. </param>
		/// <param name="startRow">The row to start the import from. 0-based index.</param>
		/// <param name="endRow">The row to end the import. -1 represents the end.</param>
		/// <param name="startProperty">The property index to start the import. 0-based index. Default is 0.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportJson<TModel>(this IModelStore<TModel> modelStore, string json, int startRow, int endRow, short startProperty)
		{
			// Passes -1 for endProperty, meaning every property through the last one.
			return ImportJson<TModel>(modelStore, json, startRow, endRow, startProperty, -1);
		}

		/// <summary>
		/// Imports data from a JSON text and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="json">The value to be imported. </param>
		/// <param name="startRow">The row to start the import from. 0-based index.</param>
		/// <param name="endRow">The row to end the import. -1 represents the end.</param>
		/// <param name="startProperty">The property index to start the import. 0-based index. Default is 0.</param>
		/// <param name="endProperty">The property index to end the import. -1 represents the end.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportJson<TModel>(this IModelStore<TModel> modelStore, string json, int startRow, int endRow, short startProperty, short endProperty)
		{
			// All the ImportJson overloads funnel into this call, so range handling is decided
			// only by the importer.
			ModelStoreJsonImporter<TModel> jsonImporter = new ModelStoreJsonImporter<TModel>(modelStore);
			return jsonImporter.Import(json, startRow, endRow, startProperty, endProperty);
		}

		/// <overloads>
		/// Imports data from a JSON text by key.
		/// </overloads>
		/// <summary>
		/// Imports data from a JSON text and returns the total row count being imported.
		/// </summary>
		/// <remarks>
		/// Keep in mind that the model store being imported must have key defined and the data being imported contain the key listed.
		/// </remarks>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="json">The value to be imported. </param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportJsonByKey<TModel>(this IModelStore<TModel> modelStore, string json)
		{
			// Same sentinel chain as ImportJson, but without property bounds; key matching works
			// on whole rows.
			return ImportJsonByKey<TModel>(modelStore, json, -1);
		}

		/// <summary>
		/// Imports data from a JSON text and returns the total row count being imported.
		/// </summary>
		/// <remarks>
		/// Keep in mind that the model store being imported must have key defined and the data being imported contain the key listed.
		/// </remarks>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="json">The value to be imported. </param>
		/// <param name="startRow">The row to start the import from. 0-based index.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportJsonByKey<TModel>(this IModelStore<TModel> modelStore, string json, int startRow)
		{
			return ImportJsonByKey<TModel>(modelStore, json, startRow, -1);
		}

		/// <summary>
		/// Imports data from a JSON text and returns the total row count being imported.
		/// </summary>
		/// <remarks>
		/// Keep in mind that the model store being imported must have key defined and the data being imported contain the key listed.
		/// </remarks>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="json">The value to be imported. </param>
		/// <param name="startRow">The row to start the import from. 0-based index.</param>
		/// <param name="endRow">The row to end the import. -1 represents the end.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportJsonByKey<TModel>(this IModelStore<TModel> modelStore, string json, int startRow, int endRow)
		{
			// Requires the store to have a key and the JSON to carry that key, as the remarks say.
			ModelStoreJsonImporter<TModel> jsonImporter = new ModelStoreJsonImporter<TModel>(modelStore);
			return jsonImporter.ImportByKey(json, startRow, endRow);
		}

		#endregion

		#region Export

		/// <overloads>
		/// Export data as a JSON text.
		/// </overloads>
		/// <summary>
		/// Export data as a JSON text.
		/// </summary>
		/// <param name="modelStore">The data object instance. </param>
		/// <param name="importMapping"> The property mapping method when importing the content by this data instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportJson<TModel>(this IModelStore<TModel> modelStore, MappingMethod importMapping)
		{
			// Defaults changedOnly to false, so every row is exported, not just the changed ones.
			return ExportJson<TModel>(modelStore, false, importMapping);
		}

		/// <summary>
		/// Export data as a JSON text.
		/// </summary>
		/// <param name="modelStore">The data object instance. </param>
		/// <param name="changedOnly"> Do export the changed only information. </param>
		/// <param name="importMapping"> The property mapping method when importing the content by this data instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportJson<TModel>(this IModelStore<TModel> modelStore, bool changedOnly, MappingMethod importMapping)
		{
			// importMapping tells a later importer how to map the exported properties back.
			ModelStoreJsonExporter<TModel> jsonExporter = new ModelStoreJsonExporter<TModel>(modelStore);
			return jsonExporter.Export(changedOnly, importMapping);
		}

		/// <summary>
		/// Export data as JSON text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <param name="importMapping"> The property mapping method when importing the content by this data instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportJson<TModel>(this IModelStore<TModel> modelStore, int startRow, MappingMethod importMapping)
		{
			// Each shorter ExportJson overload fills the missing bound with -1, which means the
			// end.
			return ExportJson<TModel>(modelStore, startRow, -1, importMapping);
		}

		/// <summary>
		/// Export data as JSON text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <param name="endRow"> The row to export to. </param>
		/// <param name="importMapping"> The property mapping method when importing the content by this data instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportJson<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow, MappingMethod importMapping)
		{
			return ExportJson<TModel>(modelStore, startRow, endRow, -1, importMapping);
		}

		/// <summary>
		/// Export data as JSON text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <param name="endRow"> The row to export to. </param>
		/// <param name="startColumn">The column to export to. </param>
		/// <param name="importMapping"> The property mapping method when importing the content by this data instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportJson<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow, short startColumn, MappingMethod importMapping)
		{
			return ExportJson<TModel>(modelStore, startRow, endRow, startColumn, -1, importMapping);
		}

		/// <summary>
		/// Export data as JSON text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. 0-based index.</param>
		/// <param name="endRow"> The row to export to. -1 represents the end. </param>
		/// <param name="startColumn">The column to export from. 0-based index.</param>
		/// <param name="endColumn">The column to export to. -1 represents the end. </param>
		/// <param name="importMapping"> The property mapping method when importing the content by this data instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportJson<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow, short startColumn, short endColumn, MappingMethod importMapping)
		{
			// The range form ends here; the changedOnly flag is not in this path, so the range is
			// taken over all rows.
			ModelStoreJsonExporter<TModel> jsonExporter = new ModelStoreJsonExporter<TModel>(modelStore);
			return jsonExporter.Export(startRow, endRow, startColumn, endColumn, importMapping);
		}

		/// <overloads>
		/// Export plain data as a JSON text.
		/// </overloads>
		/// <summary>
		/// Export plain data as a JSON text.
		/// </summary>
		/// <param name="modelStore">The data object instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportPlainJson<TModel>(this IModelStore<TModel> modelStore)
		{
			return ExportPlainJson<TModel>(modelStore, false);
		}

		/// <summary>
		/// Export plain data as a JSON text.
		/// </summary>
		/// <param name="modelStore">The data object instance. </param>
		/// <param name="changedOnly"> Do export the changed only information. </param>
		/// <returns> The exported content. </returns>
		public static string ExportPlainJson<TModel>(this IModelStore<TModel> modelStore, bool changedOnly)
		{
			// Plain export takes no mapping method, unlike ExportJson.
			ModelStoreJsonExporter<TModel> jsonExporter = new ModelStoreJsonExporter<TModel>(modelStore);
			return jsonExporter.ExportPlain(changedOnly);
		}

		/// <summary>
		/// Export plain data as JSON text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <returns> The exported content. </returns>
		public static string ExportPlainJson<TModel>(this IModelStore<TModel> modelStore, int startRow)
		{
			// Missing bounds are filled with -1 one step at a time until the four-bound overload.
			return ExportPlainJson<TModel>(modelStore, startRow, -1);
		}

		/// <summary>
		/// Export plain data as JSON text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <param name="endRow"> The row to export to. </param>
		/// <returns> The exported content. </returns>
		public static string ExportPlainJson<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow)
		{
			return ExportPlainJson<TModel>(modelStore, startRow, endRow, -1);
		}

		/// <summary>
		/// Export plain data as JSON text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <param name="endRow"> The row to export to. </param>
		/// <param name="startColumn">The column to export to. </param>
		/// <returns> The exported content. </returns>
		public static string ExportPlainJson<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow, short startColumn)
		{
			return ExportPlainJson<TModel>(modelStore, startRow, endRow, startColumn, -1);
		}

		/// <summary>
		/// Export plain data as JSON text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. 0-based index.</param>
		/// <param name="endRow"> The row to export to. -1 represents the end. </param>
		/// <param name="startColumn">The column to export from. 0-based index.</param>
		/// <param name="endColumn">The column to export to. -1 represents the end. </param>
		/// <returns> The exported content. </returns>
		public static string ExportPlainJson<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow, short startColumn, short endColumn)
		{
			// Plain range export ends here and has no changedOnly filter.
			ModelStoreJsonExporter<TModel> jsonExporter = new ModelStoreJsonExporter<TModel>(modelStore);
			return jsonExporter.ExportPlain(startRow, endRow, startColumn, endColumn);
		}

		#endregion

		#endregion

		#region Text Support

		/// <summary>
		/// Export data as a string.
		/// </summary>
		/// <param name="modelStore">The data object instance. </param>
		/// <param name="colheading"> Do include the column heading or not. </param>
		/// <returns> The string value. </returns>
		public static string ExportString<TModel>(this IModelStore<TModel> modelStore, bool colheading = true)
		{
			// Both row bounds are -1 here, so the whole store is exported; colheading is passed
			// through.
			return ExportString<TModel>(modelStore, -1, -1, colheading);
		}

		/// <summary>
		/// Export data as a string.
		/// </summary>
		/// <param name="modelStore">The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <param name="endRow"> The row to export to. </param>
		/// <param name="colheading"> Do include the column heading or not. </param>
		/// <returns> The string value. </returns>
		public static string ExportString<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow, bool colheading = true)
		{
			// Column bounds of -1 mean every column.
			return ExportString<TModel>(modelStore, startRow, endRow, -1, -1, colheading);
		}

		/// <summary>
		/// Export data as a string.
		/// </summary>
		/// <param name="modelStore">The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <param name="endRow"> The row to export to. </param>
		/// <param name="startColumn"> The column to export from. </param>
		/// <param name="endColumn"> The column to export to. </param>
		/// <param name="colheading"> Do include the column heading or not. </param>
		/// <returns> The string value. </returns>
		public static string ExportString<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow, short startColumn, short endColumn, bool colheading = true)
		{
			// The text exporter decides the delimiter and header layout; this method only passes
			// the range through.
			ModelStoreTextExporter<TModel> exporter = new ModelStoreTextExporter<TModel>(modelStore);
			return exporter.Export(startRow, endRow, startColumn, endColumn, colheading);
		}

		/// <summary>
		/// Import data from a string and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="value">The value to be imported.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportString<TModel>(this IModelStore<TModel> modelStore, string value)
		{
			// Passes -1 for startRow and endRow; the docs call these defaults 0 and "to the end".
			return ImportString(modelStore, value, -1, -1);
		}

		/// <summary>
		/// Import data from a string and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="value">The value to be imported.</param>
		/// <param name="startRow">The row to start the import from. 0-based index. Default is 0.</param>
		/// <param name="endRow">The row to end the import. 0-based index. Default means until the end.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportString<TModel>(this IModelStore<TModel> modelStore, string value, int startRow, int endRow = -1)
		{
			// Column bounds of -1 mean every column.
			return ImportString(modelStore, value, startRow, endRow, -1, -1);
		}

		/// <summary>
		/// Import data from a string and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="value">The value to be imported.</param>
		/// <param name="startRow">The row to start the import from. 0-based index. Default is 0.</param>
		/// <param name="endRow">The row to end the import. 0-based index. Default means until the end.</param>
		/// <param name="startColumn">The column to start the import. 0-based index. Default is 0.</param>
		/// <param name="endColumn">The column to end the import. 0-based index. Default means until the end.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportString<TModel>(this IModelStore<TModel> modelStore, string value, int startRow, int endRow, short startColumn, short endColumn)
		{
			// Every ImportString overload ends here.
			ModelStoreTextImporter<TModel> importer = new ModelStoreTextImporter<TModel>(modelStore);
			return importer.Import(value, startRow, endRow, startColumn, endColumn);
		}

		#endregion

		#region XML Support

		#region Import

		/// <overloads>
		/// Imports data from a XML text.
		/// </overloads>
		/// <summary>
		/// Imports data from a XML text and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="xml">The value to be imported. </param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportXml<TModel>(this IModelStore<TModel> modelStore, string xml)
		{
			// Same -1 sentinel chain as ImportJson, built over the XML importer.
			return ImportXml<TModel>(modelStore, xml, -1);
		}

		/// <summary>
		/// Imports data from a XML text and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="xml">The value to be imported. </param>
		/// <param name="startRow">The row to start the import from. 0-based index.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportXml<TModel>(this IModelStore<TModel> modelStore, string xml, int startRow)
		{
			return ImportXml<TModel>(modelStore, xml, startRow, -1);
		}

		/// <summary>
		/// Imports data from a XML text and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="xml">The value to be imported. </param>
		/// <param name="startRow">The row to start the import from. 0-based index.</param>
		/// <param name="endRow">The row to end the import. -1 represents the end.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportXml<TModel>(this IModelStore<TModel> modelStore, string xml, int startRow, int endRow)
		{
			return ImportXml<TModel>(modelStore, xml, startRow, endRow, -1);
		}

		/// <summary>
		/// Imports data from a XML text and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="xml">The value to be imported. </param>
		/// <param name="startRow">The row to start the import from. 0-based index.</param>
		/// <param name="endRow">The row to end the import. -1 represents the end.</param>
		/// <param name="startProperty">The property index to start the import. 0-based index. Default is 0.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportXml<TModel>(this IModelStore<TModel> modelStore, string xml, int startRow, int endRow, short startProperty)
		{
			return ImportXml<TModel>(modelStore, xml, startRow, endRow, startProperty, -1);
		}

		/// <summary>
		/// Imports data from a XML text and returns the total row count being imported.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="xml">The value to be imported. </param>
		/// <param name="startRow">The row to start the import from. 0-based index.</param>
		/// <param name="endRow">The row to end the import. -1 represents the end.</param>
		/// <param name="startProperty">The property index to start the import. 0-based index. Default is 0.</param>
		/// <param name="endProperty">The property index to end the import. -1 represents the end.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportXml<TModel>(this IModelStore<TModel> modelStore, string xml, int startRow, int endRow, short startProperty, short endProperty)
		{
			// Every ImportXml overload ends here.
			ModelStoreXmlImporter<TModel> xmlImporter = new ModelStoreXmlImporter<TModel>(modelStore);
			return xmlImporter.Import(xml, startRow, endRow, startProperty, endProperty);
		}

		/// <overloads>
		/// Imports data from a XML text.
		/// </overloads>
		/// <summary>
		/// Imports data from a XML text and returns the total row count being imported.
		/// </summary>
		/// <remarks>
		/// Keep in mind that the model store being imported must have key defined and the data being imported contain the key listed.
		/// </remarks>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="xml">The value to be imported. </param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportXmlByKey<TModel>(this IModelStore<TModel> modelStore, string xml)
		{
			// The store must have a key, and the XML must carry that key.
			return ImportXmlByKey<TModel>(modelStore, xml, -1);
		}

		/// <summary>
		/// Imports data from a XML text and returns the total row count being imported.
		/// </summary>
		/// <remarks>
		/// Keep in mind that the model store being imported must have key defined and the data being imported contain the key listed.
		/// </remarks>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="xml">The value to be imported. </param>
		/// <param name="startRow">The row to start the import from. 0-based index.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportXmlByKey<TModel>(this IModelStore<TModel> modelStore, string xml, int startRow)
		{
			return ImportXmlByKey<TModel>(modelStore, xml, startRow, -1);
		}

		/// <summary>
		/// Imports data from a XML text and returns the total row count being imported.
		/// </summary>
		/// <remarks>
		/// Keep in mind that the model store being imported must have key defined and the data being imported contain the key listed.
		/// </remarks>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="xml">The value to be imported. </param>
		/// <param name="startRow">The row to start the import from. 0-based index.</param>
		/// <param name="endRow">The row to end the import. -1 represents the end.</param>
		/// <returns> The total count of the rows imported. </returns>
		public static int ImportXmlByKey<TModel>(this IModelStore<TModel> modelStore, string xml, int startRow, int endRow)
		{
			// Key-based XML import has only row bounds, no property bounds.
			ModelStoreXmlImporter<TModel> xmlImporter = new ModelStoreXmlImporter<TModel>(modelStore);
			return xmlImporter.ImportByKey(xml, startRow, endRow);
		}

		#endregion

		#region Export

		/// <overloads>
		/// Export data as a XML text.
		/// </overloads>
		/// <summary>
		/// Export data as a XML text.
		/// </summary>
		/// <param name="modelStore">The data object instance. </param>
		/// <param name="importMapping"> The property mapping method when importing the content by this data instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportXml<TModel>(this IModelStore<TModel> modelStore, MappingMethod importMapping)
		{
			// Defaults changedOnly to false.
			return ExportXml<TModel>(modelStore, false, importMapping);
		}

		/// <summary>
		/// Export data as a XML text.
		/// </summary>
		/// <param name="modelStore">The data object instance. </param>
		/// <param name="changedOnly"> Do export the changed only information. </param>
		/// <param name="importMapping"> The property mapping method when importing the content by this data instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportXml<TModel>(this IModelStore<TModel> modelStore, bool changedOnly, MappingMethod importMapping)
		{
			// importMapping is written into the output so a later import can map properties back.
			ModelStoreXmlExporter<TModel> xmlExporter = new ModelStoreXmlExporter<TModel>(modelStore);
			return xmlExporter.Export(changedOnly, importMapping);
		}

		/// <summary>
		/// Export data as XML text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <param name="importMapping"> The property mapping method when importing the content by this data instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportXml<TModel>(this IModelStore<TModel> modelStore, int startRow, MappingMethod importMapping)
		{
			// Missing bounds are filled with -1, which means the end.
			return ExportXml<TModel>(modelStore, startRow, -1, importMapping);
		}

		/// <summary>
		/// Export data as XML text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <param name="endRow"> The row to export to. </param>
		/// <param name="importMapping"> The property mapping method when importing the content by this data instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportXml<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow, MappingMethod importMapping)
		{
			return ExportXml<TModel>(modelStore, startRow, endRow, -1, importMapping);
		}

		/// <summary>
		/// Export data as XML text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <param name="endRow"> The row to export to. </param>
		/// <param name="startColumn">The column to export to. </param>
		/// <param name="importMapping"> The property mapping method when importing the content by this data instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportXml<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow, short startColumn, MappingMethod importMapping)
		{
			return ExportXml<TModel>(modelStore, startRow, endRow, startColumn, -1, importMapping);
		}

		/// <summary>
		/// Export data as XML text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. 0-based index.</param>
		/// <param name="endRow"> The row to export to. -1 represents the end. </param>
		/// <param name="startColumn">The column to export from. 0-based index.</param>
		/// <param name="endColumn">The column to export to. -1 represents the end. </param>
		/// <param name="importMapping"> The property mapping method when importing the content by this data instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportXml<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow, short startColumn, short endColumn, MappingMethod importMapping)
		{
			// Every range-based ExportXml overload ends here.
			ModelStoreXmlExporter<TModel> xmlExporter = new ModelStoreXmlExporter<TModel>(modelStore);
			return xmlExporter.Export(startRow, endRow, startColumn, endColumn, importMapping);
		}

		/// <overloads>
		/// Export plain data as an XML text.
		/// </overloads>
		/// <summary>
		/// Export plain data as an XML text.
		/// </summary>
		/// <param name="modelStore">The data object instance. </param>
		/// <returns> The exported content. </returns>
		public static string ExportPlainXml<TModel>(this IModelStore<TModel> modelStore)
		{
			// Defaults changedOnly to false.
			return ExportPlainXml<TModel>(modelStore, false);
		}

		/// <summary>
		/// Export plain data as an XML text.
		/// </summary>
		/// <param name="modelStore">The data object instance. </param>
		/// <param name="changedOnly"> Do export the changed only information. </param>
		/// <returns> The exported content. </returns>
		public static string ExportPlainXml<TModel>(this IModelStore<TModel> modelStore, bool changedOnly)
		{
			// Plain XML export takes no mapping method.
			ModelStoreXmlExporter<TModel> xmlExporter = new ModelStoreXmlExporter<TModel>(modelStore);
			return xmlExporter.ExportPlain(changedOnly);
		}

		/// <summary>
		/// Export plain data as XML text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <returns> The exported content. </returns>
		public static string ExportPlainXml<TModel>(this IModelStore<TModel> modelStore, int startRow)
		{
			// Missing bounds are filled with -1 one step at a time.
			return ExportPlainXml<TModel>(modelStore, startRow, -1);
		}

		/// <summary>
		/// Export plain data as XML text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <param name="endRow"> The row to export to. </param>
		/// <returns> The exported content. </returns>
		public static string ExportPlainXml<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow)
		{
			return ExportPlainXml<TModel>(modelStore, startRow, endRow, -1);
		}

		/// <summary>
		/// Export plain data as XML text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. </param>
		/// <param name="endRow"> The row to export to. </param>
		/// <param name="startColumn">The column to export to. </param>
		/// <returns> The exported content. </returns>
		public static string ExportPlainXml<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow, short startColumn)
		{
			return ExportPlainXml<TModel>(modelStore, startRow, endRow, startColumn, -1);
		}

		/// <summary>
		/// Export plain data as XML text.
		/// </summary>
		/// <param name="modelStore"> The data object instance. </param>
		/// <param name="startRow"> The row to export from. 0-based index.</param>
		/// <param name="endRow"> The row to export to. -1 represents the end. </param>
		/// <param name="startColumn">The column to export from. 0-based index.</param>
		/// <param name="endColumn">The column to export to. -1 represents the end. </param>
		/// <returns> The exported content. </returns>
		public static string ExportPlainXml<TModel>(this IModelStore<TModel> modelStore, int startRow, int endRow, short startColumn, short endColumn)
		{
			// Plain XML range export ends here and has no changedOnly filter.
			ModelStoreXmlExporter<TModel> xmlExporter = new ModelStoreXmlExporter<TModel>(modelStore);
			return xmlExporter.ExportPlain(startRow, endRow, startColumn, endColumn);
		}

		#endregion

		#endregion
	}
}
