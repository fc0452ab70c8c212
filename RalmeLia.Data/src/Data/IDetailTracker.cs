/*
 * Fluent tracker around a master model: each Track call attaches one or many detail or
 * grand-detail entries and returns the tracker, so calls chain until SaveChanges returns an
 * IDbResult.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalmeLia.Data;

public interface IDetailTracker<TModel>
{
    TModel MasterModel { get; }

    IDetailTracker<TModel> TrackDetail<TDetailModel>(
        Expression<Func<TModel, object?>> propertyExpr,
        IModelEntry<TDetailModel> modelEntry);

    IDetailTracker<TModel> TrackDetails<TDetailModel>(
        Expression<Func<TModel, object?>> propertyExpr,
        IEnumerable<IModelEntry<TDetailModel>> modelEntry);

    /// <summary>
    /// Grand details take two steps: propertyExpr selects on the master model, then
    /// detailPropertyExpr selects on TDetailModel.
    /// </summary>
    IDetailTracker<TModel> TrackGrandDetail<TDetailModel, TGrandDetailModel>(
        Expression<Func<TModel, object?>> propertyExpr,
        Expression<Func<TDetailModel, object?>> detailPropertyExpr,
        IModelEntry<TGrandDetailModel> grandModelEntry);

    IDetailTracker<TModel> TrackGrandDetails<TDetailModel, TGrandDetailModel>(
        Expression<Func<TModel, object?>> propertyExpr,
        Expression<Func<TDetailModel, object?>> detailPropertyExpr,
        IEnumerable<IModelEntry<TGrandDetailModel>> grandModelEntries);

    IDbResult SaveChanges();
}
