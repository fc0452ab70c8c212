/*
 * Unpacks the DB2 native client driver from a provider package into the installer's work folder,
 * alongside what the base installer extracts. Only entries under buildTransitive/clidriver are
 * written, and each one is mapped to a path below the work folder and rejected if it resolves
 * outside it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using PowerServer.Tools.Sdk;

namespace PowerServer.DBConfiguration.DB2;

internal class DB2DatabaseProviderInstall(string folderName, string fileName, string version, string platform)
    : DatabaseProviderInstall(folderName, fileName, version, platform)
{

    protected override void ExtrackOtherFile(ZipArchive zipArchive)
    {
        var driverFileInPackage = "buildTransitive/clidriver";
        if (zipArchive != null)
        {
            var baseDir = Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, _workDir));
            // The trailing separator stops a sibling folder whose name only begins with the work
            // folder's name from passing the containment check.
            var basePrefix = Path.EndsInDirectorySeparator(baseDir) ? baseDir : baseDir + Path.DirectorySeparatorChar;
            foreach (var entry in zipArchive.Entries.Where(m => m.FullName.StartsWith(driverFileInPackage)).ToList())
            {
                var paths = entry.FullName.Split('/');
                // Replacing the first segment with the base folder maps
                // buildTransitive/clidriver/bin/a.dll to <base>/clidriver/bin/a.dll.
                paths[0] = baseDir;
                var filePath = Path.GetFullPath(Path.Combine(paths));
                if (!filePath.StartsWith(basePrefix, StringComparison.Ordinal))
                {
                    throw new InvalidDataException($"Entry '{entry.FullName}' is outside the target directory.");
                }

                var dstFileInfo = new FileInfo(filePath);
                if (dstFileInfo.Directory != null && !dstFileInfo.Directory.Exists)
                {
                    dstFileInfo.Directory.Create();
                }
                entry.ExtractToFile(filePath);
            }
        }
    }
}
