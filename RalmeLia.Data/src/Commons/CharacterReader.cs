using System;
using System.IO;

namespace RalmeLia.Commons
{
    /// <summary>
    /// Reads a text one character at a time, with one step of put-back for tokenizers.
    /// Position is the zero-based index of Current.
    /// </summary>
    public class CharacterReader : IDisposable
    {
        private readonly string _text;
        private int _position = -1;

        public CharacterReader(string text)
        {
            _text = text ?? string.Empty;
        }

        public CharacterReader(TextReader reader)
        {
            _text = reader.ReadToEnd();
            reader.Dispose();
        }

        public char Current { get; private set; }

        /// <summary>
        /// True once a Read found no more characters.
        /// </summary>
        public bool EOF { get; private set; }

        public int Position => _position;

        public bool Read()
        {
            if (_position + 1 < _text.Length)
            {
                _position++;
                Current = _text[_position];
                EOF = false;
                return true;
            }

            EOF = true;
            return false;
        }

        /// <summary>
        /// Steps back one character, so the next Read returns the current character again.
        /// </summary>
        public void Putback()
        {
            if (_position >= 0)
            {
                _position--;
                EOF = false;
            }
        }

        /// <summary>
        /// Reads up to the next character that is not white space.
        /// </summary>
        public bool ReadNextNonWhitespace()
        {
            while (Read())
            {
                if (!char.IsWhiteSpace(Current))
                {
                    return true;
                }
            }

            return false;
        }

        public void Dispose()
        {
        }
    }
}
