using System;
using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Provider importujący wiersze w formacie standardowym.
    /// </summary>
    internal class DwImportStandardRowProvider<TModel> : IDwBufferImportProvider
    {
        private readonly IDwDataBufferFactory _bufferFactory;
        private readonly IDwModelFactory<TModel> _modelFactory;
        /// <summary>
        /// Konstruktor
        /// </summary>
        public DwImportStandardRowProvider(IDwDataBufferFactory bufferFactory)
        {
            _bufferFactory = bufferFactory;
            _modelFactory = bufferFactory.GetModelFactory<TModel>();
        }
        /// <summary>
        /// Metoda sprawdza czy Provider wspiera import; zawsze zwraca true.
        /// </summary>
        public bool CanSupport(string raw, bool isRow, DataFormat format, DataFormatSetting setting)
        {
            // Any input is accepted here. The formatter type decides the outcome in Import.
            return true;
        }
        /// <summary>
        /// Metoda wykonuje import danych.
        /// </summary>
        public int Import(string raw, DataFormat format, DataFormatSetting setting, DwBuffer? dwbuffer = DwBuffer.Primary)
        {
            var formatter = DwDataFormaterFactory.GetStandardRowReadFormater(raw, _modelFactory, format, setting);
            // dwbuffer must not be null, because .Value is read without a check.
            var buffer = this._bufferFactory.GetDataBuffer(dwbuffer.Value);

            // Only a DSStandardRowReadFormater yields standard row entries with their states. Any
            // other formatter ends in NotSupportedException.
            if (formatter is DSStandardRowReadFormater<TModel> dsformatter)
            {
                var standardRowEntries = dsformatter.GetStandardRowEntries(dwbuffer.Value);
                return buffer.Track(standardRowEntries, dwbuffer.Value);
            }

            throw new NotSupportedException();
        }
        /// <summary>
        /// Metoda nie jest wspierana.
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public int ImportRow(string raw, int row, DataFormat format, DwBuffer dwBuffer = DwBuffer.Primary)
        {
            // Single-row import is not offered by this provider.
            throw new NotSupportedException();
        }
    }
}
