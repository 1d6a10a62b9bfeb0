// Stand-in for the obfuscator's hidden-string table (StringTable.br): the texts are not decoded
// (PLAN decision 6); each call returns a visible marker of its key instead.
internal static class StringTable
{
    internal static string br(int cle) => "[br:" + cle + "]";
}
