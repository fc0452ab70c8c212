/*
 * Turns backslash escapes found in workspace and target files back into characters. ConvertUnicode
 * copies plain characters and, after a backslash, decodes up to three octal digits, up to two hex
 * digits after x, up to four hex digits after u, or a letter escape; any other character after the
 * backslash is kept without the backslash. Each octal or hex escape yields one char holding that
 * value, and nothing here combines several such values into one multi-byte character. IsHex
 * accepts 0-9, a-f and A-F.
 */
namespace PowerBuilder.CodeAnalysis
{
    internal class UnicodeUtility
    {
        public static string ConvertUnicode(string value)
        {
            List<char> result = new List<char>();
            char[] chars = value.ToCharArray();
            for(int i = 0; i < chars.Count(); i++)
            {
                var ch = chars[i];
                if(ch == '\\')
                {
                    ch = chars[++i];
                    // E.g. \101 reads the digits 1, 0 and 1 and converts octal 101 to 65, giving
                    // 'A'; \7 followed by x stops after the 7, giving char 7 and leaving x to be
                    // added as a plain character.
                    if(char.IsDigit(ch))
                    {
                        var ch3 = new char[] { ch, (char)0, (char)0 };
                        // Moves on only while the next character is a digit, so the character
                        // after the escape is left for the loop to add.
                        if(i + 1 < chars.Length && char.IsDigit(chars[i + 1]))
                        {
                            ch = chars[++i];
                            ch3[1] = ch;
                            if(i + 1 < chars.Length && char.IsDigit(chars[i + 1]))
                            {
                                ch = chars[++i];
                                ch3[2] = ch;
                            }
                        }
                        // Unused slots hold NUL and are trimmed before the conversion.
                        int iDigit = Convert.ToInt32(new string(ch3).TrimEnd((char)0), 8);
                        result.Add((char)iDigit);
                    }
                    else if(ch == 'x')
                    {
                        var ch3 = new char[] { (char)0, (char)0 };
                        ch = chars[++i];
                        // E.g. \x41 gives 65, 'A'; \x4 followed by g gives char 4 and leaves g for
                        // the loop.
                        if(IsHex(ch))
                        {
                            ch3[0] = ch;
                            // Moves on only when the next character is a hex digit.
                            if(i + 1 < chars.Length && IsHex(chars[i + 1]))
                            {
                                ch = chars[++i];
                                ch3[1] = ch;
                            }
                        }

                        int iDigit = Convert.ToInt32(new string(ch3).TrimEnd((char)0), 16);
                        result.Add((char)iDigit);
                    }
                    else if(ch == 'u')
                    {
                        var ch3 = new char[] { (char)0, (char)0, (char)0, (char)0 };
                        ch = chars[++i];
                        if(IsHex(ch))
                        {
                            ch3[0] = ch;
                            ch = chars[++i];
                            if(IsHex(ch))
                            {
                                ch3[1] = ch;
                                ch = chars[++i];
                                if(IsHex(ch))
                                {
                                    ch3[2] = ch;
                                    ch = chars[++i];
                                    if(IsHex(ch))
                                    {
                                        ch3[3] = ch;
                                    }
                                }
                            }
                        }

                        int iDigit = Convert.ToInt32(new string(ch3), 16);
                        result.Add((char)iDigit);
                    }
                    else
                    {
                        // A character with no mapping here, such as a quote or a backslash, is
                        // added without the escaping backslash; e.g. two backslashes give one.
                        if(ch == 'n')
                        {
                            ch = '\n';
                        }

                        if(ch == 'r')
                        {
                            ch = '\r';
                        }

                        if(ch == 'f')
                        {
                            ch = '\f';
                        }

                        if(ch == 'a')
                        {
                            ch = '\a';
                        }

                        if(ch == 'b')
                        {
                            ch = '\v';
                        }

                        if(ch == 'v')
                        {
                            ch = '\v';
                        }

                        result.Add(ch);
                    }
                }
                else
                {
                    result.Add(ch);
                }
            }

            return new string(result.ToArray());
        }

        /// <summary>
        /// Checked by range: digits first, then lowercase a to f, then uppercase A to F; anything
        /// else, such as 'g' or a space, returns false.
        /// </summary>
        public static bool IsHex(char c)
        {
            if(c < '0' || c > '9')
            {
                if(c < 'a' || c > 'f')
                {
                    if(c >= 'A')
                    {
                        return c <= 'F';
                    }

                    return false;
                }

                return true;
            }

            return true;
        }
    }
}
