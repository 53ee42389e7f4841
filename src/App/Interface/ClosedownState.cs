/*
 * Four closedown states, numbered 0 to 3 from Open to Closed.
 */
namespace Dorveren.SunSystems.V4.App.Interface
{
    public enum ClosedownState
    {
        Open             = 0,
        CloseFunction    = 1,
        CloseApplication = 2,
        Closed           = 3,
    }
}
