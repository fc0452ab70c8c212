/*
 * Handed to save callbacks. It exposes the last database result, lets a callback cancel the save,
 * and carries a bag of values keyed by name that can be counted, listed, read, added to and
 * cleared.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    public interface ISaveContext
    {
        IDbResult LastDbResult { get; }

        void CancelSave();

        int Count { get; }

        IReadOnlyList<string> Names { get; }

        bool Contains(string name);

        object Get(string name);

        void Add(string name, object value);

        void Remove(string name);

        void RemoveAll();
    }
}
