/*
 * Full query builder that combines the WHERE start stage with the AND/OR stage. RemoveWhere is
 * hidden from editors and marked obsolete; it returns the WHERE start stage.
 */
using System;
using System.ComponentModel;

namespace RalmeLia.Data
{
    public interface IQueryBuilder<TModel> : IQueryWhereBuilder<TModel>, IQueryAndOrBuilder<TModel>
    {        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("RemoveWhere method is deprecated, please use ISqlModelMapper.GetQueryBuilder<TModel>(bool removeWhereClause = true) instead.")]
        IQueryWhereBuilder<TModel> RemoveWhere();
    }
}
