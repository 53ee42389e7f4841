using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.Util.CommandLine;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4
{
    /// <summary>
    /// What the test fixtures share: a folder of their own holding the built users.xml, the
    /// controller pre-initialized against it as the start does, the engine's blocks, and the
    /// private fields that Initialize and the engine would otherwise set.
    /// </summary>
    internal static class TestSupport
    {
        public const string USERS_FILE = "users.xml";

        /// <summary>
        /// A new folder under the temp folder with a copy of the built users.xml.
        /// </summary>
        public static string NewFolder(string prefix)
        {
            string dir = Path.Combine(Path.GetTempPath(), prefix + "_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, USERS_FILE), Path.Combine(dir, USERS_FILE));
            return dir;
        }

        /// <summary>
        /// The sign-in context of the folder's users.xml.
        /// </summary>
        public static Dorveren.SunSystems.App.ApplicationContext NewContext(string dir)
        {
            return new Dorveren.SunSystems.App.ApplicationContext(Path.Combine(dir, USERS_FILE));
        }

        /// <summary>
        /// A controller pre-initialized against the context with no command-line arguments.
        /// </summary>
        public static SunSystems4Controller PreInitialize(Dorveren.SunSystems.App.ApplicationContext context)
        {
            SunSystems4Controller controller = new SunSystems4Controller();
            controller.AddCommandLineArguments(new CommandLine());
            Assert.IsTrue(controller.PreInitialize(context));
            return controller;
        }

        /// <summary>
        /// A block of the given length for the engine's parameters or data, filled with blanks.
        /// </summary>
        public static IntPtr Blanks(int length)
        {
            IntPtr block = Marshal.AllocHGlobal(length);
            Blank(block, length);
            return block;
        }

        public static void Blank(IntPtr block, int length)
        {
            for (int i = 0; i < length; i++)
            {
                Marshal.WriteByte(block, i, (byte)' ');
            }
        }

        public static void SetField(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
        }

        public static T GetField<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
