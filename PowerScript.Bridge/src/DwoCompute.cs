/*
 * Models a computed-field control of a DataWindow object. Most settings are IExpressionable values
 * bound to a shared expression manager, and the read-only interface hands back those same objects.
 * An instance is built either from syntax text or on an existing expression manager, and Clone
 * builds a copy tied to another manager.
 */
using DallaVo.Data;
using System;

namespace PowerScript.Bridge
{
    internal class DwoCompute : DwoControlBase<IDwoCompute>, IDwoCompute, IDwoReadOnlyCompute
    {
        /// <summary>
        /// Builds from syntax text. The base creates Font and Background, and this adds an Html
        /// section bound to the same ExprManager.
        /// </summary>
        public DwoCompute(string syntax) : base(syntax)
        {
            Html = new DwHtml(ExprManager);
        }

        /// <summary>
        /// Same as the syntax constructor, but uses an expression manager supplied by the caller.
        /// </summary>
        internal DwoCompute(IDwExpressionManager exprManager) : base(exprManager)
        {
            Html = new DwHtml(ExprManager);
        }

        /// <summary>
        /// Called by Clone. The base copy constructor clones the inherited control settings, and
        /// Html is left unassigned here because Clone's initializer supplies a cloned one.
        /// </summary>
        internal DwoCompute(DwoControlBase<IDwoCompute> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        #region Instance

        public IExpressionable<DwAlignmentType> Alignment { get; set; }
        public IExpressionable<DwBorderType> Border { get; set; }
        
        public IExpressionable<bool> Enabled { get; set; }
        public IExpressionable<object> Expression { get; set; }
        public bool FocusRectangle { get; set; }
        public IExpressionable<string> Format { get; set; }
        public IExpressionable<int> Height { get; set; }
        public bool HeightAutoSize { get; set; }
        public IDwHtml Html { get; set; }
        public IExpressionable<bool> Mutiline { get; set; }
        public short TabSequence { get; set; }

        public IExpressionable<int> Width { get; set; }

        public DwWidthAutoSizeType WidthAutoSize { get; set; }

        /// <summary>
        /// Gets the node type of the DataWindow Object.
        /// </summary>
        public override DwNodeType Node { get => DwNodeType.Compute; }

        #endregion

        #region IDwoComputeReadOnly

        /// <summary>
        /// Each read-only member returns the live writable instance, upcast, so changes made
        /// through the writable properties show up here without copying.
        /// </summary>
        IReadOnlyExpressionable<DwAlignmentType> IDwoReadOnlyCompute.Alignment => Alignment;
        IReadOnlyExpressionable<DwBorderType> IDwoReadOnlyCompute.Border => Border;
        IReadOnlyExpressionable<bool> IDwoReadOnlyCompute.Enabled => Enabled;
        bool IDwoReadOnlyCompute.FocusRectangle => FocusRectangle;
        IReadOnlyExpressionable<object> IDwoReadOnlyCompute.Expression => Expression;
        IReadOnlyExpressionable<string> IDwoReadOnlyCompute.Format => Format;
        IReadOnlyExpressionable<int> IDwoReadOnlyCompute.Height => Height;
        bool IDwoReadOnlyCompute.HeightAutoSize => HeightAutoSize;
        IDwReadOnlyHtml IDwoReadOnlyCompute.Html => Html;
        IReadOnlyExpressionable<bool> IDwoReadOnlyCompute.Mutiline => Mutiline;
        short IDwoReadOnlyCompute.TabSequence => TabSequence;
        IReadOnlyExpressionable<int> IDwoReadOnlyCompute.Width => Width;
        DwWidthAutoSizeType IDwoReadOnlyCompute.WidthAutoSize => WidthAutoSize;
        IReadOnlyExpressionable<bool> IDwoReadOnlyCompute.RichTextWidthAutoSize => RichTextWidthAutoSize;

        #endregion
        public IExpressionable<bool> RichTextWidthAutoSize { get; set; }
        /// <summary>
        /// Builds a copy bound to exprManager. Inherited settings come through the base copy
        /// constructor, each expressionable and the Html section pass through DwClone.Clone with
        /// the new manager, and value settings such as TabSequence and WidthAutoSize are copied
        /// directly.
        /// </summary>
        internal override IDwoCompute Clone(IDwExpressionManager exprManager)
        {
            return new DwoCompute(this, exprManager)
            {
                Alignment = DwClone.Clone(Alignment, exprManager),
                Border = DwClone.Clone(Border, exprManager),
                Enabled = DwClone.Clone(Enabled, exprManager),
                Expression = DwClone.Clone(Expression, exprManager),
                FocusRectangle = FocusRectangle,
                Format = DwClone.Clone(Format, exprManager),
                Height = DwClone.Clone(Height, exprManager),
                HeightAutoSize = HeightAutoSize,
                Html = DwClone.Clone(Html, exprManager),
                Mutiline = DwClone.Clone(Mutiline, exprManager),
                RichTextWidthAutoSize = DwClone.Clone(RichTextWidthAutoSize, exprManager),
                TabSequence = TabSequence,
                Width = DwClone.Clone(Width, exprManager),
                WidthAutoSize = WidthAutoSize
            };
        }
    }
}
