using DallaVo.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PowerScript.Bridge;

/// <summary>
/// 松发条模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwRelease : IDwNode<IDwRelease>
{
    /// <summary>
    /// 获取发条模型的版本
    /// </summary>
    string Version { get; }
}

/// <summary>
/// Writable repetition settings. All three values are expressions, so each can be computed rather
/// than fixed.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwRepetition : IDwReadOnlyRepetition, IDw<IDwRepetition>
{
    /// <summary>
    /// Mode and Count are short expressions, while Length is int. The type must match when
    /// assigning.
    /// </summary>
    IExpressionable<short> Mode { get; set; }
    IExpressionable<short> Count { get; set; }
    IExpressionable<int> Length { get; set; }
}

/// <summary>
/// Writable rich-edit edit style. Every property is a plain value, not an expression, so it cannot
/// differ from row to row.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwRichEdit : IDwReadOnlyRichEdit, IDw<IDwRichEdit>
{
    bool AutoSelect { get; set; }
    bool DisplayOnly { get; set; }
    bool FocusRectangle { get; set; }
    /// <summary>
    /// A short, so values outside the short range cannot be stored.
    /// </summary>
    short Limit { get; set; }
    bool NilIsNull { get; set; }
    bool Required { get; set; }
    bool VScrollBar { get; set; }
}
/// <summary>
/// Writable rich-text settings. All of them are fixed values rather than expressions.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwRichText : IDwReadOnlyRichText, IDw<IDwRichText>
{
    /// <summary>
    /// Colors here are plain int values. Tooltip colors in this file are expressions instead.
    /// </summary>
    int BackColor { get; set; }

    bool ControlCharsVisible { get; set; }

    bool DisplayOnly { get; set; }

    int InputFieldBackColor { get; set; }

    bool InputFieldNamesVisible { get; set; }

    bool InputFieldVisible { get; set; }

    /// <summary>
    /// Kept so existing callers still compile. EditorBrowsable Never hides it from IntelliSense,
    /// while Obsolete makes every use produce a compiler warning.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("This property is no longer supported since PowerBuilder 12.6.")]
    bool PictureFrame { get; set; }

    bool PopMenu { get; set; }

    bool ReadOnly { get; set; }

    /// <summary>
    /// Kept for source compatibility. New code should use ControlCharsVisible, which the Obsolete
    /// message names as the replacement.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Replaced by RichText.ControlCharsVisible property.")]
    bool ReturnsVisible { get; set; }

    bool RulerBar { get; set; }

    bool SpacesVisible { get; set; }

    /// <summary>
    /// Hidden from IntelliSense and marked obsolete like PictureFrame. Removing it would break
    /// callers that still set it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("This property is no longer supported since PowerBuilder 12.6.")]
    bool TabBar { get; set; }

    bool TabsVisible { get; set; }

    bool ToolBar { get; set; }

    bool WordWrap { get; set; }
}

/// <summary>
/// Writable row properties. Only Resize is added on top of the read-only view.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwRowProperty : IDwReadOnlyRowProperty, IDw<IDwRowProperty>
{
    bool Resize { get; set; }
}
/// <summary>
/// Writable selection settings. Only Mouse is added on top of the read-only view.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwSelected : IDwReadOnlySelected, IDw<IDwSelected>
{
    bool Mouse { get; set; }
}

/// <summary>
/// Writable sparse settings. Names is a string expression.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwSparse : IDwReadOnlySparse, IDwNode<IDwSparse>
{
    IExpressionable<string> Names { get; set; }
}

/// <summary>
/// 语法树解析器
/// </summary>
internal interface IDwSyntaxTreeParser
{
    /// <summary>
    /// Parses definition source text into a DwSyntaxTree. It is internal, so only this assembly can
    /// implement or call it.
    /// </summary>
    DwSyntaxTree Parse(string sourceText);
}

/// <summary>
/// A band that also carries text. Header, Footer and Detail use this type.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwTextBand : IDwBand, IDwReadOnlyTextBand, IDwNode<IDwTextBand>
{
    string Text { get; set; }
}
/// <summary>
/// Writable graph title. DispAttr is nullable, so a title may have no display attributes.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwTitle : IDwReadOnlyTitle, IDw<IDwTitle>
{
    IDwDispAttr? DispAttr { get; set; }
}
/// <summary>
/// Writable tooltip. Most members are expressions, but Delay is a nested object.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwTooltip : IDwReadOnlyTooltip, IDw<IDwTooltip>
{
    /// <summary>
    /// The names Backcolor, Isbubble and Textcolor use this casing. Callers bind to them exactly as
    /// spelled.
    /// </summary>
    IExpressionable<int> Backcolor { get; set; }

    /// <summary>
    /// Non-nullable, so callers may read Initial and Visible without a null check.
    /// </summary>
    IDwTooltipDelay Delay { get; set; }

    IExpressionable<bool> Enabled { get; set; }

    IExpressionable<bool> HasCloseButton { get; set; }

    IExpressionable<string> Icon { get; set; }

    IExpressionable<bool> Isbubble { get; set; }

    /// <summary>
    /// MaxWidth and Position are short expressions.
    /// </summary>
    IExpressionable<short> MaxWidth { get; set; }

    IExpressionable<short> Position { get; set; }

    IExpressionable<string> Tip { get; set; }

    IExpressionable<string> Title { get; set; }

    IExpressionable<int> Textcolor { get; set; }
}
/// <summary>
/// Writable tooltip delay. Both values are short expressions.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwTooltipDelay : IDwReadOnlyTooltipDelay, IDw<IDwTooltipDelay>
{
    IExpressionable<short> Initial { get; set; }
    IExpressionable<short> Visible { get; set; }
}

