/*
 * Models an ink picture node with a background image, a size, ink and ink-picture settings, and a
 * key clause and table. It is exposed for editing, as a read-only view, and through
 * IInkPictureMeta as plain strings. The two main constructors create Ink and InkPic on the node's
 * ExprManager; the copy constructor leaves them for Clone to assign.
 */
using DallaVo.Data;
using PowerScript.Bridge;

namespace PowerScript.Bridge
{
    internal class DwoInkPicture : DwoBase<IDwoInkPicture>, IDwoInkPicture, IDwoReadOnlyInkPicture
    {
        public DwoInkPicture(string syntax) : base(syntax)
        {
            Ink = new DwInk(ExprManager);
            InkPic = new DwInkPic(ExprManager);
        }

        internal DwoInkPicture(IDwExpressionManager exprManager) : base(exprManager)
        {
            Ink = new DwInk(ExprManager);
            InkPic = new DwInkPic(ExprManager);
        }

        internal DwoInkPicture(DwoBase<IDwoInkPicture> property, IDwExpressionManager exprManager) : base(property, exprManager)
        {
        }

        public string BackImage { get; set; }

        public IExpressionable<int> Height { get; set; }

        public IDwInk Ink { get; set; }

        public IDwInkPic InkPic { get; set; }

        public IExpressionable<string> KeyClause { get; set; }

        public IExpressionable<string> Table { get; set; }

        public override DwNodeType Node
        {
            get
            {
                return DwNodeType.InkPic;
            }
        }

        string IDwoReadOnlyInkPicture.BackImage
        {
            get
            {
                return this.BackImage;
            }
        }

        IReadOnlyExpressionable<int> IDwoReadOnlyInkPicture.Height
        {
            get
            {
                return this.Height;
            }
        }

        IReadOnlyExpressionable<string> IDwoReadOnlyInkPicture.KeyClause
        {
            get
            {
                return this.KeyClause;
            }
        }

        IReadOnlyExpressionable<string> IDwoReadOnlyInkPicture.Table
        {
            get
            {
                return this.Table;
            }
        }

        IDwReadOnlyInk IDwoReadOnlyInkPicture.Ink
        {
            get
            {
                return this.Ink;
            }
        }

        IDwReadOnlyInkPic IDwoReadOnlyInkPicture.InkPic
        {
            get
            {
                return this.InkPic;
            }
        }

        /// <summary>
        /// The IInkPictureMeta members return plain strings while the read-only members of the same
        /// names return expressions. The differing types are why these members are implemented
        /// explicitly.
        /// </summary>
        string IInkPictureMeta.BackImage
        {
            get
            {
                return this.BackImage;
            }
        }

        /// <summary>
        /// Reads KeyClause.Value directly, so KeyClause must be set first. No constructor here sets
        /// it, and a null KeyClause throws NullReferenceException.
        /// </summary>
        string IInkPictureMeta.KeyClause
        {
            get
            {
                return this.KeyClause.Value;
            }
        }

        /// <summary>
        /// Column is the empty string for this node in every case.
        /// </summary>
        string IInkPictureMeta.Column
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Like KeyClause, Table must be non-null before this is read.
        /// </summary>
        string IInkPictureMeta.Table
        {
            get
            {
                return this.Table.Value;
            }
        }

        /// <summary>
        /// BackImage is a string and is assigned as is; Height, Ink, InkPic, KeyClause and Table
        /// are cloned with the target manager.
        /// </summary>
        internal override IDwoInkPicture Clone(IDwExpressionManager exprManager)
        {
            return new DwoInkPicture(this, exprManager)
            {
                BackImage = this.BackImage,
                Height = DwClone.Clone<IExpressionable<int>>(this.Height, exprManager),
                Ink = DwClone.Clone<IDwInk>(this.Ink, exprManager),
                InkPic = DwClone.Clone<IDwInkPic>(this.InkPic, exprManager),
                KeyClause = DwClone.Clone<IExpressionable<string>>(this.KeyClause, exprManager),
                Table = DwClone.Clone<IExpressionable<string>>(this.Table, exprManager)
            };
        }
    }
}
