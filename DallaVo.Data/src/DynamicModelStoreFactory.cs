/*
 * Builds DynamicModelStore instances through a delegate compiled once from an expression tree,
 * whose body is the constructor expression the base class returns for the three parameters. The
 * typed Create overload adapts its generic arguments to that delegate with as-casts, and the
 * entry-list overloads are unsupported. The four Type properties tell the base class which model,
 * factory, store and interface types to target.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DynamicModelStoreFactory : ModelStoreFactoryBase
    {
        /// <summary>
        /// Compiled once per factory instance and reused by every Create call.
        /// </summary>
        private readonly Func<IEnumerable<DynamicModel>, DynamicModelFactory, ChangeTrackingStrategy, IModelStore<DynamicModel>> _createFn;

        public DynamicModelStoreFactory()
        {
            // Compiling here means each new factory pays the expression compilation cost once,
            // before its first Create.
            _createFn = CreateConstructor();
        }

        /// <summary>
        /// The list must be an IEnumerable&lt;DynamicModel&gt;. Otherwise the cast yields null and null
        /// is passed to the constructor.
        /// </summary>
        public override IModelStore<TTargetModel> Create<TTargetModel>(IEnumerable<TTargetModel> modelList, IModelFactory<TTargetModel> factory, ChangeTrackingStrategy strategy)
        {
            // When TTargetModel is not DynamicModel, the final as-cast returns null instead of
            // throwing.
            return _createFn(modelList as IEnumerable<DynamicModel>, factory as DynamicModelFactory, strategy) as IModelStore<TTargetModel>;
        }

        private Func<IEnumerable<DynamicModel>, DynamicModelFactory, ChangeTrackingStrategy, IModelStore<DynamicModel>> CreateConstructor()
        {
            var modelsParam = Expression.Parameter(typeof(IEnumerable<DynamicModel>));
            var factoryParam = Expression.Parameter(typeof(DynamicModelFactory));
            var strategyParam = Expression.Parameter(typeof(ChangeTrackingStrategy));
            // The same ParameterExpression objects serve as the body's inputs and as the lambda's
            // parameters, and their order here fixes the delegate's argument order.
            var target = Expression.Lambda<Func<IEnumerable<DynamicModel>, DynamicModelFactory, ChangeTrackingStrategy, IModelStore<DynamicModel>>>(
                            GetConstructorExpression(modelsParam, factoryParam, strategyParam, typeof(ChangeTrackingStrategy)),
                            modelsParam,
                            factoryParam,
                            strategyParam);

            return target.Compile();
        }

        /// <summary>
        /// Stores cannot be built from model entries here; only the list-plus-factory path above
        /// works.
        /// </summary>
        public override IModelStore<TModel> Create<TModel>(IEnumerable<IModelEntry<TModel>> modelList, ChangeTrackingStrategy strategy)
        {
            throw new NotSupportedException();
        }

        public override object CreateNoGeneric(IEnumerable<IModelEntry> modelEntries, ChangeTrackingStrategy strategy)
        {
            throw new NotSupportedException();
        }

        protected override Type ModelType
        {
            get { return typeof(DynamicModel); }
        }

        protected override Type ModelFactoryType
        {
            get { return typeof(DynamicModelFactory); }
        }

        protected override Type ModelStoreType
        {
            get { return typeof(DynamicModelStore); }
        }

        protected override Type ModelStoreInterfaceType
        {
            get { return typeof(IModelStore<DynamicModel>); }
        }
    }
}
