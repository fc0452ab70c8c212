/*
 * Represents a sort specification as a list of parsed items. Setting Expression parses the text
 * into DwSortItems on the element's manager, and reading it rebuilds the text from those items, so
 * Value and Expression both return that rebuilt string.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Expressions;
// ReSharper disable once CheckNamespace

namespace DallaVo.Data
{
	internal class DwSortExpression : DwElement<IExpressionable<string>>, IExpressionable<string>
	{
		private IEnumerable<DwSortItem> _items;

		#region Constructors

		public DwSortExpression(string expression, IDwExpressionManager exprManager) : base(exprManager)
		{
			this.Expression = expression;
		}

		#endregion

		#region Public Properties

		public string Expression
		{
			get => DwSortParser.Build(this._items);
			set => this._items = string.IsNullOrWhiteSpace(value)
				? new List<DwSortItem>()
				: DwSortParser.Parse(value, this.ExprManager);
		}

		public string Value
		{
			get => this.Expression;
			set => this.Expression = value;
		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// Lists only items whose expressions have been compiled, mapping each compiled delegate to
		/// its ascending and ignore-case options.
		/// </summary>
		internal IDictionary<LambdaDelegate, DwSortOptions> Lambdas => this._items
			.Where(x => x.DwExpression.Delegate != null)
			.ToDictionary(x => x.DwExpression.Delegate, x => x.Options);

		/// <summary>
		/// The copy re-parses the rebuilt text on the target manager, so its items are new
		/// registrations there.
		/// </summary>
		internal override IExpressionable<string> Clone(IDwExpressionManager exprManager)
		{
			return new DwSortExpression(this.Expression, exprManager);
		}

		#endregion

		#region IReadOnlyExpressionable<string> Members

		string IReadOnlyExpressionable<string>.Value => this.Value;

		#endregion
	}
}
