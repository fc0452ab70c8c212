/*
 * Declares text export of a store with overloads that narrow output to a start row, an end row,
 * then a start and end property or column. Column headings are on by default. The MappingMethod
 * overloads add a mapping choice, and ExportPlain offers the same ranges without one.
 */
using System;

namespace DallaVo.Data
{
    interface IModelStoreDataExporter
    {
        String Export(bool colheading = true);
        String Export(int startRow, int endRow, bool colheading = true);
        String Export(int startRow, int endRow, short startProperty, short endProperty, bool colheading = true);
        /// <summary>
        /// The changedOnly flag in the next overload limits export to changed rows.
        /// </summary>
        String Export(RalmeLia.Data.MappingMethod importMapping);
        String Export(bool changedOnly, RalmeLia.Data.MappingMethod importMapping);
        String Export(int startRow, RalmeLia.Data.MappingMethod importMapping);
        String Export(int startRow, int endRow, RalmeLia.Data.MappingMethod importMapping);
        String Export(int startRow, int endRow, short startColumn, RalmeLia.Data.MappingMethod importMapping);
        String Export(int startRow, int endRow, short startColumn, short endColumn, RalmeLia.Data.MappingMethod importMapping);
        String ExportPlain();
        String ExportPlain(bool changedOnly);
        String ExportPlain(int startRow);
        String ExportPlain(int startRow, int endRow);
        String ExportPlain(int startRow, int endRow, short startColumn);
        String ExportPlain(int startRow, int endRow, short startColumn, short endColumn);
    }
}
