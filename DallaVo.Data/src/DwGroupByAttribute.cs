/*
 * Repeatable class attribute giving a group level, its group-by columns and an optional sort;
 * DwModelAttributeInfo stores a DwGroupInfo copy of each, keyed by level.
 */
using System;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DwGroupByAttribute : Attribute
    {
        /// <summary>
        /// Two attributes with the same level make DwModelAttributeInfo's dictionary Add throw.
        /// </summary>
        public DwGroupByAttribute(short level, params string [] groupBy)
        {
            Level = level;
            GroupBy = groupBy;
        }
        
        public short Level { get; }
        
        public string [] GroupBy { get; }
        
        public string SortBy { get; set; }
    }

    /// <summary>
    /// Read-only snapshot of one group attribute; GroupBy refers to the same array as the
    /// attribute.
    /// </summary>
    internal class DwGroupInfo
    {
        public DwGroupInfo(DwGroupByAttribute attribute)
        {
            Level = attribute.Level;
            GroupBy = attribute.GroupBy;
            SortBy = attribute.SortBy;
        }
        
        public short Level { get; }
        
        public string [] GroupBy { get; }
        
        public string SortBy { get; } 
    }
}
