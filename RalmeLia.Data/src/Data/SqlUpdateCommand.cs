namespace RalmeLia.Data
{
    /// <summary>
    /// Runs one SQL updatable and adds the rows it reports to the insert, delete or update count.
    /// </summary>
    internal class SqlUpdateCommand : UpdateCommand
    {
        public SqlUpdateCommand(DataContext dataContext) : base(dataContext)
        {
        }

        /// <summary>
        /// The connection is opened here and closed in the finally block, so it is closed even when
        /// building the reader or consuming the result throws.
        /// </summary>
        public void Execute(IUpdatableSql updatableSql)
        {
            InitCommand();
            var builder = Build(updatableSql);

            _dataContext.CurrentConnection.Open();
            try
            {
                // The using declaration ends with the try block, so the result is disposed before
                // the finally block closes the connection.
                using var result = _adoDbProvider.ExecuteSqlQuery(WrapSql(builder.BuiltSql), builder.GetAdoDbParameters());
                ConsumeResult(updatableSql, builder.FirstOrDefaultResultSetMapping, result);
            }
            finally
            {
                _dataContext.CurrentConnection.Close();
            }
        }

        public async Task ExecuteAsync(IUpdatableSql updatableSql, CancellationToken cancellationToken)
        {
            InitCommand();
            var builder = Build(updatableSql);

            await _dataContext.CurrentConnection.OpenAsync(cancellationToken);
            try
            {
                var result = await _adoDbProvider.ExecuteSqlQueryAsync(WrapSql(builder.BuiltSql), builder.GetAdoDbParameters(), cancellationToken);
                try
                {
                    ConsumeResult(updatableSql, builder.FirstOrDefaultResultSetMapping, result);
                }
                finally
                {
                    // Disposed inside the outer try, so as in Execute the result is released
                    // before the connection is closed.
                    await result.DisposeAsync();
                }
            }
            finally
            {
                await _dataContext.CurrentConnection.CloseAsync();
            }
        }

        private SqlCommandBuilder Build(IUpdatableSql updatableSql)
        {
            var builder = new SqlCommandBuilder(_dataContext);
            builder.BuildCommand(updatableSql);
            // Records the SQL without SqlBegin and SqlEnd; only the executed text is wrapped.
            BuiltSql = builder.BuiltSql;
            return builder;
        }

        private string WrapSql(string sql)
        {
            var helper = _dataContext.AdoDbSqlProvider.SqlGenerationHelper;
            return helper.SqlBegin + sql + helper.SqlEnd;
        }
    }
}
