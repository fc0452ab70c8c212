using Microsoft.Extensions.Logging;
using Antlr4.Runtime;
namespace RalmeLia.Data
{
}
