/*
 * Content comes from a file, read with an optional explicit Encoding, or from a string; named
 * parameters are added through SetParameter.
 */
using System.Text;

namespace RalmeLia.Data;

public interface IDataTemplate
{
    string Content { get; }

    string? FilePath { get; }

    DataFormat DataFormat { get; }

    void LoadFile(string filePath);

    void LoadFile(string filePath, Encoding encoding);

    void LoadContent(string content);

    void SetParameter(string name, object value);
}
