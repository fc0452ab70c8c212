using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using RalmeLia.Data;
using System.Linq.Expressions;
using System.Reflection;
using RalmeLia.Commons;

namespace DallaVo.Data
{
	/// <summary>
	/// The model store factory.
	/// </summary>
	/// <remarks>
	/// When creating on this factory, the generic type must be known.
	/// </remarks>
	internal abstract class ModelStoreFactory
	{
		/// <summary>
		/// Creates a model store.
		/// </summary>
		/// <typeparam name="TModel">The model type of this data store.</typeparam>
		/// <param name="modelList">The model list.</param>
		/// <param name="factory">The factory.</param>
		/// <param name="strategy">The strategy.</param>
		/// <returns>The model data store created in generic form.</returns>
		public abstract IModelStore<TModel> Create<TModel>(IList<TModel> modelList, IModelFactory<TModel> factory, ChangeTrackingStrategy strategy);

		/// <summary>
		/// Gets the type of the model of this model store.
		/// </summary>
		protected abstract Type ModelType { get; }

		/// <summary>
		/// Gets the factory type of this model store.
		/// </summary>
		protected abstract Type ModelFactoryType { get; }

		/// <summary>
		/// Gets the type of this model store.
		/// </summary>
		protected abstract Type ModelStoreType { get; }

		/// <summary>
		/// Gets the interface type of this model store.
		/// </summary>
		protected abstract Type ModelStoreInterfaceType { get; }

		#region Helpers
		/// <summary>
		/// Gets the expression for creating the constructor.
		/// </summary>
		/// <param name="paramExp1"></param>
		/// <param name="paramExp2"></param>
		/// <param name="paramExp3"></param>
		/// <param name="param3Type"></param>
		/// <returns></returns>
		protected Expression GetConstructorExpression(ParameterExpression paramExp1, ParameterExpression paramExp2, ParameterExpression paramExp3, Type param3Type)
		{
			// An open generic store type is closed over ModelType, and a closed type is used as
			// is. For example, ModelStore<> with TModel Order becomes ModelStore<Order>.
			Type modelStoreType = ModelStoreType.IsGenericType ? ModelStoreType.MakeGenericType(ModelType) : ModelStoreType;
			// The first constructor parameter must be exactly IList<TModel>, or GetConstructor
			// returns null and Expression.New throws.
			Type param1Type = typeof(IList<>).MakeGenericType(ModelType);
			// An open generic factory type is closed over ModelType, so the lookup matches the
			// constructor signature.
			Type param2Type = ModelFactoryType.IsGenericType ? ModelFactoryType.MakeGenericType(ModelType) : ModelFactoryType;
			// Looks only for a non-public instance constructor with exactly these three parameter
			// types. The result is converted to the interface type so the compiled lambda can
			// return it.
			return Expression.Convert(Expression.New(modelStoreType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { param1Type, param2Type, param3Type }, null), paramExp1, paramExp2, paramExp3), ModelStoreInterfaceType);
		}
		#endregion
	}

	/// <summary>
	/// The model store factory.
	/// </summary>
	/// <remarks>
	/// When creating on this factory, the generic type must be known.
	/// </remarks>
	internal abstract class ModelStoreFactoryBase : IModelStoreFactory
	{
		/// <summary>
		/// Creates a model store.
		/// </summary>
		/// <typeparam name="TModel">The model type of this data store.</typeparam>
		/// <param name="modelList">The model list.</param>
		/// <param name="factory">The factory.</param>
		/// <param name="strategy">The strategy.</param>
		/// <returns>The model data store created in generic form.</returns>
		public abstract IModelStore<TModel> Create<TModel>(IEnumerable<TModel> modelList, IModelFactory<TModel> factory, ChangeTrackingStrategy strategy);

		/// <summary>
		/// Creates a model store using model entries.
		/// </summary>
		/// <typeparam name="TModel">The model type of this data store.</typeparam>
		/// <param name="modelEntries">The model list.</param>
		/// <returns>The model data store created.</returns>
		public abstract IModelStore<TModel> Create<TModel>(IEnumerable<IModelEntry<TModel>> modelEntries, ChangeTrackingStrategy strategy);

		/// <summary>
		/// Creates a model store using model entries.
		/// </summary>
		/// <param name="modelEntries">The model list.</param>
		/// <param name="strategy"></param>
		/// <returns>The model data store created.</returns>
		public abstract object CreateNoGeneric(IEnumerable<IModelEntry> modelEntries, ChangeTrackingStrategy strategy);

		/// <summary>
		/// Gets the type of the model of this model store.
		/// </summary>
		protected abstract Type ModelType{ get;}

		/// <summary>
		/// Gets the factory type of this model store.
		/// </summary>
		protected abstract Type ModelFactoryType { get; }

		/// <summary>
		/// Gets the type of this model store.
		/// </summary>
		protected abstract Type ModelStoreType { get; }

		/// <summary>
		/// Gets the interface type of this model store.
		/// </summary>
		protected abstract Type ModelStoreInterfaceType { get; }

		#region Helpers
		/// <summary>
		/// Gets the expression for creating the constructor.
		/// </summary>
		/// <param name="paramExp1"></param>
		/// <param name="paramExp2"></param>
		/// <param name="paramExp3"></param>
		/// <param name="param3Type"></param>
		/// <returns></returns>
		protected Expression GetConstructorExpression(ParameterExpression paramExp1, ParameterExpression paramExp2, ParameterExpression paramExp3, Type param3Type)
		{
			// An open generic store type is closed over ModelType, and a closed type is used as
			// is.
			Type modelStoreType = ModelStoreType.IsGenericType ? ModelStoreType.MakeGenericType(ModelType) : ModelStoreType;
			// The first constructor parameter type is IList<TModel>, so the argument expression
			// must be assignable to it.
			Type param1Type = typeof(IList<>).MakeGenericType(ModelType);
			Type param2Type = ModelFactoryType.IsGenericType ? ModelFactoryType.MakeGenericType(ModelType) : ModelFactoryType;
			// Looks only for a non-public instance constructor; if none matches, GetConstructor
			// returns null and Expression.New throws.
			return Expression.Convert(Expression.New(modelStoreType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { param1Type, param2Type, param3Type }, null), paramExp1, paramExp2, paramExp3), ModelStoreInterfaceType);
		}

		/// <summary>
		/// Gets the expression for creating the constructor.
		/// </summary>
		/// <param name="modelEntriesParameter"></param>
		/// <param name="changeTrackingStrategyParameter"></param>
		/// <returns></returns>
		protected Expression GetConstructorExpression(ParameterExpression modelEntriesParameter, ParameterExpression changeTrackingStrategyParameter)
		{
			// The entries overload closes the store type the same way.
			Type modelStoreType = ModelStoreType.IsGenericType ? ModelStoreType.MakeGenericType(ModelType) : ModelStoreType;
			Type entryType = typeof(IModelEntry<>).MakeGenericType(ModelType);
			// This constructor takes IList<IModelEntry<TModel>>, not IEnumerable, so the parameter
			// expression's type must be assignable to that.
			Type param1Type = typeof(IList<>).MakeGenericType(entryType);
			// Unlike the three-argument form, this one looks only for a public instance
			// constructor.
			return Expression.Convert(Expression.New(modelStoreType.GetConstructor(BindingFlags.Public | BindingFlags.Instance, null, new Type[] { param1Type, typeof(ChangeTrackingStrategy) }, null), modelEntriesParameter, changeTrackingStrategyParameter), ModelStoreInterfaceType);
		}
		#endregion
	}
}
