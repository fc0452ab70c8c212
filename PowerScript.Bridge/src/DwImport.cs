using System.Diagnostics;
using DallaVo.Data;

namespace PowerScript.Bridge
{
    /// <summary>
    /// Represents the import element of the <c>Composite</c> tag of the uilayoutdef element of the object tag.
    /// </summary>
    [DebuggerDisplay("{GetDebugText()}")]
    internal class DwImport : DwElement<IDwImport>, IDwImport
    {
        /// <summary>
        /// A fresh import always gets an empty XML child, so Xml is never null straight after
        /// construction.
        /// </summary>
        public DwImport(IDwExpressionManager exprManager) : base(exprManager)
        {
            Xml = new DwImportXml(exprManager);
        }

        public IDwImportXml Xml { get; set; }

        IDwReadOnlyImportXml IDwReadOnlyImport.Xml => Xml;

        IImportXmlMeta IImportMeta.Xml => Xml;

        /// <summary>
        /// The XML child is cloned under the new manager, so the copy shares no nodes with the
        /// source.
        /// </summary>
        internal override IDwImport Clone(IDwExpressionManager exprManager)
        {
            return new DwImport(exprManager)
            {
                Xml = Xml.Clone<IDwImportXml>(exprManager)
            };
        }
    }
}
