/*
 * Builds a SqlParameter from a positional list of values. A list with more than three entries is
 * read as category, name, type and value, and a shorter list as name, type and value. Each slot is
 * set only if it exists and has the expected runtime type; otherwise it keeps its default. Type
 * codes map through ParameterTypeMapper, and the value can optionally pass through
 * ParameterValueConverter.
 */
using System.Text.Json.Serialization;
using PowerScript.Bridge;

namespace PowerServer.Core;

/// <summary>
/// 表示 SQL 参数。
/// </summary>
public class SqlParameter : BaseSqlParameter
{
   /// <summary>
   /// 参数创建方向。
   /// </summary>
   private string direction;

   /// <summary>
   /// 获取或设置参数创建方向。
   /// </summary>
   [JsonPropertyName("direction")]
   public string Direction { get => direction; set => direction = value; }

   /// <summary>
   /// 根据参数列表创建 SQL 参数。
   /// </summary>
   /// <param name="parameter">参数列表。</param>
   /// <param name="convertValue">是否需要转换参数值格式。</param>
   /// <returns>SQL 参数。</returns>
   public static SqlParameter Create(IList<object> parameter, bool convertValue)
   {
       var result = new SqlParameter();

       // 参数名称索引
       var nameIndex = 0;

       // 参数类型索引
       var typeIndex = 1;

       // 参数值索引
       var valueIndex = 2;

       // 如果参数数量大于 3
       if (parameter.Count > 3)
       {
           // 获取参数列表的第一个参数
           var firstParameter = parameter[0];

           // The category is set only when the first entry is a long that fits in int. For
           // example, 5L gives 5, while 3000000000L fails TryParse and leaves Category unset.
           if (firstParameter is long a)
           {
               // 解析参数分类
               if (int.TryParse(a.ToString(), out var number))
               {
                   // 赋值参数分类
                   result.Category = number;
               }
           }

           // 增加索引
           nameIndex = 1;
           typeIndex = 2;
           // Example: [2L, "id", 7L, 42] gives category 2, name "id", type code 7 and value 42.
           // The list ["id", 7L, 42] gives the same without a category.
           valueIndex = 3;
       }

       // Shorter lists just skip the missing slots, so ["id"] sets only the name.
       if (parameter.Count > nameIndex)
       {
           // 尝试获取参数名称
           if (parameter[nameIndex] is string parameterName)
           {
               // 赋值参数名称
               result.ParameterName = parameterName;
           }
       }

       // 检查参数数组长度是否大于类型索引
       if (parameter.Count > typeIndex)
       {
           // 尝试获取参数类型
           var typeParameter = parameter[typeIndex];

           // 如果是 BigInt 类型
           if (typeParameter is long a)
           {
               // 解析参数类型
               if (int.TryParse(a.ToString(), out var number))
               {
                   // 赋值参数类型
                   result.ParameterType = ParameterTypeMapper.GetProviderDbType(number);
               }
           }
       }

       // 检查参数数组长度是否大于值索引
       if (parameter.Count > valueIndex)
       {
           // 赋值参数值
           result.ParameterValue = parameter[valueIndex];
       }

       // 如果需要转换参数值
       if (convertValue)
       {
           // 格式化参数值
           result.ParameterValue = ParameterValueConverter.Convert(result);
       }

       // The converter receives the whole parameter, so it runs only after the name, type and
       // value have all been assigned.
       return result;
   }
}
