/*
 * Declares an import target: GetColumns maps column names to CLR types, and Import takes the
 * entries and returns an int.
 */
namespace RalmeLia.Data
{
    using System;
    using System.Collections.Generic;

    public interface ITemplateImportProvider
    {
        IDictionary<string, Type> GetColumns();

        int Import(IEnumerable<IModelEntry> entries);
    }
}
