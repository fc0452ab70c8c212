using System.Text.Json.Serialization;

namespace PowerServer.Core;

/// <summary>
/// 通过解析 SQL 文本生成 PowerBuilder 语法参数对象。
/// </summary>
public class SyntaxFromSqlText
{
   /// <summary>
   /// SQL 文本。
   /// </summary>
   private string sqlText;

   /// <summary>
   /// 安全 SQL 文本。
   /// </summary>
   private string secureSqlText;

   /// <summary>
   /// 是否获取 SQL 文本的扩展属性。
   /// </summary>
   private bool getExtendedAttributes;

   /// <summary>
   /// 获取或设置 SQL 文本。
   /// </summary>
   public string SqlText { get => sqlText; set => sqlText = value; }

   /// <summary>
   /// 获取或设置安全 SQL 文本。
   /// </summary>
   [JsonPropertyName("sql")]
   public string SecureSqlText { get => secureSqlText; set => secureSqlText = value; }

   /// <summary>
   /// 获取或设置是否获取 SQL 文本的扩展属性。
   /// </summary>
   public bool GetExtendedAttributes { get => getExtendedAttributes; set => getExtendedAttributes = value; }

    public void DescryptSqlSyntax(string protocolVersion)
    {
        if (!string.IsNullOrWhiteSpace(secureSqlText))
        {
            sqlText = ProtocolText.Descrypt(secureSqlText, protocolVersion);
        }
    }
}
