namespace Dorveren.SunSystems.V4.Common
{
    /// <summary>
    /// Return values of the screen handler callbacks.
    /// </summary>
    public enum TES_RetVal
    {
        TES_RV_OK = 0,
    }
}
