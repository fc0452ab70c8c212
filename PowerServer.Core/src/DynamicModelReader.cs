/*
 * Sets up a reader over dynamic models by choosing its row count and property metadata in the
 * constructor. Metadata collected from the models takes priority and ends setup; otherwise the
 * first schema, if any, supplies the properties.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

internal partial class DynamicModelReader : ParameterizedCommand
{
    private int rowCount = -1;
    private int currentIndex = -1;
    private bool finished;
    private readonly int modelCount;
    private readonly short propertyCount;
    private readonly IReadOnlyList<DynamicModel> models;
    private readonly bool hasSchema;

    public DynamicModelReader(IReadOnlyList<DynamicModel> models, object[] data, IList<IReadOnlyList<IPropertyMeta>> schemas, int rowsCount, DataFormat format) : base(data, rowsCount, format)
    {
        this.models = models ?? new List<DynamicModel>();
        this.propertyCount = this.models.Count > 0 ? (short)this.models[0].PropertyCount : (short)0;
        this.modelCount = this.models.Count;
        // With no models and both metadata lists present but empty, the count becomes 100;
        // otherwise rowsCount is kept.
        this.rowCount = this.modelCount == 0 && this.ModelMeta?.Count == 0 && this.SchemaMeta?.Count == 0 ? 100 : rowsCount;
        this.hasSchema = this.modelCount > 0;
        if (this.ModelMeta.Count > 0)
        {
            this.SetProperties(this.CollectModelMetas());
            return;
        }
        if (schemas != null && schemas.Count > 0)
        {
            // Any count of 100 here becomes 0, whether it came from the line above or from
            // rowsCount itself.
            if (this.rowCount == 100)
            {
                this.rowCount = 0;
            }
            this.hasSchema = true;
            this.SetProperties(PropertyMetaReader.OperSchemaMeta(schemas.FirstOrDefault()));
        }
    }
}
