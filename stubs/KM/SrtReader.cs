// Stand-in for the KM kernel's section catalogue reader (COM class "Km.SrtReader"). A catalogue (.srt) is
// UTF-8 text: '#' starts a comment, "NOTE <text>" gives the file's note, every other line is a record of
// ';'-separated fields; a profile record is "<SrtProfEnum member name>;<profile name>;<dimensions in mm>...".
// Records of other kinds (steels) are skipped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace KM
{
    public class SrtReader
    {
        readonly List<string[]> profiles = new List<string[]>();
        int current;

        public string FileName { get; private set; } = "";
        public string FileNote { get; private set; } = "";
        public int ProfCount => profiles.Count;

        // имя профиля k; он же становится текущим для ProfType
        public string this[int k]
        {
            get
            {
                current = k;
                return profiles[k][1];
            }
        }

        public SrtProfEnum ProfType => (SrtProfEnum)Enum.Parse(typeof(SrtProfEnum), profiles[current][0]);

        public bool Open(string path)
        {
            Close();
            if (!File.Exists(path))
                return false;
            FileName = path;
            foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()))
            {
                if (line.StartsWith("NOTE "))
                    FileNote = line.Substring(5).Trim();
                else if (line != "" && !line.StartsWith("#"))
                {
                    string[] fields = line.Split(';').Select(f => f.Trim()).ToArray();
                    if (fields.Length > 1 && Enum.IsDefined(typeof(SrtProfEnum), fields[0]))
                        profiles.Add(fields);
                }
            }
            return true;
        }

        public void Close()
        {
            profiles.Clear();
            FileName = FileNote = "";
            current = 0;
        }
    }
}
