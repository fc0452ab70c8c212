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
		/// Parses the syntax straight away, with an expression manager of its own; _parser must
		/// already be set or Modify throws.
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
		public bool Modify(string syntax) => _parser.TryParse(syntax, (TNode)(object)this);
	}
}
