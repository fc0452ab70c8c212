/*
 * Adds connection details to the base result: the CanConnect flag, the transaction's id and
 * status, and identifier, join-syntax and case options.
 */
namespace PowerServer.Core
{
    public interface IConnetionResult : IBaseResult
    {
        bool CanConnect { get; }

        TransactionId TransactionId { get; }

        TransactionStatus TransactionStatus { get; }
        bool DelimitIdentifier { get; }
        string Ojsyntax { get; }
        int CaseConversion { get; }
    }
}
