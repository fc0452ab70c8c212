/*
 * Stores a named XML template's comment, encoding name and markup as plain strings, and Clone
 * carries all three plus the inherited Name into a new instance on the given expression manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwXmlTemplate : DwElement<IDwXmlTemplate>, IDwXmlTemplate
    {
        public DwXmlTemplate(IDwExpressionManager exprManager) : base(exprManager) { }
        public string? Comment { get; set; }
        public string? Encoding { get; set; }
        public string? Xml { get; set; }
        
        internal override IDwXmlTemplate Clone(IDwExpressionManager exprManager)
        {
            return new DwXmlTemplate(exprManager)
            {
                Comment = Comment,
                Encoding = Encoding,
                Name = Name,
                Xml = Xml
            };
        }
    }
}
