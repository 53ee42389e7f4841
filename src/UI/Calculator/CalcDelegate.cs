/*
 * Callback signatures for the calculator; only the macro one takes content.
 */
namespace Dorveren.SunSystems.V4.UI.Calculator {
	public delegate void CopyOutDelegate();
	public delegate void RecordMacroDelegate(string content);
	public delegate void ExitDelegate();
	public delegate void CalcShownDelegate();
}
