using System.Diagnostics;

namespace PowerServer.NetBuild.Cli;

/// <summary>
/// Watches the process that started the tool and raises the stop callback when it exits.
/// </summary>
class ProcessWatcher
{
    private Action? _onStop;

    public void OnStop(Action action)
    {
        _onStop = action;
    }

    public void Start(int pid)
    {
        Process process;
        try {
            process = Process.GetProcessById(pid);
        } catch (ArgumentException) {
            // The owner is already gone.
            _onStop?.Invoke();
            return;
        }

        _ = Task.Run(async () => {
            await process.WaitForExitAsync();
            _onStop?.Invoke();
        });
    }
}
