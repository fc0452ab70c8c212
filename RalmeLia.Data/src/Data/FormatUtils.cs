/*
 * Validates the row and column bounds of a DataFormatSetting before data is read or written. A
 * null setting passes without checks. The shared check rejects a start greater than its end when
 * both are non-negative. The two public checks then compare start columns against the model's
 * property count when model meta is given.
 */
using System;

namespace RalmeLia.Data;

internal class FormatUtils
{
    public static void CheckSetting(DataFormatSetting? setting, IModelMeta? modelMeta = null)
    {
        if (!BaseCheck(setting, modelMeta))
            return;

        // For example, with PropertyCount 3, StartProperty 3 throws, while StartProperty 2 passes
        // this check.
        if (setting!.StartProperty >= 0 && modelMeta != null && setting.StartProperty >= modelMeta.PropertyCount)
            throw new IndexOutOfRangeException("The start column specified must be less than end column.");
        // DwStartColumn is a separate field from StartProperty and is checked against the same
        // property count.
        if (modelMeta != null && modelMeta.PropertyCount <= setting.DwStartColumn)
            throw new IndexOutOfRangeException("The start column specified must be less than end column.");
    }

    public static void CheckImportSetting(DataFormatSetting? setting, IModelMeta? modelMeta)
    {
        if (!BaseCheck(setting, modelMeta))
            return;

        if (modelMeta != null && modelMeta.PropertyCount <= setting!.DwStartColumn)
            throw new IndexOutOfRangeException("The start column specified must be less than end column.");
    }

    private static bool BaseCheck(DataFormatSetting? setting, IModelMeta? modelMeta)
    {
        if (setting == null)
            return false;

        // For example, StartRow 4 with EndRow 2 throws, equal bounds pass, and -1 on either side
        // skips the comparison.
        if (setting.StartRow >= 0 && setting.EndRow >= 0 && setting.StartRow > setting.EndRow)
        {
            throw new ArgumentException("The start row specified must be less than end row.");
        }

        if (setting.StartProperty >= 0 && setting.EndProperty >= 0 && setting.StartProperty > setting.EndProperty)
        {
            throw new ArgumentException("The start column specified must be less than end column.");
        }

        return true;
    }
}
