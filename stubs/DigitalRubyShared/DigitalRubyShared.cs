// Stand-in for the gesture library's namespace DigitalRubyShared: the game only names it in using lines.
namespace DigitalRubyShared
{
    internal static class NamespaceMarker
    {
    }
}
