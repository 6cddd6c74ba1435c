// Stand-in for the maker's socket provider: the spool wire format that this client and the job
// scheduler stand-in share. One request a line: the command text, then a tab and
// NAME=VALUE for each parameter. A reply is zero or more "R" lines of tab-separated fields, closed
// by "E" (done), "M" (more: send the command again) or "X" and a tab and an error message. Values
// escape backslash, tab, CR and LF as \\ \t \r \n.
using System.Collections.Generic;
using System.Text;

namespace Halcyon.Sockets
{
    public static class SocketProtocol
    {
        public static string Escape(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        public static string Unescape(string value)
        {
            var text = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    char next = value[++i];
                    text.Append(next == 't' ? '\t' : next == 'r' ? '\r' : next == 'n' ? '\n' : next);
                }
                else
                    text.Append(value[i]);
            }
            return text.ToString();
        }

        /// <summary>
        /// Splits a line on its tabs and unescapes each part.
        /// </summary>
        public static string[] Split(string line)
        {
            var parts = line.Split('\t');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = Unescape(parts[i]);
            return parts;
        }

        public static string Request(string commandText, IEnumerable<KeyValuePair<string, string>> parameters)
        {
            var line = new StringBuilder(commandText.Trim());
            foreach (var parameter in parameters)
                line.Append('\t').Append(parameter.Key).Append('=').Append(Escape(parameter.Value));
            return line.ToString();
        }
    }
}
