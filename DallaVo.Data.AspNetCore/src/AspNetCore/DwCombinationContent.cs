/*
 * Declares an empty public class with no members.
 */
using System.Text.Json.Serialization;

namespace DallaVo.Data.AspNetCore
{
    public class DwCombinationContent
    {
    }
}
