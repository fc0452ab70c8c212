using System.Diagnostics;
using DallaVo.Data;

namespace PowerScript.Bridge
{
    /// <summary>
    /// Represents the xml element of the imports.
    /// </summary>
    [DebuggerDisplay("{GetDebugText()}")]
    internal class DwImportXml : DwNode<IDwImportXml>, IDwImportXml
    {
        /// <summary>
        /// Builds the XML import settings from definition syntax text.
        /// </summary>
        public DwImportXml(string syntax) : base(syntax)
        { }

        internal DwImportXml(IDwExpressionManager exprManager) : base(exprManager)
        { }

        public override DwNodeType Node => DwNodeType.ImportXml;

        /// <summary>
        /// Trace and TraceFile are plain values and are copied directly by Clone.
        /// </summary>
        public bool Trace { get; set; }

        public string TraceFile { get; set; }

        public IExpressionable<string> UseTemplate { get; set; }

        #region IDwReadOnlyImportXml Members

        bool IDwReadOnlyImportXml.Trace => Trace;

        string IDwReadOnlyImportXml.TraceFile => TraceFile; 

        IReadOnlyExpressionable<string> IDwReadOnlyImportXml.UseTemplate => UseTemplate;
        #endregion

        #region IImportXmlMeta
        string IImportXmlMeta.UseTemplate
        {
            // The getter yields null for a missing expression; the setter creates it first.
            get => UseTemplate?.Value;
            set => (UseTemplate ??= new Expressionable<string>(string.Empty, ExprManager)).Value = value;
        }
        #endregion

        /// <summary>
        /// UseTemplate may be null before cloning; the Clone extension copies a missing expression
        /// as null.
        /// </summary>
        internal override IDwImportXml Clone(IDwExpressionManager exprManager)
        {
            return new DwImportXml(exprManager)
            {
                Trace = Trace,
                TraceFile = TraceFile,
                UseTemplate = UseTemplate.Clone(exprManager)
            };
        }
    }
}
