/*
 * Class attribute holding select text; DwModelAttributeInfo stores it as Select.
 */
using System;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DwSelectAttribute : Attribute
    {
        public DwSelectAttribute(string select)
        {
            Select = select;
        }
        
        public string Select { get; }
    }
}
