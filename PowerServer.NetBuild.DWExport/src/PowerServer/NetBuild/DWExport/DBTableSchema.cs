/*
 * Holds a table's name and schema together with a list of its column schemas, which starts empty
 * and can be filled or replaced through Columns.
 */
using System.Collections.Generic;

namespace PowerServer.NetBuild.DWExport
{
    class DBTableSchema
    {
        public DBTableSchema(string name, string schema) {
            Name = name;
            Schema = schema;
            Columns = new List<DBColumnSchema>();
        }

        public string Name { get; }
        public string Schema { get; }

        public IList<DBColumnSchema> Columns { get; set; }
    }
}
