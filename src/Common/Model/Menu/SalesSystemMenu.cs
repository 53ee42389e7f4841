namespace Dorveren.SunSystems.V4.Common.Model.Menu
{
    /// <summary>
    /// Function codes of the sales (SO) system menu.
    /// </summary>
    public class SalesSystemMenu
    {
        public enum FunctionCodes
        {
            InvoiceAudit,
        }
    }
}
