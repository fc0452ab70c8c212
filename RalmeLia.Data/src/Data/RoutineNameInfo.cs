/*
 * Holds the parts parsed from a routine name; Number stays -1 when no number follows a semicolon.
 */
namespace RalmeLia.Data
{
    internal class RoutineNameInfo
    {
        public string Name { get; set; }

        public int Number { get; set; } = -1;

        public string Schema { get; set; }

        public string Database { get; set; }

        public string FullName { get; set; }
    }
}
