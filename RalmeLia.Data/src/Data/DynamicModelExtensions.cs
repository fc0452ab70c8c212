/*
 * Serializes dynamic models to XML or JSON text by walking each model's properties and writing
 * name and value pairs through a node writer. The collection overloads open one array, write each
 * model as an object inside it and close the array. Each WriteAs call must stay paired with its
 * WriteEnd call.
 */
namespace RalmeLia.Data
{
    public static class DynamicModelExtensions
    {
        public static string ToXmlString(this DynamicModel model)
        {
            var writer = new XNodeWriter();
            WriteXml(model, writer);

            return writer.ToString();
        }

        public static string ToXmlString(this IEnumerable<DynamicModel> models)
        {
            var writer = new XNodeWriter();

            writer.WriteAsArray("DynamicModels");
            foreach (var model in models)
            {
                WriteXml(model, writer);
            }
            writer.WriteEndArray();

            return writer.ToString();
        }

        private static void WriteXml(DynamicModel model, XNodeWriter writer)
        {
            // In XML the names are fixed: each object is named DynamicModel, inside an array named
            // DynamicModels.
            writer.WriteAsObject("DynamicModel");

            foreach (var prop in model.Properties)
            {
                writer.WriteAsValue(prop.Name).WriteValue(model.GetValue(prop.Index));
            }

            writer.WriteEndObject();

        }

        public static string ToJsonString(this DynamicModel model)
        {
            var node = JsonProviderFactory.Create().GetNodeWriter();
            WriteJson(model, node);

            return node.ToString();
        }

        public static string ToJsonString(this IEnumerable<DynamicModel> models)
        {
            var node = JsonProviderFactory.Create().GetNodeWriter();

            // JSON arrays and objects at these levels are anonymous, hence the null names.
            node.WriteAsArray(null);
            foreach (var model in models)
            {
                WriteJson(model, node);
            }
            node.WriteEndArray();

            return node.ToString();
        }

        private static void WriteJson(DynamicModel model, INodeWriter writer)
        {
            writer.WriteAsObject(null);

            // Values are read by each property's index, in the order the model lists its
            // properties.
            foreach (var prop in model.Properties)
            {
                writer.WriteAsValue(prop.Name).WriteValue(model.GetValue(prop.Index));
            }

            writer.WriteEndObject();
        }
            
    }
}
