/*
 * Declares a model set: single or bulk adds that skip existing entries, membership tests, removal,
 * clearing and a count.
 */
namespace DallaVo.Data;

using System.Collections.Generic;

public interface IDuplicateChecker<TModel>
{
    int Count { get; }
    void AddIfNotExists(IEnumerable<TModel> models);
    void AddIfNotExists(TModel model);
    bool Contains(TModel model);
    void Remove(IEnumerable<TModel> models);
    bool Remove(TModel model);
    void Clear();
}
