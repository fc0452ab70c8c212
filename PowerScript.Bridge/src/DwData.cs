/*
 * Exposes data export properties that all throw NotSupportedException when read, so this element
 * carries no state of its own.
 */
namespace PowerScript.Bridge;

using System;
using DallaVo.Data;

internal class DwData : DwElement<IDwData>, IDwData
{
    public DwData(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    // value

    public string Value => throw new NotSupportedException();
    public string Html => throw new NotSupportedException();
    public string HtmlTable => throw new NotSupportedException();
    public string Xhtml => throw new NotSupportedException();
    public string Xml => throw new NotSupportedException();
    public string XmlDtd => throw new NotSupportedException();
    public string XmlSchema => throw new NotSupportedException();
    public string XmlWeb => throw new NotSupportedException();
    public string Xslfo => throw new NotSupportedException();

    /// <summary>
    /// With no state to copy, Clone only binds a new instance to the given manager.
    /// </summary>
    internal override IDwData Clone(IDwExpressionManager exprManager) => new DwData(exprManager);
}
