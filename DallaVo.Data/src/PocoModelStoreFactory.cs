using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace DallaVo.Data
{
	/// <summary>
	/// Model store factory for POCO model.
	/// </summary>
	/// <typeparam name="TModel">The type of the POCO model.</typeparam>
	internal class PocoModelStoreFactory<TModel> : ModelStoreFactoryBase
	{
		// The constructor method.
		private readonly Func<IList<TModel>, PocoModelFactory<TModel>, ChangeTrackingStrategy, IModelStore<TModel>> _createFn;

		// The constructor method.
		private readonly Func<IEnumerable<IModelEntry<TModel>>, ChangeTrackingStrategy, IModelStore<TModel>> _createFromEntriesFn;

		/// <summary>
		/// Init the model factory.
		/// </summary>
		public PocoModelStoreFactory()
		{
			// Both constructors are compiled once for each closed factory type and reused on every
			// Create.
			_createFn = CreateConstructor();
			_createFromEntriesFn = CreateConstructorEntries();
		}

		#region ModelStoreFactoryBase Members

		/// <summary>
		/// Creates a model store using with POCO model based on provided model list with the strategy.
		/// </summary>
		/// <typeparam name="TTargetModel">The type of target model list.</typeparam>
		/// <param name="modelList">The model list.</param>
		/// <param name="factory">The model factory to create new entry on the model store.</param>
		/// <param name="strategy">The change tracking strategy.</param>
		/// <returns>The model data store created.</returns>
		public override IModelStore<TTargetModel> Create<TTargetModel>(IEnumerable<TTargetModel> modelList, IModelFactory<TTargetModel> factory, ChangeTrackingStrategy strategy)
		{
			// The as casts give null when TTargetModel is not TModel or the factory is not a
			// PocoModelFactory<TModel>; the result is then null as well.
			return _createFn(modelList as IList<TModel> ?? (modelList as IEnumerable<TModel>)?.ToList(), factory as PocoModelFactory<TModel>, strategy) as IModelStore<TTargetModel>;
		}

		private Func<IEnumerable<TModel>, PocoModelFactory<TModel>, ChangeTrackingStrategy, IModelStore<TModel>> CreateConstructor()
		{
			// Declared as IEnumerable<TModel>, but the store constructor it targets takes
			// IList<TModel>.
			ParameterExpression modelListParameter = Expression.Parameter(typeof(IEnumerable<TModel>));
			ParameterExpression factoryParameter = Expression.Parameter(typeof(PocoModelFactory<TModel>));
			ParameterExpression strategyParameter = Expression.Parameter(typeof(ChangeTrackingStrategy));

			// The strategy parameter's type is passed separately because it names the third
			// constructor parameter.
			Expression constructExp = GetConstructorExpression(modelListParameter, factoryParameter, strategyParameter, typeof(ChangeTrackingStrategy));
			Func<IEnumerable<TModel>, PocoModelFactory<TModel>, ChangeTrackingStrategy, IModelStore<TModel>> fn =
				Expression.Lambda<Func<IEnumerable<TModel>, PocoModelFactory<TModel>, ChangeTrackingStrategy, IModelStore<TModel>>>(
					constructExp,
					modelListParameter,
					factoryParameter,
					strategyParameter).Compile();
			return fn;
		}

		private Func<IEnumerable<IModelEntry<TModel>>, ChangeTrackingStrategy, IModelStore<TModel>> CreateConstructorEntries()
		{
			ParameterExpression modelEntriesParameter = Expression.Parameter(typeof(IEnumerable<IModelEntry<TModel>>));
			ParameterExpression changeTrackingStrategyParameter = Expression.Parameter(typeof(ChangeTrackingStrategy));

			Expression constructExp = GetConstructorExpression(modelEntriesParameter, changeTrackingStrategyParameter);
			Func<IEnumerable<IModelEntry<TModel>>, ChangeTrackingStrategy, IModelStore<TModel>> fn =
				Expression.Lambda<Func<IEnumerable<IModelEntry<TModel>>, ChangeTrackingStrategy, IModelStore<TModel>>>(
					constructExp,
					modelEntriesParameter,
					changeTrackingStrategyParameter).Compile();
			return fn;
		}

		/// <summary>
		/// Creates a model store using model entries.
		/// </summary>
		/// <typeparam name="TTargetModel">The model type of this data store.</typeparam>
		/// <param name="modelEntries">The model list.</param>
		/// <param name="strategy">The change tracking strategy.</param>
		/// <returns>The model data store created.</returns>
		public override IModelStore<TTargetModel> Create<TTargetModel>(IEnumerable<IModelEntry<TTargetModel>> modelEntries, ChangeTrackingStrategy strategy)
		{
			// If TTargetModel differs from TModel, the entries argument passes in as null.
			return _createFromEntriesFn(modelEntries as IEnumerable<IModelEntry<TModel>>, strategy) as IModelStore<TTargetModel>;
		}

		/// <summary>
		/// Creates a model store using model entries.
		/// </summary>
		/// <param name="modelEntries">The model list.</param>
		/// <param name="strategy">The change tracking strategy.</param>
		/// <returns>The model data store created.</returns>
		public override object CreateNoGeneric(IEnumerable<IModelEntry> modelEntries, ChangeTrackingStrategy strategy)
		{
			// Wraps each untyped entry in ModelEntryComb<TModel> so it can go through the typed
			// entries constructor. The Select is lazy, so entries are read only when the store's
			// constructor enumerates them.
			return Create<TModel>(modelEntries.Select((m) =>
			{
				return new ModelEntryComb<TModel>(m);
			}), strategy);
		}
		#endregion

		#region Members for retrieving types
		/// <summary>
		/// Gets the type of the model of this model store.
		/// </summary>
		protected override Type ModelType
		{
			get { return typeof(TModel); }
		}

		/// <summary>
		/// Gets the factory type of this model store.
		/// </summary>
		protected override Type ModelFactoryType
		{
			// Returned open, so the base class closes it over TModel.
			get { return typeof(PocoModelFactory<>); }
		}

		/// <summary>
		/// Gets the type of this model store.
		/// </summary>
		protected override Type ModelStoreType
		{
			// Returned open, so the base class closes it over TModel.
			get { return typeof(ModelStore<>); }
		}

		/// <summary>
		/// Gets the interface type of this model store.
		/// </summary>
		protected override Type ModelStoreInterfaceType
		{
			get { return typeof(IModelStore<TModel>); }
		}
		#endregion
	}
}
