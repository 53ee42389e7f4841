namespace Dorveren.SunSystems.V4.App.Interface
{
    /// <summary>
    /// This class returns the action status for the action
    /// invoked by the application
    /// </summary>
    public class ScreenHandlerStatus
    {
        /// <summary>
        /// Indicates that the action has be completed succesfully
        /// </summary>
        public const int Success = 0;

        /// <summary>
        /// Indicates that the action has not been processed
        /// </summary>
        public const int NotProcessed = 1;

        /// <summary>
        /// Indicates that the action is processed asynchronously
        /// </summary>
        public const int ProcessedAsynchronously = 100;

        /// <summary>
        /// When Sun32.dll is not available
        /// </summary>
        public const int Sun32DllNotFound = 1000;

        /// <summary>
        /// ScreenHandlerStatus
        /// </summary>
        public ScreenHandlerStatus()
        {
        }
    }
}
