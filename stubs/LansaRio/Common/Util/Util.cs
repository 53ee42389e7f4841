// Stand-in for the maker's LansaRio utility library (LansaRio.Common.Util): EqualsHelper and
// StringTokeniser.
using System;

namespace LansaRio.Common.Util
{
    /// <summary>
    /// Helps to write Equals and GetHashCode.
    /// </summary>
    public static class EqualsHelper
    {
        /// <summary>
        /// Folds the hash code of value (0 for null) into hash.
        /// </summary>
        public static void HashCode(object value, ref int hash)
        {
            unchecked
            {
                hash = hash * 31 + (value == null ? 0 : value.GetHashCode());
            }
        }
    }

    /// <summary>
    /// Splits a text into tokens at any of the delimiter characters; empty tokens are skipped.
    /// </summary>
    public class StringTokeniser
    {
        private readonly string[] _tokens;
        private int _next;

        public StringTokeniser(string text, string delimiters)
        {
            _tokens = text.Split(delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }

        public bool HasMoreTokens()
        {
            return _next < _tokens.Length;
        }

        /// <summary>
        /// The next token; throws InvalidOperationException when there is none.
        /// </summary>
        public string NextToken()
        {
            if (!HasMoreTokens())
            {
                throw new InvalidOperationException("No more tokens.");
            }
            return _tokens[_next++];
        }
    }
}
