/*
 * Imports plain JSON straight into a data buffer by deserializing it into TModel objects, without
 * the standard-format reader. CanSupport accepts every JSON row import, but a block import only
 * when the text starts with '[' and the setting leaves columns and mapping unrestricted. Import
 * deserializes the whole array, can narrow it to a row range from the setting, and adds the result
 * to one buffer. ImportRow deserializes a single object and inserts it at a clamped position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Klasa aadaptera. Wykonuje konwersję obiektu na właściwy obiekt.
    /// </summary>
    internal class DwImportSimpleJsonProvider<TModel> : DwBufferImportProvider<TModel>
    {
        /// <summary>
        /// Konstruktor. 
        /// </summary>
        public DwImportSimpleJsonProvider(IDwMeta dwMeta, IDwChildWindowAccessor childAccessor, IDwDataBufferFactory bufferFactory, IDwModelFactory<TModel> modelFactory)
            : base(dwMeta, childAccessor, bufferFactory, modelFactory) { }
        /// <summary>
        /// Metoda sprawdza czy obiekt jest wspierany oraz upewnia się czy region jest wypełniony prawidłowo.
        /// </summary>
        public override bool CanSupport(string raw, bool isRow, DataFormat format, DataFormatSetting setting)
        {
            if (format == DataFormat.Json)
            {
                if (isRow)
                    return true;

                // Leading whitespace is skipped before the check, e.g. "  [ {...} ]" counts as a
                // block, while "{...}" does not.
                bool isBlockFormat = !string.IsNullOrWhiteSpace(raw) && raw.TrimStart()[0] == '[';
                // A setting passes only when the start property, end property and start column are
                // all -1 and mapping is by key.
                return isBlockFormat && (setting == null || (setting.StartProperty == -1 && setting.EndProperty == -1
                    && setting.DwStartColumn == -1 && setting.MappingMethod == MappingMethod.Key));
            }

            return false;
        }
        /// <summary>
        /// Metoda wykonuje import danych. Jeżeli jest podane ustawienie ustawienie formatu danych wykonuje walidację regionu
        /// na podstawie metadanych modelu.
        /// </summary>
        public override int Import(string raw, DataFormat format, DataFormatSetting setting, DwBuffer? dwbuffer = null)
        {
            var serializer = JsonProviderFactory.Create();
            int count = 0;
            // The full array is deserialized before any range is applied, so counts refer to all
            // records in the text.
            var transformations = serializer.DeserializeObject<IEnumerable<TModel>>(raw);

            // Without an explicit buffer, rows go into Primary.
            dwbuffer ??= DwBuffer.Primary;
            var dataBuffer = _bufferFactory.GetDataBuffer(dwbuffer.Value);

            if (setting == null)
            {
                count = transformations.Count();
                dataBuffer.AddRange(transformations.Cast<object>(), true);
            }
            else
            {
                var recordCount = transformations.Count();
                var modelAccessor = _modelFactory.GetAccessor();

                // The setting is validated against the model metadata before its row bounds are
                // used.
                FormatUtils.CheckSetting(setting, modelAccessor.ModelMeta);

                // A start row past the last record imports nothing and leaves the setting
                // unchanged.
                if (setting.StartRow >= recordCount)
                    return 0;

                // The adjustments below are written back into the caller's setting object.
                // Example: with 10 records, StartRow -1 and EndRow 20 become 0 and 9, so no
                // slicing happens and all 10 records are added.
                if (setting.StartRow < 0)
                    setting.StartRow = 0;

                if (setting.EndRow < 0 || setting.EndRow >= recordCount)
                    setting.EndRow = recordCount - 1;

                // Example: StartRow 2 and EndRow 5 give Skip(2).Take(4), which keeps records 2 to
                // 5.
                if (setting.StartRow != 0 || setting.EndRow != (recordCount - 1))
                    transformations = transformations.Skip(setting.StartRow).Take(setting.EndRow - setting.StartRow + 1);

                count = transformations.Count();
                dataBuffer.AddRange(transformations.Cast<object>(), true);
            }

            return count;
        }
        /// <summary>
        /// Metoda wykonuje import wiersza danych do DataStore.
        /// </summary>
        /// <exception cref="FormatException"></exception>
        public override int ImportRow(string raw, int row, DataFormat format, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            var serializer = JsonProviderFactory.Create();

            // Null, empty or whitespace-only text is rejected with FormatException.
            if (string.IsNullOrWhiteSpace(raw))
                throw new FormatException(RalmeLia.Data.Properties.Resource.IMPORT_INCORRECTDATAFORMAT_EXCEPTION);
            // Text such as "{}" or "[ ]", whose content between the outer brackets is blank,
            // imports nothing and returns 0 without deserializing.
            if (raw.StartsWith("{") && raw.EndsWith("}"))
            {
                if (raw.TrimStart('{').TrimEnd('}').Trim().Length == 0)
                    return 0;
            }
            else if (raw.StartsWith("[") && raw.EndsWith("]"))
            {
                if (raw.TrimStart('[').TrimEnd(']').Trim().Length == 0)
                    return 0;
            }

            // The text is deserialized as one TModel object, not as an array.
            var transformation = serializer.DeserializeObject<TModel>(raw);

            var dataBuffer = _bufferFactory.GetDataBuffer(dwBuffer);
            // A negative row, or one past the end, appends instead. Example: Count 3 and row 7
            // gives row 3; row equal to Count also appends.
            if (row < 0 || row > dataBuffer.Count)
                row = dataBuffer.Count;

            dataBuffer.Insert(row, transformation);

            return 1;
        }
    }
}
