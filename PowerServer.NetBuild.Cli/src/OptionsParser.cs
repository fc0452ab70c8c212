namespace PowerServer.NetBuild.Cli;

/// <summary>
/// Reads "&lt;Command&gt; [&lt;Command&gt;...] --Name value ... [-- extra arguments]".
/// </summary>
static class OptionsParser
{
    public static CommandOptions Parse(string[] args)
    {
        var options = new CommandOptions();
        for (int i = 0; i < args.Length; i++) {
            var arg = args[i];
            // Everything after "--" is passed on as it is, even text that looks like a command or
            // an option.
            if (arg == "--") {
                options.ExtraParameters.AddRange(args.Skip(i + 1));
                break;
            }

            if (arg.StartsWith("--")) {
                if (i + 1 >= args.Length) {
                    throw new ArgumentException(string.Format(Lang.PARAMETERVALUENOTFOUND_EXCEPTION, arg));
                }
                // The name is stored without its dashes. A repeated option keeps its last value,
                // and the next argument is taken as the value even if it starts with "--".
                options.Parameters[arg.Substring(2)] = args[++i];
            } else if (Enum.TryParse(arg, true, out CommandType command) && Enum.IsDefined(command)) {
                options.Commands.Add(command);
            } else {
                throw new ArgumentException(string.Format(Lang.COMMANDNOTFOUND_EXCEPTION, arg));
            }
        }
        return options;
    }
}
