namespace RalmeLia.Data
{
    /// <summary>
    /// Saves one model with its own statement: builds the insert, update or delete, runs it and
    /// takes back the affected count and the values the database generated.
    /// </summary>
    internal class ModelUpdateCommand : UpdateCommand
    {
        public ModelUpdateCommand(DataContext dataContext) : base(dataContext)
        {
        }

        public void Execute(IUpdatableModel updatableModel)
        {
            // Build is called only after InitCommand, and it records BuiltSql only when a
            // statement is built.
            InitCommand();
            var (builder, modelUpdateInfo) = Build(updatableModel);
            // No builder means the model has nothing to write, so the connection is never opened
            // and nothing runs.
            if (builder == null)
            {
                return;
            }

            // Opened before the try, so Close runs only after a successful open and always runs
            // once it has.
            _dataContext.CurrentConnection.Open();
            try
            {
                using var result = _adoDbProvider.ExecuteSqlQuery(WrapSql(builder.BuiltSql), builder.GetAdoDbParameters());
                // The result is read while the connection is still open. This is where the
                // affected count and the generated values are taken back into the model.
                ConsumeResult(modelUpdateInfo, builder.FirstOrDefaultResultSetMapping, result);
            }
            finally
            {
                _dataContext.CurrentConnection.Close();
            }
        }

        public async Task ExecuteAsync(IUpdatableModel updatableModel, CancellationToken cancellationToken)
        {
            InitCommand();
            var (builder, modelUpdateInfo) = Build(updatableModel);
            if (builder == null)
            {
                return;
            }

            await _dataContext.CurrentConnection.OpenAsync(cancellationToken);
            try
            {
                var result = await _adoDbProvider.ExecuteSqlQueryAsync(WrapSql(builder.BuiltSql), builder.GetAdoDbParameters(), cancellationToken);
                // The inner finally disposes the result before the outer one closes the
                // connection. Keep this order.
                try
                {
                    ConsumeResult(modelUpdateInfo, builder.FirstOrDefaultResultSetMapping, result);
                }
                finally
                {
                    await result.DisposeAsync();
                }
            }
            finally
            {
                await _dataContext.CurrentConnection.CloseAsync();
            }
        }

        /// <summary>
        /// Returns no builder when the model has nothing to write.
        /// </summary>
        private (ModelCommandBuilder, ModelUpdateInfo) Build(IUpdatableModel updatableModel)
        {
            // Only UpdatableModel instances are accepted. Any other IUpdatableModel throws
            // InvalidCastException here.
            var model = (UpdatableModel)updatableModel;
            // Every parameter of this statement is named by one generator, so names never repeat
            // within the statement.
            var modelUpdateInfo = new ModelUpdateInfo(model.ModelMeta.MappedTable, model.ModelMeta.MappedSchema, model,
                new ParameterNameGenerator("p_model").GenerateNext, ((DataContextOptions)_dataContext.ContextOptions).DisableBind);

            var builder = new ModelCommandBuilder(_dataContext);
            if (!builder.BuildCommand(modelUpdateInfo))
            {
                return (null, modelUpdateInfo);
            }

            // Holds the statement without SqlBegin and SqlEnd, which are added only when it runs.
            BuiltSql = builder.BuiltSql;
            return (builder, modelUpdateInfo);
        }

        private string WrapSql(string sql)
        {
            var helper = _dataContext.AdoDbSqlProvider.SqlGenerationHelper;
            // The statement is wrapped in the provider's SqlBegin and SqlEnd before it is sent.
            return helper.SqlBegin + sql + helper.SqlEnd;
        }
    }
}
