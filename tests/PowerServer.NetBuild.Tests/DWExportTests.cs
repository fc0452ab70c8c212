using System.Security.Cryptography;
using System.Text;
using Npgsql;
using Xunit;

namespace PowerServer.NetBuild.Tests;

/// <summary>
/// The DWExport command on the DataWindow sources of tests/samples/dwexport (codes/: a DataWindow
/// without SQL, orders/: one that selects from dwexport_order), the database on PostgreSQL
/// (tests/start-db.sh).
/// </summary>
public class DWExportTests
{
    private static readonly string Samples = Path.Combine(AppContext.BaseDirectory, "dwexport");

    /// <summary>
    /// Any extra switches go after the fixed ones, through the collection spread.
    /// </summary>
    private static string[] Export(string dir, string sourceType, string sourcePath, params string[] more) =>
        ["DWExport", "--SolutionDirectory", dir, "--ApplicationName", "app", "--Namespace", "Demo",
            "--SourceType", sourceType, "--SourcePath", sourcePath, .. more];

    /// <summary>
    /// Models are read as UTF-16 and normalised to \n so that the multi-line Contains checks hold
    /// on every platform.
    /// </summary>
    private static string Model(string dir, string name) =>
        File.ReadAllText(Path.Combine(dir, "AppModels", "app", "Models", name + ".cs"), Encoding.Unicode).ReplaceLineEndings("\n");

