/*
 * Maps file extensions to MIME types with a table the static constructor loads once from an
 * embedded resource; extension lookups fall back to a default type, while reverse lookups scan
 * every entry.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ECSWebService
{
    public class MimeIdentifier
    {
        private static Dictionary<string, string> _mimetypes;

        static MimeIdentifier()
        {
            _mimetypes = new Dictionary<string, string>();

            Assembly asm = Assembly.GetExecutingAssembly();
            Stream stream = asm.GetManifestResourceStream("AlneRio.ECS.WebServices.mimetypes.dat");
            StreamReader sr = new StreamReader(stream);
            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                // Whitespace split: the first token is the extension key, the second the MIME
                // type; Add throws on a repeated extension.
                string[] data = line.Split();
                _mimetypes.Add(data[0], data[1]);
            }
        }

        public static string GetMimeType(string ext)
        {
            // ".PDF" becomes "pdf", so table keys only match if stored lowercase without dots.
            string e = ext.Replace(".", "").ToLower();

            string mime = _mimetypes.ContainsKey(e) ? _mimetypes[e] : "application/octet-stream";

            return mime;
        }

        public static IEnumerable<string> GetExtensions(string mime)
        {
            return _mimetypes.Where(kvp => kvp.Value == mime).Select(kvp => kvp.Key.Trim());
        }
    }
}
