/// <summary>
/// Holds one string that can be read and replaced, starting out empty.
/// </summary>
internal sealed class DataHolder
{
    private string data = string.Empty;

    public string Data
    {
        get
        {
            return this.data;
        }

        set
        {
            this.data = value;
        }
    }
}
