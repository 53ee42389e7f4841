using System.Collections.Generic;
using Dorveren.SunSystems.V4.UI.Model;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Orders screen elements as they come on the screen: by line, then by start column, then by
    /// field number. Null elements come first.
    /// </summary>
    public class FieldSequenceComparer : IComparer<ScreenElement>
    {
        public int Compare(ScreenElement x, ScreenElement y)
        {
            if (x == null || y == null)
            {
                return (x == null ? 0 : 1) - (y == null ? 0 : 1);
            }
            if (x.Line != y.Line)
            {
                return x.Line.CompareTo(y.Line);
            }
            if (x.Start != y.Start)
            {
                return x.Start.CompareTo(y.Start);
            }
            return x.FieldNumber.CompareTo(y.FieldNumber);
        }
    }
}
