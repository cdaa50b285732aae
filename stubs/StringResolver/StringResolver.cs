// STAND-IN for the main program's hidden strings (control names, texts, fonts, resource keys,
// settings keys, a process name). Their values are not known and are not decoded here: each id
// gives a distinct placeholder that is never empty. One lookup stands under the five names the
// program calls.
namespace QuavaZa
{
    public static class StringResolver
    {
        public static string Get(int id)
        {
            return "s" + id;
        }

        public static string GetStr(int id) { return Get(id); }
        public static string GetString(int id) { return Get(id); }
        public static string JxwlqcXLXv(int id) { return Get(id); }
        public static string Resolve(int id) { return Get(id); }
    }
}

// Namespaces the program names in its usings, whose contents are not known.
namespace UpdateMsg { internal static class Namespace { } }
namespace sUAsxPAtnJZZO0xXWK { internal static class Namespace { } }
