/*
 * Stores a named XHTML template's comment and markup as plain strings, and Clone copies them
 * together with the inherited Name into a new instance on another expression manager.
 */
using DallaVo.Data;


namespace PowerScript.Bridge
{
    internal class DwXhtmlTemplate : DwElement<IDwXhtmlTemplate>, IDwXhtmlTemplate
    {
        public DwXhtmlTemplate(IDwExpressionManager exprManager) : base(exprManager) { }
        public string? Comment { get; set; }
        public string? Xhtml { get; set; }
        
        internal override IDwXhtmlTemplate Clone(IDwExpressionManager exprManager)
        {
            return new DwXhtmlTemplate(exprManager)
            {
                Comment = Comment,
                Name = Name,
                Xhtml = Xhtml
            };
        }
    }
}
