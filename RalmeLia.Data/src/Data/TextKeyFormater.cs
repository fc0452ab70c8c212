namespace RalmeLia.Data
{
    /// <summary>
    /// 文本数据键格式化器
    /// </summary>
    internal class TextKeyFormater : IDataKeyFormater
    {
        /// <summary>
        /// 格式化文本数据键
        /// </summary>
        /// <param name="key">数据键</param>
        /// <returns>字符串</returns>
        public string Format(DataKey key)
        {
            // Keys are rendered with "." separators and "[" "]" brackets as ToTextString lays them
            // out.
            return key.ToTextString(".", "[", "]");
        }
    }
}
