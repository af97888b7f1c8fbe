// Stand-in for the SimpleJSON library: the game only names its namespace in a using line (no member of
// it is called), so this answers that line.
namespace SimpleJSON
{
    internal static class NamespaceMarker
    {
    }
}
