/*
 * Serializes models to JSON as positional arrays instead of objects. Each model becomes a list of
 * property values in Index order, with blob and ink picture properties converted to DataWindow
 * byte arrays. Buffer gathering and child merging come from the simple JSON provider, and only
 * SerializeObject is replaced, so both lists of rows and single rows pass through this conversion.
 */
using RalmeLia.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DallaVo.Data
{
    internal class DwExportInkPictureProvider<TModel> : DwExportSimpleJsonProvider<TModel>
    {
        public DwExportInkPictureProvider(IDwMeta dwMeta, IDwChildWindowAccessor childAccessor, IDwDataBufferFactory bufferFactory, IDwModelFactory<TModel> modelFactory)
            : base(dwMeta, childAccessor, bufferFactory, modelFactory)
        {
        }

        public override bool CanSupport(bool isStandardFormat, DataFormat format, DataFormatSetting setting)
        {
            // Uses the same conditions as the simple JSON provider, except that dynamic models are
            // accepted as well.
            return !isStandardFormat
                && format == DataFormat.Json
                && (setting == null || (setting.StartProperty == -1 && setting.EndProperty == -1 && setting.DwStartColumn == -1));
        }

        protected override string SerializeObject(object value)
        {
            var modelAccessor = _modelFactory.GetAccessor();
            // A sequence of models becomes a list of row arrays and a single model becomes one row
            // array. Any other value is serialized unchanged.
            if (value is IEnumerable enumerable)
            {
                value = ReBuildValue(enumerable, modelAccessor);
            }
            else if (value is TModel model)
            {
                var dynamicPropertiyCount = GetDynamicModelPropertyCount(model);
                value = ReBuildValue(model, modelAccessor, dynamicPropertiyCount);
            }

            return JsonProviderFactory.Create().SerializeObject(value);
        }

        private IList<IList<object>> ReBuildValue(IEnumerable enumerable, IModelAccessor<TModel> accessor)
        {
            var newValue = new List<IList<object>>();

            // The dynamic property count is read from the first model only and then applied to
            // every row. The flag turns true once that count has been read.
            bool first = false;
            int dynamicPropertiyCount = 0;
            foreach (var item in enumerable)
            {
                if (item is TModel model)
                {
                    if (!first)
                    {
                        dynamicPropertiyCount = GetDynamicModelPropertyCount(model);
                        first = true;
                    }
                    var rowValue = ReBuildValue(model, accessor, dynamicPropertiyCount);
                    newValue.Add(rowValue);
                }
            }
            return newValue;
        }

        private IList<object> ReBuildValue(TModel model, IModelAccessor<TModel> accessor, int dynamicPropertiyCount)
        {
            var newRowValue = new List<object>();

            foreach (var propertyMeta in accessor.ModelMeta.Properties.OrderBy(m => m.Index))
            {
                // A count of zero keeps every property. Otherwise, properties with Index at or
                // above the count become null but keep their slot: with PropertyCount 3 and
                // indexes 0 to 4, the row is [v0, v1, v2, null, null].
                if (dynamicPropertiyCount == 0 || propertyMeta.Index < dynamicPropertiyCount)
                {
                    var value = accessor.GetValue(model, propertyMeta.Index);

                    if (propertyMeta is DwPropertyMeta dwPropertyMeta)
                    {
                        // JSON-ignored properties that are neither blob nor ink picture are
                        // dropped entirely, so every later value moves one slot to the left.
                        if (dwPropertyMeta.IsJsonIgnore && !dwPropertyMeta.IsDwTableBlob && !dwPropertyMeta.IsInkPicture)
                        {
                            continue;
                        }
                        else if (dwPropertyMeta.IsDwTableBlob)
                        {
                            // A blob value is first turned into bytes: null becomes an empty array
                            // and a string becomes its UTF-8 bytes. The bytes then go through
                            // DwBlobConvert.
                            if (value == null)
                            {
                                value = new byte[0];
                            }
                            if (value is string strValue)
                            {
                                value = Encoding.UTF8.GetBytes(strValue);
                            }
                            if (value is byte[] byteArray)
                            {
                                value = DwBlobConvert.ToDwByteArray(byteArray);
                            }
                        }
                        else if (dwPropertyMeta.IsInkPicture && value is InkPicture inkPicture)
                        {
                            value = DwBlobConvert.ToDwByteArray(inkPicture);
                        }
                    }
                    newRowValue.Add(value);

                }
                else
                {
                    newRowValue.Add(null);
                }
            }

            return newRowValue;
        }

        private int GetDynamicModelPropertyCount(TModel dynamicModel)
        {
            // Non-dynamic models give 0, which turns off the property cutoff.
            if (dynamicModel is DynamicModel model)
            {
                return model.PropertyCount;
            }
            return 0;
        }
    }
}
