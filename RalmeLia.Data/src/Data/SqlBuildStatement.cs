/*
 * Keeps a Version counter raised by OnChanged and a parameter map keyed by name ignoring case,
 * shared by every statement type. Clauses receive OnChanged as their callback, so a change
 * reported with a parameter both bumps Version and registers that parameter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System;

namespace RalmeLia.Data
{
    abstract class SqlBuildStatement : ICloneable<SqlBuildStatement>
    {
        protected int _version;
        protected IDictionary<string, ISqlBuilderParameter> _parameters;
        protected ParameterNameGenerator _nameGenerator;

        public SqlBuildStatement()
        {
            _parameters = new Dictionary<string, ISqlBuilderParameter>(StringComparer.OrdinalIgnoreCase);
            _nameGenerator = new ParameterNameGenerator(0);
        }

        public abstract SqlStatementType StatementType { get; }

        public ISqlBuilderParameter[] Parameters => _parameters.Values.ToArray();

        public int Version => _version;

        public abstract SqlBuildStatement Clone();

        public string GetParameterPlacehold(string name)
        {
            ISqlBuilderParameter parameter;
            // Lookup ignores case, so "Id" finds a parameter added as "id"; an unknown name throws
            // rather than returning null.
            if (_parameters.TryGetValue(name, out parameter))
            {
                return parameter.PlaceholdName;
            }

            throw new KeyNotFoundException($"Undefined parameter '{name}'.");
        }

        protected void OnChanged(ISqlParameter parameter)
        {
            _version++;

            if (parameter != null) this.AddParameters(parameter);
        }

        public ISqlParameter AddParameter(string name, Type dataType, string prefix = "")
        {
            ISqlBuilderParameter p;
            // An existing name wins whatever dataType is passed, and nothing here raises Version.
            // With prefix "" and name "id" the placeholder is
            // "__P_P_H_S__prefix___name_id__P_P_H_E__".
            if (!_parameters.TryGetValue(name, out p))
            {
                p = new SqlBuilderParameter($"__P_P_H_S__prefix_{prefix}__name_{name}__P_P_H_E__", name, dataType, ParameterDirection.Input);
                _parameters.Add(name, p);
            }

            return p;
        }

        public bool AddParameters(params ISqlParameter[] parameters)
        {
            var dirty = false;
            foreach (var parameter in parameters)
            {
                // Each parameter must be a SqlBuilderParameter, or the cast throws; Name and
                // PlaceholdName are written onto the object passed in.
                var sqlParameter = (SqlBuilderParameter)parameter;
                if (string.IsNullOrWhiteSpace(sqlParameter.Name))
                {
                    sqlParameter.Name = _nameGenerator.GenerateNext();
                    // A generated name that is already taken is replaced by the next one from the
                    // generator.
                    if (_parameters.ContainsKey(sqlParameter.Name))
                        sqlParameter.Name = _nameGenerator.GenerateNext();
                }

                // A name already in the map is skipped, so the first parameter registered under it
                // is kept.
                if (_parameters.ContainsKey(sqlParameter.Name))
                {
                    continue;
                }

                if (string.IsNullOrWhiteSpace(sqlParameter.PlaceholdName))
                {
                    // A negative hash such as -123 becomes "_123", so the placeholder holds no
                    // minus sign.
                    var prefix = parameter.GetHashCode().ToString().Replace('-', '_');
                    sqlParameter.PlaceholdName = $"__P_P_H_S__prefix_{prefix}__name_{sqlParameter.Name}__P_P_H_E__";
                }

                _parameters.Add(sqlParameter.Name, sqlParameter);
                dirty = true;
            }
            return dirty;
        }

        public void RemoveAllParameters()
        {
            _parameters.Clear();
            _version = 0;
        }

        public virtual void Clear()
        {
            _parameters.Clear();
            _version = 0;
        }
    }
}
