/*
 * Maps SqlOperator values to SQL text and parses operator text back into SqlOperator or
 * SqlBinaryOperator. ToSqlString returns either infix text padded with spaces or, for range and
 * list operators, a format string with slots for the values. CanOperatorNullValue reports whether
 * an operator is in the SqlOperators list.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    static class SqlBuilderExtensions
    {
        /// <summary>
        /// 转换到SQL运算符表达
        /// </summary>
        public static string ToSqlString(this SqlOperator sqlOperator)
        {
            // Each handled operator returns fixed text; any other value reaches default.
            switch (sqlOperator)
            {
                // The caller fills both slots with the bounds: giving 1 and 5 yields " BETWEEN 1
                // AND 5 ".
                case SqlOperator.Between:
                    return " BETWEEN {0} AND {1} ";

                case SqlOperator.NotBetween:
                    return " NOT BETWEEN {0} AND {1} ";

                // One slot takes the whole list, so the caller joins the values first: "1,2,3"
                // yields " IN(1,2,3) ".
                case SqlOperator.In:
                    return " IN({0}) ";

                case SqlOperator.NotIn:
                    return " NOT IN({0}) ";

                // Infix operators are padded on both sides so left and right text can be joined
                // directly, as in "a" + " = " + "b".
                case SqlOperator.Equals:
                    return " = ";

                case SqlOperator.GreaterThan:
                    return " > ";

                case SqlOperator.GreaterThanOrEquals:
                    return " >= ";

                case SqlOperator.LessThan:
                    return " < ";

                case SqlOperator.LessThanOrEquals:
                    return " <= ";

                // The pattern, with any wildcards, comes from the right-hand side.
                case SqlOperator.Like:
                    return " LIKE ";

                // "<>" is emitted even when the parsed text was "!=".
                case SqlOperator.NotEquals:
                    return " <> ";

                case SqlOperator.NotLike:
                    return " NOT LIKE ";

                // IS and IS NOT are the SQL forms for comparing with NULL.
                case SqlOperator.IsNot:
                    return " IS NOT ";

                case SqlOperator.Is:
                    return " IS ";

                // EXISTS is followed by a subquery rather than a value.
                case SqlOperator.Exists:
                    return " EXISTS ";

                case SqlOperator.NotExists:
                    return "NOT EXISTS ";

                // ALL forms keep the comparison glued to the keyword, as in " >ALL ", and compare
                // against every row of a subquery.
                case SqlOperator.EqualsAll:
                    return " =ALL ";

                case SqlOperator.NotEqualsAll:
                    return " <>ALL ";

                case SqlOperator.GreaterThanAll:
                    return " >ALL ";

                case SqlOperator.GreaterThanOrEqualsAll:
                    return " >=ALL ";

                case SqlOperator.LessThanAll:
                    return " <ALL ";

                case SqlOperator.LessThanOrEqualsAll:
                    return " <=ALL ";

                // ANY forms compare against at least one row of a subquery.
                case SqlOperator.EqualsAny:
                    return " =ANY ";

                case SqlOperator.NotEqualsAny:
                    return " <>ANY ";

                case SqlOperator.GreaterThanAny:
                    return " >ANY ";

                case SqlOperator.GreaterThanOrEqualsAny:
                    return " >=ANY ";

                case SqlOperator.LessThanAny:
                    return " <ANY ";

                case SqlOperator.LessThanOrEqualsAny:
                    return " <=ANY ";
                // The message is the operator's ToString, which is its member name, or its number
                // when the value is not a defined member.
                default: throw new InvalidCastException(sqlOperator.ToString());
            }
        }

        /// <summary>
        /// 转换到SQL运算符
        /// </summary>
        public static SqlOperator ToSqlOperator(this string text)
        {
            // A null text throws at Trim before any comparison is made.
            text = text.Trim();
            // Symbol operators lose all their spaces, so spacing does not matter: "> =" becomes
            // ">=" and "!= all" becomes "!=all". Word operators keep inner spaces, so "not like"
            // must have exactly one space.
            if (text.IndexOf('>') >= 0 || text.IndexOf('<') >= 0 || text.IndexOf('=') >= 0 || text.IndexOf('!') >= 0) text = text.Replace(" ", "");//" >= " to ">=";

            // Each test is an exact comparison that ignores case, so their order never decides
            // between candidates; "LIKE" and "Like" both give Like.
            if (text.Equals("=", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.Equals;
            else if (text.Equals("!=", StringComparison.OrdinalIgnoreCase) || text.Equals("<>", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.NotEquals;
            else if (text.Equals("<", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.LessThan;
            else if (text.Equals("<=", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.LessThanOrEquals;
            else if (text.Equals(">", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.GreaterThan;
            else if (text.Equals(">=", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.GreaterThanOrEquals;
            else if (text.Equals("like", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.Like;
            else if (text.Equals("not like", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.NotLike;
            else if (text.Equals("in", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.In;
            else if (text.Equals("not in", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.NotIn;
            else if (text.Equals("between", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.Between;
            else if (text.Equals("not between", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.NotBetween;
            else if (text.Equals("is", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.Is;
            else if (text.Equals("is not", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.IsNot;
            else if (text.Equals("exists", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.Exists;
            else if (text.Equals("not exists", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.NotExists;
            else if (text.Equals("=all", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.EqualsAll;
            else if (text.Equals("<>all", StringComparison.OrdinalIgnoreCase) || text.Equals("!=all", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.NotEqualsAll;
            else if (text.Equals(">all", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.GreaterThanAll;
            else if (text.Equals(">=all", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.GreaterThanOrEqualsAll;
            else if (text.Equals("<all", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.LessThanAll;
            else if (text.Equals("<=all", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.LessThanOrEqualsAll;
            else if (text.Equals("=any", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.EqualsAny;
            else if (text.Equals("<>any", StringComparison.OrdinalIgnoreCase) || text.Equals("!=any", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.NotEqualsAny;
            else if (text.Equals(">any", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.GreaterThanAny;
            else if (text.Equals(">=any", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.GreaterThanOrEqualsAny;
            else if (text.Equals("<any", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.LessThanAny;
            else if (text.Equals("<=any", StringComparison.OrdinalIgnoreCase))
                return SqlOperator.LessThanOrEqualsAny;

            // Any other text, including one that is empty after trimming, ends here.
            throw new InvalidOperationException(text + " is not a valid SqlOperator.");
        }

        /// <summary>
        /// 转换到SQL运算符
        /// </summary>
        public static SqlBinaryOperator ToSqlBinaryOperator(this string text)
        {
            // Unlike ToSqlOperator, spaces inside symbol operators are kept, so "> =" is rejected
            // while " >= " is accepted after trimming.
            text = text.Trim();

            // Only twelve binary forms are recognised; between, exists and the ALL and ANY forms
            // are not.
            if (text.Equals("=", StringComparison.OrdinalIgnoreCase))
                return SqlBinaryOperator.Equals;
            else if (text.Equals("!=", StringComparison.OrdinalIgnoreCase) || text.Equals("<>", StringComparison.OrdinalIgnoreCase))
                return SqlBinaryOperator.NotEquals;
            else if (text.Equals("<", StringComparison.OrdinalIgnoreCase))
                return SqlBinaryOperator.LessThan;
            else if (text.Equals("<=", StringComparison.OrdinalIgnoreCase))
                return SqlBinaryOperator.LessThanOrEquals;
            else if (text.Equals(">", StringComparison.OrdinalIgnoreCase))
                return SqlBinaryOperator.GreaterThan;
            else if (text.Equals(">=", StringComparison.OrdinalIgnoreCase))
                return SqlBinaryOperator.GreaterThanOrEquals;
            else if (text.Equals("like", StringComparison.OrdinalIgnoreCase))
                return SqlBinaryOperator.Like;
            else if (text.Equals("not like", StringComparison.OrdinalIgnoreCase))
                return SqlBinaryOperator.NotLike;
            else if (text.Equals("in", StringComparison.OrdinalIgnoreCase))
                return SqlBinaryOperator.In;
            else if (text.Equals("not in", StringComparison.OrdinalIgnoreCase))
                return SqlBinaryOperator.NotIn;
            else if (text.Equals("is", StringComparison.OrdinalIgnoreCase))
                return SqlBinaryOperator.Is;
            else if (text.Equals("is not", StringComparison.OrdinalIgnoreCase))
                return SqlBinaryOperator.IsNot;

            // Thrown for any other text, such as "between" or "=all".
            throw new InvalidOperationException(text + " is not a valid SqlBinaryOperator.");
        }

        /// <summary>
        /// The operators CanOperatorNullValue accepts; In, NotIn, Exists, NotExists and every ALL
        /// or ANY form are left out.
        /// </summary>
        private static readonly IList<SqlOperator> SqlOperators = new System.Collections.Generic.List<SqlOperator>(){
             SqlOperator.Between,
            SqlOperator.NotBetween,
            SqlOperator.Equals,
            SqlOperator.GreaterThan,
            SqlOperator.GreaterThanOrEquals,
            SqlOperator.LessThan,
            SqlOperator.LessThanOrEquals,
            SqlOperator.Like,
            SqlOperator.NotLike,
            SqlOperator.NotEquals,
            SqlOperator.IsNot,
            SqlOperator.Is,
         };

        public static bool CanOperatorNullValue(this SqlOperator sqlOperator)
        {
            // A linear search of the twelve entries: Equals gives true and In gives false.
            return SqlOperators.Contains(sqlOperator);
        }
    }
}