    /// <summary>
    /// The DBConfig as the calling tool passes it: the configuration's JSON, encrypted with AES
    /// under the SHA-256 of the service's key, the IV in front, in base64.
    /// </summary>
    private static string Encrypt(string json)
    {
        // Aes.Create picks a fresh random IV each time, so the IV must travel in front of the
        // ciphertext for the reader to decrypt it.
        using var aes = Aes.Create();
        // SHA-256 always gives 32 bytes, so the cipher runs as AES-256 whatever the length of the
        // key string.
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes("<DATA_PROTECTOR_KEY>"));
        return Convert.ToBase64String([.. aes.IV, .. aes.EncryptCbc(Encoding.UTF8.GetBytes(json), aes.IV)]);
    }

    /// <summary>
    /// A folder holding the given libraries of the samples, as a DataWindow source folder.
    /// </summary>
    private static string SourceFolder(params string[] libraries)
    {
        // Each call gets its own temporary folder, so tests never see each other's copies and
        // File.Copy never meets an existing file.
        var folder = Directory.CreateTempSubdirectory("dwexport-").FullName;
        foreach (var library in libraries)
        {
            Directory.CreateDirectory(Path.Combine(folder, library));
            foreach (var file in Directory.GetFiles(Path.Combine(Samples, library)))
            {
                File.Copy(file, Path.Combine(folder, library, Path.GetFileName(file)));
            }
        }

        return folder;
    }

    [Fact]
    public void Exports_a_model_per_DataWindow_with_the_database_types()
    {
        // The table is rebuilt on every run so the exported types rest on known columns: bigint,
        // varchar(20) and numeric(10,2).
        using (var connection = new NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=backend_test;Username=backend;Password=backend"))
        {
            connection.Open();
            using var command = new NpgsqlCommand("DROP TABLE IF EXISTS dwexport_order; " +
                "CREATE TABLE dwexport_order (id bigint PRIMARY KEY, customer varchar(20), amount numeric(10,2))", connection);
            command.ExecuteNonQuery();
        }
        var dir = ServiceHost.CopySample();
        // The sample's own configuration names the same database and is encrypted the way the
        // calling tool sends it.
        var dbConfig = Encrypt(File.ReadAllText(Path.Combine(dir, "dbconfig.json")));

        // Samples holds both libraries, so the run writes the orders model and the codes model.
        Assert.Equal(0, ServiceHost.RunMain(Export(dir, "PBLFOLDER", Samples, "--DBConfig", dbConfig)));

        var order = Model(dir, "D_dwexport_order");
        Assert.Contains("namespace Demo", order);
        Assert.Contains("[DataWindow(\"d_dwexport_order\", DwStyle.Grid)]", order);
        Assert.Contains("[Table(\"dwexport_order\")]", order);
        Assert.Contains("[DwSelect(\"SELECT id, customer, amount FROM dwexport_order WHERE customer = :customer\")]", order);
        Assert.Contains("[DwParameter(\"customer\", typeof(string))]", order);
        // The DataWindow says long (int); the database's bigint gives long.
        Assert.Contains("[Key]\n        [PropertySave(SaveStrategy.Ignore)]\n        [DwColumn(\"dwexport_order\", \"id\")]\n        public long? Id { get; set; }", order);
        Assert.Contains("public decimal? Amount { get; set; }", order);

        var state = Model(dir, "D_dwexport_state");
        // The codes DataWindow has no SQL, so its DwColumn carries only the column name, with no
        // table.
        Assert.Contains("[Key]\n        [DwColumn(\"code\")]\n        public string Code { get; set; }", state);
        Assert.Contains("public int? Sort_order { get; set; }", state);
    }

    [Fact]
    public void An_unreadable_DBConfig_is_logged_and_the_export_goes_on_without_connections()
    {
        var dir = ServiceHost.CopySample();

        // An unreadable DBConfig leaves no connections. The codes library needs none, so the
        // export still exits with 0.
        Assert.Equal(0, ServiceHost.RunMain(Export(dir, "PBLFOLDER", SourceFolder("codes"), "--DBConfig", "not encrypted")));

        Assert.Contains("public class D_dwexport_state", Model(dir, "D_dwexport_state"));
    }

    [Fact]
    public void With_a_cache_an_unchanged_DataWindow_is_exported_again_only_when_its_model_is_gone()
    {
        var dir = ServiceHost.CopySample();
        var args = Export(dir, "PBLFOLDER", SourceFolder("codes"), "--CacheDirectory", Path.Combine(dir, "cache"));
        var model = Path.Combine(dir, "AppModels", "app", "Models", "D_dwexport_state.cs");
        Assert.Equal(0, ServiceHost.RunMain(args));

        // The model is overwritten so a second run can be told apart: a re-export would replace
        // "edited".
        File.WriteAllText(model, "edited");
        Assert.Equal(0, ServiceHost.RunMain(args));
        Assert.Equal("edited", File.ReadAllText(model));

        // Once the model is gone, the cache entry alone no longer stops the export.
        File.Delete(model);
        Assert.Equal(0, ServiceHost.RunMain(args));
        Assert.Contains("public class D_dwexport_state", Model(dir, "D_dwexport_state"));
    }

    [Fact]
    public void With_a_cache_a_DataWindow_that_failed_is_exported_once_its_source_is_complete_and_again_when_it_changes()
    {
        var dir = ServiceHost.CopySample();
        var sources = SourceFolder("codes");
        var srd = Path.Combine(sources, "codes", "d_dwexport_state.srd");
        var source = File.ReadAllText(srd);
        var args = Export(dir, "PBLFOLDER", sources, "--CacheDirectory", Path.Combine(dir, "cache"));
        // Only the export header: the DataWindow is read but fails, and no model is written.
        File.WriteAllText(srd, source[..source.IndexOf('\n')], Encoding.UTF8);
        // A failing DataWindow does not fail the command, which still exits with 0.
        Assert.Equal(0, ServiceHost.RunMain(args));

        // The restored source has to be exported even though the cache has already seen this file,
        // so a failed run must not count as done.
        File.WriteAllText(srd, source, Encoding.UTF8);
        Assert.Equal(0, ServiceHost.RunMain(args));
        Assert.Contains("public int? Sort_order { get; set; }", Model(dir, "D_dwexport_state"));

        // Renaming a column changes the source, so the cache lets the DataWindow through again.
        File.WriteAllText(srd, source.Replace("sort_order", "sort_rank"), Encoding.UTF8);
        Assert.Equal(0, ServiceHost.RunMain(args));
        Assert.Contains("public int? Sort_rank { get; set; }", Model(dir, "D_dwexport_state"));
    }

    [Theory]
    [InlineData("missing workspace")]
    [InlineData("DataWindow with SQL, no connection")]
    public void The_command_fails_on(string error)
    {
        var dir = ServiceHost.CopySample();
        var args = error == "missing workspace"
            ? Export(dir, "PBW", Path.Combine(dir, "missing.pbw"))
            : Export(dir, "PBLFOLDER", SourceFolder("orders"));

        Assert.Equal(-1, ServiceHost.RunMain(args));
        // Both failures stop the command before anything is written, so not even the AppModels
        // folder exists.
        Assert.False(Directory.Exists(Path.Combine(dir, "AppModels")));
    }

    [Fact]
    public void Exports_the_DataWindows_of_a_workspace_from_its_targets_libraries()
    {
        var dir = ServiceHost.CopySample();
        var workspace = Directory.CreateTempSubdirectory("dwexport-pbw-").FullName;
        // The workspace lists one target and the target lists one library, each named relative to
        // the workspace folder.
        File.WriteAllText(Path.Combine(workspace, "app.pbw"), "Save Format v3.0(19990112)\n@begin Targets\n 0 \"app.pbt\";\n@end;\n");
        File.WriteAllText(Path.Combine(workspace, "app.pbt"), "Save Format v3.0(19990112)\nappname \"app\";\nLibList \"app.pbl\";\n");
        WriteLibrary(Path.Combine(workspace, "app.pbl"), "d_dwexport_state.srd",
            File.ReadAllText(Path.Combine(Samples, "codes", "d_dwexport_state.srd")));

        Assert.Equal(0, ServiceHost.RunMain(Export(dir, "PBW", Path.Combine(workspace, "app.pbw"))));

        Assert.Contains("[DataWindow(\"d_dwexport_state\", DwStyle.Grid)]", Model(dir, "D_dwexport_state"));
    }

    /// <summary>
    /// A library of the format before PB10 holding one object: the header, one search-tree node
    /// with the object's entry, and the object's source in one data block.
    /// </summary>
    private static void WriteLibrary(string path, string name, string source)
    {
        // The node sits at byte 1024 and the data block at byte 2048. The file is the data offset,
        // a 10-byte block header and the source. For example, a 500-byte source gives a 2558-byte
        // file.
        const int node = 1024, data = 2048;
        var bytes = new byte[data + 10 + Encoding.UTF8.GetByteCount(source)];
        void Put(int offset, byte[] value) => value.CopyTo(bytes, offset);
        Put(0, Encoding.ASCII.GetBytes("HDR*PowerBuilder"));
        Put(node, Encoding.ASCII.GetBytes("NOD*"));
        Put(node + 20, BitConverter.GetBytes((short)1));
        var entry = node + 32;
        Put(entry, Encoding.ASCII.GetBytes("ENT*0600"));
        Put(entry + 8, BitConverter.GetBytes(data));
        // The entry's length and the block's length are both bytes.Length - data - 10, that is,
        // the source's UTF-8 byte count.
        Put(entry + 12, BitConverter.GetBytes(bytes.Length - data - 10));
        // The length counts characters but the name is written as ASCII bytes, so the two agree
        // only for ASCII names.
        Put(entry + 22, BitConverter.GetBytes((short)name.Length));
        Put(entry + 24, Encoding.ASCII.GetBytes(name));
        Put(data, Encoding.ASCII.GetBytes("DAT*"));
        // The block length is cast to short, so it holds only sources of up to 32767 bytes.
        Put(data + 8, BitConverter.GetBytes((short)(bytes.Length - data - 10)));
        Put(data + 10, Encoding.UTF8.GetBytes(source));
        File.WriteAllBytes(path, bytes);
    }
}
