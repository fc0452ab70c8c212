using System;
using System.Collections.Generic;

namespace RalmeLia.Data;

/// <summary>
/// Rows of a query read one by one as the caller enumerates; disposing ends the read and closes
/// the connection.
/// </summary>
public interface ILazyQueryable<out TModel> : IEnumerable<TModel>, IDisposable
{
}
