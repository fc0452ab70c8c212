/*
 * Builds the code-generation model for one DataWindow. Parse creates an empty DWT4Metadata and
 * fills it through a fixed chain of virtual steps, which subclasses override to add attributes,
 * metadata and template data. The class step derives the class name, namespace and output .cs path
 * from the parameter's target directory and its pbt/pbl folder flags. The property steps read
 * regular, computed and report columns in that order. Attribute parsing must come after property
 * parsing because it walks the properties already added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using PB;
using Microsoft.Extensions.Logging;

namespace PowerServer.NetBuild.DWExport;

public abstract class DWModelParser : IDWModelParser
{
    public virtual DWT4Metadata Parse(DWParameter parameter)
    {
        DWT4Metadata metadata = new();

        ParseClass(parameter, metadata);
        ParseClassAttributes(parameter, metadata);
        ParseProperties(parameter, metadata);
        ParsePropertyAttributes(parameter, metadata);
        ParseDwMetadata(parameter, metadata);
        ParseDwTemplate(parameter, metadata);
        return metadata;
    }

    /// <summary>
    /// Empty hooks in the base class; a subclass fills them, and by then they can read the class
    /// and property data set by the earlier steps.
    /// </summary>
    protected virtual void ParseDwMetadata(DWParameter parameter, DWT4Metadata t4Metadata)
    {
    }

    protected virtual void ParseDwTemplate(DWParameter parameter, DWT4Metadata t4Metadata)
    {
    }

    /// <summary>
    /// Generate target codes path.
    /// </summary>
    /// <param name="parameter"></param>
    protected string HandleTargetDirectory(DWParameter parameter)
    {
        // Each folder is added only when its flag is set and the name is not blank, the target
        // folder before the library folder; for example TargetDirectory out, Target app.pbt and
        // Package lib.pbl with both flags give out/app/lib.
        string targetDir = parameter.TargetDirectory;

        if (parameter.CreatePbtFolder && !string.IsNullOrWhiteSpace(parameter.Metadata.Target))
        {
            targetDir = Path.Combine(targetDir, Path.GetFileNameWithoutExtension(parameter.Metadata.Target) ?? "");
        }

        if (parameter.CreatePblFolder && !string.IsNullOrWhiteSpace(parameter.Metadata.Package))
        {
            string pblName = Path.GetFileNameWithoutExtension(parameter.Metadata.Package) ?? "";
            targetDir = Path.Combine(targetDir, pblName);
        }
        return targetDir;
    }

    protected virtual void ParseClass(DWParameter parameter, DWT4Metadata t4Metadata)
    {
        string name = NameUtils.ReplaceIllegalClassName(parameter.Metadata.Name);
        string targetDir = HandleTargetDirectory(parameter);

        if (parameter.UniqueClassName)
        {
            name = NameUtils.GetUniqueFileName(targetDir, name, ".cs");
        }

        string ns = parameter.Namespace;
        if (parameter.NamesapceAppendSubFolder)
        {
            // The sub-folders added by HandleTargetDirectory become extra namespace segments; when
            // none were added the helper returns null and the namespace is left unchanged.
            string? dir = CombineDirectoryToNamespace(targetDir, parameter.TargetDirectory);
            if (!string.IsNullOrEmpty(dir))
            {
                ns += dir;
            }
        }

        t4Metadata.ClassName = name;
        t4Metadata.Namespace = ns;
        t4Metadata.Path = Path.Combine(targetDir, $"{name}.cs");
    }

    protected string? CombineDirectoryToNamespace(string dir, string targetDirectory)
    {
        // dir must start with targetDirectory, since everything after its length is taken as the
        // sub-path; for example targetDirectory C:\out and dir C:\out\app\lib leave \app\lib,
        // which splits on backslashes into an empty piece, app and lib, and yields .app.lib.
        int index = targetDirectory.Length;
        string subDir = dir.Substring(index);
        if (subDir.Length > 0)
        {
            var subDirArray = subDir.Split('\\');
            if (subDirArray.Count() > 0)
            {
                StringBuilder sbNs = new StringBuilder();
                foreach (var item in subDirArray)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        // Empty pieces from leading or doubled separators are skipped, so each
                        // segment gets exactly one leading dot.
                        sbNs.Append("." + item);
                    }
                }
                if (sbNs.Length > 0)
                {
                    return sbNs.ToString();
                }
            }
        }
        return null;
    }

    protected virtual void ParseClassAttributes(DWParameter parameter, DWT4Metadata metadata)
    {
    }

    protected virtual void ParseProperties(DWParameter parameter, DWT4Metadata metadata)
    {
        // One property is added per column, duplicates included, in the order regular, computed,
        // report.
        List<IDWColumnMetadata> metadataColumns = new List<IDWColumnMetadata>(parameter.Metadata.Columns);
        metadataColumns.AddRange(parameter.Metadata.ComputeColumns);
        metadataColumns.AddRange(parameter.Metadata.ReportColumns);
        foreach (var column in metadataColumns)
        {
            var property = new DWT4Property() { Name = column.Name };

            if (!string.IsNullOrWhiteSpace(column.TypeName))
            {
                property.TypeName = column.TypeName;

                // For non-report columns a short type name is converted when possible, then ? is
                // appended if all columns or this column are nullable and CheckTypeNullable
                // accepts the converted type.
                if (!column.IsDwReport)
                {
                    if (DataTypeUtils.TryConverterShortTypeName(column.TypeName, out var convertTypeName))
                    {
                        property.TypeName = convertTypeName;
                    }

                    if ((parameter.Metadata.AllColumnNullable || column.Nullable))
                    {
                        if ((DataTypeUtils.CheckTypeNullable(property.TypeName)))
                        {
                            property.TypeName += "?";
                        }
                    }
                }
                else
                {
                    // A report column becomes a list: the child DataWindow's name replaces the
                    // column type when present, so a child named d_child gives IList<d_child>.
                    if (column.ChildDW != null)
                    {
                        property.TypeName = column.ChildDW.Name;
                    }
                    property.TypeName = $"IList<{property.TypeName}>";
                }
            }
            else
            {
                property.TypeName = "object";
            }
            // A DataWindow default is used only when the database gives none, and it is converted
            // against the final type name, including any ? or IList wrapper.
            if (column.DbDefaultValue == null && column.DwDefaultValue != null)
            {
                property.Value = DataTypeUtils.ToSpecifiedTypeValueString(column.DwDefaultValue, property.TypeName);
            }

            metadata.Properties.Add(property);
        }
    }

    protected virtual void ParsePropertyAttributes(DWParameter parameter, DWT4Metadata metadata)
    {
        List<IDWColumnMetadata> metadataColumns = new List<IDWColumnMetadata>(parameter.Metadata.Columns);
        metadataColumns.AddRange(parameter.Metadata.ComputeColumns);
        metadataColumns.AddRange(parameter.Metadata.ReportColumns);

        foreach (var property in metadata.Properties)
        {
            // Names match case-insensitively and the first match wins, so a regular column shadows
            // a computed or report column of the same name; properties with no match get no
            // attributes.
            var metadataColumn = metadataColumns.FirstOrDefault(x => x.Name.Equals(property.Name, StringComparison.OrdinalIgnoreCase));
            if (metadataColumn != null)
            {
                ParsePropertyAttribute(parameter, metadataColumn, property);
            }
        }
    }

    protected virtual void ParsePropertyAttribute(DWParameter parameter, IDWColumnMetadata dWColumn, DWT4Property t4Property)
    {
    }
}
