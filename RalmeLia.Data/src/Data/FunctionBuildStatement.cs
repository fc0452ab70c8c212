/*
 * Carries raw function SQL text with a ReturnType; setting the text raises Version through
 * OnChanged.
 */
namespace RalmeLia.Data
{
    class FunctionBuildStatement : SqlBuildStatement
    {
        private string _sqlRaw;

        public FunctionBuildStatement()
        {
        }

        public override SqlStatementType StatementType => SqlStatementType.Function;

        public FunctionReturnType ReturnType { get; set; }

        public string SqlRaw
        {
            get => _sqlRaw;
            set
            {
                // Called even when the new value equals the old one, so every assignment counts as
                // a change.
                this.OnChanged(null);
                _sqlRaw = value;
            }
        }

        public override SqlBuildStatement Clone()
        {
            // Setting SqlRaw in the initializer runs the setter, so a fresh clone starts at
            // Version 1.
            var statement = new FunctionBuildStatement { SqlRaw = this.SqlRaw, ReturnType = this.ReturnType };
            statement.AddParameters(this.Parameters);
            return statement;
        }
    }
}
