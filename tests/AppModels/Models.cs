using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DallaVo.Data;

namespace PowerServer.Api.Tests;

/// <summary>
/// An application's DataWindow over one table, with a retrieval argument; id is its key and name
/// its updatable column.
/// </summary>
[DataWindow("d_srv_pond", DwStyle.Default)]
[Table("srv_pond")]
[DwParameter("minid", typeof(int))]
[DwSelect(@"PBSELECT( VERSION(400) TABLE(NAME=""srv_pond"" ) COLUMN(NAME=""srv_pond.id"") COLUMN(NAME=""srv_pond.name"") WHERE( EXP1 =""srv_pond.id"" OP ="">"" EXP2 ="":minid"" ) ORDER(NAME=""srv_pond.id"" ASC=yes)) ARG(NAME = ""minid"" TYPE = number)")]
public class D_Srv_Pond
{
    [Key]
    [DwColumn("srv_pond", fieldName: "id")]
    public int Id { get; set; }

    [DwColumn("srv_pond", fieldName: "name")]
    public string Name { get; set; }
}
