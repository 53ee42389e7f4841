namespace Dorveren.SunSystems.V4
{
    /// <summary>
    /// Special-mark requests of the toolbar actions. Each value is the mark character that
    /// InteractiveScreenModel.HandleSpecialMarks handles: '.' copies the previous value, ':'
    /// duplicates to the end, '&amp;' opens a lookup.
    /// </summary>
    public enum CustomDialogRequest
    {
        COPY = '.',
        DUPLICATE = ':',
        LOOKUP = '&',
    }
}
