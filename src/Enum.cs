/*
 * Declares macro modes and print types, each numbered from zero.
 */
namespace Dorveren.SunSystems.V4 {
	
	public enum MacroMode { Background, Echo, Interactive };
	
	public enum PrintType { TextPages, Text, Image };

}
