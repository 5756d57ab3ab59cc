using System.Globalization;

/// <summary>
/// The library keeps its strings out of the source. Each id stands for itself: its invariant
/// decimal text serves as a key segment and a parameter name.
/// </summary>
internal static class Messages
{
    public static string Get(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
