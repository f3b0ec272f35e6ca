// Stand-in for the program's string table. The real table is hidden and is not recovered here:
// ls returns the number itself followed by "|*", so that every string stays distinct and the one
// that is set as the file dialog's filter stays a valid filter that lists every file.
internal static class StringTable
{
    internal static string ls(int id)
    {
        return id.ToString() + "|*";
    }
}
