public class AndroidStreamingAssets
{
    /// <summary>
    /// Holds no entries, so any loop over this array does nothing.
    /// </summary>
    public static readonly string[] files =
    {

    };
}
