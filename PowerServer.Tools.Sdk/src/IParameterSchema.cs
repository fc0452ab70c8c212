using System;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 参数架构对象
/// </summary>
public interface IParameterSchema
{
    /// <summary>
    /// 参数所在的位置，由一个整数指示，该整数表示参数在参数列表中的序数位置。
    /// 当 PARAMETER_MODE 为 RETURN 时，则该值将为 0。
    /// </summary>
    int Position { get; }

    /// <summary>
    /// 参数模式。该值有下列値之一：IN, OUT, INOUT, RETURN
    /// </summary>
    string Mode { get; }

    /// <summary>
    /// 参数的名称。
    /// </summary>
    string Name { get; }

    /// <summary>
    /// 参数的数据类型。
    /// </summary>
    Type DataType { get; }

    /// <summary>
    /// 数据库中的参数类型名称
    /// </summary>
    string TypeName { get; }

    /// <summary>
    /// 带有 SPECIFIC_SCHEMA 限定符的例程名称所属的数据库的名称。
    /// </summary>
    string SpecificCatalog { get; }

    /// <summary>
    /// 带有 SPECIFIC_NAME 限定符的例程名称所属架构的名称。
    /// </summary>
    string SpecificSchema { get; }

    /// <summary>
    /// 带有 SPECIFIC_SCHEMA 和 SPECIFIC_CATALOG 限定符的例程名称。
    /// </summary>
    string SpecificName { get; }
}
