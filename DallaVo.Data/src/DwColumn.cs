/*
 * Holds one column's metadata for a data window: identity, type, database mapping, SQL computation
 * and validation. The Update, UpdateWhereClause, Key, Identity and DbName setters also pass each
 * new value to an optional model property builder, which is given at construction or later through
 * SetPropertyBuilder. Validation expressions are created lazily on the column's manager, and Clone
 * rebuilds the column on another manager.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
	public class DwColumn : DwElement<IDwColumn>, IDwColumn
	{
		private IExpressionable<string> _validation;
		private IExpressionable<string> _validationMsg;
		private bool _updateable;
		private bool _key;
		private bool _updateWhereClause;
		private bool _identity;
		private string _dbName;

		#region Constructors

		public DwColumn(short id) : this(new DwExpressionManager(null), id)
		{
		}

		/// <summary>
		/// PropertyBuilder is assigned before any object initializer runs, so flags set in an
		/// initializer, as in TableMetaBuilder.BuildColumn, are already pushed to the builder.
		/// </summary>
		internal DwColumn(short id, IDwModelPropertyBuilder modelBuilder) : this(id)
		{
			this.PropertyBuilder = modelBuilder;
		}

		internal DwColumn(IDwExpressionManager exprManager, short id) : base(exprManager)
		{
			this.ID = id;
			// Value keys are matched ignoring case, so 'Code' and 'code' name the same entry.
			this.Values = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
		}

		#endregion

		#region Public Properties

		public IExpressionable<string> Validation
		{
			get
			{
				// Created on first read through CreateExpression, so every later read returns that
				// stored instance even when the column has no rule.
				if (this._validation == null)
				{
					this._validation = this.CreateExpression<string>("");
				}

				return this._validation;
			}
			set
			{
				// A passed Expressionable is adopted only when it has no Parent yet, so one
				// already owned elsewhere keeps its owner. Null is stored as given, and the next
				// read then creates a fresh expression.
				if (value != null && value is Expressionable<string> expressionable)
				{
					if (expressionable.Parent == null)
					{
						expressionable.Parent = this;
					}
				}

				this._validation = value;
			}
		}

		public IExpressionable<string> ValidationMsg
		{
			get
			{
				if (this._validationMsg == null)
				{
					this._validationMsg = this.CreateExpression<string>("");
				}
				return this._validationMsg;
			}
			set
			{
				if (value != null && value is Expressionable<string> expressionable)
				{
					if (expressionable.Parent == null)
					{
						expressionable.Parent = this;
					}
				}

				this._validationMsg = value;
			}
		}

		public IDictionary<string, string> Values { get; set; }

		public bool Update
		{
			get => this._updateable;
			set
			{
				this._updateable = value;
				if (this.PropertyBuilder != null)
				{
					this.PropertyBuilder.Updatable(this._updateable);
				}
			}
		}

		public bool UpdateWhereClause
		{
			get => this._updateWhereClause;
			set
			{
				this._updateWhereClause = value;
				if (this.PropertyBuilder != null)
				{
					this.PropertyBuilder.UpdateWhereClause(this._updateWhereClause);
				}
			}
		}

		public bool Key
		{
			get => this._key;
			set
			{
				this._key = value;
				// Without a builder only the field changes. With one, true calls Key() and false
				// calls NoKey(), so clearing the flag is forwarded as well.
				if (this.PropertyBuilder == null)
				{
					return;
				}
				if (this._key)
				{
					this.PropertyBuilder.Key();
				}
				else
				{
					this.PropertyBuilder.NoKey();
				}
			}
		}

		public bool Identity
		{
			get => this._identity;
			set
			{
				this._identity = value;
				if (this.PropertyBuilder == null)
				{
					return;
				}
				if (this._identity)
				{
					this.PropertyBuilder.Identity();
				}
				else
				{
					this.PropertyBuilder.NoIdentity();
				}
			}
		}

		public string DbName
		{
			get => this._dbName;
			set
			{
				this._dbName = value;
				if (this.PropertyBuilder != null)
				{
					this.PropertyBuilder.MappedColumn(this._dbName);
				}
			}
		}

		public string TableSchema { get; set; }

		public string TableName { get; set; }

		public string TableAlias { get; set; }

		public string ColumnName { get; set; }

		public object Initial { get; set; }

		#endregion

		#region Pbjects

		public short ID { get; set; }

		public string Type { get; set; }

		public System.Type ClrType { get; set; }

		public int Length { get; set; }

		public bool IsSqlCompute { get; set; }

		public string SqlColumn { get; set; }

		public string ColumnAlias { get; set; }

		#endregion

		#region Internal Properties

		internal int StartIndex { get; set; }

		internal int EndIndex { get; set; }

		internal bool HasDelimiter { get; set; }

		internal IDwModelPropertyBuilder PropertyBuilder { get; private set; }

		#endregion

		#region IReadOnlyColumn

		IReadOnlyExpressionable<string> IDwReadOnlyColumn.Validation => this.Validation;

		IReadOnlyExpressionable<string> IDwReadOnlyColumn.ValidationMsg => this.ValidationMsg;

		/// <summary>
		/// Dictionary implements IReadOnlyDictionary, but if Values was replaced by an IDictionary
		/// that does not, this cast throws InvalidCastException.
		/// </summary>
		IReadOnlyDictionary<string, string> IDwReadOnlyColumn.Values => (IReadOnlyDictionary<string, string>)this.Values;

		#endregion

		#region Internal Methods

		internal override IDwColumn Clone(IDwExpressionManager exprManager)
		{
			// The flag fields are set directly and the copy has no builder, so nothing is pushed
			// to any property builder. Reading Validation and ValidationMsg here creates them on
			// the source if they were still null.
			var model = new DwColumn(exprManager, this.ID)
			{
				_key = this.Key,
				_updateable = this.Update,
				_updateWhereClause = this.UpdateWhereClause,
				_identity = this.Identity,
				ID = this.ID,
				Name = this.Name,
				Type = this.Type,
				DbName = this.DbName,
				Initial = this.Initial,
				TableSchema = this.TableSchema,
				TableName = this.TableName,
				ColumnName = this.ColumnName,
				TableAlias = this.TableAlias,
				ClrType = this.ClrType,
				Length = this.Length,
				IsSqlCompute = this.IsSqlCompute,
				SqlColumn = this.SqlColumn,
				ColumnAlias = this.ColumnAlias,
				Validation = DwClone.Clone(this.Validation, exprManager),
				ValidationMsg = DwClone.Clone(this.ValidationMsg, exprManager)
			};
			// A null Values stays null in the copy. Otherwise the pairs go into a new dictionary
			// that replaces the one the constructor made.
			model.Values = this.Values?.ToDictionary(o => o.Key, o => o.Value);
			return model;
		}

		/// <summary>
		/// Attaching a builder does not replay the current flag values; only later sets of Update,
		/// Key, Identity, UpdateWhereClause or DbName reach it.
		/// </summary>
		internal void SetPropertyBuilder(IDwModelPropertyBuilder propertyBuilder)
		{
			this.PropertyBuilder = propertyBuilder;
		}

		#endregion
	}
}
