/*
 * Repeatable class attribute declaring a named, typed argument; DwModelAttributeInfo records each
 * in Arguments.
 */
using System;
using RalmeLia.Data;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DwParameterAttribute : SqlParameterAttribute
    {
        public DwParameterAttribute(string name, Type dataType) : base(name, dataType)
        {
        }
    }
}
