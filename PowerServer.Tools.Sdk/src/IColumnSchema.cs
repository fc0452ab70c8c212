using System;
using System.Collections.Generic;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 列架构对象
/// </summary>
public interface IColumnSchema
{
    /// <summary>
    /// 列 的根据列在表中的位置指示的从零开始的列序号。
    /// </summary>
    int Ordinal { get; }

    /// <summary>
    /// 列 的名称。
    /// </summary>
    string Name { get; }
        
    /// <summary>
    /// 数据库中的列类型名称
    /// </summary>
    string DbType { get; }

    /// <summary>
    /// 是否主键
    /// </summary>
    bool IsPrimaryKey { get; }

    /// <summary>
    /// 是否自增ID
    /// </summary>
    bool IsIdentity { get; }

    /// <summary>
    /// 是否允许null
    /// </summary>
    bool IsNullable { get; }

    /// <summary>
    /// 架构
    /// </summary>
    string TableSchema { get; }

    /// <summary>
    /// 表
    /// </summary>
    string TableName { get; }

    /// <summary>
    /// 数据类型
    /// </summary>
    /// <returns>
    ///   System.Type 表示特定于公共语言运行时 (CLR) 的数据类型的 System.Type 对象。如果输入参数对应于启用特定于用户的数据类型的固定长度或可变长度数据类型，而该数据类型又是基于值类型（例如，结构或枚举）的，则为基类型。
    ///    如果输入参数对应于启用特定于用户的数据类型的固定长度或可变长度数据类型，而该数据类型又是基于引用类型（例如，类）的，则为常规 System.Object 类型。
    ///    </returns>
    Type DataType { get; }

    /// <summary>
    /// 长度
    /// </summary>
    long Length { get; }

    /// <summary>
    /// 数值精度
    /// </summary>
    int NumericPrecision { get; }

    /// <summary>
    /// 数值小数位
    /// </summary>
    int NumericScale { get; }

    /// <summary>
    /// 列的默认值
    /// </summary>
    /// <returns></returns>
    public string ColumnDefault { get; }

    /// <summary>
    /// 列集合
    /// </summary>
    IReadOnlyList<IColumnSchema> ForeignKeyList { get; }
}
