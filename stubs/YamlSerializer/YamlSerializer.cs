// Stand-in for the YAML library the code names (System.Yaml.Serialization.YamlSerializer), which no
// registry serves. Only what DataStructure.YAML/DeYAML call: Serialize(object) -> string and
// Deserialize(string) -> object[] (one entry per document). It writes and reads what they are
// given, string arrays, as a YAML block sequence of double-quoted scalars.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace System.Yaml.Serialization
{
    public class YamlSerializer
    {
        public string Serialize(object obj)
        {
            var sb = new StringBuilder("---\n");
            if (obj is IEnumerable list && !(obj is string))
            {
                foreach (var item in list)
                    sb.Append("- ").Append(Scalar(item)).Append('\n');
            }
            else
                sb.Append(Scalar(obj)).Append('\n');
            return sb.Append("...\n").ToString();
        }

        public object[] Deserialize(string yaml)
        {
            var docs = new List<object>();
            List<string> seq = null;
            object single = null;
            bool inDoc = false;
            foreach (var raw in yaml.Replace("\r", "").Split('\n'))
            {
                var line = raw.TrimEnd();
                if (line.Length == 0) continue;
                if (line == "---" || line == "...")
                {
                    if (inDoc) docs.Add(seq != null ? seq.ToArray() : single);
                    inDoc = line == "---"; seq = null; single = null;
                    continue;
                }
                inDoc = true;
                // Only one-line scalars and "- " items are read in this stub, so mappings, flow
                // style and nested sequences come back as plain strings, unlike a full YAML
                // parser.
                if (line.StartsWith("- ") || line == "-")
                    (seq ?? (seq = new List<string>())).Add(Unquote(line.Length > 1 ? line.Substring(2) : ""));
                else
                    single = Unquote(line);
            }
            if (inDoc) docs.Add(seq != null ? seq.ToArray() : single);
            return docs.ToArray();
        }

        static string Scalar(object o)
        {
            if (o == null) return "~";
            var s = o.ToString();
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        static string Unquote(string s)
        {
            s = s.Trim();
            if (s == "~" || s == "null") return null;
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
                return s.Substring(1, s.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\");
            return s;
        }
    }
}
