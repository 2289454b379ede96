/*
 * Keeps settings in an INI file on disk and holds no state between calls except the path. Every
 * read and every write loads the whole file again. Read goes through GetAllKeyValues, which walks
 * the lines with SectionName and SplitKeyValue. Write walks the same two helpers to find the key,
 * or the place to insert it, then hands the whole line list to Save, which rewrites the file. I/O
 * errors on either side are caught and only logged to the debug output, so a failed read looks
 * like an empty file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Battery_Simulator
{
    /// <summary>
    /// Reads and writes Windows INI files ([section], key=value). Section and key names match
    /// without regard to case; a missing file, section or key reads as "".
    /// </summary>
    public class INIHelper
    {
        private readonly string path;

        public INIHelper(string path)
        {
            this.path = path;
        }

        private List<string> ReadLines()
        {
            try
            {
                // A null or empty path gives an empty list, the same result as a file that does
                // not exist.
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    return new List<string>(File.ReadAllLines(path, Encoding.Default));
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("### INI ### read " + path + ": " + ex.Message);
            }
            return new List<string>();
        }

        private static string SectionName(string line)
        {
            string t = line.Trim();
            // "[ Main ]" gives "Main". Any other line gives null, which is how callers tell
            // section headers from the other lines.
            if (t.StartsWith("[") && t.EndsWith("]"))
                return t.Substring(1, t.Length - 2).Trim();
            return null;
        }

        private static bool SplitKeyValue(string line, out string key, out string value)
        {
            key = value = null;
            string t = line.Trim();
            // Blank lines and lines starting with ';' or '#' are not entries.
            if (t.Length == 0 || t[0] == ';' || t[0] == '#')
                return false;
            int eq = t.IndexOf('=');
            // Rejects lines with no '=' (eq is -1) and lines starting with '=' (empty key). Only
            // the first '=' splits, so "a = b = c" gives key "a" and value "b = c".
            if (eq <= 0)
                return false;
            key = t.Substring(0, eq).Trim();
            value = t.Substring(eq + 1).Trim();
            return true;
        }

        /// <summary>
        /// Gives the keys and values of a section in file order, or empty arrays when the section
        /// is absent.
        /// </summary>
        public void GetAllKeyValues(string section, out string[] keys, out string[] values)
        {
            List<string> keyList = new List<string>();
            List<string> valueList = new List<string>();
            bool inSection = false;
            foreach (string line in ReadLines())
            {
                string name = SectionName(line);
                if (name != null)
                {
                    // If a section appears twice, the keys of both copies are collected, because
                    // inSection turns back on at each matching header. Lines before the first
                    // header are never collected.
                    inSection = string.Equals(name, section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                string key, value;
                if (inSection && SplitKeyValue(line, out key, out value))
                {
                    keyList.Add(key);
                    valueList.Add(value);
                }
            }
            keys = keyList.ToArray();
            values = valueList.ToArray();
        }

        public string Read(string section, string key)
        {
            string[] keys, values;
            GetAllKeyValues(section, out keys, out values);
            // The first match in file order wins when a key is repeated.
            for (int i = 0; i < keys.Length; i++)
            {
                if (string.Equals(keys[i], key, StringComparison.OrdinalIgnoreCase))
                    return values[i];
            }
            // An absent key and a key with an empty value both give "".
            return "";
        }

        /// <summary>
        /// Sets key=value in the section, creating the file, the section or the key as needed.
        /// </summary>
        public void Write(string section, string key, string value)
        {
            if (string.IsNullOrEmpty(path))
                return;
            List<string> lines = ReadLines();
            int sectionStart = -1;
            int insertAt = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string name = SectionName(lines[i]);
                if (name != null)
                {
                    // Stops at the next header after the matching one, so only the first copy of a
                    // repeated section is searched or extended.
                    if (sectionStart >= 0)
                        break;
                    if (string.Equals(name, section, StringComparison.OrdinalIgnoreCase))
                        insertAt = sectionStart = i + 1;
                    continue;
                }
                if (sectionStart < 0)
                    continue;
                string k, v;
                if (SplitKeyValue(lines[i], out k, out v))
                {
                    if (string.Equals(k, key, StringComparison.OrdinalIgnoreCase))
                    {
                        // The line is rebuilt from the given key, so old spacing and the stored
                        // key's case are replaced.
                        lines[i] = key + "=" + value;
                        Save(lines);
                        return;
                    }
                }
                // Moves the insert point past the last non-blank line of the section. Example:
                // "[S]" at 0, "a=1" at 1, a blank at 2 and "[T]" at 3 give insertAt 2, so the new
                // key lands before the blank line.
                if (lines[i].Trim().Length > 0)
                    insertAt = i + 1;
            }
            if (sectionStart < 0)
            {
                // A missing section is appended at the end of the file, and the key goes right
                // after its header.
                lines.Add("[" + section + "]");
                insertAt = lines.Count;
            }
            lines.Insert(insertAt, key + "=" + value);
            Save(lines);
        }

        private void Save(List<string> lines)
        {
            try
            {
                // A bare file name gives an empty directory, so no folder is created for it.
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                File.WriteAllLines(path, lines.ToArray(), Encoding.Default);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("### INI ### write " + path + ": " + ex.Message);
            }
        }
    }
}
