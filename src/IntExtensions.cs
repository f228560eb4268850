using System.Collections.Generic;

public static class IntExtensions
{
    private static Dictionary<int, string> lookup = new Dictionary<int, string>();

    /// <summary>
    /// The number's decimal text, made once per number and then reused.
    /// </summary>
    public static string ToStringLookup(this int value)
    {
        string text;
        if (!lookup.TryGetValue(value, out text))
        {
            text = value.ToString();
            lookup.Add(value, text);
        }
        return text;
    }
}