/// <summary>
/// Writable tree-view settings.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwTree : IDwReadOnlyTree, IDwNode<IDwTree>
{
    IExpressionable<int> DefaultExpandToLevel { get; set; }

    IExpressionable<int> Indent { get; set; }

    /// <summary>
    /// The whole Levels list can be replaced. It is IList, so entries can also be edited in place.
    /// </summary>
    IList<IDwTreeLevel> Levels { get; set; }

    IExpressionable<bool> SelectNodeByMouse { get; set; }

    IExpressionable<bool> ShowConnectLines { get; set; }

    IExpressionable<bool> ShowLeafNodeConnectLines { get; set; }

    IExpressionable<bool> ShowTreeNodeIcon { get; set; }

    /// <summary>
    /// An expression over the enum, so alignment can be computed.
    /// </summary>
    IExpressionable<DwStateIconAlignMode> StateIconAlignMode { get; set; }
}
/// <summary>
/// Writable per-level icon names, one object for each entry in IDwTree.Levels.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwTreeLevel : IDwReadOnlyTreeLevel
{
    IExpressionable<string> CollapsedTreeNodeIconName { get; set; }

    IExpressionable<string> ExpandedTreeNodeIconName { get; set; }
}
/// <summary>
/// Writable XHTML generation settings. Hidden as obsolete where the DataWindow exposes it.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwXhtmlGen : IDwReadOnlyXhtmlGen, IDwNode<IDwXhtmlGen>
{
    IExpressionable<string> Browser { get; set; }
}
/// <summary>
/// Writable XML generation settings. Inline is a bool expression, and the two paths are string
/// expressions.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwXmlGen : IDwReadOnlyXmlGen, IDwNode<IDwXmlGen>
{
    IExpressionable<bool> Inline { get; set; }

    IExpressionable<string> PublishPath { get; set; }

    IExpressionable<string> ResourceBase { get; set; }
}
/// <summary>
/// Writable XML template. Name is a plain string, not an expression.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwXmlTemplate : IDwReadOnlyXmlTemplate, IDw<IDwXmlTemplate>, IDw
{
    string Name { get; set; }

    string? Comment { get; set; }

    string? Encoding { get; set; }

    string? Xml { get; set; }
}
/// <summary>
/// Writable XSLT generation settings. It shares PublishPath and ResourceBase with IDwXmlGen but has
/// no Inline.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwXsltGen : IDwReadOnlyXsltGen, IDwNode<IDwXsltGen>
{
    IExpressionable<string> PublishPath { get; set; }

    IExpressionable<string> ResourceBase { get; set; }
}
/// <summary>
/// DataWindow对象基础读写模型特性
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoBase<TDwo> : IDwoReadOnlyBase, IDwo<TDwo> where TDwo : IDwNode<TDwo>
{
    /// <summary>
    /// 获取或者设置元素描述信息表达式
    /// </summary>
    IExpressionable<string> AccessibleDescription { get; set; }

    /// <summary>
    /// 获取或者设置元素名称表达式
    /// </summary>
    IExpressionable<string> AccessibleName { get; set; }

    /// <summary>
    /// 获取或者设置元素边框表达式
    /// </summary>
    IExpressionable<DwBorderType> Border { get; set; }

    /// <summary>
    /// 获取或者设置元素可用性
    /// </summary>
    IExpressionable<bool> Enabled { get; set; }

    /// <summary>
    /// 获取或者设置元素宽度表达式
    /// </summary>
    IExpressionable<int> Width { get; set; }

    /// <summary>
    /// 获取或者设置元素X轴坐标表达式
    /// </summary>
    IExpressionable<int> X { get; set; }

    /// <summary>
    /// 获取或者设置元素Y轴坐标表达式
    /// </summary>
    IExpressionable<int> Y { get; set; }
}
/// <summary>
/// DataWindow按钮列读写模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoButton : IDwoReadOnlyButton, IDwoControlBase<IDwoButton>
{
    /// <summary>
    ///是否按钮列使用默认图片类型
    /// </summary>
    bool DefaultPicture { get; set; }
    /// <summary>
    ///获取或者设置一个值，该值指示按钮表达式
    /// </summary>
    IExpressionable<bool> Enabled { get; set; }
    /// <summary>
    /// 获取或者设置一个字符串，指示按钮列使用的文件名的表达
    /// </summary>
    IExpressionable<string> Filename { get; set; }
    /// <summary>
    /// 获取或者设置按钮列高度布局表达式
    /// </summary>
    IExpressionable<int> Height { get; set; }
    /// <summary>
    /// 获取或者设置按钮列文本在水平方向布局表达式
    /// </summary>
    IExpressionable<DwHTextAlignType> HTextAlign { get; set; }
    /// <summary>
    ///是否按钮列显示原始图像大小
    /// </summary>
    bool OriginalSize { get; set; }
    /// <summary>
    ///是否按钮列禁止消息事件
    /// </summary>
    bool SuppressEventProcessing { get; set; }
    /// <summary>
    ///按钮列的Tab序列顺序
    /// </summary>
    short TabSequence { get; set; }
    /// <summary>
    ///获取或者设置按钮列文本的表达式
    /// </summary>
    IExpressionable<string> Text { get; set; }
    /// <summary>
    ///获取或者设置按钮列文本在垂直方向布局表达式
    /// </summary>
    IExpressionable<DwVTextAlignType> VTextAlign { get; set; }
    /// <summary>
    /// 获取或者设置按钮列宽度尺寸表达式
    /// </summary>
    IExpressionable<int> Width { get; set; }
}
/// <summary>
/// DataWindow数据列读写模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoColumn : IDwoReadOnlyColumn, IDwoControlBase<IDwoColumn>, IColumnMeta
{
    /// <summary>
    /// 获取或者设置加速键表达式
    /// </summary>
    IExpressionable<string> Accelerator { get; set; }
    /// <summary>
    /// 获取或者设置对齐方式表达式
    /// </summary>
    IExpressionable<DwAlignmentType> Alignment { get; set; }
    /// <summary>
    /// 获取或者设置边框样式表达式
    /// </summary>
    IExpressionable<DwBorderType> Border { get; set; }
    /// <summary>
    /// Each edit-style object is nullable, so a column may have none of them set. Callers must
    /// null-check before reading any of them.
    /// </summary>
    IDwCheckBox? CheckBox { get; set; }
    IDwCriteria? Criteria { get; set; }
    IDwDddw? Dddw { get; set; }
    IDwDdlb? Ddlb { get; set; }
    IDwEdit? Edit { get; set; }
    /// <summary>
    /// Same nullable pattern as the edit styles above it.
    /// </summary>
    IDwEditMask? EditMask { get; set; }
    /// <summary>
    /// 获取或者设置数据列格式表达式
    /// </summary>
    IExpressionable<string> Format { get; set; }
    /// <summary>
    /// 获取或者设置数据列高度尺寸表达式
    /// </summary>
    IExpressionable<int> Height { get; set; }
    /// <summary>
    /// 获取或者设置一个值，该值指示数据列是否高度自动伸缩
    /// </summary>
    bool HeightAutoSize { get; set; }
    /// <summary>
    /// Optional HTML settings. Null means none are set.
    /// </summary>
    IDwHtml? Html { get; set; }
    /// <summary>
    /// Ink and InkEdit are separate nullable objects, and each can be present without the other.
    /// </summary>
    IDwInk? Ink { get; set; }
    IDwInkEdit? InkEdit { get; set; }
    /// <summary>
    /// 获取或者设置数据列内容显示是否多行
    /// </summary>
    IExpressionable<bool> Mutiline { get; set; }
    /// <summary>
    /// 获取或者设置数据列内容是否允许保护展示
    /// </summary>
    IExpressionable<bool> Protect { get; set; }
    /// <summary>
    /// Optional, like the other edit styles.
    /// </summary>
    IDwRadioButtons? RadioButtons { get; set; }

    /// <summary>
    /// Typed as IDwRichEdit, the writable rich-edit edit style declared in this file.
    /// </summary>
    IDwRichEdit? RichEdit { get; set; }

    /// <summary>
    /// 获取或者设置一个值，该值指示数据列内容显示方向是否从右至左
    /// </summary>
    bool RightToLeft { get; set; }
    /// <summary>
    /// 获取或者设置数据列的Tab序列顺序
    /// </summary>
    short TabSequence { get; set; }
    /// <summary>
    /// 获取或者设置数据列宽度尺寸表达式
    /// </summary>
    IExpressionable<int> Width { get; set; }
    /// <summary>
    /// 获取或者设置数据列宽度自动调整类型
    /// </summary>
    DwWidthAutoSizeType WidthAutoSize { get; set; }

    /// <summary>
    /// 获取或者设置数据列内容是否自动调整富文本控件宽度表达式
    /// </summary>
    IExpressionable<bool> RichTextWidthAutoSize { get; set; }
}
/// <summary>
/// DataWindow计算列读写模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoCompute : IDwoReadOnlyCompute, IDwoControlBase<IDwoCompute>, IComputeMeta
{
    /// <summary>
    /// 获取或者设置对齐方式表达式
    /// </summary>
    IExpressionable<DwAlignmentType> Alignment { get; set; }
    /// <summary>
    /// 获取或者设置边框样式表达式
    /// </summary>
    IExpressionable<DwBorderType> Border { get; set; }
    /// <summary>
    /// 获取或者设置一个值，该值指示计算列可用性
    /// </summary>
    IExpressionable<bool> Enabled { get; set; }
    /// <summary>
    /// 获取或者设置计算值表达式
    /// </summary>
    IExpressionable<object> Expression { get; set; }
    /// <summary>
    /// 获取或者设置一个值，该值指示带焦点的计算列是否添加矩形框
    /// </summary>
    bool FocusRectangle { get; set; }
    /// <summary>
    /// 获取或者设置计算列格式表达式
    /// </summary>
    IExpressionable<string> Format { get; set; }
    /// <summary>
    /// 获取或者设置计算列高度尺寸表达式
    /// </summary>
    IExpressionable<int> Height { get; set; }
    /// <summary>
    /// 获取或者设置一个值，该值指示计算列是否扩展行高以显示所有内容
    /// </summary>
    bool HeightAutoSize { get; set; }
    /// <summary>
    /// Nullable, the same as IDwoColumn.Html.
    /// </summary>
    IDwHtml? Html { get; set; }
    /// <summary>
    /// 获取或者设置计算列内容是否允许多行显示表达式
    /// </summary>
    IExpressionable<bool> Mutiline { get; set; }
    /// <summary>
    /// 获取或者设置计算列的Tab序列顺序
    /// </summary>
    short TabSequence { get; set; }
    /// <summary>
    /// 获取或者设置计算列宽度尺寸表达式
    /// </summary>
    IExpressionable<int> Width { get; set; }
    /// <summary>
    /// 获取或者设置计算列宽度自动调整类型
    /// </summary>
    DwWidthAutoSizeType WidthAutoSize { get; set; }

    /// <summary>
    /// 获取或者设置计算列内容是否自动调整富文本控件宽度表达式
    /// </summary>
    IExpressionable<bool> RichTextWidthAutoSize { get; set; }

}

