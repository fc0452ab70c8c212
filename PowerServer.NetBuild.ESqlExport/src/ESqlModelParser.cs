/*
 * Turns export parameters into the model the code generator renders: each SQL metadata item
 * becomes a public static string field named by its handle and holding its SQL text. ParseAsync
 * also builds the class name and namespace for a full export. ParseFieldsAsync returns only the
 * field list used when appending to an existing file. Both run on the thread pool and stop at the
 * first cancelled check, returning the fields built so far.
 */
using PowerServer.NetBuild.Tools;

namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// 导出sql代码语句
/// 用于生成代码文件过程的模型解析
/// </summary>
public class ESqlModelParser : IESqlModelParser
{
    /// <summary>
    /// 解析sql源文件
    /// </summary>
    /// <param name="parameter"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException"></exception>
    public Task<ESqlT4Metadata> ParseAsync(ESqlParameter parameter, CancellationToken cancellationToken)
    {
        // The file-name check runs before Task.Run, so a blank name throws synchronously from
        // ParseAsync instead of faulting the returned task.
        if (string.IsNullOrWhiteSpace(parameter.FileName))
        {
            throw new ArgumentNullException(Lang.DWSQL_EXPORT_SQL_FILENAME_ERROR);
        }

        // The token passed to Task.Run cancels the task only if the task has not started. Once it
        // is running, the loop's check ends it early with a partial field list instead of
        // throwing.
        return Task.Run(() =>
        {
            var className = NameUtils.ReplaceIllegalClassName(parameter.FileName);
            // The namespace prefix is added after ReplaceIllegalClassName, so it is not passed
            // through that call. For example, namespace "App" and file "orders" give "App_" plus
            // the cleaned name, which then goes through ToUpperTitle.
            className = parameter.Namespace + "_" + className;

            var metadata = new ESqlT4Metadata()
            {
                ClassName = NameUtils.ToUpperTitle(className),
                Namespace = parameter.Namespace,
            };

            var fieldList = new List<ESqlT4Field>();

            foreach (var item in parameter.SqlMetadatas)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                var field = new ESqlT4Field
                {
                    IsStatic = true,
                    Modifier = ESqlT4AccessModifier.Public,
                    TypeName = "string",
                    Name = item.Handle,
                    Value = item.SqlText,
                };
                fieldList.Add(field);
            }

            metadata.Fields = fieldList;
            return metadata;
        }, cancellationToken);
    }

    /// <inheritdoc cref="IESqlModelParser.ParseAsync(ESqlParameter,System.Threading.CancellationToken)"/>
    public Task<IReadOnlyList<ESqlT4Field>> ParseFieldsAsync(ESqlParameter parameter, CancellationToken cancellationToken)
    {
        // Uses the same field mapping as ParseAsync but builds no class name, so a blank FileName
        // is not rejected here.
        return Task.Run<IReadOnlyList<ESqlT4Field>>(() =>
        {
            var fieldList = new List<ESqlT4Field>();

            foreach (var item in parameter.SqlMetadatas)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                var field = new ESqlT4Field
                {
                    IsStatic = true,
                    Modifier = ESqlT4AccessModifier.Public,
                    TypeName = "string",
                    Name = item.Handle,
                    Value = item.SqlText,
                };
                fieldList.Add(field);
            }

            return fieldList;
        }, cancellationToken);
    }
}
