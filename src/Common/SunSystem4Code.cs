using System;
using System.Xml;

namespace Dorveren.SunSystems.V4.Common
{
    /// <summary>
    /// The code under which the restrictions of SunSystems 4 itself are kept, for use when no
    /// database is chosen (attribute sunSystem4Code of the Restrictions data file).
    /// </summary>
    public class SunSystem4Code
    {
        private static readonly SunSystem4Code _instance = new SunSystem4Code("sunSystem4Code", "SS4");

        private readonly string _code;

        protected SunSystem4Code(string attributeName, string defaultValue)
        {
            XmlDocument document = Sun4DataStore.Load(Sun4DataStore.RESTRICTIONS_FILE);
            string code = document.DocumentElement.GetAttribute(attributeName);
            _code = String.IsNullOrEmpty(code) ? defaultValue : code;
        }

        public static SunSystem4Code Instance
        {
            get { return _instance; }
        }

        public string Code
        {
            get { return _code; }
        }
    }
}
