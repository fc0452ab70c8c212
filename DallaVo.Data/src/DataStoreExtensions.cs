using RalmeLia.Data;

namespace DallaVo.Data;

/// <summary>
///     A class containing extension methods for <see cref="IDataStore{TModel}" />.
/// </summary>
public static class DataStoreExtensions
{
    /// <summary>
    ///     Converts a collection to a <see cref="IDataStore{TModel}" />.
    /// </summary>
    /// <param name="items">The items.</param>
    /// <typeparam name="TModel">The type of the model.</typeparam>
    /// <returns>A new <see cref="IDataStore{TModel}" /> containing the items specified.</returns>
    public static IDataStore<TModel> ToDataStore<TModel>(this IEnumerable<TModel> items)
    {
        // Wraps the sequence in a new store that has no DataContext. Use the other overload when
        // the store needs one.
        return new DataStore<TModel>(items);
    }

    /// <summary>
    ///     Converts a collection to a <see cref="IDataStore{TModel}" />.
    /// </summary>
    /// <param name="items">The items.</param>
    /// <param name="dataContext">The data context.</param>
    /// <typeparam name="TModel">The type of the model.</typeparam>
    /// <returns>A new <see cref="IDataStore{TModel}" /> containing the items specified.</returns>
    public static IDataStore<TModel> ToDataStore<TModel>(this IEnumerable<TModel> items, DataContext dataContext)
    {
        // The context comes first in the constructor even though it is the second parameter here;
        // swapping the order would target a different constructor.
        return new DataStore<TModel>(dataContext, items);
    }
}
