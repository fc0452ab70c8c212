/*
 * Extends model change tracking per DwBuffer. It covers tracking entries into a buffer, reading
 * and setting row and property state, counting modified rows, validating, and writing changes
 * through a DataContext with chosen SQL, where-clause and procedure strategies.
 */
namespace DallaVo.Data;

using RalmeLia.Data;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;

internal interface IDwBufferChangeTracker<TModel> : IModelChangeTracker<TModel>
{
    void CancelTrackDeleted(TModel model, DwBuffer dwBuffer);
    int ModifiedCount();

    void UpdateValidate(IDwColumn dwColumn);

    UpdateResult Update(DataContext dataContext, UpdateSqlStrategy updateSqlStrategy, UpdateWhereStrategy updateWhereStrategy, ProcedureUpdateOptions updateOptions, IDataStoreBase dataSource, bool resetState = true);
    Task<UpdateResult> UpdateAsync(DataContext dataContext, UpdateSqlStrategy updateSqlStrategy, UpdateWhereStrategy updateWhereStrategy, ProcedureUpdateOptions updateOptions, IDataStoreBase dataSource, bool resetState = true);
    /// <summary>
    /// Reached only when a token is passed. With six arguments the overload above wins because it
    /// needs no default filled in. With five, only the overload above applies, since resetState is
    /// required here.
    /// </summary>
    Task<UpdateResult> UpdateAsync(DataContext dataContext, UpdateSqlStrategy updateSqlStrategy, UpdateWhereStrategy updateWhereStrategy, ProcedureUpdateOptions updateOptions, IDataStoreBase dataSource, bool resetState, CancellationToken cancellationToken = default);
    ModelState GetModelState(TModel model);
    ModelState GetModelOriginalState(TModel model);
    IList<ValidationResult> ValidateAll(IDataStoreBase dataSource);
    ChangeTrackingStrategy ChangeTrackingStrategy { get; }
    void SetModelState(TModel model, ModelState modelState, DwBuffer dwBuffer);
    void SetPropertyState(TModel model, int index, PropertyState propertyState, DwBuffer dwBuffer);
    TModel Track(IModelEntry<TModel> modelEntry, DwBuffer dwBuffer);
}
