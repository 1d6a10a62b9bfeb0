namespace MyGlobal.FW.Helper;

public static class MyGlobalExtensionsHelper
{
    /// <summary>
    /// True when one argument is the key, with or without a leading '-', '--' or '/', in any case.
    /// </summary>
    public static bool ArgsContientCle(this IEnumerable<string> args, string cle)
        => args.Any(a => string.Equals(a.TrimStart('-', '/'), cle.TrimStart('-', '/'), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Short date, time and milliseconds, e.g. "03/05/2024 14:07:09.123".
    /// </summary>
    public static string ToShortDateAndTimeAndMillisecondString(this DateTime date)
        => date.ToShortDateString() + " " + date.ToString("HH:mm:ss.fff");
}
