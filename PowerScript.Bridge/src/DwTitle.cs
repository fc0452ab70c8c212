/*
 * Represents a title whose text is an expression-capable string held in a private Expressionable,
 * together with a display-attribute element. Value and Expression forward to that inner object,
 * which lets the title itself serve as a read-only expressionable string.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwTitle"/> interface.
/// </summary>
internal class DwTitle : DwElement<IDwTitle>, IDwTitle, IDwReadOnlyTitle
{
    private Expressionable<string> _expression;

    public DwTitle(string expression, IDwExpressionManager exprManager) : base(exprManager)
    {
        _expression = new Expressionable<string>(expression, exprManager, false);

        this.DispAttr = new DwDispAttr(exprManager);
    }

    public string Value
    {
        get => this._expression.Value;
        set => this._expression.Value = value;
    }

    public string Expression
    {
        get => this._expression.Expression;
        set => this._expression.Expression = value;
    }

    public IDwDispAttr DispAttr { get; set; }

    string IReadOnlyExpressionable<string>.Value => this.Value;

    string IReadOnlyExpressionable<string>.Expression => this.Expression;

    IDwReadOnlyDispAttr IDwReadOnlyTitle.DispAttr => this.DispAttr;

    internal override IDwTitle Clone(IDwExpressionManager exprManager)
    {
        // The constructor first builds a fresh inner expressionable from the expression text. The
        // initializer then replaces it with a clone of this title's inner object made against the
        // new manager. DispAttr is cloned the same way, so the copy shares neither object with the
        // source.
        return new DwTitle(this._expression.Expression, exprManager)
        {
            _expression = (Expressionable<string>)this._expression.Clone(exprManager),
            DispAttr = this.DispAttr.Clone(exprManager),
        };
    }
}
