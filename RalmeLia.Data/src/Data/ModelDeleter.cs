/*
 * Records deletions of a model and of its cascade-delete embedded models in the change tracker
 * rather than executing them. TrackDeleteByKey loads the model by key, walks its cascade
 * properties depth-first, and then queues the root's delete by key, so child deletes are tracked
 * before their parents. For each cascade property, children are loaded and visited only when the
 * target model cascades further. Each property then gets one delete, built from its selector and
 * from values bound against the parent model.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Commons;

namespace RalmeLia.Data;

internal class ModelDeleter<TModel>
{
	private readonly DataContext _context;
	private readonly IMapperContext _mapperContext;
	private readonly IMapperChangeTracker _changeTracker;
	public ModelDeleter(DataContext context, IMapperContext mapperContext, IMapperChangeTracker changeTracker)
	{
		_context = context;
		_mapperContext = mapperContext;
		_changeTracker = changeTracker;
	}

	/// <summary>
	/// The key values serve both to load the model and as the delete's arguments; if no model is
	/// found, no embedded deletes are tracked, but the key delete still is.
	/// </summary>
	public void TrackDeleteByKey(params object[] parameters)
	{
		var loadable = new ModelLoadable<TModel>(_context, new ModelSelectBuilder(_context));
		var model = loadable.LoadByKey(parameters).FirstOrDefault();
		TrackDeleteEmbedded(model, loadable.BoundParameters);
		var modelDeleteBuilder = new ModelDeleteBuilder(_context, typeof(TModel));
		_changeTracker.TrackSqlCUD(_context, modelDeleteBuilder.GetDeleteByKeyBuilder(), parameters);
	}

	private void TrackDeleteEmbedded(object model, IReadOnlyList<IAdoDbParameter> parentParameters)
	{
		if (model is null)
		{
			return;
		}
		var properties = ModelMetaManager.GetModelMeta(model.GetType()).CascadeDeleteProperties;
		foreach (var property in properties)
		{
			var modelEmbedded = property.ModelEmbedded;
			var targetModelMeta = ModelMetaManager.GetModelMeta(modelEmbedded.ModelType);
			var loader = new EmbeddedLoader(_context, new ModelSelectBuilder(_context));
			// Recurse only when the target model has its own cascade properties and the embedded
			// result is a model; otherwise the single delete below covers it.
			if (targetModelMeta.HasCascadeDeleteProperties && property.EmbeddedType.IsModel())
			{
				var embeddedModel = loader.LoadEmbedded(model, property.Name, parentParameters);
				if (embeddedModel is null)
				{
					continue;
				}
				if (loader.IsResultCollection)
				{
					var subModels = (IEnumerable<object>)embeddedModel;
					foreach (var subModel in subModels)
					{
						TrackDeleteEmbedded(subModel, loader.BoundParameters);
					}
				}
				else
				{
					TrackDeleteEmbedded(embeddedModel, loader.BoundParameters);
				}
			}
			// The bound values become positional arguments of the generated delete; only the
			// SelectByKey and Select selectors produce a delete, and any other selector tracks
			// nothing.
			var adoDbParameters = loader.GetSqlAndDefinedParameters(property, out var sqlText);
			var adoParameters = loader.BindParameterValues(model, modelEmbedded.ParamValue, adoDbParameters, parentParameters);
			var modelDeleteBuilder = new ModelDeleteBuilder(_context, modelEmbedded.ModelType);
			if (modelEmbedded.QuerySelector == QuerySelector.SelectByKey)
			{
				_changeTracker.TrackSqlCUD(_context,
					modelDeleteBuilder.GetDeleteByKeyBuilder(), GetParameterValues(adoParameters));
			}
			else if (modelEmbedded.QuerySelector == QuerySelector.Select)
			{
				_changeTracker.TrackSqlCUD(_context, modelDeleteBuilder.GetDeleteBuilder(), GetParameterValues(adoParameters));
			}
		}
	}
	private object[] GetParameterValues(IAdoDbParameter[] sqlParams)
	{
		return sqlParams.Select(o => o.Value).ToArray();
	}
}
