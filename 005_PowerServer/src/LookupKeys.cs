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
}
