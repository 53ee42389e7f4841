/*
 * Holds the numeric action codes that ScreenPanel uses to look up and show its action buttons.
 */
using System.Windows.Forms;
using Dorveren.SunSystems.V4.UI.Model;

namespace Dorveren.SunSystems.V4.UI
{
    public class ActionCodes
    {
        public const int Next = 48;
        public const int Examine = 29;
        public const int Delete = 23;
        public const int Amend = 1;
        public const int Create = 15;

    }
}
