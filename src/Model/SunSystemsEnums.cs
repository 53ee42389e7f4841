/*
 * Declares short-backed function types numbered 0 to 6 and link category codes.
 */
namespace Dorveren.SunSystems.V4.Model
{
    /// <summary>
    /// Stored as short.
    /// </summary>
    public enum FunctionType : short
    {
        Internal               = 0,
        External               = 1,
        Artificial             = 2,
        Url                    = 3,
        File                   = 4,
        Application            = 5,
        Report                 = 6,
    }

    public enum CategoryTypes : short
    {
        /// <summary>
        /// Category codes are explicit and consecutive, running from 79 to 82 rather than from
        /// zero.
        /// </summary>
        ReportLinks            = 79,
        ApplicationLinks       = 80,
        FileLinks              = 81,
        UrlLinks               = 82,
    }
}
