/*
 * Holds a typed value together with optional expression text, registered on an expression manager
 * under a Guid. When there is expression text, reading Value asks the manager to run the compiled
 * delegate and falls back to the stored value on PointMinusOneException. Without text, reading
 * Value returns the stored value. The constructor parses text of the form value, tab, expression,
 * and ToString writes it back in that form.
 */
using System;
using System.Reflection;
using RalmeLia.Data;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
	internal class Expressionable<TValue> : DwElement<IExpressionable<TValue>>, IExpressionable<TValue>, IDwExpression
	{
		private string _expression;
		private TValue _value;
		private readonly bool _expressionOnly;
		private Exception _internalException;
		private LambdaDelegate _lambdaDelegate;

		#region Constructors

		public Expressionable(string expression,
			IDwExpressionManager exprManager,
			bool expressionOnly = false) : base(exprManager)
		{
			this._expressionOnly = expressionOnly;
			if (!string.IsNullOrWhiteSpace(expression))
			{
				if (this._expressionOnly)
				{
					this._expression = expression;
				}
				else if (expression.IndexOf(ExpressionSeparator, StringComparison.Ordinal) > 0)
				{
					// Reached only when a tab comes after the first character; text with a leading
					// tab takes the plain-value branch. If the split leaves fewer than two
					// non-empty parts, as with a trailing tab, neither value nor expression is
					// set.
					var items = expression.Split(new[] { ExpressionSeparator }, StringSplitOptions.RemoveEmptyEntries);
					if (items.Length > 1)
					{
						this._value = DwExtensions.Parse<TValue>(items[0]);
						this._expression = items[1];
					}
				}
				else
				{
					this._value = DwExtensions.Parse<TValue>(expression);
				}
			}

			// Registering last gives a new element its Guid, and it compiles the text at once if
			// the manager already has an evaluator.
			exprManager.Register(this);
		}

		private Expressionable(TValue value, string expression, IDwExpressionManager exprManager) : base(exprManager)
		{
			this._value = value;
			this._expression = expression;
			exprManager.Register(this);
		}

		#endregion

		private const char ExpressionSeparator = '\t';
		#region Public Properties
		public object Parent { get; set; }

		public Guid Id { get; set; }

		public virtual LambdaDelegate Delegate
		{
			get
			{
				// A stored compile failure is rethrown only while no delegate exists. Assigning a
				// non-null delegate clears it.
				if (this._lambdaDelegate == null && this._internalException != null)
				{
					throw this._internalException;
				}

				return this._lambdaDelegate;
			}
			set
			{
				this._lambdaDelegate = value;
				if (this._lambdaDelegate != null)
				{
					this._internalException = null;
				}
			}
		}

		public virtual TValue Value
		{
			get
			{
				if (string.IsNullOrWhiteSpace(this._expression))
				{
					return this._value;
				}

				var value = default(TValue);
				try
				{
					// PointMinusOneException, whether thrown directly or wrapped in a
					// TargetInvocationException by a reflective call, falls back to the stored
					// value. Other exceptions propagate.
					value = this.ExprManager.GetValue<TValue>(this.Id);
				}
				catch (TargetInvocationException ex) when (ex.InnerException is PointMinusOneException)
				{
					value = this._value;
				}
				catch (PointMinusOneException)
				{
					value = this._value;
				}

				return value;
			}
			set => this._value = value;
		}

		public virtual string Expression
		{
			get => this._expression;
			set
			{
				this._expression = value;
				// Re-registering compiles the new text when the manager already has an evaluator.
				this.ExprManager.Register(this);
			}
		}

		#endregion

		#region Public Methods

		public override string ToString()
		{
			return this._value != null ? $"{this._value}{ExpressionSeparator}{this._expression}" : this._expression;
		}

		#endregion

		#region Internal Methods
		public void SetException(Exception exception)
		{
			this._internalException = exception;
		}

		internal override IExpressionable<TValue> Clone(IDwExpressionManager exprManager)
		{
			// The private constructor registers the copy on the target manager under a fresh Guid.
			// Copying Delegate rethrows the stored compile failure if this element never compiled.
			return new Expressionable<TValue>(this._value, this.Expression, exprManager)
			{
				Delegate = this.Delegate
			};
		}
		#endregion
	}
}
