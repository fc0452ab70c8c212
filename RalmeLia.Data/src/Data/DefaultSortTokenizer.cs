/*
 * Splits a sort expression into tokens for DefaultSortParser: runs of ordinary characters, plus
 * single-character tokens for space, comma, '(' and ')'. The class is its own enumerator:
 * GetEnumerator returns the same instance, so two iterations share one read position unless Reset
 * is called.
 */
using RalmeLia.Commons;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalmeLia.Data
{
    internal class DefaultSortTokenizer : IEnumerable<string>, IEnumerator<string>
    {
        private readonly string _expression;
        private CharacterReader _character;

        public DefaultSortTokenizer(string expression)
        {
            _expression = expression;
            _character = new CharacterReader(expression);
        }

        public string Current { get; private set; }

        object IEnumerator.Current => Current;

        public void Dispose()
        {
            _character.Dispose();
        }

        public bool MoveNext()
        {
            StringBuilder builder = new StringBuilder();
            while (_character.Read())
            {
                // A delimiter that follows word characters is pushed back so it becomes the next
                // token; for example "a,b" yields a, then ",", then b.
                if (_character.Current == ' ' || _character.Current == ',' || _character.Current == '(' || _character.Current == ')')
                {
                    if (builder.Length == 0)
                    {
                        builder.Append(_character.Current);
                        break;
                    }
                    _character.Putback();
                    break;
                }

                builder.Append(_character.Current);
            }

            Current = builder.ToString();
            // An empty builder means the reader reached the end, which ends enumeration.
            return builder.Length > 0;
        }

        public void Reset()
        {
            if (_character != null)
            {
                _character.Dispose();
                _character = null;
            }

            // Opens a new reader over the stored expression, so reading starts again from its
            // first character.
            _character = new CharacterReader(_expression);
        }

        public IEnumerator<string> GetEnumerator()
        {
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this;
        }
    }
}
