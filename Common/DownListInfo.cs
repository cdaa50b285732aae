using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mode;

namespace Common
{
    /// <summary>The saved download queue, restored at start.</summary>
    public static class DownListInfo
    {
        private static readonly object sync = new object();
        private static string FilePath { get { return PubliConfig.ConfigDir + "downlist.json"; } }

        /// <summary>True once the saved queue has been restored.</summary>
        public static bool Start;

        /// <summary>
        /// Read fresh from disk on every access; a missing or unparsable file gives an empty list,
        /// not an error.
        /// </summary>
        public static IEnumerable<JJ_DownInfo> downListInfo
        {
            get
            {
                lock (sync)
                {
                    try
                    {
                        return JsonToDictionary.JSONToObject<List<JJ_DownInfo>>(File.ReadAllText(FilePath));
                    }
                    catch
                    {
                        return new List<JJ_DownInfo>();
                    }
                }
            }
        }

        public static void Add(JJ_DownInfo info)
        {
            // Any entry equal to info under Same is dropped first, so adding again replaces it and
            // moves it to the end.
            Save(downListInfo.Where(i => !Same(i, info)).Concat(new[] { info }));
        }

        public static void Remove(JJ_DownInfo info)
        {
            Save(downListInfo.Where(i => !Same(i, info)));
        }

        /// <summary>
        /// Two entries are one download when Av, P, Type and dirPath all match.
        /// </summary>
        private static bool Same(JJ_DownInfo a, JJ_DownInfo b)
        {
            return a.PInfo.Av == b.PInfo.Av && a.PInfo.P == b.PInfo.P && a.PInfo.Type == b.PInfo.Type && a.PInfo.dirPath == b.PInfo.dirPath;
        }

        private static void Save(IEnumerable<JJ_DownInfo> list)
        {
            lock (sync)
            {
                Directory.CreateDirectory(PubliConfig.ConfigDir);
                File.WriteAllText(FilePath, JsonToDictionary.ObjectToJSON(list.ToList()));
            }
        }
    }
}
