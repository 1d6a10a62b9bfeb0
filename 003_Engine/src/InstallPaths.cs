/*
 * Holds one static path made by expanding environment variables in one table string and appending
 * a second string.
 */
using System;

internal static partial class InstallPaths
{
    private static readonly string ea = Environment.ExpandEnvironmentVariables(StringTable.br(-674646447)) + StringTable.br(-674646453);
}
