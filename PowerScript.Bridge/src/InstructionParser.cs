/*
 * Parses the strings given to Modify and Describe into chains of access keys. ParseModify scans
 * character by character, gathering a dotted key up to each '=' and then a value that ends at the
 * next space outside quotes, and records each pair with the value's start column. ParseDescribe
 * either splits a space-separated list into key chains or, when the whole text fits the Evaluate
 * pattern, pulls out each expression with its trailing number. GetAccessKey builds each chain back
 * to front, and AccessKey.Accept can later rewrite a chain in place.
 */
using DallaVo.Data;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace PowerScript.Bridge
{
  /// <summary>
  /// Represents access key chain, like DataWindow.DataObject
  /// </summary>
  internal class AccessKey
  {
    /// <summary>
    /// Whether the key is column, like DwSummary.#2
    /// </summary>
    public bool IsColumn { get; }

    /// <summary>
    /// Ref ColumnNum property
    /// </summary>
    public int ColumnNum { get; }

    /// <summary>
    /// Value in DataWindow
    /// </summary>
    public string Value { get; private set; }

    /// <summary>
    /// String definition of the key
    /// </summary>
    public string RawString
    {
      get
      {
        if (Child == null) return Value;
        // For a chain DataWindow, Table, Select this gives DataWindow.Table.Select; a column level
        // shows as '?'.
        return $"{Value}.{Child.RawString}";
      }
    }

    /// <summary>
    /// Sub key
    /// </summary>
    public AccessKey Child { get; private set; }

    /// <summary>
    /// Location in create file
    /// </summary>
    public Point Location { get; }

    public AccessKey(string value, AccessKey child = null, Point location = default)
    {
      Child = child;
      Location = location;
      // A key written as #n, such as #2, becomes a column reference with ColumnNum 2 and Value
      // '?', so its RawString starts with '?'.
      if (value.StartsWith("#"))
      {
        var num = int.Parse(value.Substring(1, value.Length - 1));
        IsColumn = true;
        ColumnNum = num;
        Value = "?";
        return;
      }
      Value = value;
    }

    /// <summary>
    /// Overwrites the chain level by level with the segments of a dotted path: non-column keys take
    /// the new segment, column keys keep theirs, missing levels are appended with the parent's
    /// location, and the last segment drops any deeper children. Applying
    /// DataWindow.Table.Sort.Expression to the chain DataWindow.Table.Sort reassigns the three
    /// levels and appends Expression.
    /// </summary>
    public void Accept(string ptoperty)
    {
      var keys = ptoperty.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
      AccessKey key = this, parentKey = null;
      for (int i = 0; i < keys.Length; i++)
      {
        if (key == null)
        {
          key = new AccessKey(keys[i], null, parentKey.Location);
          parentKey.Child = key;
        }
        else if (!key.IsColumn)
          key.Value = keys[i];

        if (i == keys.Length - 1)
        {
          key.Child = null;
          continue;
        }
        parentKey = key;
        key = key.Child;
      }
    }
  }

  /// <summary>
  /// LineNum holds the number written after the last comma in Evaluate(expression, n).
  /// </summary>
  internal struct EvaluateData
  {
    public EvaluateData(string expression, int lineNum)
    {
      LineNum = lineNum;
      Expression = expression;
    }

    public int LineNum { get; }

    public string Expression { get; }
  }

  /// <summary>
  /// Holds either key chains or, when IsEvaluate is true, Evaluate expressions; the other list
  /// stays null.
  /// </summary>
  internal class InstructionData
  {
    public bool IsEvaluate { get; }

    public IReadOnlyList<EvaluateData> EvaluateData { get; }

    public IReadOnlyList<AccessKey> Properties { get; }

    public InstructionData(IReadOnlyList<AccessKey> properties)
    {
      Properties = properties;
    }

    public InstructionData(IReadOnlyList<EvaluateData> evaluateData)
    {
      IsEvaluate = true;
      EvaluateData = evaluateData;
    }
  }

  internal class InstructionParser
  {
    /// <summary>
    /// Parse modify string to InstructionPair
    /// </summary>
    /// <param name="modstring"></param>
    /// <returns></returns>
    public static IReadOnlyList<InstructionPair> ParseModify(string modstring) => Instance.ParseModifyWorker(modstring);

    public static InstructionData ParseDescribe(string propertylist) => Instance.ParseDescribeWorker(propertylist);

    #region PRIVATE

    // Parse modify expression to InstructionPair
    private IReadOnlyList<InstructionPair> ParseModifyWorker(string modstring)
    {
      // Spaces are skipped while the value is empty, so keys lose all their spaces and values lose
      // their leading ones. Quote characters are kept on a stack so quotes of the other kind nest:
      // in 'a "b c" d' the inner pair opens and closes a second level, and the whole run stays one
      // value.
      var span = modstring.AsSpan();
      List<InstructionPair> pairs = new List<InstructionPair>();
      var index = 0; var isKey = true; var quote = false;
      AccessKey key = null;
      StringBuilder keyBuilder = new StringBuilder();

      var value = new StringBuilder();
      var sb = new StringBuilder();
      var quotes = new Stack<string>();
      // Stores a pair whose column is index minus the value's length, where index is the ending
      // space or the string's length. In color=red width=5 the space that ends red is at 9, giving
      // column 6, where the r sits.
      void record()
      {
        var valueStr = value.ToString();
        valueStr = TrimQuotation(valueStr);
        var point = new Point(0, index - value.Length);
        InstructionPair pair = new InstructionPair(key, valueStr, point);
        pairs.Add(pair);
        isKey = true;
        value.Clear();
      }

      for (index = 0; index < span.Length; index++)
      {
        var token = span[index];
        if (value.Length == 0 && token.Equals(' ')) continue;

        if (isKey)
        {
          if (token.Equals('='))
          {
            // The position of '=' lets GetAccessKey measure each level's column back from it.
            key = GetAccessKey(keyBuilder.ToString(), index);
            isKey = false;
            keyBuilder.Clear();
            continue;
          }

          keyBuilder.Append(token);
          continue;
        }

        // A run of backslashes goes to sb, not to value; only the character after the run is
        // appended. Backslashes plus a quote form one stack entry, so an escaped quote closes only
        // the same escaped quote.
        if (token.Equals('\\'))
        {
          for (; token.Equals('\\'); index++, token = span[index])
          {
            sb.Append(token);
          }
          if (token.Equals('"') || token.Equals('\''))
          {
            sb.Append(token);
            var text = sb.ToString();
            if (quotes.Count > 0 && text == quotes.Peek())
              quotes.Pop();
            else
              quotes.Push(text);
            quote = quotes.Count == 0 ? false : true;
          }
          sb.Clear();
          value.Append(token);
          continue;
        }

        // A bare quote closes the top level only when it equals it, and otherwise opens a new one;
        // the quote itself stays in the value for TrimQuotation.
        if (token == '\'' || token == '"')
        {
          if (quotes.Count == 0)
            quotes.Push(token.ToString());
          else if (quotes.Count > 0 && token.ToString() == quotes.Peek())
            quotes.Pop();
          else
            quotes.Push(token.ToString());

          quote = quotes.Count == 0 ? false : true;

          value.Append(token);
          continue;
        }

        if (quote)
        {
          value.Append(token);
          continue;
        }

        // A space outside quotes, after the value has begun, ends the pair.
        if (token.Equals(' '))
        {
          record(); continue;
        }

        value.Append(token);
      }

      // A value still open at the end is recorded; key text with no '=' is dropped.
      if (!isKey) record();

      return pairs;
    }

    // Parse Describe expression to AccessKey
    private InstructionData ParseDescribeWorker(string propertylist)
    {
      // The pattern is anchored at both ends, so the whole list must start with Evaluate and end
      // with ')'. Otherwise the list splits on spaces into key chains without locations.
      if (_evaluateRegex.Match(propertylist).Success)
      {
        var matches = GetExpressionMath(propertylist);
        var list = new List<EvaluateData>();
        foreach (var item in matches)
        {
          var expr = item.Groups[1].Value.TrimPbEscapeCharacter();
          // Only the first single quote and then the last remaining one are removed, so
          // 'if(a='x',1,0)' keeps its inner quotes and becomes if(a='x',1,0).
          var index = expr.IndexOf("'");
          if (index >= 0)
          {
            expr = expr.Remove(index, 1);
            index = expr.LastIndexOf("'");
            if (index >= 0)
              expr = expr.Remove(index, 1);
          }
          // Group 1 is the expression and group 2 the digits before the closing parenthesis.
          list.Add(new EvaluateData(expr, int.Parse(item.Groups[2].Value)));
        }

        return new InstructionData(list);
      }

      return new InstructionData(propertylist.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(property => GetAccessKey(property)).ToList());
    }

    /// <summary>
    /// Splits text holding several Evaluate calls into one match each. The candidate segment runs
    /// from offset for index characters, ending where a later occurrence of evaluate begins. When
    /// the segment fits the pattern it is kept and offset jumps to that point; otherwise the end
    /// moves on to the next occurrence after dIndex. The text left after the final offset is tried
    /// last. For Evaluate('a',1) Evaluate('b',2) the first segment ends at the second call, and the
    /// rest then matches alone.
    /// </summary>
    private IReadOnlyList<Match> GetExpressionMath(string expressionList)
    {
      // 先找到全部的Evaluate位置
      var index = expressionList.IndexOf(EVALUATE, 8, StringComparison.OrdinalIgnoreCase); // 0为Evaluate，从Evaluate开始比较
      var offset = 0; var dIndex = 0;
      var matches = new List<Match>();
      var matchText = string.Empty;
      while (index > 0 && index < expressionList.Length)
      {
        matchText = expressionList.Substring(offset, index);
        if (_evaluateRegex.IsMatch(matchText.Trim()))
        {
          matches.Add(_evaluateRegex.Match(matchText.Trim()));
          offset = offset + index;
          // 扩大范围
          dIndex = expressionList.IndexOf(EVALUATE, offset + 8, StringComparison.OrdinalIgnoreCase);
        }
        else
        {
          dIndex = expressionList.IndexOf(EVALUATE, dIndex + 8, StringComparison.OrdinalIgnoreCase);
        }

        if (dIndex < 0) break;
        index = dIndex - offset;
      }
      // 剩余的
      if (offset >= 0 && offset < expressionList.Length)
      {
        matchText = expressionList.Substring(offset).Trim();
        if (_evaluateRegex.IsMatch(matchText))
        {
          matches.Add(_evaluateRegex.Match(matchText));
        }
      }

      return matches;
    }

    // Parse string to AccessKey
    private AccessKey GetAccessKey(string property, int index = -1)
    {
      // Builds the chain from the last segment backwards so each key wraps the one built before
      // it; an empty property gives null. With index, the position of '=', each level's column is
      // index minus the length of its text to the end: in DataWindow.Table.Sort= with '=' at 21,
      // Sort gets 17, Table 11 and DataWindow 0.
      var properties = property.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
      AccessKey accessKey = null;
      for (int i = properties.Length - 1; i >= 0; i--)
      {
        var pname = properties[i];
        Point point;
        if (index == -1) point = default;
        else
        {
          string rawValue;
          if (accessKey != null)
            rawValue = $"{pname}.{accessKey.RawString}";
          else
            rawValue = pname;

          point = new Point(0, index - rawValue.Length);
        }

        accessKey = new AccessKey(pname, accessKey, point);
      }

      return accessKey;
    }

    // Trim `"` or `\"`
    private string TrimQuotation(string value)
    {
      // After trimming spaces, drops one quote at each end, each end handled on its own; a
      // backslash-escaped quote counts as a unit only when the value is longer than two
      // characters. Thus 'red' and \'red\' both give red, and 'red also gives red.
      value = value.Trim();
      if (string.IsNullOrWhiteSpace(value)) return value;
      var firstToken = value[0];
      var prefix = value.Length > 2 ? value.Substring(0, 2) : null;
      if (prefix == "\\\"" || prefix == "\\'")
        value = value.Substring(2);
      else if (firstToken == '\'' || firstToken == '"')
        value = value.Substring(1);

      var lastToken = value[value.Length - 1];
      var suffix = value.Length > 2 ? value.Substring(value.Length - 2) : null;
      if (suffix == "\\\"" || suffix == "\\'")
        value = value.Substring(0, value.Length - 2);
      else if (lastToken == '\'' || lastToken == '"')
        value = value.Substring(0, value.Length - 1);

      return value;
    }

    #endregion PRIVATE

    /// <summary>
    /// The line number is one or more digits. Because (.+) is greedy, any spaces before the comma stay
    /// in the expression.
    /// </summary>
    private const string PATTERN_EVALUATE = @"^Evaluate\((.+)\s*,\s*([0-9]+)\)$";
    private static readonly Regex _evaluateRegex = new Regex(PATTERN_EVALUATE, RegexOptions.IgnoreCase | RegexOptions.Compiled);
    private const string EVALUATE = "evaluate";
    /// <summary>
    /// The workers keep all scanning state in locals, so one shared instance serves every call.
    /// </summary>
    private static readonly InstructionParser Instance = new InstructionParser();
  }

  internal class InstructionPair
  {
    public InstructionPair(AccessKey key, string value, Point valueLocation)
    {
      Key = key;
      Value = value;
      ValueLocation = valueLocation;
    }

    public AccessKey Key { get; }

    public string Value { get; }

    public Point ValueLocation { get; set; }
  }

  /// <summary>
  /// InstructionParser always sets Line to 0; Column is a zero-based offset into the parsed string.
  /// </summary>
  internal struct Point
  {
    public Point(int line, int column)
    {
      Line = line;
      Column = column;
    }

    public int Line { get; }

    public int Column { get; }
  }
}
