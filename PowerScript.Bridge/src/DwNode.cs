using DallaVo.Data;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	public abstract class DwNode<TNode> : DwElement<TNode>, IDwNode<TNode>
		where TNode : IDwNode<TNode>
	{
		internal IDwNodeParser<TNode> _parser;

		public abstract DwNodeType Node { get; }

		/// <summary>
		/// Hands the syntax to Modify, with an expression manager of its own; no parser is set yet
		/// during base construction, so Modify returns false and the syntax is left unapplied.
		/// </summary>
		public DwNode(string syntax)
			: this(new DwExpressionManager(null))
		{
			Modify(syntax);
		}

		internal DwNode(IDwExpressionManager exprManager)
			: base(exprManager)
		{
		}

		/// <summary>
		/// The double cast lets this node be passed to the parser as TNode without a compile-time
		/// conversion.
		/// </summary>
		public bool Modify(string syntax) => _parser != null && _parser.TryParse(syntax, (TNode)(object)this);
	}
}
