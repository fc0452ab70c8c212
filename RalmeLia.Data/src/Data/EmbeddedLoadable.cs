/*
 * Wraps a ModelLoadable built from the same context, select builder, model and parameters, and
 * forwards every include call to it. Each Include method returns this same wrapper so calls can be
 * chained, and the async ones await the inner call before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data;

internal class EmbeddedLoadable<TModel> : IEmbeddedLoadable<TModel>
{
	/// <summary>
	/// All loading state lives in this inner instance; the wrapper holds nothing else.
	/// </summary>
	private readonly ModelLoadable<TModel> _modelLoadable;
	public EmbeddedLoadable(
		DataContext context,
		ModelSelectBuilder modelSelectBuilder,
		TModel model,
		IReadOnlyList<IAdoDbParameter> parameters)
	{
		_modelLoadable = new ModelLoadable<TModel>(context, modelSelectBuilder, model, parameters);
	}

	/// <summary>
	/// Reads through to the inner loadable on each access.
	/// </summary>
	public TModel MasterModel
	{
		get { return _modelLoadable.MasterModel; }
	}

	public IEmbeddedLoadable<TModel> Include(
	 Expression<Func<TModel, object>> property, bool cascade = false)
	{
		_modelLoadable.Include(property, cascade);
		return this;
	}

	public async Task<IEmbeddedLoadable<TModel>> IncludeAsync(
	 Expression<Func<TModel, object>> property, bool cascade = false, CancellationToken cancellationToken = default)
	{
		await _modelLoadable.IncludeAsync(property, cascade, cancellationToken);
		return this;
	}
	public IEmbeddedLoadable<TModel> IncludeAll(bool cascade = false)
	{
		_modelLoadable.IncludeAll(cascade);
		return this;
	}

	public async Task<IEmbeddedLoadable<TModel>> IncludeAllAsync(bool cascade = false, CancellationToken cancellationToken = default)
	{
		await _modelLoadable.IncludeAllAsync(cascade, cancellationToken);
		return this;
	}
}
