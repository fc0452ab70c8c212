/*
 * Class attribute naming a stored procedure with optional parameter text; DwModelAttributeInfo
 * stores the name as Select and sets IsProcedure.
 */
using System;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DwProcedureAttribute: Attribute
    {
        public DwProcedureAttribute(string procedure)
        {
            Procedure = procedure;
        }
        
        public string Procedure { get; }

        public string Parameters { get; set; }
    }
}
