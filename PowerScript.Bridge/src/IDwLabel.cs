/*
 * Writable label layout: column and row counts and their spacing as ints, Height and Width as
 * shorts, plus Name, Sheet and TopDown.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwLabel : IDwReadOnlyLabel, IDw<IDwLabel>, IDw
{
    new int Columns { get; set; }

    new int ColumnsSpacing { get; set; }

    new short Height { get; set; }

    new string Name { get; set; }

    new int Rows { get; set; }

    new int RowsSpacing { get; set; }

    new bool Sheet { get; set; }

    new bool TopDown { get; set; }

    new short Width { get; set; }
}
