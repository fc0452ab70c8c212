/*
 * Row model that maps the ozpuffer table's ozpText and ozpID columns for the DataStore named
 * d_ozpuffer. Updates match rows by their key columns, and a changed key is saved as a delete
 * followed by an insert.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DallaVo.Data;
using RalmeLia.Data;
using RalmeLia.Data.SqlServer;

namespace WebAPIAmt24.Models
{
    [DataWindow("d_ozpuffer", DwStyle.Default)]
    [Table("ozpuffer")]
    [DwSelect(
        @"PBSELECT( VERSION(400) TABLE(NAME=""ozpuffer"" ) @(_COLUMNS_PLACEHOLDER_) )")]
    [UpdateWhereStrategy(UpdateWhereStrategy.KeyColumns)]
    [DwKeyModificationStrategy(UpdateSqlStrategy.DeleteThenInsert)]
    public class D_Ozpuffer
    {
        
        [DwColumn("ozpuffer", fieldName: "ozpText")]
        public System.String Ozptext { get; set; }
        
        /// <summary>
        /// ozpID is an identity key left out of saves, so the database assigns it when a row is
        /// inserted.
        /// </summary>
        [Key]
        [Identity]
        [PropertySave(SaveStrategy.Ignore)]
        [DwColumn("ozpuffer", fieldName: "ozpID")]
        public System.Int32 Ozpid { get; set; }
        
    }
}
