/*
 * Stores settings as key=value lines. Every get and every set rereads the whole file. A set then
 * rewrites the file from the merged entries. A missing file reads as empty, so GetEntry returns
 * the default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WelroLio
{
    /// <summary>
    /// The browser's settings, kept as "key=value" lines in one plain file in the user's
    /// application-data folder.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Resolved once, when the class is first used. The folder is created only by the first
        /// SetEntry.
        /// </summary>
        private static readonly string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BelreRix", "settings.txt");

        public static string GetEntry(string key, string defaultValue)
        {
            return Read().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetEntry(string key, string value)
        {
            Dictionary<string, string> entries = Read();
            // Adds or replaces the key, and keeps every other entry read from disk.
            entries[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, entries.Select(entry => entry.Key + "=" + entry.Value));
        }

        private static Dictionary<string, string> Read()
        {
            var entries = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int split = line.IndexOf('=');
                    // Lines with no '=' or starting with '=' are skipped. The value keeps
                    // everything after the first '=', so "a=b=c" gives key "a" and value "b=c". A
                    // repeated key keeps its last value.
                    if (split > 0)
                        entries[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
            return entries;
        }
    }
}
