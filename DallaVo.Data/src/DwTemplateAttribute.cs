/*
 * Repeatable class attribute registering a named template with a data format and a path;
 * DwModelAttributeInfo wraps each in a DwTemplateInfo and keeps them all, in the order it receives
 * them.
 */
using System;
using RalmeLia.Data;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DwTemplateAttribute : Attribute
    {
        public DwTemplateAttribute(DataFormat format, string name, string path)
        {
            Format = format;
            Name = name;
            Path = path;
        }
        
        public DataFormat Format { get; private set; }
        
        public string Name { get; private set; }

        public string Path { get; private set; }
        
        /// <summary>
        /// Optional named argument, false unless set.
        /// </summary>
        public bool IsDefault { get; set; }
    }

    internal class DwTemplateInfo
    {
        public DwTemplateInfo(DwTemplateAttribute attribute)
        {
            Format = attribute.Format;
            Name = attribute.Name;
            Path = attribute.Path;
            // The attribute's IsDefault is exposed here under the name IsUseTemplate.
            IsUseTemplate = attribute.IsDefault;
        }

        public DataFormat Format { get; }
        public string Name { get; }
        public string Path { get; }
        public bool IsUseTemplate { get; }
    }
}
