/*
 * Maps a data format to a template converter; only XML has one, and any other format throws
 * NotImplementedException.
 */
using RalmeLia.Data;
using System;

namespace DallaVo.Data
{
    public class DwTemplateConverterFactory
    {
        public IDwTemplateConverter Create(DataFormat format)
        {
            if (format == DataFormat.Xml)
                return new DwXmlTemplateConverter();
            else
                throw new NotImplementedException();
        }
    }
}
