// Stand-in for the namespace QuestSystem of an outside library: the game only names it in using lines.
namespace QuestSystem
{
    internal static class NamespaceMarker
    {
    }
}
