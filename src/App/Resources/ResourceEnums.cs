/*
 * Declares a short-backed field type enum and an internal message return status enum.
 */
namespace Dorveren.SunSystems.V4.App.Resources
{
    public enum FieldType : short
    {
        Default  = 0,
        ComboBox = 1,
        CheckBox = 2,
        Calendar = 3,
    }

    internal enum MessageReturnStatus
    {
        Success         = 0,
        Failure         = 2,
        NoMesgFileFound = 3,
    }
}
