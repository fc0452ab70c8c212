/*
 * Fills a window's metadata from a DwModelMeta: first the table, through a TableMetaBuilder on the
 * same model, then the export templates. XML templates go into Export.Xml. JSON templates are
 * recorded only when the export object is the concrete ExportMeta, and other formats are ignored.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class WindowMetaBuilder : IWindowMetaBuilder
    {
        private readonly DwModelMeta _modelMeta;

        public WindowMetaBuilder(DwModelMeta modelMeta)
        {
            this._modelMeta = modelMeta;
        }

        public void Build(IWindowMeta windowMeta)
        {
            this.BuildTable(windowMeta.Table);
            this.BuildExportTemplate(windowMeta.Export);
        }

        private void BuildTable(IDwTable tableMeta)
        {
            TableMetaBuilder builder = new TableMetaBuilder(this._modelMeta);
            builder.Build(tableMeta);
        }

        private void BuildExportTemplate(IExportMeta exportMeta)
        {
            foreach (var template in this._modelMeta.Templates)
            {
                if (template.Format == DataFormat.Xml)
                {
                    // Templates are keyed by name, so a later template with the same name replaces
                    // the path. The last template marked IsUseTemplate becomes the one used.
                    exportMeta.Xml.Templates[template.Name] = template.Path;
                    if (template.IsUseTemplate)
                    {
                        exportMeta.Xml.UseTemplate = template.Name;
                    }
                }
                else if (template.Format == DataFormat.Json)
                {
                    var info = exportMeta as ExportMeta;
                    if (info != null)
                    {
                        info.Json.Templates[template.Name] = template.Path;
                        if (template.IsUseTemplate)
                        {
                            info.Json.UseTemplate = template.Name;
                        }
                    }
                }
            }
        }
    }
}
