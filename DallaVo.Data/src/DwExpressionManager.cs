/*
 * Keeps a table of expressions keyed by Guid and drives their life cycle. Register adds or keys an
 * expression, Resolve compiles each non-blank one with the given evaluator, and GetValue runs a
 * compiled delegate through ExpressionDelegate. Merge moves another manager's expressions and
 * their ownership into this one, and Refactoring rewrites expression text through a parser chosen
 * for DwMeta.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using RalmeLia.Data;
using RalmeLia.Expressions;
// ReSharper disable InvertIf

namespace DallaVo.Data
{
	internal class DwExpressionManager : IDwExpressionManager
	{
		private readonly Dictionary<Guid, IDwExpression> _observers;

		#region Constructors

		public DwExpressionManager(IDwMeta dwMeta = null)
		{
			this._observers = new Dictionary<Guid, IDwExpression>();
			this.DwMeta = dwMeta;
		}

		#endregion

		#region Properties

		public IDwMeta DwMeta { get; internal set; }

		public IDwExpressionEval Eval { get; internal set; }

		public Func<LambdaDelegate, IDwExpression, object> ExpressionDelegate { get; set; }

		#endregion

		#region Methods

		public void Merge<TNode>(IEnumerable<IDwNode<TNode>> nodes) where TNode : IDwNode<TNode>
		{
			foreach (var node in nodes)
			{
				this.Merge(node);
			}
		}

		public void Merge<TNode>(IDwNode<TNode> node) where TNode : IDwNode<TNode>
		{
			if (node is DwElement<TNode> dwNode)
			{
				this.Merge(dwNode.ExprManager);
			}
		}

		public void Merge(IDwExpressionManager exprManager)
		{
			// Only another DwExpressionManager can be merged; any other implementation throws
			// InvalidCastException here. Each moved expression is pointed at this manager, while
			// the source dictionary keeps its entries.
			var manager = (DwExpressionManager)exprManager;
			foreach (var key in manager._observers.Keys.ToArray())
			{
				var observer = manager._observers[key];
				((DwElement)observer).ExprManager = this;
				this._observers[key] = observer;
			}
		}

		public TValue GetValue<TValue>(Guid id)
		{
			// Returns default(TValue) when no ExpressionDelegate is set or the id is unknown, so a
			// string result is then null and an int result is 0.
			if (this.ExpressionDelegate != null && this._observers.TryGetValue(id, out var observer))
			{
				return (TValue)this.ExpressionDelegate(observer.Delegate, observer);
			}

			return default;
		}

		public void Resolve(IDwExpressionEval eval, ILogger logger = null)
		{
			this.Eval = eval;
			foreach (var expr in this._observers)
			{
				if (string.IsNullOrWhiteSpace(expr.Value.Expression))
				{
					continue;
				}

				// A compile failure is stored on the expression, whose Delegate getter then
				// rethrows it, and the loop goes on with the remaining expressions.
				try
				{
					expr.Value.Delegate = this.Eval.Compile(expr.Value);
				}
				catch (Exception ex)
				{
					expr.Value.SetException(ex);
					if (logger != null)
					{
						logger.LogError($"DataWindow '{this.DwMeta.Name}' expression parsing failed. {ex.Message}");
					}
				}
			}
		}

		public void Register(IDwExpression observer)
		{
			// An expression gets a fresh Guid the first time it registers. Once Resolve has set
			// Eval, registering compiles at once, and a compile error then propagates to the
			// caller instead of being stored.
			if (observer.Id == Guid.Empty)
			{
				observer.Id = Guid.NewGuid();
			}
			else if (string.IsNullOrWhiteSpace(observer.Expression))
			{
				if (this._observers.Remove(observer.Id))
				{
					observer.Id = Guid.Empty;
				}
			}

			if (this.Eval != null && !string.IsNullOrWhiteSpace(observer.Expression))
			{
				observer.Delegate = this.Eval.Compile(observer);
			}

			this._observers[observer.Id] = observer;
		}

		public void Refactoring(ILogger logger)
		{
			var parser = RefactorExpressionParserFactory.Current.GetParser(this.DwMeta);
			// The ToList snapshot is needed because assigning Expression on an Expressionable
			// calls Register on this manager, which writes to the dictionary. The parser's
			// rewritten text replaces the original whether or not parsing succeeded.
			foreach (var expr in this._observers.Values.ToList())
			{
				if (string.IsNullOrWhiteSpace(expr.Expression))
				{
					continue;
				}

				var result = parser.Parse(expr.Expression);
				if (!result.Succeeded)
				{
					expr.Expression = result.Expression;
					if (logger != null)
					{
						logger.LogWarning(string.Join("\r\n", result.ErrorMessages));
					}
				}
				else
				{
					expr.Expression = result.Expression; 
				}
			}
		}

		#endregion
	}
}
