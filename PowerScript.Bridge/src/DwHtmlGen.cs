/*
 * Holds the settings that control HTML and client-script output for a DataWindow web control. Most
 * of them are expressionable wrappers that are rebound whenever the node is cloned. Callers that
 * may edit the settings use the writable IDwHtmlGen properties. The explicit IDwReadOnlyHtmlGen
 * members hand back those same objects typed as read-only, so both views see one shared state.
 * Clone builds a new node on another expression manager, clones each expressionable against that
 * manager, and copies the plain paging enum by value.
 */
using DallaVo.Data;
using System.Diagnostics;

namespace PowerScript.Bridge
{
    /// <summary>
    /// Represents the parameters that affect the generation of DataWindow Web controls and the generation of associated HTML. 
    /// </summary>
    [DebuggerDisplay("{GetDebugText()}")]
    internal class DwHtmlGen : DwNode<IDwHtmlGen>, IDwHtmlGen
    {
        /// <summary>
        /// The constructor body adds nothing, so any values set from the syntax text come from the
        /// DwNode base.
        /// </summary>
        public DwHtmlGen(string syntax) : base(syntax)
        { }

        /// <summary>
        /// Binds the node to an existing expression manager without syntax. Clone uses this form
        /// and then fills the properties through its object initializer.
        /// </summary>
        internal DwHtmlGen(IDwExpressionManager exprManager) : base(exprManager)
        { }

        public override DwNodeType Node => DwNodeType.HtmlGen;

        /// <summary>
        /// No constructor in this class assigns the expressionable properties, so a node built from
        /// an expression manager alone has them unset until a caller or Clone sets them.
        /// </summary>
        public IExpressionable<string> Browser { get; set; }

        public IExpressionable<bool> ClientComputedFields { get; set; }

        public IExpressionable<bool> ClientEvents { get; set; }

        public IExpressionable<bool> ClientFormatting { get; set; }

        public IExpressionable<bool> ClientScriptable { get; set; }

        public IExpressionable<bool> ClientValidation { get; set; }

        public IExpressionable<string> CommonJsFile { get; set; }

        public IExpressionable<string> DateJsFile { get; set; }

        public IExpressionable<bool> EncodeSelfLinkArgs { get; set; }

        public IExpressionable<bool> GenerateDddwFrames { get; set; }

        public IExpressionable<bool> GenerateJavaScript { get; set; }

        public IExpressionable<string> HtmlVersion { get; set; }

        public IExpressionable<string> NetscapeLayers { get; set; }

        public IExpressionable<string> NumberJsFile { get; set; }

        public IExpressionable<string> ObjectName { get; set; }

        public IExpressionable<int> PageSize { get; set; }

        /// <summary>
        /// PagingMethod is the one plain value here rather than an expressionable. Clone copies it
        /// directly, and the read-only view returns it by value.
        /// </summary>
        public DwWebPagingMethod PagingMethod { get; set; }

        public IExpressionable<string> ResourceBase { get; set; }

        public IExpressionable<string> SelfLink { get; set; }

        public IExpressionable<string> SelfLinkArgs { get; set; }

        public IExpressionable<string> StringJsFile { get; set; }

        public IExpressionable<short> TabIndexBase { get; set; }

        public IExpressionable<string> UserJsFile { get; set; }

        #region IDwReadOnlyHtmlGen Members

        /// <summary>
        /// Each explicit member returns the writable property's current object typed as read-only,
        /// not a copy. Assigning a new object to a property changes what this view returns, and
        /// changes made through the object are seen by both views.
        /// </summary>
        IReadOnlyExpressionable<string> IDwReadOnlyHtmlGen.Browser => Browser;

        IReadOnlyExpressionable<bool> IDwReadOnlyHtmlGen.ClientComputedFields => ClientComputedFields;

        IReadOnlyExpressionable<bool> IDwReadOnlyHtmlGen.ClientEvents => ClientEvents;

        IReadOnlyExpressionable<bool> IDwReadOnlyHtmlGen.ClientFormatting => ClientFormatting;

        IReadOnlyExpressionable<bool> IDwReadOnlyHtmlGen.ClientScriptable => ClientScriptable;

        IReadOnlyExpressionable<bool> IDwReadOnlyHtmlGen.ClientValidation => ClientValidation;

