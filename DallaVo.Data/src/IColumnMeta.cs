/*
 * Column metadata exposing a short ID plus settable dropdown and edit settings.
 */
namespace DallaVo.Data;

public interface IColumnMeta : IDw<IColumnMeta>
{
    short ID { get; }

    IDwDddw Dddw { get; set; }

    IDwEdit Edit { get; set; }
}
