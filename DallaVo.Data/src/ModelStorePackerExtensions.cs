/*
 * Extension methods that put a model store into a data packer under a key and read one back from
 * an unpacker. Packing registers a ModelStorePackerFormater that holds the store. Unpacking builds
 * a new store with the given change-tracking strategy and imports the key's raw text into it.
 */
using System;
using RalmeLia.Data;
using RalmeLia.Commons;
using System.ComponentModel;

namespace DallaVo.Data
{
	public static class ModelStorePackerExtensions
	{
		#region Pack
		// This method is deprecated.
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("AddModelStore method is deprecated.")]
		public static void AddModelStore<TModel>(this IDataPacker packer, string key, IModelStore<TModel> value, bool format = false) where TModel : class
		{
			// The format flag becomes isStandardFormat in the formatter, so true picks ExportJson
			// or ExportXml with index mapping and false picks the plain exports; changedOnly
			// defaults to false here.
			AddModelStore<TModel>(packer, key, value, format, false);
		}

		//This method is deprecated.
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("AddModelStore method is deprecated.")]
		public static void AddModelStore<TModel>(this IDataPacker packer, string key, IModelStore<TModel> value, bool format, bool changedOnly) where TModel : class
		{
			// After these checks the packer is cast to DataPacker, so any other IDataPacker
			// implementation fails with InvalidCastException.
			Check.NotNull(packer, nameof(packer));
			Check.NotNull(key, nameof(key));
			Check.NotNull(value, nameof(value));

			((DataPacker)packer).AddFormater(key, new ModelStorePackerFormater<TModel>(value, changedOnly, format));
		}
		#endregion

		#region Unpack
		// This method is deprecated.
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("GetModelStore method is deprecated.")]
		public static IModelStore<TModel> GetModelStore<TModel>(this IDataUnpacker packer, string key, ChangeTrackingStrategy strategy) where TModel : class
		{
			Check.NotNull(packer, nameof(packer));
			Check.NotNull(key, nameof(key));

			// Passes a null setting, leaving the mapping choice to the importer.
			return GetModelStore<TModel>(packer, key, strategy, null);
		}

		// This method is deprecated.
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("GetModelStore method is deprecated.")]
		public static IModelStore<TModel> GetModelStore<TModel>(this IDataUnpacker packer, string key, ChangeTrackingStrategy strategy, MappingMethod importMapping) where TModel : class
		{
			Check.NotNull(packer, nameof(packer));
			Check.NotNull(key, nameof(key));

			// IsSpecifyMappingMethod is set together with MappingMethod so the importer is told
			// the caller chose this mapping.
			DataFormatSetting setting = new DataFormatSetting();
			setting.IsSpecifyMappingMethod = true;
			setting.MappingMethod = importMapping;
			return GetModelStore<TModel>(packer, key, strategy, setting);
		}

		// This method is deprecated.
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("GetModelStore method is deprecated.")]
		static IModelStore<TModel> GetModelStore<TModel>(this IDataUnpacker packer, string key, ChangeTrackingStrategy strategy, DataFormatSetting setting) where TModel : class
		{
			// The raw text is parsed in the unpacker's own DataFormat.
			string rawContent = packer.GetRaw(key);

			// A fresh store is built on every call, and the imported rows end up only in that
			// store.
			ModelStore<TModel> modelStore = new ModelStore<TModel>(strategy);
			ModelStoreImporter<TModel> importer = new ModelStoreImporter<TModel>(modelStore);
			importer.Import(rawContent, packer.DataFormat, setting);

			return modelStore;
		}
		#endregion
	}
}
