/*
 * Holds a template's text, either loaded from a file or given directly, and works out its format
 * from the first non-blank character each time the content is set. File paths get their separators
 * converted to the platform's own and, when relative, are resolved against the application base
 * directory. Every constructor chains to the default one, which creates the metadata provider.
 * That provider stores the parameters set here, so exporting can expose them to expressions by
 * name.
 */
using RalmeLia.Data.Properties;
using System;
using System.IO;
using System.Text;

namespace RalmeLia.Data
{
    public class DataTemplate : IDataTemplate
    {
        public DataTemplate()
        {
            MetadataProvider = new TemplateExportMetadataProvider();
        }

        public DataTemplate(string filePath) : this(filePath, Encoding.UTF8)
        {

        }

        public DataTemplate(string filePath, Encoding encoding) : this()
        {
            LoadFile(filePath, encoding);
        }

        public string FilePath { get; private set; }
        public DataFormat DataFormat { get; private set; }

        private string _content;
        public string Content
        {
            get => _content;
            private set
            {
                _content = value;
                // Setting the content is the only place DataFormat changes, so the format always
                // matches the current text.
                DataFormat = GetFormat(_content);
            }
        }

        internal ITemplateExportMetadataProvider MetadataProvider { get; }

        private DataFormat GetFormat(string template)
        {
            // Empty or whitespace-only text counts as Text. Otherwise a leading '{' or '[' means
            // Json, and any other first character, for example '<', means Xml.
            DataFormat format = DataFormat.Text;
            if (!string.IsNullOrWhiteSpace(template))
            {
                var trimed = template.TrimStart();
                char c = trimed[0];
                if (c == '{' || c == '[')
                {
                    format = DataFormat.Json;
                }
                else
                {
                    format = DataFormat.Xml;
                }
            }
            return format;
        }

        public void LoadFile(string filePath)
        {
            LoadFile(filePath, Encoding.UTF8);
        }

        public void LoadFile(string filePath, Encoding encoding)
        {
            filePath = FixFilePath(filePath);

            if (!Path.IsPathRooted(filePath))
            {
                // A relative path such as Templates/a.json is resolved under
                // AppContext.BaseDirectory, not under the current working directory.
                filePath = Path.Combine(AppContext.BaseDirectory, filePath);
            }

            if (File.Exists(filePath))
            {
                Content = File.ReadAllText(filePath, encoding);
                FilePath = filePath;
            }
            else
            {
                throw new FileNotFoundException(filePath);
            }
        }

        public void LoadContent(string content)
        {
            Content = content;
            // Content given directly has no backing file, so FilePath is reset to empty.
            FilePath = string.Empty;
        }

        private string FixFilePath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return path;
            }

            // On a backslash platform a/b.json becomes a\b.json; on a slash platform backslashes
            // become slashes instead.
            if (Path.DirectorySeparatorChar == '\\')
            {
                return path.Replace('/', '\\');
            }
            else if (Path.DirectorySeparatorChar == '/')
            {
                return path.Replace('\\', '/');
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        public void SetParameter(string name, object value)
        {
            // Setting a name that is already present replaces its earlier value.
            MetadataProvider.AddParameter(name, value);
        }
    }
}
