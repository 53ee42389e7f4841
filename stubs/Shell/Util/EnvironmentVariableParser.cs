// Stand-in for the host navigator shell's utilities (Dorveren.SunSystems.App.Util): expands the
// environment variables (%NAME%) in a path or command.
using System;

namespace Dorveren.SunSystems.App.Util
{
    public static class EnvironmentVariableParser
    {
        public static string Parse(string value)
        {
            return value == null ? null : Environment.ExpandEnvironmentVariables(value);
        }
    }
}
