using System.ComponentModel.DataAnnotations.Schema;

namespace RalmeLia.Data
{
    /// <summary>
    /// Holds the class-level attribute metadata of one model: its table or FROM/JOIN tables, and
    /// the SQL clauses (parameters, where, having, group by, order by, unions, sub-queries, named
    /// selects, top) its attributes declare.
    /// </summary>
    public class ModelAttributeInfo
    {
        private readonly List<ISqlParameter> _sqlParameters = new List<ISqlParameter>();
        private readonly List<ISqlWhere> _sqlWheres = new List<ISqlWhere>();
        private readonly List<ISqlHaving> _sqlHavings = new List<ISqlHaving>();
        private readonly List<TableAttribute> _tables = new List<TableAttribute>();
        private readonly List<IFromTable> _fromTables = new List<IFromTable>();
        private readonly List<IJoinTable> _joinTables = new List<IJoinTable>();
        private readonly List<ISubQuery> _subQueries = new List<ISubQuery>();
        private readonly List<ISqlUnion> _sqlUnions = new List<ISqlUnion>();
        /// <summary>
        /// Select names are matched ignoring case, so two names differing only in case share one
        /// entry and the later one wins.
        /// </summary>
        private readonly Dictionary<string, string> _sqlSelects = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public ModelAttributeInfo(IEnumerable<Attribute> attributes)
        {
            InitAttributes(attributes);
        }

        /// <summary>
        /// A model known only by its table, with no other attributes.
        /// </summary>
        public ModelAttributeInfo(string schema, string table)
        {
            Schema = schema;
            Table = table;
            // A null, empty or whitespace table name leaves TableDefined false.
            TableDefined = !string.IsNullOrWhiteSpace(table);
        }

        public IReadOnlyList<ISqlParameter> SqlParameters => _sqlParameters;

        public IReadOnlyList<ISqlWhere> SqlWheres => _sqlWheres;

        public IReadOnlyList<ISqlHaving> SqlHavings => _sqlHavings;

        /// <summary>
        /// The FROM and JOIN tables in declaration order.
        /// </summary>
        public IReadOnlyList<TableAttribute> Tables => _tables;

        public IReadOnlyList<IFromTable> FromTables => _fromTables;

        public IReadOnlyList<IJoinTable> JoinTables => _joinTables;

        public IReadOnlyList<ISubQuery> SubQueries => _subQueries;

        public IReadOnlyList<ISqlUnion> SqlUnions => _sqlUnions;

        /// <summary>
        /// Raw select text by select name.
        /// </summary>
        public IReadOnlyDictionary<string, string> SqlSelects => _sqlSelects;

        public bool TableDefined { get; private set; }

        public string Table { get; private set; }

        public string Schema { get; private set; }

        /// <summary>
        /// The constructors never set this, so it stays false unless a subclass sets it.
        /// </summary>
        public bool Distinct { get; protected set; }

        public bool TopDefinded { get; private set; }

        /// <summary>
        /// Meaningful only when TopDefinded is true; otherwise it stays 0.
        /// </summary>
        public int TopRows { get; private set; }

        public ISqlGroupBy SqlGroupBy { get; private set; }

        public ISqlOrderBy SqlOrderBy { get; private set; }

        public IUpdateWhereStrategy UpdateWhereStrategy { get; private set; }

        /// <summary>
        /// Lets a subclass claim an attribute; returning true skips the built-in handling.
        /// </summary>
        protected virtual bool TryParseAttribute(Attribute attribute)
        {
            return false;
        }

        /// <summary>
        /// Attributes are read in order; for single-valued settings a later one overwrites an
        /// earlier one. FROM and JOIN tables get ids 1, 2, ... in declaration order; id 0 is the
        /// model's own table.
        /// </summary>
        private void InitAttributes(IEnumerable<Attribute> attributes)
        {
            foreach (var attr in attributes)
            {
                // Null entries are skipped, and an attribute a subclass claims is kept out of
                // every list below.
                if (attr == null || TryParseAttribute(attr))
                {
                    continue;
                }

                // The first matching case wins, so the From, Join, And and Or cases sit before the
                // general Table, Having and Where cases they would also match; an attribute
                // matching no case is ignored.
                switch (attr)
                {
                    case FromTableAttribute fromTable:
                        // The id is written onto the attribute instance itself; FROM, JOIN, FROM
                        // in that order get 1, 2, 3.
                        fromTable.Id = _tables.Count + 1;
                        _tables.Add(fromTable);
                        _fromTables.Add(fromTable);
                        break;
                    case JoinTableAttribute joinTable:
                        joinTable.Id = _tables.Count + 1;
                        _tables.Add(joinTable);
                        _joinTables.Add(joinTable);
                        break;
                    // Sets the model's own table only; it is not added to Tables, and the last one
                    // read wins.
                    case TableAttribute table:
                        TableDefined = true;
                        Table = table.Name;
                        Schema = table.Schema;
                        break;
                    case ISqlParameter sqlParameter:
                        _sqlParameters.Add(sqlParameter);
                        break;
                    case SqlAndHavingAttribute andHaving:
                        _sqlHavings.Add(new ModelSqlCondition(ModelConditionType.AndHaving, andHaving));
                        break;
                    case SqlOrHavingAttribute orHaving:
                        _sqlHavings.Add(new ModelSqlCondition(ModelConditionType.OrHaving, orHaving));
                        break;
                    case SqlHavingAttribute having:
                        _sqlHavings.Add(new ModelSqlCondition(ModelConditionType.Having, having));
                        break;
                    case SqlAndWhereAttribute andWhere:
                        _sqlWheres.Add(new ModelSqlCondition(ModelConditionType.AndWhere, andWhere));
                        break;
                    case SqlOrWhereAttribute orWhere:
                        _sqlWheres.Add(new ModelSqlCondition(ModelConditionType.OrWhere, orWhere));
                        break;
                    case SqlWhereAttribute where:
                        _sqlWheres.Add(new ModelSqlCondition(ModelConditionType.Where, where));
                        break;
                    case ISqlGroupBy groupBy:
                        SqlGroupBy = groupBy;
                        break;
                    case ISqlOrderBy orderBy:
                        SqlOrderBy = orderBy;
                        break;
                    case ISqlUnion union:
                        _sqlUnions.Add(union);
                        break;
                    case ISubQuery subQuery:
                        _subQueries.Add(subQuery);
                        break;
                    case ISqlSelect select:
                        // Indexer assignment, so a repeated name replaces the earlier raw select
                        // instead of throwing.
                        _sqlSelects[select.SelectName] = select.RawSelect;
                        break;
                    case TopAttribute top:
                        TopDefinded = true;
                        TopRows = top.TopRows;
                        break;
                    case IUpdateWhereStrategy updateWhereStrategy:
                        UpdateWhereStrategy = updateWhereStrategy;
                        break;
                }
            }
        }
    }
}
