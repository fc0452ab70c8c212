/*
 * Loads one embedded property of a model object from the database and writes the result back into
 * that property. The property's metadata selects either raw SQL, which is parsed for its
 * parameters, or SQL generated from a model selector. A comma-separated ParamValue is then bound
 * to those parameters, each entry taken from a $property of the model or a :name among the
 * parent's bound parameters. Results become a list, an array, a single model or a scalar depending
 * on the property's shape. BoundParameters, IsResultModel and IsResultCollection describe only the
 * most recent load, so callers must read them before loading again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalmeLia.Commons;

namespace RalmeLia.Data;
internal class EmbeddedLoader
{
	private readonly DataContext _context;
	private readonly ModelSelectBuilder _modelSelectBuilder;
	public EmbeddedLoader(DataContext context, ModelSelectBuilder modelSelectBuilder)
	{
		_context = context;
		_modelSelectBuilder = modelSelectBuilder;
	}

	/// <summary>
	/// Set by each load to the bound parameters for a model embedding not queried by key, and to an
	/// empty list otherwise; callers pass it on as the parent parameters when recursing into the
	/// loaded result.
	/// </summary>
	public IReadOnlyList<IAdoDbParameter> BoundParameters { get; private set; }
	public bool IsResultModel { get; private set; }
	public bool IsResultCollection { get; private set; }

	/// <summary>
	/// Throws InvalidOperationException when the name is missing from the model's property map or
	/// the property is not embedded; SqlEmbedded wins over ModelEmbedded when both are set.
	/// </summary>
	public object LoadEmbedded(
		object model,
		string property,
		IReadOnlyList<IAdoDbParameter> parentParameterValues
		)
	{
		Check.NotNull(model, nameof(model));
		Check.NotNull(property, nameof(property));
		var metaModel = ModelMetaManager.GetModelMeta(model.GetType());
		var access = ModelFactoryFactory.Create(model.GetType()).GetAccessor();
		if (!metaModel.PropertyMap.TryGetValue(property, out var propertyMeta)
			|| !propertyMeta.IsEmbedded)
		{
			throw new InvalidOperationException($"Property is not exists or not a embedded property, property: {property}");
		}
		var embedded = propertyMeta.SqlEmbedded ?? (IEmbedded)(propertyMeta.ModelEmbedded);
		object embeddedModel = null;
		var sqlExecutor = new ModelSqlExecutor(_context);
		// Raw SQL maps rows to the property's embedded type, while a model embedding may name its
		// own model type.
		var embeddedType = GetModelType(embedded, propertyMeta.EmbeddedType);
		var isModel = propertyMeta.EmbeddedType.IsModel();
		var parameters = GetSqlAndDefinedParameters(propertyMeta, out var sqlText);
		var adoDbParameters = BindParameterValues(model, embedded.ParamValue, parameters, parentParameterValues);
		// Container properties run a multi-row query: model element types are mapped to objects,
		// and other element types go through ExecuteSqlQuery2.
		if (propertyMeta.IsContainerType)
		{
			embeddedModel = isModel
				? sqlExecutor.ExecuteSqlQuery(embeddedType, sqlText, adoDbParameters, CommandBehavior.Default)
				: sqlExecutor.ExecuteSqlQuery2(propertyMeta.EmbeddedType, sqlText, adoDbParameters, CommandBehavior.Default);
			// An array-typed property gets the list copied into a typed array, so a three-item
			// list becomes an array of EmbeddedType with length three.
			if (propertyMeta.DataType.IsArray)
			{
				embeddedModel = ToArray(propertyMeta.EmbeddedType, embeddedModel);
			}
		}
		else
		{
			embeddedModel = isModel
				? sqlExecutor.SelectOne(embeddedType, sqlText, adoDbParameters)
				: sqlExecutor.Scalar<object>(sqlText, adoDbParameters);
		}
		BoundParameters = embedded is IModelEmbedded && !propertyMeta.ModelEmbedded.IsQueryByKey ? adoDbParameters : new List<IAdoDbParameter>();
		// The value is stored into the model before the flags are updated, so the model changes
		// even if the caller ignores the return value.
		access.SetValue(model, propertyMeta.Name, embeddedModel);
		IsResultModel = isModel;
		IsResultCollection = propertyMeta.IsContainerType;
		return embeddedModel;
	}

	/// <summary>
	/// Performs the same steps and side effects as LoadEmbedded, but awaits each query and passes
	/// the cancellation token to it.
	/// </summary>
	public async Task<object> LoadEmbeddedAsync(
		object model,
		string property,
		IReadOnlyList<IAdoDbParameter> parentParameterValues,
		CancellationToken cancellationToken
		)
	{
		Check.NotNull(model, nameof(model));
		Check.NotNull(property, nameof(property));
		var metaModel = ModelMetaManager.GetModelMeta(model.GetType());
		var accessor = ModelFactoryFactory.Create(model.GetType()).GetAccessor();
		if (!metaModel.PropertyMap.TryGetValue(property, out var propertyMeta)
			|| !propertyMeta.IsEmbedded)
		{
			throw new InvalidOperationException($"Property is not exists or not a embedded property, property: {property}");
		}
		var embedded = propertyMeta.SqlEmbedded ?? (IEmbedded)(propertyMeta.ModelEmbedded);
		object embeddedModel = null;
		var sqlExecutor = new ModelSqlExecutor(_context);
		var embeddedType = GetModelType(embedded, propertyMeta.EmbeddedType);
		var isModel = propertyMeta.EmbeddedType.IsModel();
		var parameters = GetSqlAndDefinedParameters(propertyMeta, out var sqlText);
		var adoDbParameters = BindParameterValues(model, embedded.ParamValue, parameters, parentParameterValues);
		if (propertyMeta.IsContainerType)
		{
			embeddedModel = isModel
				? await sqlExecutor.ExecuteSqlQueryAsync(embeddedType, sqlText, adoDbParameters, CommandBehavior.Default, cancellationToken)
				: await sqlExecutor.ExecuteSqlQuery2Async(propertyMeta.EmbeddedType, sqlText, adoDbParameters, CommandBehavior.Default, cancellationToken);
			if (propertyMeta.DataType.IsArray)
			{
				embeddedModel = ToArray(propertyMeta.EmbeddedType, embeddedModel);
			}
		}
		else
		{
			embeddedModel = isModel
				? await sqlExecutor.SelectOneAsync(embeddedType, sqlText, adoDbParameters, cancellationToken)
				: await sqlExecutor.ScalarAsync<object>(sqlText, adoDbParameters, cancellationToken);
		}
		BoundParameters = embedded is IModelEmbedded && !propertyMeta.ModelEmbedded.IsQueryByKey ? adoDbParameters : new List<IAdoDbParameter>();
		accessor.SetValue(model, propertyMeta.Name, embeddedModel);
		IsResultModel = isModel;
		IsResultCollection = propertyMeta.IsContainerType;
		return embeddedModel;
	}
	/// <summary>
	/// Returns the declared parameters and, through sqlText, the statement to run. Raw SQL is
	/// parsed with the provider's generation helper and type mapper. A model embedding has the
	/// select builder generate SQL from its model type, selector and expression, and the resulting
	/// parameters are converted for this context.
	/// </summary>
	public List<IAdoDbParameter> GetSqlAndDefinedParameters(IPocoProperty propertyMeta, out string sqlText)
	{
		List<IAdoDbParameter> adoDbParameters = new List<IAdoDbParameter>();
		IEmbedded embedded = propertyMeta.SqlEmbedded ?? (IEmbedded)(propertyMeta.ModelEmbedded);
		SqlSyntaxParser syntaxParser;
		if (embedded is ISqlEmbedded sqlEmbedded)
		{
			syntaxParser = new SqlSyntaxParser(_context.AdoDbSqlProvider.SqlGenerationHelper,
				_context.AdoDbSqlProvider.TypeMapper);
			syntaxParser.Parse(sqlEmbedded.RawSql, null);
			adoDbParameters = syntaxParser.SqlParameters.Values.ToList();
			sqlText = syntaxParser.SqlStatement;
		}
		else
		{
			var modelEmbedded = propertyMeta.ModelEmbedded;
			sqlText = _modelSelectBuilder.GetSqlText(
				modelEmbedded.ModelType,
				modelEmbedded.QuerySelector, modelEmbedded.QueryExpression, out var parameters);
			if (modelEmbedded.IsQueryByKey)
			{
				adoDbParameters = ModelParameterHelper.ConvertParameters(_context, parameters).ToList();
			}
			else
			{
				adoDbParameters = ModelParameterHelper.ConvertParameters(_context, parameters).ToList();
			}
		}
		return adoDbParameters;
	}
	/// <summary>
	/// Binds each comma-separated entry to the defined parameter at the same index, using that
	/// parameter's name. A null paramValue yields no parameters, and fewer entries than defined
	/// parameters throws. For example, "$Id, :ParentId" binds the first parameter to the model's Id
	/// value and type, and the second to the matching parent parameter's value and CLR type.
	/// </summary>
	public AdoDbParameter[] BindParameterValues(object model, string paramValue,
		 IReadOnlyList<IAdoDbParameter> definedParameters,
		 IReadOnlyList<IAdoDbParameter> parentParameters)
	{
		if (paramValue is null)
		{
			return new AdoDbParameter[0];
		}
		var paramValues = paramValue.Split(',');
		var parameters = new AdoDbParameter[paramValues.Length];
		if (definedParameters.Count > paramValues.Length)
		{
			throw new InvalidOperationException(
					$"Missing parameter value(s), defined parameter count: {definedParameters.Count}, parameter value count: {paramValues.Length}.");
		}
		var metaModel = ModelMetaManager.GetModelMeta(model.GetType());
		var access = ModelFactoryFactory.Create(model.GetType()).GetAccessor();
		for (int i = 0; i < paramValues.Length; i++)
		{
			paramValues[i] = paramValues[i].Trim();
			if (i >= paramValues.Length)
			{
				throw new InvalidOperationException($"Unknown parameter,  parameter: {paramValues[i]}");
			}
			// The $ prefix reads a property of the model itself; an unknown property name throws.
			if (paramValues[i].StartsWith("$"))
			{
				var property = paramValues[i].Substring(1);
				if (metaModel.PropertyMap.TryGetValue(property, out var modelProperty))
				{
					parameters[i] = new AdoDbParameter(
						definedParameters[i].ParameterName, access.GetValue(model, modelProperty.Name),
						modelProperty.DataType, ParameterDirection.Input);
				}
				else
				{
					throw new InvalidOperationException($"Property is not exist, property: {property}");
				}
			}
			else if (paramValues[i].StartsWith(":"))
			{
				// The name is formatted as a provider parameter name before the case-insensitive
				// comparison, so it must match the parent's names in that formatted form.
				string paramName = paramValues[i].Substring(1);
				paramName = _context.AdoDbSqlProvider.SqlGenerationHelper.GenerateParameterName(paramName);
				var parentParam = parentParameters.Where(o => o.ParameterName.Equals(paramName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
				if (parentParam != null)
				{
					parameters[i] = new AdoDbParameter(
						definedParameters[i].ParameterName, parentParam.Value, parentParam.ClrType, ParameterDirection.Input);
				}
				else
				{
					throw new InvalidOperationException($"Invalid parameter name,  parameter name: {paramName}");
				}
			}
			else
			{
				throw new InvalidOperationException($"Unknown parameter,  parameter: {paramValues[i]}");
			}
		}
		return parameters;
	}

	/// <summary>
	/// Requires the loaded result to implement IList.
	/// </summary>
	private object ToArray(Type EmbeddedType, object list)
	{
		var items = (IList)list;
		Array array = Array.CreateInstance(EmbeddedType, items.Count);
		for (int i = 0; i < items.Count; i++)
		{
			array.SetValue(items[i], i);
		}
		return array;
	}
	/// <summary>
	/// A model embedding falls back to the property's embedded type when it names no model type of
	/// its own.
	/// </summary>
	private Type GetModelType(IEmbedded embedded, Type defaultType)
	{
		if (embedded is ISqlEmbedded)
		{
			return defaultType;
		}
		return ((IModelEmbedded)embedded).ModelType ?? defaultType;
	}
}