/// <summary>
/// DataWindow控件基础读写模型特性接口
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoControlBase<TDwo> : IDwoReadOnlyControlBase, IDwo<TDwo> where TDwo : IDwNode<TDwo>
{
    /// <summary>
    /// 获取或者设置元素描述信息表达式
    /// </summary>
    IExpressionable<string> AccessibleDescription { get; set; }

    /// <summary>
    /// 获取或者设置元素名称表达式
    /// </summary>
    IExpressionable<string> AccessibleName { get; set; }

    /// <summary>
    /// 获取或者设置元素背景对象
    /// </summary>
    IDwBackground? Background { get; set; }

    /// <summary>
    /// 获取或者设置元素颜色表达式
    /// </summary>
    IExpressionable<int> Color { get; set; }

    /// <summary>
    /// 获取或者设置元素字体对象
    /// </summary>
    IDwFont? Font { get; set; }

    /// <summary>
    /// 获取或者设置元素透明度表达式
    /// </summary>
    IExpressionable<short> Transparency { get; set; }

    /// <summary>
    /// 获取或者设置元素X轴坐标表达式
    /// </summary>
    IExpressionable<int> X { get; set; }

    /// <summary>
    /// 获取或者设置元素Y轴坐标表达式
    /// </summary>
    IExpressionable<int> Y { get; set; }
}
/// <summary>
/// Writable model of the whole DataWindow object. Header, Footer and Detail are typed as
/// IDwTextBand and so carry Text, while Summary is only IDwBand. Changing one of these types
/// changes what callers can set on that band.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoDataWindow : IDwoReadOnlyDataWindow, IWindowMeta, IDwNode<IDwoDataWindow>
{
    /// <summary>
    /// Nullable, so callers must handle a DataWindow object that has no table section.
    /// </summary>
    IDwTable? Table { get; set; }

    IDwTextBand Header { get; set; }

    IDwBand Summary { get; set; }

    IDwTextBand Footer { get; set; }

    IDwTextBand Detail { get; set; }

    IDwCrosstab? Crosstab { get; set; }
    /// <summary>
    /// Both attributes apply to CssGen even though a blank line separates them from it. Attributes
    /// bind to the next member, so adding a member between them would move the Obsolete marking
    /// onto that member.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("The Web DataWindow technology is obsolete.")]

    IDwCssGen? CssGen { get; set; }

    IDwExport? Export { get; set; }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("The Web DataWindow technology is obsolete.")]
    IDwHtmlTable? HtmlTable { get; set; }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("The Web DataWindow technology is obsolete.")]
    IDwHtmlGen? HtmlGen { get; set; }

    IDwImport? Import { get; set; }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("The Web DataWindow technology is obsolete.")]
    IDwJsGen? JsGen { get; set; }

    IDwSparse? Sparse { get; set; }

    IDwTree? Tree { get; set; }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("The Web DataWindow technology is obsolete.")]
    IDwXhtmlGen? XhtmlGen { get; set; }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("The Web DataWindow technology is obsolete.")]
    IDwXmlGen? XmlGen { get; set; }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("The Web DataWindow technology is obsolete.")]
    IDwXsltGen? XsltGen { get; set; }

    /// <summary>
    /// BrushMode, Color and Transparency on the DataWindow are fixed values, not expressions. Only
    /// HideGrayLine and Pointer in this group can be expressions.
    /// </summary>
    DwBrushModeType BrushMode { get; set; }

    int Color { get; set; }

    IDwGradient Gradient { get; set; }

    /// <summary>
    /// Nullable like the other optional sections. Properties without '?' here, such as Help, Label,
    /// Print and Row, are declared non-nullable, so setting them to null goes against the declared
    /// contract.
    /// </summary>
    IDwGrid? Grid { get; set; }

    IDwHelp Help { get; set; }

    IExpressionable<bool> HideGrayLine { get; set; }
    /// <summary>
    /// Hidden and obsolete like the other Web DataWindow members. It stays an expression so
    /// existing property strings still map onto it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("The Web DataWindow technology is obsolete.")]
    IExpressionable<bool> HtmlDw { get; set; }

    IDwLabel Label { get; set; }

    IDwPicture Picture { get; set; }

    IExpressionable<string> Pointer { get; set; }

    IDwPrint Print { get; set; }

    IDwRichText? RichText { get; set; }

    IDwRowProperty Row { get; set; }

    IDwSelected? Selected { get; set; }

    bool ShowBackColorOnXP { get; set; }

    /// <summary>
    /// The underscore is part of the name as exposed. Renaming it breaks every caller that binds to
    /// it by name.
    /// </summary>
    int Timer_Interval { get; set; }

    /// <summary>
    /// This is a plain short, unlike the expression-based Transparency on IDwoControlBase, so it
    /// holds a fixed value and cannot vary per row.
    /// </summary>
    short Transparency { get; set; }
    /// <summary>
    /// 松绑属性
    /// </summary>
    DwStyle Processing { get; }
}
/// <summary>
/// DataWindow图形对象读写模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoGraph : IDwoBase<IDwoGraph>, IDwoReadOnlyGraph
{
    /// <summary>
    /// 获取或者设置图形背景颜色表达式
    /// </summary>
    IExpressionable<int> BackColor { get; set; }
    /// <summary>
    /// Category, Series and Values all use the same IDwAxis type. Swapping which axis is assigned
    /// to which property compiles without error.
    /// </summary>
    IDwAxis Category { get; set; }
    /// <summary>
    /// 获取或者设置图形颜色表达式
    /// </summary>
    IExpressionable<int> Color { get; set; }

    /// <summary>
    /// 获取或者设置图形三维厚度表达式
    /// </summary>
    IExpressionable<short> Depth { get; set; }

    /// <summary>
    /// 获取或者设置图形三维高度表达式
    /// </summary>
    IExpressionable<short> Elevation { get; set; }

    /// <summary>
    /// 获取或者设置一个值，该值指示带焦点的图形是否添加矩形框
    /// </summary>
    bool FocusRectangle { get; set; }
    /// <summary>
    /// 获取或者设置图形类型
    /// </summary>
    DwGraphType GraphType { get; set; }
    /// <summary>
    /// 获取或者设置图形高度表达式
    /// </summary>
    IExpressionable<int> Height { get; set; }
    /// <summary>
    /// 获取或者设置图形图例
    /// </summary>
    IDwLegend Legend { get; set; }
    /// <summary>
    /// 获取或者设置图形压栈百分比表达式
    /// </summary>
    IExpressionable<short> OverlapPercent { get; set; }
    /// <summary>
    /// 获取或者设置图形透视效果表达式
    /// </summary>
    IExpressionable<short> Perspective { get; set; }
    /// <summary>
    /// 获取或者设置图形饼片
    /// </summary>
    IDwPie Pie { get; set; }
    /// <summary>
    /// 获取或者设置一个值，该值指示是否绘制空数据
    /// </summary>
    bool PlotNullData { get; set; }
    /// <summary>
    /// 获取或者设置一个值，该值指示是否3D呈现
    /// </summary>
    bool Render3D { get; set; }
    /// <summary>
    /// 获取或者设置图形圆心角度表达式
    /// </summary>
    IExpressionable<short> Rotation { get; set; }
    /// <summary>
    /// The series axis, typed the same as Category and Values.
    /// </summary>
    IDwAxis Series { get; set; }
    /// <summary>
    /// 获取或者设置图形条框明暗值表达式
    /// </summary>
    IExpressionable<int> ShadeColor { get; set; }

    /// <summary>
    /// 获取或者设置一个值，该值指示是否为了适用内容缩放尺寸
    /// </summary>
    IExpressionable<bool> SizeToDisplay { get; set; }
    /// <summary>
    /// 获取或者设置图形间隔百分比表达式
    /// </summary>
    IExpressionable<short> Spacing { get; set; }

    /// <summary>
    /// 获取或者设置图形的Tab序列顺序
    /// </summary>
    short TabSequence { get; set; }
    /// <summary>
    /// 获取或者设置图形标题
    /// </summary>
    IDwTitle Title { get; set; }
    /// <summary>
    /// 获取或者设置图形数值域
    /// </summary>
    IDwAxis Values { get; set; }
}
/// <summary>
/// DataWindow数据分组读写模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoGroup : IDwoReadOnlyGroup, IDwoBase<IDwoGroup>, IGroupMeta
{
    /// <summary>
    /// 获取数据分组对应的分组By表达式集合
    /// </summary>
    List<IExpressionable<object>> By { get; }
    /// <summary>
    /// 获取或者设置分组头部表达式
    /// </summary>
    IDwBand Header { get; set; }
    /// <summary>
    /// 获取或者设置分组尾部表达式
    /// </summary>
    IDwBand Trailer { get; set; }
    /// <summary>
    /// 获取或者设置分组层级
    /// </summary>
    short Level { get; set; }
    /// <summary>
    /// 获取或者设置分组排序表达式
    /// </summary>
    IExpressionable<string> Sort { get; set; }
}
/// <summary>
/// DataWindow分组框对象读写模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoGroupBox : IDwoReadOnlyGroupBox, IDwoControlBase<IDwoGroupBox>
{
    /// <summary>
    /// 获取或者设置图形边框表达式
    /// </summary>
    IExpressionable<DwBorderType> Border { get; set; }
    /// <summary>
    /// 获取或者设置图形高度表达式
    /// </summary>
    IExpressionable<int> Height { get; set; }
    /// <summary>
    /// 获取或者设置一个值，该值指示图形的显示是否为从右到左
    /// </summary>
    bool RightToLeft { get; set; }
    /// <summary>
    /// 获取或者设置图形Text表达式
    /// </summary>
    IExpressionable<string> Text { get; set; }
    /// <summary>
    /// 获取或者设置图形宽度表达式
    /// </summary>
    IExpressionable<int> Width { get; set; }
}
/// <summary>
/// DataWindow图片墨迹对象读写模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoInkPicture : IDwoReadOnlyInkPicture, IDwoBase<IDwoInkPicture>, IInkPictureMeta
{
    /// <summary>
    /// 获取或者设置图片墨迹背景图片相对路径表达式
    /// </summary>
    string BackImage { get; set; }
    /// <summary>
    /// 获取或者设置图形墨迹高度表达式
    /// </summary>
    IExpressionable<int> Height { get; set; }
    /// <summary>
    /// 获取或设置绑定属性（墨迹对象）
    /// </summary>
    IDwInk? Ink { get; set; }

    /// <summary>
    /// 获取或设置绑定属性（墨迹板）
    /// </summary>
    IDwInkPic? InkPic { get; set; }
    /// <summary>
    /// 获取或者设置图片墨迹筛选表达式
    /// </summary>
    IExpressionable<string> KeyClause { get; set; }
    /// <summary>
    /// 获取或者设置图片墨迹绑定表达式
    /// </summary>
    IExpressionable<string> Table { get; set; }
}
/// <summary>
/// DataWindow直线图形对象读写模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoLine : IDwoReadOnlyLine, IDwoLineBase<IDwoLine>
{
    /// <summary>
    /// On a line the pen can be replaced, while IDwoOval exposes Pen with a getter only. Code
    /// shared across both types can only rely on reading Pen.
    /// </summary>
    IDwPen Pen { get; set; }
    /// <summary>
    /// 获取或者设置直线左上角X轴坐标表达式
    /// </summary>
    IExpressionable<int> X1 { get; set; }

    /// <summary>
    /// 获取或者设置直线右下角X轴坐标表达式
    /// </summary>
    IExpressionable<int> X2 { get; set; }

    /// <summary>
    /// 获取或者设置直线左上角Y轴坐标表达式
    /// </summary>
    IExpressionable<int> Y1 { get; set; }

    /// <summary>
    /// 获取或者设置直线右下角Y轴坐标表达式
    /// </summary>
    IExpressionable<int> Y2 { get; set; }

}
/// <summary>
/// Common base for line-style shapes. Background here is non-nullable, unlike the nullable
/// IDwBackground on IDwoControlBase, so callers may assume it is present.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoLineBase<TDwo> : IDwoReadOnlyLineBase, IDwo<TDwo> where TDwo : IDwNode<TDwo>
{
    /// <summary>
    /// Declared non-nullable; assigning null goes against the declared contract.
    /// </summary>
    IDwBackground Background { get; set; }
}

