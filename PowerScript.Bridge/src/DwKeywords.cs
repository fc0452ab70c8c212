/*
 * Builds, once in the static constructor, a case-insensitive table from keyword text to
 * DwNodeType. It then turns matching text into DwKeyword tokens at a given position.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DallaVo.Data;

namespace PowerScript.Bridge
{
    class DwKeywords
    {
        private static readonly IDictionary<string, DwNodeType> _keywords;

        static DwKeywords()
        {
            // Keys compare ordinally ignoring case, so "COLUMN" and "column" find the same entry.
            // Add throws if two members yield keys that are equal ignoring case.
            _keywords = new Dictionary<string, DwNodeType>(StringComparer.OrdinalIgnoreCase);

            foreach (var fieldInfo in typeof(DwNodeType).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))
            {
                var attr = fieldInfo.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>();
                var keyword = fieldInfo.Name;
                if (attr != null)
                {
                    keyword = attr.Description;
                }

                if (Enum.TryParse(fieldInfo.Name, out DwNodeType value))
                {
                    _keywords.Add(keyword, value);
                }
            }
        }

        public static bool TryGetKeyword(string value, int position, out DwKeyword keyword)
        {
            keyword = null;

            if (_keywords.TryGetValue(value, out DwNodeType keywordType))
            {
                // The token keeps the caller's original spelling as its text. An unmatched value
                // leaves keyword null and returns false.
                keyword = new DwKeyword(value, keywordType, position);
                return true;
            }

            return false;
        }
    }
}
