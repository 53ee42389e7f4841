/*
 * Loads SSSYSTEM.DAT from the given directory into one ASCII string at construction and returns
 * fixed-position slices of it on request.
 */
using System.IO;
using System.Text;

namespace Dorveren.SunSystems.V4.App.Resources
{
    /// <summary>
    /// Use to read data from SSSYSTEM.DAT
    /// </summary>
    public class DataFile
    {
        public DataFile(string sunsystemsDir)
        {
            string file = string.Format(@"{0}\SSSYSTEM.DAT", sunsystemsDir);
            _dataLine = System.IO.File.ReadAllText(file, Encoding.ASCII);
        }

        /// <summary>
        /// Substring throws ArgumentOutOfRangeException when startIndex plus length runs past the
        /// end of the loaded text.
        /// </summary>
        public string GetData(int startIndex, int length)
        {
            return _dataLine.Substring(startIndex, length);
        }

        private string _dataLine;
    }
}