/// <summary>
/// DataWindow数据对象集合读写模型
/// </summary>
/// <typeparam name="TDwo">IDwo类型</typeparam>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoList<TDwo> : IDwoReadOnlyList<TDwo> where TDwo : IDwo<TDwo>
{
    /// <summary>
    /// 通过索引获取数据对象元素，并转换成可读写对象
    /// </summary>
    /// <param name="index">对象元素索引，零基址</param>
    new TDwo this[int index] { get; set; }

    /// <summary>
    /// 通过名称获取数据对象元素，并转换成可读写对象
    /// </summary>
    /// <param name="name">对象元素名称</param>
    new TDwo this[string name] { get; set; }

    /// <summary>
    /// 添加一个数据对象元素
    /// </summary>
    /// <param name="syntax">数据对象元素定义语句</param>
    void Add(string syntax);

    /// <summary>
    /// 移除指定名称的数据对象元素
    /// </summary>
    /// <param name="name">数据对象元素的名称</param>
    /// <returns>移除操作是否成功</returns>
    bool Remove(string name);

    /// <summary>
    /// Projects this writable list onto a read-only view typed by the caller. TDwoReadOnly only has
    /// to implement IDwoReadOnly, so whether it matches TDwo is not checked at compile time.
    /// </summary>
    IDwoReadOnlyList<TDwoReadOnly> ToReadOnly<TDwoReadOnly>() where TDwoReadOnly : IDwoReadOnly;
}

