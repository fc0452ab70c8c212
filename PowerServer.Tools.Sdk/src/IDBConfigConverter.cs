using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 定义数据库链接字符串的配置项转换方法。 
/// </summary>
public interface  IDBConfigConverter
{
    /// <summary>
    /// 转换方法
    /// </summary>
    /// <param name="connection"></param>
    /// <returns></returns>
    ConnectionModel Converter(IDictionary<string,object> connection);
}