        IReadOnlyExpressionable<string> IDwReadOnlyHtmlGen.CommonJsFile => CommonJsFile; 

        IReadOnlyExpressionable<string> IDwReadOnlyHtmlGen.DateJsFile => DateJsFile;

        IReadOnlyExpressionable<bool> IDwReadOnlyHtmlGen.EncodeSelfLinkArgs => EncodeSelfLinkArgs;

        IReadOnlyExpressionable<bool> IDwReadOnlyHtmlGen.GenerateDddwFrames => GenerateDddwFrames; 

        IReadOnlyExpressionable<bool> IDwReadOnlyHtmlGen.GenerateJavaScript => GenerateJavaScript; 

        IReadOnlyExpressionable<string> IDwReadOnlyHtmlGen.HtmlVersion => HtmlVersion;

        IReadOnlyExpressionable<string> IDwReadOnlyHtmlGen.NetscapeLayers => NetscapeLayers; 

        IReadOnlyExpressionable<string> IDwReadOnlyHtmlGen.NumberJsFile => NumberJsFile;

        IReadOnlyExpressionable<string> IDwReadOnlyHtmlGen.ObjectName => ObjectName;

        IReadOnlyExpressionable<int> IDwReadOnlyHtmlGen.PageSize => PageSize;

        /// <summary>
        /// Because PagingMethod is a value type, this read-only member returns a snapshot, unlike
        /// the expressionable members that return shared objects.
        /// </summary>
        DwWebPagingMethod IDwReadOnlyHtmlGen.PagingMethod => PagingMethod;

        IReadOnlyExpressionable<string> IDwReadOnlyHtmlGen.ResourceBase => ResourceBase;

        IReadOnlyExpressionable<string> IDwReadOnlyHtmlGen.SelfLink => SelfLink;

        IReadOnlyExpressionable<string> IDwReadOnlyHtmlGen.SelfLinkArgs => SelfLinkArgs;

        IReadOnlyExpressionable<string> IDwReadOnlyHtmlGen.StringJsFile => StringJsFile;

        IReadOnlyExpressionable<short> IDwReadOnlyHtmlGen.TabIndexBase => TabIndexBase;

        IReadOnlyExpressionable<string> IDwReadOnlyHtmlGen.UserJsFile => UserJsFile;
        #endregion

        /// <summary>
        /// Builds a fresh node bound to exprManager and passes each expressionable through its own
        /// Clone with that manager. A property added to this class must also be added here, or the
        /// copy leaves it unset.
        /// </summary>
        internal override IDwHtmlGen Clone(IDwExpressionManager exprManager)
        {
            return new DwHtmlGen(exprManager)
            {
                Browser = Browser.Clone(exprManager),
                ClientComputedFields = ClientComputedFields.Clone(exprManager),
                ClientEvents = ClientEvents.Clone(exprManager),
                ClientFormatting = ClientFormatting.Clone(exprManager),
                ClientScriptable = ClientScriptable.Clone(exprManager),
                ClientValidation = ClientValidation.Clone(exprManager),
                CommonJsFile = CommonJsFile.Clone(exprManager),
                DateJsFile = DateJsFile.Clone(exprManager),
                EncodeSelfLinkArgs = EncodeSelfLinkArgs.Clone(exprManager),
                GenerateDddwFrames = GenerateDddwFrames.Clone(exprManager),
                GenerateJavaScript = GenerateJavaScript.Clone(exprManager),
                HtmlVersion = HtmlVersion.Clone(exprManager),
                NetscapeLayers = NetscapeLayers.Clone(exprManager),
                NumberJsFile = NumberJsFile.Clone(exprManager),
                ObjectName = ObjectName.Clone(exprManager),
                PageSize = PageSize.Clone(exprManager),
                PagingMethod = PagingMethod,
                ResourceBase = ResourceBase.Clone(exprManager),
                SelfLink = SelfLink.Clone(exprManager),
                SelfLinkArgs = SelfLinkArgs.Clone(exprManager),
                StringJsFile = StringJsFile.Clone(exprManager),
                TabIndexBase = TabIndexBase.Clone(exprManager),
                UserJsFile = UserJsFile.Clone(exprManager)
            };
        }
    }
}
