/*
 * A node of the parsed DataWindow syntax: a name, an optional value and child nodes, with lookups
 * that find a direct child by a dotted name and convert its value. Keyword tokens also carry their
 * DwNodeType, which the parsers use to pick out nodes such as columns and levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DallaVo.Data;

namespace PowerScript.Bridge
{
    class DwSyntaxTree
    {
        private readonly StringComparison _comparison;

        public DwSyntaxTree(int position, string key, DwTokenType type)
        {
            _comparison = StringComparison.OrdinalIgnoreCase;

            this.Position = position;
            this.Name = key;
            this.Type = type;
            this.Items = new List<DwSyntaxTree>();
        }

        public DwSyntaxTree(int position, DwToken token)
            : this(position, token.Text.Trim(), token.Type)
        {
            // Node is set only for keyword tokens; other tokens keep the enum's default value.
            var keyword = token.AsKeyword();
            if (keyword != null)
            {
                Node = keyword.Keyword;
            }
        }

        public int Position { get; }

        public DwTokenType Type { get; }

        public DwNodeType Node { get; }

        public string Name { get; }

        public string Value { get; set; }

        public List<DwSyntaxTree> Items { get; set; }

        public int BeginPosition { get; set; }

        public int EndPosition { get; set; }

        public bool ContainsKey(string key)
        {
            // Only direct children are searched, not deeper levels.
            return Items.Exists(m => m.Name.Equals(key, _comparison));
        }

        public IEnumerable<DwSyntaxTree> GetItems(params string[] names)
        {
            return GetSyntaxTree(names)?.Items;
        }

        public TValue GetValue<TValue>(params string[] names)
        {
            var syntaxTree = GetSyntaxTree(names);
            if (syntaxTree != null)
            {
                return syntaxTree.Value.Parse<TValue>();
            }

            return default(TValue);
        }

        public string GetValue(params string[] names)
        {
            var syntaxTree = GetSyntaxTree(names);

            return syntaxTree?.Value ?? string.Empty;
        }

        /// <summary>
        /// The default applies only when no child matches; a matching child whose value is null is
        /// still passed to Parse.
        /// </summary>
        public TValue GetValueOrDefault<TValue>(TValue defaultValue, params string[] names)
        {
            var syntaxTree = GetSyntaxTree(names);
            if (syntaxTree != null)
            {
                return syntaxTree.Value.Parse<TValue>();
            }

            return defaultValue;
        }

        private DwSyntaxTree GetSyntaxTree(params string[] names)
        {
            // Blank parts are dropped before joining, so ("Retrieve", "AsNeeded") looks for a
            // direct child literally named "Retrieve.AsNeeded" rather than walking two levels.
            var name = string.Join(".", names.Where(m => !string.IsNullOrWhiteSpace(m)));
            return Items.Find(m => m.Name.Equals(name, _comparison));
        }

        public override string ToString()
        {
            if (Value == null || Name == Value.ToString())
            {
                return Name;
            }

            // For Name "x", Value "(" and children "a" and "b", this yields "x=(a b)"; the closing
            // parenthesis is added only when Value is "(".
            return string.Format("{0}={1}{2}{3}",
                                Name,
                                Value,
                                string.Join(" ", Items),
                                Value != null && Value.ToString() == "(" ? ")" : "");
        }
    }
}
