/*
 * Renders T4 templates with Mono.TextTemplating. CompileAsync runs CompileCore on the thread pool
 * under a lock, because the generator's Errors, session and reference lists are shared instance
 * state. CompileCore caches compiled templates by their raw text. It declares one parameter
 * directive per non-null metadata value from its runtime type, passes the values through the
 * session, and returns either the output or the error texts.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.VisualStudio.TextTemplating;

using Mono.TextTemplating;

namespace PowerServer.Tools.Sdk;

public class T4TemplateGenerator : TemplateGenerator, IT4TemplateGenerator
{
    /// <summary>
    /// The key is the template text alone, so a cached template keeps the parameter declarations
    /// from its first compilation.
    /// </summary>
    private readonly IDictionary<string, CompiledTemplate> _compilers = new Dictionary<string, CompiledTemplate>();

    /// <summary>
    /// These types make their assemblies and namespaces available to every template without
    /// directives.
    /// </summary>
    public T4TemplateGenerator()
    {
        AddReference(typeof(List<>));
        AddReference(typeof(System.Linq.Enumerable));
        AddReference(typeof(ArrayList));
        AddReference(typeof(System.CodeDom.Compiler.CompilerErrorCollection));
    }

    protected ITextTemplatingSession Sessions
    {
        get { return GetOrCreateSession(); }
    }

    public Task<string> CompileAsync(string template, IDictionary<string, object> metadata,
        CancellationToken cancellationToken)
    {
        return Task.Run(() =>
        {
            lock (_compilers)
            {
                return CompileCore(template, metadata);
            }
        }, cancellationToken);
    }

    private string CompileCore(string content, IDictionary<string, object> parameters)
    {
        if (!_compilers.TryGetValue(content, out var compiler))
        {
            // add parameters
            var sb = new StringBuilder();
            sb.AppendLine("<#@ template debug=\"false\" language=\"C#\" #>");
            foreach (var pair in parameters)
            {
                // A null value has no runtime type, so no directive is declared for it.
                if (pair.Value != null)
                {
                    var valueType = pair.Value.GetType();
                    AddReference(valueType);
                    Sessions[pair.Key] = pair.Value;
                    sb.AppendLine($"<#@ parameter type=\"{valueType.FullName}\" name=\"{pair.Key}\" #>");
                }
            }

            sb.Append(content);
            var finalContent = sb.ToString();
            compiler = this.CompileTemplate(finalContent);
            // Only successful compilations are cached, so a failing template is recompiled on each
            // call.
            if (!this.Errors.HasErrors) _compilers.Add(content, compiler);
        }

        string result = null;
        if (!this.Errors.HasErrors) // executing
        {
            foreach (var pair in parameters)
            {
                Sessions[pair.Key] = pair.Value;
            }

            result = compiler.Process();
        }

        // On failure the result holds the error texts, one per line, instead of output.
        if (this.Errors.HasErrors) // error generating
        {
            var sb = new StringBuilder();
            foreach (CompilerError error in this.Errors) sb.AppendLine(error.ErrorText);
            result = sb.ToString();
        }

        // Clearing makes the next call's HasErrors checks start fresh.
        this.Errors.Clear();
        return result;
    }

    /// <summary>
    /// Adds the assembly file, its directory and the type's namespace, each only once.
    /// </summary>
    private void AddReference(Type type)
    {
        var path = type.Assembly.Location;
        var parentPath = Path.GetDirectoryName(path);
        if (!this.Refs.Contains(path)) this.Refs.Add(path);
        if (!this.ReferencePaths.Contains(parentPath)) this.ReferencePaths.Add(parentPath);
        if (!this.Imports.Contains(type.Namespace)) this.Imports.Add(type.Namespace);
    }
}
