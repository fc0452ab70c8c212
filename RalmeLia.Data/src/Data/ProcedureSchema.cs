/*
 * Holds the name, parameter list and optional function return type that describe one routine; a
 * null parameter list becomes empty, and the two-argument constructor leaves ReturnType null.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class ProcedureSchema
    {
        public ProcedureSchema(string name, IReadOnlyList<IAdoDbParameter> parameters) : this(name, parameters, null) { }

        public ProcedureSchema(string name, IReadOnlyList<IAdoDbParameter> parameters, FunctionReturnType? returnType)
        {
            this.Name = name;
            this.Parameters = parameters ?? new List<IAdoDbParameter>();
            this.ReturnType = returnType;
        }

        public string Name { get; }

        public FunctionReturnType? ReturnType { get; }

        public IReadOnlyList<IAdoDbParameter> Parameters { get; }
    }
}