/// <summary>
///  DataWindow OLE对象读写模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoOleObject : IDwoBase<IDwoOleObject>, IDwoReadOnlyOleObject
{
    /// <summary>
    /// 获取或者设置控件激活方式表达式
    /// </summary>
    IExpressionable<DwOleActivationType> Activation { get; set; }
    /// <summary>
    /// 获取或者设置控件内容名称表达式
    /// </summary>
    IExpressionable<string> ClientName { get; set; }
    /// <summary>
    /// 获取或者设置控件内容编辑类型
    /// </summary>
    DwOleContentType ContentsAllowed { get; set; }
    /// <summary>
    /// 获取或者设置控件显示类型
    /// </summary>
    DwOleDisplayType DisplayType { get; set; }
    /// <summary>
    /// 获取或者设置一个值，该值指示带焦点的DataWindow对象是否添加矩形框
    /// </summary>
    bool FocusRectangle { get; set; }
    /// <summary>
    /// 获取或者设置控件分组表达式
    /// </summary>
    IExpressionable<string> GroupBy { get; set; }
    /// <summary>
    /// 获取或者设置控件高度表达式
    /// </summary>
    IExpressionable<int> Height { get; set; }
    /// <summary>
    /// 获取或者设置控件链接更新类型
    /// </summary>
    DwOleLinkUpdateType LinkUpdateOptions { get; set; }

    /// <summary>
    /// 获取或者设置一个值，该值指示是否应调整控件大小来满足控件内容表达式
    /// </summary>
    IExpressionable<bool> SizeToDisplay { get; set; }
    /// <summary>
    /// 获取或者设置控件的Tab序列顺序
    /// </summary>
    short TabSequence { get; set; }

    /// <summary>
    /// 获取或者设置控件目标名称表达式
    /// </summary>
    IExpressionable<string> Target { get; set; }
}
/// <summary>
/// DataWindow椭圆图形对象读写模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoOval : IDwoReadOnlyOval, IDwoLineBase<IDwoOval>
{
    /// <summary>
    /// 获取或者设置椭圆边界高度尺寸表达式
    /// </summary>
    IExpressionable<int> Height { get; set; }

    /// <summary>
    /// 获取椭圆画笔对象
    /// </summary>
    IDwPen Pen { get; }

    /// <summary>
    /// 获取椭圆边界宽度尺寸表达式
    /// </summary>
    IExpressionable<int> Width { get; }

    /// <summary>
    /// 获取或者设置椭圆边界X轴坐标表达式
    /// </summary>
    IExpressionable<int> X { get; set; }

    /// <summary>
    /// 获取或者设置椭圆边界Y轴坐标表达式
    /// </summary>
    IExpressionable<int> Y { get; set; }

    /// <summary>
    /// 获取或者设置椭圆笔刷对象
    /// </summary>
    IDwBrush Brush { get; set; }
}
/// <summary>
/// DataWindow图片图形对象读写模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoPicture : IDwoReadOnlyPicture, IDwoBase<IDwoPicture>
{
    /// <summary>
    /// 获取或者设置图片文件名表达式
    /// </summary>
    IExpressionable<string> Filename { get; set; }

    /// <summary>
    /// 获取或者设置一个值，该值指示带焦点的图片是否添加矩形框
    /// </summary>
    bool FocusRectangle { get; set; }

    /// <summary>
    /// 获取或者设置图片高度表达式
    /// </summary>
    IExpressionable<int> Height { get; set; }
    /// <summary>
    /// 获取或者设置HTML对象
    /// </summary>
    IDwHtml? Html { get; set; }

    /// <summary>
    /// 获取或者设置图片是否反向着色(黑白图片生效)
    /// </summary>
    IExpressionable<bool> Invert { get; set; }

    /// <summary>
    /// 获取或者设置一个值，该值指示是否按照原有大小显示图片
    /// </summary>
    bool OriginalSize { get; set; }

    /// <summary>
    /// 获取或者设置图片的Tab序列顺序
    /// </summary>
    short TabSequence { get; set; }

    /// <summary>
    /// 获取或者设置图片透明度表达式
    /// </summary>
    IExpressionable<short> Transparency { get; set; }

    /// <summary>
    /// 获取或者设置图片透明颜色
    /// </summary>
    int TransparentColor { get; set; }
}
/// <summary>
/// DataWindow数据对象元素只读模型
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoReadOnly : IReadOnlyDwoElement
{
    /// <summary>
    /// 获取数据对象元素的摆放位置
    /// </summary>
    int Position { get; }

    /// <summary>
    /// 获取数据对象元素的类型
    /// </summary>
    DwoType Type { get; }

    /// <summary>
    /// 获取数据对象元素所属的DataWindow对象区域
    /// </summary>
    DwBandType Band { get; }

    /// <summary>
    /// 获取数据对象元素的级别
    /// </summary>
    int Level { get; }

    /// <summary>
    /// 获取一个值，该值指示元素在运行时是否能移动
    /// </summary>
    bool Moveable { get; }

    /// <summary>
    /// 获取一个值，该值指示元素在运行时是否能改变大小
    /// </summary>
    bool Resizeable { get; }

    /// <summary>
    /// 获取元素打印在屏幕上时向左移动的表达式
    /// </summary>
    IReadOnlyExpressionable<short> HideSnaked { get; }

    /// <summary>
    /// 获取元素光标的表达式
    /// </summary>
    IReadOnlyExpressionable<string> Pointer { get; }

    /// <summary>
    /// 获取元素左移的表达式
    /// </summary>
    IReadOnlyExpressionable<bool> SlideLeft { get; }

    /// <summary>
    /// 获取DataWindow对象在显示项之间或在每个记录之后上升的表达式
    /// </summary>
    IReadOnlyExpressionable<DwSlideUpType> SlideUp { get; }

    /// <summary>
    /// 获取元素Tag值的表达式
    /// </summary>
    IReadOnlyExpressionable<string> Tag { get; }

    /// <summary>
    /// 获取应用于元素的DataWindow工具提示对象
    /// </summary>
    IDwReadOnlyTooltip Tooltip { get; }

    /// <summary>
    /// 获取元素可见的表达式
    /// </summary>
    IReadOnlyExpressionable<bool> Visible { get; }
}
/// <summary>
/// DataWindow对象基础只读模型特性
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public interface IDwoReadOnlyBase : IDwoReadOnly
{
    /// <summary>
    /// 获取元素描述信息表达式
    /// </summary>
    IReadOnlyExpressionable<string> AccessibleDescription { get; }

    /// <summary>
    /// 获取元素名称表达式
    /// </summary>
    IReadOnlyExpressionable<string> AccessibleName { get; }

    /// <summary>
    ///元素可访问角色表达式
    /// </summary>
    IReadOnlyExpressionable<DwAccessibleRole> AccessibleRole { get; }

    /// <summary>
    /// 获取元素边框样式表达式
    /// </summary>
    IReadOnlyExpressionable<DwBorderType> Border { get; }

    /// <summary>
    /// 获取元素是否可用表达式
    /// </summary>
    IReadOnlyExpressionable<bool> Enabled { get; }

    /// <summary>
    /// 获取元素宽度表达式
    /// </summary>
    IReadOnlyExpressionable<int> Width { get; }

    /// <summary>
    /// 获取元素X轴坐标表达式
    /// </summary>
    IReadOnlyExpressionable<int> X { get; }

    /// <summary>
    /// 获取元素Y轴坐标表达式
    /// </summary>
    IReadOnlyExpressionable<int> Y { get; }
}
