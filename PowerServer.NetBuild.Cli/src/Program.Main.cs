/*
 * Parses the arguments, optionally links cancellation to an owner process, then runs each
 * requested command in order through the host. It returns 0 only when every command succeeds, and
 * -1 on the first failure or on any exception.
 */
namespace PowerServer.NetBuild.Cli;

class Program
{
    [MTAThread]
    static async Task<int> Main(string[] args)
    {
        try {
            Console.OutputEncoding = System.Text.Encoding.UTF8;

            using (var host = new NetBuildHost()) {
                using (var cts = new CancellationTokenSource()) {
                    var options = OptionsParser.Parse(args);

                    //停止信号
                    if (options.Parameters.TryGetValue("OwnerPID", out string? pid) && int.TryParse(pid, out int ownerPID) && ownerPID > 0) {
                        // A stop from the watcher cancels the token shared by all commands, so
                        // running work can see it.
                        var watcher = new ProcessWatcher();
                        watcher.OnStop(() => cts.Cancel());
                        watcher.Start(ownerPID);
                    }

                    foreach (var com in options.Commands) {
                        var cmd = host.GetCommand(com);

                        var ret = await cmd.ExcuteAsync(options, cts.Token);
                        if (!ret) {
                            return -1;
                        }
                    }

                    return 0;
                }
            }
        } catch (Exception ex) {
            // Exceptions are reported with an E prefix.
            Console.WriteLine("E " + ex.Message);
        }

        return -1;
    }
}
