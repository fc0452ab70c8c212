using System;
using RalmeLia.Data;

namespace DallaVo.Data
{
	/// <summary>
	/// The data formatter for data packer using ModelStore.
	/// </summary>
	/// <typeparam name="TModel">The type of the model.</typeparam>
	internal class ModelStorePackerFormater<TModel> : IDataPackerFormater
	{
		private readonly IModelStore<TModel> _modelStore;
		private readonly bool _changedOnly;
		private readonly bool _isStandardFormat;

		/// <summary>
		/// Initializes a new instance of the <see cref="ModelStorePackerFormater{TModel}"/> class.
		/// </summary>
		/// <param name="modelStore">The model store.</param>
		/// <param name="changedOnly">Whether the changed only data will be exported or not.</param>
		/// <param name="isStandardFormat"><c>true</c> to use the standard format; otherwise <c>false</c> to use logically smart format.</param>
		public ModelStorePackerFormater(IModelStore<TModel> modelStore, bool changedOnly, bool isStandardFormat)
		{
			_changedOnly = changedOnly;
			_modelStore = modelStore;
			_isStandardFormat = isStandardFormat;
		}

		#region IDataPackerFormater Members

		public object Value
		{
			get { return _modelStore; }
		}

		public string Format(DataFormat format)
		{
			switch (format)
			{
				case DataFormat.Json:
					// The standard format always exports with ByValueIndex mapping; the smart
					// format exports plain JSON.
					return _isStandardFormat ? _modelStore.ExportJson<TModel>(_changedOnly, MappingMethod.Index) : _modelStore.ExportPlainJson<TModel>(_changedOnly);
				case DataFormat.Xml:
					return _isStandardFormat ? _modelStore.ExportXml<TModel>(_changedOnly, MappingMethod.Index) : _modelStore.ExportPlainXml<TModel>(_changedOnly);
			}
			// Only Json and Xml are handled; any other format throws.
			throw new NotSupportedException(format.ToString());
		}

		#endregion
	}
}
