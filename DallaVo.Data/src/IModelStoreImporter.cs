/*
 * Declares import of raw text in a given DataFormat, with settings optional.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    interface IModelStoreImporter
    {
        int Import(string raw, DataFormat format, DataFormatSetting setting = null);
    }
}
