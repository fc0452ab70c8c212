/*
 * Turns a DataWindow's insert, update and delete procedure definitions into per-state SQL builders
 * and argument maps, then builds the parameter list for calling the procedure for one model.
 * Parsing happens once in the constructor. Each parameter request reads the database schema for
 * the procedure, falling back to a function, fills input values from the model's current or
 * original values, and appends output parameters matched by name. The output parameters found for
 * a model state are cached on the instance, so later calls for that state reuse the first result.
 */
using System;
using System.Collections.Generic;
using RalmeLia.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DallaVo.Data
{
    internal class ProcedureUpdateOptions
    {
        /// <summary>
        /// DataWindow metadata, read only by the parse steps run from the constructor.
        /// </summary>
        private readonly IDwMeta _dwMeta;
        public ProcedureUpdateOptions(IDwMeta dwMeta)
        {
            _dwMeta = dwMeta;
            // Parsing in the constructor fills Procedures and ArgStrategies before any parameter
            // request. A state with no procedure action gets no entry, so indexing that state
            // later throws KeyNotFoundException.
            ParseOptions();
        }

        /// <summary>
        /// eg. <br/>
        /// ModelState.NewModified | proc_add <br/>
        /// ModelState.Modified | proc_update <br/>
        /// ModelState.Deleted | proc_delete
        /// </summary>
        public Dictionary<ModelState, ISqlBuilder> Procedures { get; private set; }

        /// <summary>
        /// eg. <br/>
        /// ModelState.NewModified | ( arg_cust_name | dw_arg_object ) <br/>
        /// ModelState.Modified | ( arg_cust_orig_name | dw_arg_object ) <br/>
        /// ModelState.Deleted | ( arg_cust_orig_name | dw_arg_object )
        /// </summary>
        public Dictionary<ModelState, Dictionary<string, IDwReadOnlyArgument>> ArgStrategies { get; private set; }

        /// <summary>
        /// Holds the return values from the procedure or function for subsequent processing
        /// </summary>
        private IDictionary<ModelState, IReadOnlyList<IAdoDbParameter>> OutputParameters { get; set; }

        /// <summary>
        /// Construct parameter
        /// </summary>
        /// <param name="updateModel">update model</param>
        /// <param name="dataContext">adoDB context</param>
        /// <returns>updateModel's parameters and OutputParameter's value</returns>
        public IReadOnlyList<IAdoDbParameter> GetParameters(IUpdatableModel updateModel, DataContext dataContext)
        {
            //get original parameters
            string sqlText = Procedures[updateModel.ModelState].ToSqlString(dataContext);
            // The schema lookup is keyed by the generated SQL text of the procedure for the
            // model's state.
            var parameterSchema = dataContext.AdoDbSchemaProvider.GetProcedureParameterSchema(sqlText);

            // If no procedure schema is found, the text may name a function, so the function
            // schema is tried next.
            if (parameterSchema.Count == 0)
            {
                //try function
                parameterSchema = dataContext.AdoDbSchemaProvider.GetFunctionParameterSchema(sqlText);
            }

            // Only the first schema entry is used. With none, the empty list leaves every
            // parameter without a type name, and, unless the state is already cached, no output
            // parameters are matched.
            var smartMeta = parameterSchema.FirstOrDefault();

            var dbParams = smartMeta is not null ? smartMeta.Parameters : new List<IAdoDbParameter>();
            var helper = dataContext.AdoDbSqlProvider.SqlGenerationHelper;

            return GetParameters(updateModel, dbParams, helper);
        }

        public async Task<IReadOnlyList<IAdoDbParameter>> GetParametersAsync(IUpdatableModel updateModel, DataContext dataContext, CancellationToken cancellationToken)
        {
            //get original parameters
            string sqlText = Procedures[updateModel.ModelState].ToSqlString(dataContext);
            // Same lookup as the synchronous version, with the token passed to both schema
            // queries.
            var parameterSchema = await dataContext.AdoDbSchemaProvider.GetProcedureParameterSchemaAsync(sqlText, cancellationToken);

            if (parameterSchema.Count == 0)
            {
                //try function
                parameterSchema = await dataContext.AdoDbSchemaProvider.GetFunctionParameterSchemaAsync(sqlText, cancellationToken);
            }

            var smartMeta = parameterSchema.FirstOrDefault();
            var dbParams = smartMeta is not null ? smartMeta.Parameters : new List<IAdoDbParameter>();
            var helper = dataContext.AdoDbSqlProvider.SqlGenerationHelper;

            return GetParameters(updateModel, dbParams, helper);
        }

        private IReadOnlyList<IAdoDbParameter> GetParameters(IUpdatableModel updateModel, IReadOnlyList<IAdoDbParameter> dbParameters, ISqlGenerationHelper helper)
        {
            //used parameter from pb procedure's builder eg. proc_update( @prod_id = :pPRODUCT_ID )
            var usedParameters = Procedures[updateModel.ModelState].UsedParameters;

            //this argument from dataWindow eg. (direction/origal/dwsource/dwcolumnname) 
            var args = ArgStrategies[updateModel.ModelState];

            List<IAdoDbParameter> newParameters = new();

            // Iterates the parameters the parsed builder actually uses, looking each one up by
            // name while ignoring case. A used parameter with no argument of that name, or one
            // marked UnUsed, is left out of the list entirely.
            foreach (var usedarg in usedParameters)
            {
                if (args.TryGetValue(usedarg.Key, out var arg) && arg.Source != DwArgumentSource.UnUsed)
                {
                    // The argument's column is matched against each property's mapped column or
                    // its name, ignoring case. With no match the parameter is still added, with a
                    // null value.
                    var prop = updateModel.ModelMeta.Properties.FirstOrDefault(m => m is IUpdatableProperty up && (up.MappedColumn.Equals(arg.ColumnName, StringComparison.OrdinalIgnoreCase) || up.Name.Equals(arg.ColumnName, StringComparison.OrdinalIgnoreCase)));
                    bool useOriginalValue = arg.UseOriginal;

                    if (useOriginalValue)
                    {
                        // New rows have no original values, so a UseOriginal argument falls back
                        // to the current value for New and NewModified models.
                        if (updateModel.ModelState == ModelState.New || updateModel.ModelState == ModelState.NewModified)
                        {
                            useOriginalValue = false;
                        }
                    }

                    //set value to parameter
                    string pname = helper.GenerateParameterName(usedarg.Value.Name);
                    // The schema parameter supplies only the type name; an unmatched name gives an
                    // empty type name.
                    var param = dbParameters.FirstOrDefault(m => pname.Equals(m.ParameterName, StringComparison.OrdinalIgnoreCase));
                    string typeName = param is null ? string.Empty : param.TypeName;
                    object value = null;

                    if (prop is not null)
                    {
                        value = useOriginalValue ? updateModel.GetOriginalValue(prop) : updateModel.GetCurrentValue(prop);
                    }

                    //set output size for InputOutput type string. It is a hail mary
                    int outputSize = 0;
                    // An InputOutput string parameter gets an output size equal to its input
                    // length; for example "abc" gives 3, while a null or non-string value leaves
                    // it at 0.
                    if (usedarg.Value.Direction == System.Data.ParameterDirection.InputOutput && usedarg.Value.DataType == typeof(string))
                    {
                        if (value is string str)
                        {
                            outputSize = str.Length;
                        }
                    }

                    newParameters.Add(new AdoDbParameter(pname, value, usedarg.Value.DataType, usedarg.Value.Direction, typeName,
                        0, 0, -1, outputSize, null));
                }
            }

            //if used parameter not match dw's argument, get dbParameter's Output and ReturnValue direction type parameter.
            var outputParams = GetOutputParameters(updateModel.ModelState, dbParameters, helper);
            // Output parameters follow the input ones in the returned list.
            newParameters.AddRange(outputParams);

            return newParameters;
        }

        /// <summary>
        /// Get the Output and ReturnValue parameters that do not exist in the metadata of the DataWindow
        /// </summary>
        private IReadOnlyList<IAdoDbParameter> GetOutputParameters(ModelState modelState, IReadOnlyList<IAdoDbParameter> dbParameters, ISqlGenerationHelper helper)
        {
            // On a cache hit, the list computed on the first request for this state is returned as
            // is, even if the schema parameters passed now differ.
            if (OutputParameters.TryGetValue(modelState, out var value))
            {
                return value;
            }

            IReadOnlyList<IAdoDbParameter> outputParameters = new List<IAdoDbParameter>();
            var unusedArguments = GetUnusedArguments(modelState);

            if (unusedArguments.Count > 0)
            {
                outputParameters = GetMatchedOutParameters(dbParameters, unusedArguments, helper);
            }

            // An empty result is cached as well, so the search is not repeated for that state.
            OutputParameters.Add(modelState, outputParameters);

            return outputParameters;
        }

        private IReadOnlyList<IDwReadOnlyArgument> GetUnusedArguments(ModelState modelState)
        {
            List<IDwReadOnlyArgument> result = new();

            // States with no procedure action have no unused arguments.
            if (!Procedures.ContainsKey(modelState) || !ArgStrategies.ContainsKey(modelState))
            {
                return result;
            }

            result = ArgStrategies[modelState].Values.Where(m => m.Source == DwArgumentSource.UnUsed).ToList();

            return result;
        }

        private IReadOnlyList<IAdoDbParameter> GetMatchedOutParameters(IReadOnlyList<IAdoDbParameter> dbParameters, IReadOnlyList<IDwReadOnlyArgument> unusedArguments, ISqlGenerationHelper helper)
        {
            List<IAdoDbParameter> outParameters = new();

            if (dbParameters is null || dbParameters.Count < 1)
            {
                return outParameters;
            }

            foreach (var arg in unusedArguments)
            {
                string pname = helper.GenerateParameterName(arg.Name);
                // Matching is by name alone: the schema name has its delimiters stripped and is
                // compared, ignoring case, with the name the helper builds from the argument. The
                // parameter's direction is not checked.
                var dp = dbParameters.FirstOrDefault(m => pname.Equals(helper.RemoveDelimitIdentifier(m.ParameterName), System.StringComparison.OrdinalIgnoreCase));

                // Only arguments that are IDwArgument instances contribute, and the schema
                // parameter object itself is appended.
                if (dp is not null && arg is IDwArgument)
                {
                    outParameters.Add(dp);
                }
            }

            return outParameters;
        }

        private void ParseOptions()
        {
            Procedures = new Dictionary<ModelState, ISqlBuilder>();
            ArgStrategies = new Dictionary<ModelState, Dictionary<string, IDwReadOnlyArgument>>();
            OutputParameters = new Dictionary<ModelState, IReadOnlyList<IAdoDbParameter>>();

            PbProcedureBuilderParser parser = new(_dwMeta.Name, false);

            void Handle(IDwReadOnlyUpdate action, ModelState state)
            {
                if (action.IsProcedure)
                {
                    var sqlBuilder = parser.Parse(action.Method, ParseParameters(action.Arguments));
                    // Arguments are keyed by name ignoring case, so later lookups by the builder's
                    // parameter names match regardless of case; two arguments whose names differ
                    // only in case would make ToDictionary throw.
                    var args = action.Arguments.ToDictionary(x => x.Name, y => y, StringComparer.OrdinalIgnoreCase);

                    Procedures.Add(state, sqlBuilder);
                    ArgStrategies.Add(state, args);
                }
            }

            // Insert actions map to NewModified, not New. Each state is handled once, so the Add
            // calls never meet a duplicate key.
            Handle(_dwMeta.DataWindow.Table.Insert, ModelState.NewModified);
            Handle(_dwMeta.DataWindow.Table.Update, ModelState.Modified);
            Handle(_dwMeta.DataWindow.Table.Delete, ModelState.Deleted);
        }

        private PbSelectArgument[] ParseParameters(IReadOnlyList<IDwReadOnlyArgument> args)
        {
            // UnUsed arguments are kept out of the builder and are picked up later as output
            // parameters.
            return args.Where(m => m.Source != DwArgumentSource.UnUsed).Select(x =>
                {
                    if (x.Source != DwArgumentSource.Column)
                    {
                        // Any remaining argument whose source is not a column cannot be bound, and
                        // it stops parsing of the whole options object.
                        throw new NotSupportedException(Properties.Resource.DW_PROCEDURE_UPDATE_EXCEPTION);
                    }

                    var col = _dwMeta.DataWindow.Table.FindColumn(x.ColumnName);

                    if (col == null)
                    {
                        // The column name is passed as the exception's parameter name.
                        throw new ArgumentException(Properties.Resource.DW_PROCEDURE_COLUMNNOTFOUND_EXCEPTION, x.ColumnName);
                    }

                    // The column's CLR type is handed to the builder along with the argument's
                    // name, column, original-value flag and direction.
                    return new PbSelectArgument(x.Name, x.ColumnName, col.ClrType, x.UseOriginal, x.Direction);
                })
                .ToArray();
        }

    }
}
