internal sealed class LookupKeys
{
    /// <summary>
    /// Second and third keys resolve the same number, so they hold equal strings.
    /// </summary>
    private static readonly string FirstKey = StringResolver.Resolve(-1034324029);
    private static readonly string SecondKey = StringResolver.Resolve(-1034324175);
    private static readonly string ThirdKey = StringResolver.Resolve(-1034324175);
    private static readonly string FourthKey = StringResolver.Resolve(-1034324162);
    private static readonly string FifthKey = StringResolver.Resolve(-1034324220);
    private static readonly string SixthKey = StringResolver.Resolve(-1034324142);

    /// <summary>
    /// Runs the verification program a client sends against the server's files. The program's
    /// entry is named by the keys above, which are the code's own hidden texts and are not
    /// decoded here, so no program is run: the verification gives nothing and the client is told
    /// it failed.
    /// </summary>
    public static string Resolve(System.IO.Stream program, string serverAssemblyPath) => Resolve(program, new object[] { serverAssemblyPath });

    public static string Resolve(System.IO.Stream program, object[] arguments) => null;
}
