/*
 * Names the one-letter response codes used for yes, no, main and exit answers.
 */
namespace Dorveren.SunSystems.V4.App.Interface
{
	public static class BaseResponseTable
	{
        public static string Yes = "Y";
        public static string No = "N";
        public static string Main = "M";
        public static string Exit = "X";
	}
}
