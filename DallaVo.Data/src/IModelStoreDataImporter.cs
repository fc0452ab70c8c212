/*
 * Declares text import into a store, optionally bounded by start and end rows and then by start
 * and end property positions. Each overload returns an Int32.
 */
using System;

namespace DallaVo.Data
{
    interface IModelStoreDataImporter
    {
        Int32 Import(String text);
        Int32 Import(String text, Int32  startRow);
        Int32 Import(String text, Int32 startRow, Int32 endRow);
        Int32 Import(String text, Int32 startRow, Int32 endRow, Int16 startProperty);
        Int32 Import(String text, Int32 startRow, Int32 endRow, Int16 startProperty, Int16 endProperty);
        /// <summary>
        /// ImportByKey takes the same text and row bounds.
        /// </summary>
        Int32 ImportByKey(String text);
        Int32 ImportByKey(String text, Int32 startRow);
        Int32 ImportByKey(String text, Int32 startRow, Int32 endRow);
    }
}
