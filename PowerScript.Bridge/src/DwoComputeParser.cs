/*
 * Fills a DataWindow compute node from a parsed syntax tree in the same shape as the column
 * parser. Parse builds a DwoCompute with a new expression manager and hands it to the text
 * overload of TryParse. The tree overload applies the shared text-control properties, then the
 * compute's own keys, binding expression-capable ones to the compute's ExprManager.
 */
using DallaVo.Data;
using System;
using System.Numerics;

namespace PowerScript.Bridge
{
    /// <summary>
    /// 解析 dwo 对象中的Compute
    /// </summary>
    internal class DwoComputeParser : DwoControlBaseParser<IDwoCompute>, IDwNodeParser<IDwoCompute>
    {
        /// <summary>
        /// Returns the new compute without checking the bool that TryParse reports.
        /// </summary>
        public override IDwoCompute Parse(string syntax)
        {
            var compute = new DwoCompute(new DwExpressionManager(null));
            this.TryParse(syntax, compute);
            return compute;
        }

        /// <summary>
        /// 解析具体的语法树信息
        /// </summary>
        /// <param name="syntaxTree"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoCompute node)
        {
            // node must be a DwoCompute or the cast throws; the method returns true whenever it
            // does not throw.
            var compute = (DwoCompute)node;
            ParseTextControlProperty(syntaxTree, compute);
            compute.Alignment = this.ParseExprNode<DwAlignmentType>(syntaxTree.GetValue("Alignment"), compute.ExprManager);
            compute.Border = this.ParseExprNode<DwBorderType>(syntaxTree.GetValue("Border"), compute.ExprManager);
            compute.Enabled = this.ParseExprNode<bool>(syntaxTree.GetValue("Enabled"), compute.ExprManager);
            // Expression is read as object and is the only ParseExprNode call in these parsers
            // that passes a third argument, true.
            compute.Expression = this.ParseExprNode<object>(syntaxTree.GetValue("Expression"), compute.ExprManager, true);
            compute.FocusRectangle = syntaxTree.GetValue<bool>("FocusRectangle");
            compute.Format = this.ParseExprNode<string>(syntaxTree.GetValue("Format"), compute.ExprManager);
            compute.HeightAutoSize = syntaxTree.GetValue<bool>("Height", "AutoSize");
            compute.Height = this.ParseExprNode<int>(syntaxTree.GetValue("Height"), compute.ExprManager);
            compute.Mutiline = this.ParseExprNode<bool>(syntaxTree.GetValue("Mutiline"), compute.ExprManager);
            this.ParseHtml(syntaxTree, (DwHtml)compute.Html);
            compute.TabSequence = syntaxTree.GetValue<short>("TabSequence");
            compute.Width = this.ParseExprNode<int>(syntaxTree.GetValue("Width"), compute.ExprManager);
            // The compute's own ExprManager is passed explicitly, the same manager used for its
            // other expression keys.
            ParseWidthAutoSize(syntaxTree, compute, compute.ExprManager);
            return true;
        }

        /// <summary>
        /// 解析自动宽度类型
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="compute"></param>
        /// <param name="exprManager"></param>
        private void ParseWidthAutoSize(DwSyntaxTree tree, DwoCompute compute, IDwExpressionManager exprManager)
        {
            string? str = tree.GetValue("Width", "AutoSize");
            // An enum name goes to WidthAutoSize; null, empty or other text goes through
            // ParseExprNode into RichTextWidthAutoSize.
            if (Enum.TryParse<DwWidthAutoSizeType>(str, out var result))
            {
                compute.WidthAutoSize = result;
            }
            else
            {
                compute.RichTextWidthAutoSize = this.ParseExprNode<bool>(str, exprManager);
            }
        }
    }
}
