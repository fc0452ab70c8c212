/*
 * Outcome of one refactor: the expression text plus a list of error messages. Success means the
 * list is empty. OK keeps the empty list set by the constructor, and the Failed overloads replace
 * it.
 */
using System.Collections.Generic;

namespace DallaVo.Data
{
    internal class RefactorResult
    {
        public string Expression { get; private set; }

        /// <summary>
        /// Calling Failed with an empty message list still counts as succeeded.
        /// </summary>
        public bool Succeeded => ErrorMessages.Count <= 0;

        public IReadOnlyList<string> ErrorMessages { get; private set; }

        public RefactorResult()
        {
            ErrorMessages = new List<string>();
        }

        internal static RefactorResult OK(string expression)
        {
            return new RefactorResult
            {
                Expression = expression
            };
        }

        internal static RefactorResult Failed(string expression, string errorMessage)
        {
            return new RefactorResult
            {
                Expression = expression,
                ErrorMessages = new List<string> { errorMessage }
            };
        }

        internal static RefactorResult Failed(string expression, IReadOnlyList<string> messages)
        {
            return new RefactorResult
            {
                Expression = expression,
                ErrorMessages = messages
            };
        }
    }
}
