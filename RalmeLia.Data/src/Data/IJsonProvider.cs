using RalmeLia.Data.Properties;
using System.ComponentModel.Design;
using System.Xml.Serialization;

namespace RalmeLia.Data
{
    /// <summary>
    /// Json提供器
    /// </summary>
    internal interface IJsonProvider
    {
        #region Json Support Members
        /// <summary>
        /// 得到JsonReader
        /// </summary>
        /// <param name="raw"></param>
        /// <returns></returns>
        INodeReader GetNodeReader(string raw);

        /// <summary>
        /// 得到JsonWriter
        /// </summary>
        /// <returns></returns>
        INodeWriter GetNodeWriter();

        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <param name="value"></param>
        string SerializeObject(object value);

        /// <summary>
        /// 反序列化对象
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        T DeserializeObject<T>(string value);

        /// <summary>
        /// 反序列化对象
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        object DeserializeObject(string value, Type type);
        #endregion
    }
}
