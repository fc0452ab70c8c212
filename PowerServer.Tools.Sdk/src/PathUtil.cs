/*
 * Builds the expected path of dotnet.exe under the Program Files folders. It only computes the
 * path and does not run anything.
 */
using System;
using System.IO;

namespace PowerServer.Tools.Sdk;

public static class PathUtil
{
    /// <summary>
    /// 查找安装 dotnet 的路径（优先使用 x64 的版本）
    /// </summary>
    /// <returns></returns>
    public static string GetDotNetPath()
    {
        var programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        var programFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

        string result = string.Empty;
        if (Environment.Is64BitOperatingSystem)
        {
            result = Path.Combine(programFiles, "dotnet", "dotnet.exe");
        }

        // This branch is also reached on 32-bit systems, where result is still empty. The x86 path
        // is returned even when no file exists there.
        if (!File.Exists(result))
        {
            result = Path.Combine(programFilesX86, "dotnet", "dotnet.exe");
        }

        return result;
    }
}
