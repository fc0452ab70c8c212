using System;
using RalmeLia.Data;

namespace DallaVo.Data
{
	/// <summary>
	/// Model data store factory.
	/// </summary>
	internal class ModelStoreFactoryFactory
	{
		/// <summary>
		/// Create model data store factory.
		/// </summary>
		/// <param name="modelType">The type of the model.</param>
		/// <returns>Created instance.</returns>
		public static IModelStoreFactory CreateModelStoreFactory(Type modelType)
		{
			Type factoryType;

			// Dynamic models share one non-generic factory; every other type gets its own closed
			// POCO factory.
			if (ModelHelper.IsDynamicModel(modelType))
				return new DynamicModelStoreFactory();

			factoryType = typeof(PocoModelStoreFactory<>).MakeGenericType(modelType);
			// Activator runs the factory's constructor, which compiles both constructor lambdas,
			// so each call pays that cost.
			return (ModelStoreFactoryBase)Activator.CreateInstance(factoryType);
		}
	}
}
