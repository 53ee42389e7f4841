namespace Dorveren.SunSystems.V4.Common
{
    /// <summary>
    /// The code under which the default restrictions are kept: they apply when no database is
    /// chosen or the chosen one has none (attribute defaultCode of the Restrictions data file).
    /// </summary>
    public class SunSystem4DefaultCode : SunSystem4Code
    {
        private static readonly SunSystem4DefaultCode _instance = new SunSystem4DefaultCode();

        private SunSystem4DefaultCode()
            : base("defaultCode", "DEF")
        {
        }

        public static new SunSystem4DefaultCode Instance
        {
            get { return _instance; }
        }
    }
}
