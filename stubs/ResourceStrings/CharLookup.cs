// STAND-IN: the real CharLookup resolves the hidden strings of the two Chinese language tables
// (Common/lang). Their values are not known and are not decoded here: each id gets a
// distinct placeholder, never empty, so that the tables keep distinct keys.
namespace ResourceStrings
{
    public static class CharLookup
    {
        public static string XY1rCuuJks(int id)
        {
            return "[" + id + "]";
        }
    }
}
