namespace RalmeLia.Data
{
    /// <summary>
    /// Embeds the model (or list of models) of modelType that a query of that model loads.
    /// QuerySelector picks the query, Select by default; ParamValue binds its parameters (see
    /// EmbeddedLoader.BindParameterValues).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ModelEmbeddedAttribute : Attribute, IModelEmbedded
    {
        public ModelEmbeddedAttribute(Type modelType)
        {
            ModelType = modelType;
        }

        public Type ModelType { get; }

        public QuerySelector QuerySelector { get; set; } = QuerySelector.Select;

        public string QueryExpression { get; set; }

        public string ParamValue { get; set; }

        public bool CascadeCreate { get; set; }

        public bool CascadeDelete { get; set; }

        public bool IsQueryByKey => QuerySelector == QuerySelector.ScalarByKey || QuerySelector == QuerySelector.SelectByKey;
    }
}
