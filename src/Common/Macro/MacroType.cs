namespace Dorveren.SunSystems.V4.Common.Macro
{
    /// <summary>
    /// Kinds of macro request. The value is passed on as the field length the first macro line
    /// is cut to; a free-format query comes from no field, so its 0 means no limit.
    /// </summary>
    public enum MacroType
    {
        FREE_FORMAT_QUERY = 0,
    }
}
