namespace Dorveren.SunSystems.V4.Common.Model.Restriction
{
    /// <summary>
    /// State of a restricted function. FullAccess and NotSet allow the function even in a
    /// disabled system; Enabled allows it only in an enabled one; Disable refuses it.
    /// </summary>
    public enum EnableState
    {
        NotSet,
        Enabled,
        FullAccess,
        Disable,
    }
}
