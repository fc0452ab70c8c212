/*
 * Holds the XML export settings: flags for head groups and whitespace, the metadata kinds, a
 * template list and the name of the template to use. Besides the editable and read-only views, it
 * serves the export metadata interface, which reads and writes the template name as a plain string
 * and exposes the templates as a name-to-XML dictionary. Construction and cloning follow the XHTML
 * node: the list-taking constructor copies each template through DwClone, and Clone then clones
 * the remaining expressions onto the target manager.
 */
namespace PowerScript.Bridge;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DallaVo.Data;

#pragma warning disable CS1591
internal class DwExportXml : DwNode<IDwExportXml>, IDwExportXml
{
    /// <summary>
    /// Mutates instance of <see cref="IDwExportXml"/>
    /// </summary>
    public DwExportXml(string syntax)
        : base(syntax)
        => this.Templates = [];

    /// <summary>
    /// Mutates instance of <see cref="IDwExportXml"/>
    /// </summary>
    internal DwExportXml(IDwExpressionManager exprManager)
        : base(exprManager)
        => this.Templates = [];

    /// <summary>
    /// Mutates instance of <see cref="IDwExportXml"/>
    /// </summary>
    internal DwExportXml(IList<IDwXmlTemplate> templates, IDwExpressionManager exprManager)
        : base(exprManager)
        => this.Templates = [.. templates.Select(m => DwClone.Clone(m, exprManager))];

    /// <inheritdoc />
    public override DwNodeType Node => DwNodeType.ExportXml;

    /// <inheritdoc />
    public IExpressionable<bool>? HeadGroups { get; set; }

    /// <inheritdoc />
    public IExpressionable<bool>? IncludeWhitespace { get; set; }

    /// <inheritdoc />
    public IExpressionable<DwXmlMetaDataType>? MetaDataType { get; set; }

    /// <inheritdoc />
    public IExpressionable<DwXmlSaveMetaDataType>? SaveMetaData { get; set; }

    /// <inheritdoc />
    public IList<IDwXmlTemplate> Templates { get; set; }

    /// <inheritdoc />
    public int TemplateCount => this.Templates.Count;

    /// <inheritdoc />
    public IExpressionable<string>? UseTemplate { get; set; }

    /// <summary>
    /// These explicit members return the same expression objects as the editable properties, so
    /// edits made through either view are shared.
    /// </summary>
    IReadOnlyExpressionable<bool>? IDwReadOnlyExportXml.HeadGroups => this.HeadGroups;

    IReadOnlyExpressionable<bool>? IDwReadOnlyExportXml.IncludeWhitespace => this.IncludeWhitespace;

    IReadOnlyExpressionable<DwXmlMetaDataType>? IDwReadOnlyExportXml.MetaDataType => this.MetaDataType;

    IReadOnlyExpressionable<DwXmlSaveMetaDataType>? IDwReadOnlyExportXml.SaveMetaData => this.SaveMetaData;

    /// <summary>
    /// The read-only list is the same Templates list cast to another type, not a copy.
    /// </summary>
    IReadOnlyList<IDwReadOnlyXmlTemplate> IDwReadOnlyExportXml.Templates => (IReadOnlyList<IDwReadOnlyXmlTemplate>)this.Templates;

    IReadOnlyExpressionable<string>? IDwReadOnlyExportXml.UseTemplate => this.UseTemplate;

    string? IExportItemMeta<IExportXmlMeta>.UseTemplate
    {
        // Returns null when no UseTemplate expression exists.
        get => this.UseTemplate?.Value;
        // Creates the UseTemplate expression when none was set, then stores the value in it.
        set => (this.UseTemplate ??= new Expressionable<string>(string.Empty, this.ExprManager)).Value = value;
    }

    /// <summary>
    /// Builds a new dictionary on every read, keyed by template name, so edits to the dictionary do
    /// not reach Templates. Two templates with the same name make ToDictionary throw, and each
    /// template is cast to DwXmlTemplate to read its Xml.
    /// </summary>
    IDictionary<string, string> IExportItemMeta<IExportXmlMeta>.Templates =>
        this.Templates.ToDictionary(m => m.Name, m => ((DwXmlTemplate)m).Xml);

    /// <inheritdoc />
    internal override IDwExportXml Clone(IDwExpressionManager exprManager) =>
        new DwExportXml(this.Templates, exprManager)
        {
            HeadGroups = DwClone.Clone(this.HeadGroups, exprManager),
            IncludeWhitespace = DwClone.Clone(this.IncludeWhitespace, exprManager),
            MetaDataType = DwClone.Clone(this.MetaDataType, exprManager),
            SaveMetaData = DwClone.Clone(this.SaveMetaData, exprManager),
            UseTemplate = DwClone.Clone(this.UseTemplate, exprManager),
        };
}
#pragma warning restore CS1591
