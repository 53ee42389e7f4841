using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Dorveren.SunSystems.V4.App.Resources
{
    public class TemplateFile
    {
        [DllImport("ResourceAccess", EntryPoint = "GETTEMPLATE")]
        private static extern int GetTemplate(byte[] buff);

        /// <summary>
        /// The request starts with a 2-digit language code and an 8-character name, e.g. "1" and
        /// "100" give "01100" followed by five spaces. The native call overwrites the same buffer
        /// with the reply.
        /// </summary>
        public IList<byte[]> GetTemplate(String templateName, String langcode, System.Text.Encoding encoding)
        {
            // getTemplate(CHAR, void *, CSYMBOL *);
            // derived from the c interface which looks like:
            // EXTFUNCTION getTemplate(char *templateout, void *refvals, CSYMBOL *severity)

            // may need to pad back to 160 chars if "" are being trimmed as they become \0
            templateName = templateName.PadRight(8);
            langcode = langcode.PadLeft(2, '0');

            String tmplname = langcode + templateName;
            // With 64100 bytes and the 10-byte prefix skipped, there are at most 400 full 160-byte
            // lines plus a 90-byte tail.
            byte[] readbuff = new byte[64000 + 100];
            byte[] tmplex = encoding.GetBytes(tmplname);
            Array.Copy(tmplex, readbuff, tmplex.Length);

            GetTemplate(readbuff);

            const int READLENGTH = 160;
            
            IList<byte[]> lines = new List<byte[]>();

            // Assumption is that the values will be a string up to 160 chars and then a \0 terminator in pos 161
            // we will drop the 1st entry (language and template name) after this...
            int pos = tmplname.Length; // this takes us past the SP returned language code
            // Reading stops at the first slice that is empty or all blanks. Trailing whitespace is
            // trimmed from each kept line, so lines vary in length.
            while (pos < readbuff.Length)
            {
                int len = Math.Min(readbuff.Length - pos, READLENGTH);
                String data = encoding.GetString(readbuff, pos, len).TrimEnd('\0');
                if (data == null || data.Trim().Length == 0) break; // NOTE !!!!! SP may send a trailing blank row !!!!!!!
                byte[] line = encoding.GetBytes(data.TrimEnd());
                lines.Add(line);
                pos += len;
            }

            return lines;
        }
    }
}
