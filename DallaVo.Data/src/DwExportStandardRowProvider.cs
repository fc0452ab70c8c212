using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Adapter chcemy stworzyć obiekt klasy DwExportStandardRowProvider na podstawie interfejsu IDwBufferExportProvider.
    /// Celem takiej adaptacji jest wykonanie jednej z dwóch metode klasy DwExportStandardRowProvider używając w tym 
    /// celu metod zaimplementowanych w innej klasie.
    /// Adapter jest specjalnym obiektem, który opakowuje obiekt inny obiekt i umożliwia dostęp do tego obiektu w bardziej 
    /// odpowiedni sposób.
    /// </summary>
    internal class DwExportStandardRowProvider<TModel> : DwBufferExportProvider<TModel>
    {
        /// <summary>
        /// Column name that is filled from the row's Id rather than from a model property. It is
        /// matched case-insensitively.
        /// </summary>
        private const string ROWID = "rowid";
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public DwExportStandardRowProvider(IDwMeta dwMeta, IDwChildWindowAccessor childAccessor, IDwDataBufferFactory bufferFactory, IDwModelFactory<TModel> modelFactory)
            : base(dwMeta, childAccessor, bufferFactory, modelFactory) { }
        /// <summary>
        /// Metoda sprawdza czy jest to standardowy format JSON.
        /// </summary>
        public override bool CanSupport(bool isStandardFormat, DataFormat format, DataFormatSetting setting)
        {
            // Only the standard format written as JSON is handled here. Every other combination is
            // left to other providers.
            if (isStandardFormat && format == DataFormat.Json)
                return true;

            return false;
        }
        /// <summary>
        /// Metoda nie jest wspierana, rzuca wyjątek.
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public override string Export(bool isStandardFormat, bool changedOnly,
            bool exportPrimary, bool exportFilter, bool exportDelete,
            bool exportDwc, DataFormat format, DataFormatSetting setting = null, bool? colheading = null)
        { 
            // Export across several buffers is not offered by this provider. Only the
            // single-buffer overload below produces output.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Metoda eksportuje dane za pomocą metody Export(bufferType).
        /// </summary>
        public override string Export(bool isStandardFormat, bool changeOnly, DwBuffer bufferType, DataFormat format, DataFormatSetting setting = null, bool exportDwc = false, bool? colheading = null)
        {
            // The changed-only, format, setting, child and heading arguments are ignored, so the
            // whole buffer is written with a fixed column set.
            return Export(bufferType);
        }
        /// <summary>
        /// Metoda eksportuje jeden wiersz wybranego bufora.
        /// </summary>
        public override string ExportRow(int row, DataFormat format, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            return JsonProviderFactory.Create().SerializeObject(GetBufferData(dwBuffer)[row]);
        }

        /// <summary>
        /// Metoda eksportuje wybrany bufor.
        /// </summary>
        private string Export(DwBuffer dwBuffer)
        {
            var rows = GetBufferData(dwBuffer);
            var seraiizer = JsonProviderFactory.Create();

            return seraiizer.SerializeObject(rows);
        }
        /// <summary>
        /// Metoda zwraca wybrane dane z bufora.
        /// </summary>
        private IList<IList<object>> GetBufferData(DwBuffer dwBuffer)
        {
            // The result is an array of arrays with one inner list per row, in GetExportColumn
            // order. For example, columns [rowid, id, ts] give [[7, 1, ts1], ...].
            List<IList<object>> res = new List<IList<object>>();

            var exportColumns = GetExportColumn();
            var dataBuffer = _bufferFactory.GetDataBuffer(dwBuffer);
            // The predicate is always true, so every row of the buffer is exported.
            var rows = dataBuffer.FindRows(m => true);

            foreach (var row in rows)
            {
                List<object> actualRow = new List<object>();
                foreach (var binding in exportColumns)
                {
                    if (binding.Equals(ROWID, StringComparison.OrdinalIgnoreCase))
                    {
                        actualRow.Add(row.Id);
                        continue;
                    }

                    object columnValue = row.GetValue(binding);
                    actualRow.Add(columnValue);
                }

                res.Add(actualRow);
            }

            return res;
        }

        private IList<string> GetExportColumn()
        {
            List<string> columns = new List<string>();
            // The row Id always comes first, so every inner array starts with it.
            columns.Add(ROWID);
            var timestampMetas = _bufferFactory.GetModelMeta().Properties
                .Where(m => m is IUpdatableProperty && ((IUpdatableProperty)m).IsTimestamp == true)
                .ToList();

            // Column order follows the DataWindow table. Only identity and timestamp columns are
            // kept, and the others are left out.
            foreach (IDwColumn dwcol in _dwMeta.DataWindow.Table.Columns)
            {
                if (dwcol.Identity)
                {
                    // Dodajemy identity jako kolumny do eksportu
                    columns.Add(dwcol.Name);
                    // Skipping ahead keeps an identity column that is also a timestamp from being
                    // added twice.
                    continue;
                }

                // Dodajemy kolumny typu timestamp
                if (timestampMetas.Any(m => m.Name.Equals(dwcol.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    columns.Add(dwcol.Name);
                }
            }

            return columns;
        }

    }
}
