/*
 * Represents a chart legend whose location is an expression-capable value, plus a nested
 * display-attribute element. The class itself implements IReadOnlyExpressionable of the location
 * type by forwarding Expression and Value to a private Expressionable.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwLegend : DwElement<IDwLegend>, IDwLegend {
    private Expressionable<DwLegendLocationType> _expression;

    public DwLegend(string expression, IDwExpressionManager exprManager) : base(exprManager) {
        // Clone first runs this constructor with the current expression. Its initializer then
        // replaces this freshly built Expressionable with a clone of the source's, cast back to
        // the concrete type. That cast throws InvalidCastException if the clone is of another
        // type.
        _expression = new Expressionable<DwLegendLocationType>(expression, exprManager, false);
        DispAttr = new DwDispAttr(exprManager);
    }

    public IDwDispAttr DispAttr { get; set; }

    public string Expression {
        get => _expression.Expression;
        set => _expression.Expression = value;
    }

    public DwLegendLocationType Value {
        get => _expression.Value;
        set => _expression.Value = value;
    }

    IDwReadOnlyDispAttr IDwReadOnlyLegend.DispAttr => DispAttr;

    string IReadOnlyExpressionable<DwLegendLocationType>.Expression => Expression;

    DwLegendLocationType IReadOnlyExpressionable<DwLegendLocationType>.Value => Value;

    /// <inheritdoc />
    internal override IDwLegend Clone(IDwExpressionManager exprManager) => new DwLegend(_expression.Expression, exprManager) {
        _expression = (Expressionable<DwLegendLocationType>)_expression.Clone(exprManager),
        DispAttr = DispAttr.Clone<IDwDispAttr>(exprManager)
    };
}
