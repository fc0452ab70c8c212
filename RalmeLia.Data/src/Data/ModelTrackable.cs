/*
 * Builds a master-detail save graph for one model type. TrackMaster wraps the master entry first,
 * then TrackDetail or TrackDetails attach child entries to embedded properties of the master, and
 * TrackGrandDetail or TrackGrandDetails attach entries one level further down, under a detail
 * already recorded by TrackDetail. Each child entry is wrapped in a snapshot stateful model, and
 * that model's Current is written back into the parent's property. Depending on the parent entry's
 * state and the property's cascade settings, a create, update or delete tracker is then registered
 * with the shared change tracker. SaveChanges hands off to the context's model mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalmeLia.Data
{
    internal class ModelTrackable<TModel> : IDetailTracker<TModel>
    {
        private readonly IMapperContext _mapperContext;
        private readonly IMapperChangeTracker _changeTracker;
        /// <summary>
        /// Detail entries keyed by master property name, compared case-insensitively, so "Lines"
        /// and "lines" collide. Only TrackDetail adds here; TrackDetails does not, so a
        /// grand-detail call on a property tracked through TrackDetails finds nothing and throws.
        /// </summary>
        private readonly Dictionary<string, object> _trackedDetailEntries;

        public ModelTrackable(IMapperContext mapperContext, IMapperChangeTracker changeTracker)
        {
            _mapperContext = mapperContext;
            _changeTracker = changeTracker;

            _trackedDetailEntries = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Set only by TrackMaster and null before then, so MasterModel and every detail method
        /// dereference null if TrackMaster has not been called.
        /// </summary>
        internal EntryTracker<TModel> MasterEntryTracker
        {
            get;
            private set;
        }

        public TModel MasterModel
        {
            get { return MasterEntryTracker.Current; }
        }

        public IDbResult SaveChanges()
        {
            return _mapperContext.ModelMapper.SaveChanges();
        }

        public IDetailTracker<TModel> TrackMaster(IModelEntry<TModel> modelEntry,
                                                  Action<ISaveContext> beforeSaveAction,
                                                  Action<ISaveContext> afterSaveAction)
        {
            // A second call replaces the master tracker, but names already stored in
            // _trackedDetailEntries stay, so TrackDetail for those properties still throws as a
            // duplicate.
            MasterEntryTracker = new EntryTracker<TModel>(_mapperContext, modelEntry, false, beforeSaveAction, afterSaveAction);

            return this;
        }

        public IDetailTracker<TModel> TrackDetail<TDetailModel>(Expression<Func<TModel, object>> propertyExpr, IModelEntry<TDetailModel> modelEntry)
        {
            string property = ModelHelper.ExtractProperty(propertyExpr).Name;
            // The duplicate check comes before TrackDetailInternal, so a repeated property throws
            // before any stateful model or tracker is created for it.
            if (_trackedDetailEntries.ContainsKey(property) == false)
            {
                TrackDetailInternal<TModel, TDetailModel>(MasterEntryTracker, MasterEntryTracker.Current, propertyExpr, modelEntry);

                // Stores the entry itself rather than the stateful model, because the grand-detail
                // methods later use it as the parent entry whose ModelState decides cascading.
                _trackedDetailEntries.Add(property, modelEntry);
            }
            else
            {
                throw new InvalidOperationException("Duplicate detail tracking, property name: " + property);
            }

            return this;
        }

        public IDetailTracker<TModel> TrackGrandDetail<TDetailModel, TGrandDetailModel>(Expression<Func<TModel, object>> propertyExpr,
                                                                                        Expression<Func<TDetailModel, object>> detailPropertyExpr,
                                                                                        IModelEntry<TGrandDetailModel> grandModelEntry)
        {
            var modelAccessor = (ICompositeModelAccessor<TModel>)_mapperContext.GetCompositeModelAccessor(typeof(TModel));

            string property = ModelHelper.ExtractProperty(propertyExpr).Name;
            // TrackDetail has already replaced this property's value with the tracked model's
            // Current, so the grand detail is attached to that same instance.
            TDetailModel detailModel = (TDetailModel)modelAccessor.GetValue(MasterModel, property);

            // The lookup uses the same case-insensitive name, so TrackDetail must have run earlier
            // for this property or an InvalidOperationException is thrown.
            if (_trackedDetailEntries.TryGetValue(property, out object detailEntry))
            {
                TrackDetailInternal((IModelEntry<TDetailModel>)detailEntry, detailModel, detailPropertyExpr, grandModelEntry);
            }
            else
            {
                throw new InvalidOperationException("Detail is not tracked and call TrackDetail(...) first, property name: " + property);
            }

            return this;
        }

        public IDetailTracker<TModel> TrackGrandDetails<TDetailModel, TGrandDetailModel>(Expression<Func<TModel, object>> propertyExpr,
                                                                                         Expression<Func<TDetailModel, object>> detailPropertyExpr,
                                                                                         IEnumerable<IModelEntry<TGrandDetailModel>> grandModelEntries)
        {
            var modelAccessor = (ICompositeModelAccessor<TModel>)_mapperContext.GetCompositeModelAccessor(typeof(TModel));

            string property = ModelHelper.ExtractProperty(propertyExpr).Name;
            // Cast straight to TDetailModel, so the master property must hold a single detail
            // object rather than a collection.
            TDetailModel detailModel = (TDetailModel)modelAccessor.GetValue(MasterModel, property);

            if (_trackedDetailEntries.TryGetValue(property, out object detailEntry))
            {
                TrackDetailsInternal<TDetailModel, TGrandDetailModel>((IModelEntry<TDetailModel>)detailEntry,
                                                                      detailModel,
                                                                      detailPropertyExpr,
                                                                      grandModelEntries);
            }
            else
            {
                throw new InvalidOperationException("Detail is not tracked and call TrackDetail(...) first, property name: " + property);
            }

            return this;
        }

        /// <summary>
        /// Checks that the property is embedded before tracking, so nothing is registered for a
        /// rejected property; afterwards the parent's property is overwritten with the tracked
        /// model's Current.
        /// </summary>
        private IStatefulModel TrackDetailInternal<TParentModel, TDetailModel>(IModelEntry parentEntry,
                                                                               TParentModel parentModel,
                                                                               Expression<Func<TParentModel, object>> propertyExpr,
                                                                               IModelEntry<TDetailModel> modelEntry)
        {
            string property = ModelHelper.ExtractProperty(propertyExpr).Name;
            var modelAccessor = (ICompositeModelAccessor<TParentModel>)_mapperContext.GetCompositeModelAccessor(typeof(TParentModel));

            if (((PocoModelMeta)modelAccessor.ModelMeta).IsEmbedded(property) == false)
            {
                throw new InvalidOperationException("Property is not a embedded property,  property name: " + property);
            }

            IStatefulModel statefulModel = TrackDetailInternal<TParentModel, TDetailModel>(parentEntry, property, modelEntry, false);
            modelAccessor.SetValue(parentModel, property, statefulModel.Current);

            return statefulModel;
        }

        public IDetailTracker<TModel> TrackDetails<TDetailModel>(Expression<Func<TModel, object>> propertyExpr, IEnumerable<IModelEntry<TDetailModel>> modelEntries)
        {
            return TrackDetailsInternal<TModel, TDetailModel>(MasterEntryTracker, MasterEntryTracker.Current, propertyExpr, modelEntries);
        }

        /// <summary>
        /// Tracks each entry in input order and collects their Current models; an empty sequence
        /// still sets an empty list or array on the parent. With changedOnly set, unchanged entries
        /// stay in the collection but are not registered unless they cascade.
        /// </summary>
        private IDetailTracker<TModel> TrackDetailsInternal<TParentModel, TDetailModel>(IModelEntry parentEntry,
                                                                                        TParentModel parentModel,
                                                                                        Expression<Func<TParentModel, object>> propertyExpr,
                                                                                        IEnumerable<IModelEntry<TDetailModel>> modelEntries,
                                                                                        bool changedOnly = false)
        {
            string property = ModelHelper.ExtractProperty(propertyExpr).Name;
            var modelAccessor = (ICompositeModelAccessor<TParentModel>)_mapperContext.GetCompositeModelAccessor(typeof(TParentModel));
            var modelMeta = (PocoModelMeta)modelAccessor.ModelMeta;
            if (modelMeta.IsEmbedded(property) == false)
            {
                throw new InvalidOperationException("Property is not an embedded property,  property name: " + property);
            }

            var details = new List<TDetailModel>();
            foreach (IModelEntry<TDetailModel> modelEntry in modelEntries)
            {
                IStatefulModel statefulModel = TrackDetailInternal<TParentModel, TDetailModel>(parentEntry, property, modelEntry, changedOnly);
                details.Add((TDetailModel)statefulModel.Current);
            }

            // The type check runs after the loop, so by the time an unsupported property type
            // throws, every entry's tracker has already been added; container types get a List,
            // arrays get TDetailModel[].
            if (modelMeta.IsContainerType(property))
            {
                modelAccessor.SetValue(parentModel, property, details);
            }
            else if (modelMeta.IsArray(property))
            {
                modelAccessor.SetValue(parentModel, property, details.ToArray());
            }
            else
            {
                throw new InvalidOperationException("Uncompatiable data type, container type or array needed, property: " + property);
            }

            return this;
        }

        /// <summary>
        /// Decides between normal tracking and cascade tracking from the parent's state. For
        /// example, a New parent with a cascade-create property and a New child gives bCascade; the
        /// same child under a Modified parent gives bTrack. A cascade whose child state does not
        /// match throws.
        /// </summary>
        private IStatefulModel TrackDetailInternal<TParentModel, TDetailModel>(IModelEntry parentEntry,
                                                                               string property,
                                                                               IModelEntry<TDetailModel> modelEntry,
                                                                               bool changedOnly)
        {
            bool bTrack = false, bCascade = false;
            var parentModelAccessor = (ICompositeModelAccessor<TParentModel>)_mapperContext.GetCompositeModelAccessor(typeof(TParentModel));
            var modelAccessor = (ICompositeModelAccessor<TDetailModel>)_mapperContext.GetCompositeModelAccessor(typeof(TDetailModel));

            // The snapshot strategy is fixed here for every detail and grand detail, whatever
            // strategy the caller's entries might otherwise imply.
            var statefulModel = EntryStatefulModelFactory.Create<TDetailModel>((ICompositeModelAccessor)modelAccessor, modelEntry, ChangeTrackingStrategy.Snapshot);

            if (parentEntry.ModelState == ModelState.New || parentEntry.ModelState == ModelState.NewModified)
            {
                if (((PocoModelMeta)parentModelAccessor.ModelMeta).IsCascadeCreate(property))
                {
                    if (statefulModel.ModelState != ModelState.New && statefulModel.ModelState != ModelState.NewModified)
                    {
                        throw new InvalidOperationException("ModelState needs to be New or NewModified for cascade create, current ModelState: " + 
                                                            statefulModel.ModelState.ToString());
                    }

                    bCascade = true;
                }
                else
                {
                    bTrack = true;
                }
            }
            else if (parentEntry.ModelState == ModelState.Deleted)
            {
                // A Deleted parent whose property is not cascade-delete leaves its children to be
                // tracked by their own state, for example a Modified child still gets an update
                // tracker.
                if (((PocoModelMeta)parentModelAccessor.ModelMeta).IsCascadeDelete(property))
                {
                    if (statefulModel.ModelState != ModelState.Deleted)
                    {
                        throw new InvalidOperationException("ModelState needs to be Deleted for cascade delete, current ModelState: " + 
                                                            statefulModel.ModelState.ToString());
                    }

                    bCascade = true;
                }
                else
                {
                    bTrack = true;
                }
            }
            else
            {
                bTrack = true;
            }

            // Only bTrack is cleared, never bCascade, so cascade children are registered even
            // under changedOnly. A child in state New counts as unchanged here, because only
            // NewModified, Modified and Deleted pass.
            if (changedOnly && 
                statefulModel.ModelState != ModelState.NewModified &&
                statefulModel.ModelState != ModelState.Modified &&
                statefulModel.ModelState != ModelState.Deleted)
            {
                bTrack = false;
            }

            if (bTrack == true || bCascade == true)
            {
                TrackStateFulModel<TDetailModel>(statefulModel, bCascade);
            }

            return statefulModel;
        }

        /// <summary>
        /// Chooses the tracker from the stateful model's own state; a state outside the listed ones
        /// leaves modelTracker null and registers nothing.
        /// </summary>
        private void TrackStateFulModel<TDetailModel>(IStatefulModel statefulModel, bool isCascadeModel)
        {
            IModelTracker modelTracker = null;

            if (statefulModel.ModelState == ModelState.NewModified || statefulModel.ModelState == ModelState.New)
            {
                modelTracker = new CreateTracker<TDetailModel>(_mapperContext, statefulModel, null, null);
            }
            else if (statefulModel.ModelState == ModelState.Modified || statefulModel.ModelState == ModelState.NotModified)
            {
                // Unchanged (NotModified) entries also get an update tracker, which is created with false
                // for its last argument.
                modelTracker = new UpdateTracker<TDetailModel>(_mapperContext, statefulModel, null, null, false);
            }
            else if (statefulModel.ModelState == ModelState.Deleted)
            {
                modelTracker = new DeleteTracker<TDetailModel>(_mapperContext, statefulModel, null, null);
            }

            if (modelTracker != null)
            {
                // The tracker is keyed by the model instance that was also written into the parent
                // property, together with whether it came from a cascade.
                _changeTracker.AddTracker((TDetailModel)statefulModel.Current, modelTracker, isCascadeModel);
            }
        }
    }
}
