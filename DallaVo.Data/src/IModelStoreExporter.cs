/*
 * Declares a single export entry point that takes a format, optional settings, a changed-only
 * filter and a nullable heading flag.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    interface IModelStoreExporter
    {
        string Export(bool isStandardFormat, DataFormat format, DataFormatSetting setting = null, bool changedOnly = false, bool? colheading = null);
    }
}
