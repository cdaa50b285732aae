/*
 * Looks up UI text by key in the language named by PubliConfig.Language. The static constructor
 * registers the built-in tables under several names. The first GetMsg call then loads every .json
 * file in PubliConfig.LanguageDir and adds or replaces a table named after each file. Unknown
 * languages and missing keys fall back to the "Zh-CN" table, and any failure returns an empty
 * string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Common.lang;

namespace Common
{
    public static class Language
    {
        static Language()
        {
            ZH_CN = ChineseCharacterMap.Default;
            EN_US = EnglishUsLocale.Default;
            ZH_HK = HongKongCharacterMap.Default;
            dicList = new Dictionary<string, Dictionary<string, string>>() {
                { "简体中文",ZH_CN },{ "繁體中文",ZH_HK },{ "English",EN_US },{ "Zh-CN",ZH_CN }
            };
            // Starts true so the first GetMsg runs init; init clears it, so the directory is
            // scanned only once.
            IsInit = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMsg(string Key)
        {
            try
            {
                if (IsInit) init();
                // A language name with no table uses Zh-CN; a key that is also missing there
                // throws KeyNotFoundException, which the catch turns into "".
                if (!dicList.ContainsKey(PubliConfig.Language))
                {
                    return dicList["Zh-CN"][Key].Replace("MotioneyePCClient", "MotioneyePCClient");
                }
                else if (dicList[PubliConfig.Language].ContainsKey(Key))
                {
                    return dicList[PubliConfig.Language][Key].Replace("MotioneyePCClient", "MotioneyePCClient");
                }
                else {
                    return dicList["Zh-CN"][Key].Replace("MotioneyePCClient", "MotioneyePCClient");
                }
            }
            catch
            {
                return "";
            }
        }
        

        /// <summary>
        /// Numeric keys are looked up as their decimal string, so 12 reads key "12".
        /// </summary>
        public static string GetMsg(int Key)
        {
            return GetMsg(Key.ToString());
        }

        private static Dictionary<string, string> ZH_CN;
        private static Dictionary<string, string> EN_US;
        private static Dictionary<string, string> ZH_HK;

        private static Dictionary<string, Dictionary<string, string>> dicList;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void init()
        {
            // Cleared first so that an exception or an empty directory still prevents a rescan on
            // later calls.
            IsInit = false;
            var dir = new System.IO.DirectoryInfo(PubliConfig.LanguageDir);
            // A newly created directory has no files, so only the built-in tables are used.
            if (!dir.Exists)
            {
                dir.Create();
                return;
            }
            var files = dir.GetFiles();
            foreach (var fi in files)
            {
                if (fi.Extension.ToLower() != ".json") continue;
                // A file that cannot be read or parsed is skipped, and any existing table under
                // that name stays unchanged.
                try
                {
                    // For example, "English.json" gives key "English" and replaces the built-in
                    // English table; a "Zh-CN.json" would replace the fallback table.
                    string key = fi.Name.Replace(fi.Extension, "");
                    string json = System.IO.File.ReadAllText(fi.FullName);
                    if (dicList.ContainsKey(key)) dicList[key] = JsonToDictionary.JSONToObject<Dictionary<string, string>>(json);
                    else dicList.Add(key, JsonToDictionary.JSONToObject<Dictionary<string, string>>(json));
                }
                catch { }
            }
        }

        private static bool IsInit;
    }


}
