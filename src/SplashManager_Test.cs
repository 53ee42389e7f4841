using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.UI;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4
{
    /// <summary>
    /// The splash: the logo of the install folder on a borderless form of its size, on its own
    /// thread until the host closes it. (OpenSplash starts that thread only in an interactive
    /// session, which Mono never reports, so the thread is started here as OpenSplash does.)
    /// </summary>
    [TestFixture]
    public class SplashManager_Test
    {
        [Test, Timeout(20000)]
        public void SplashShowsTheLogoUntilClosed()
        {
            FieldInfo formField = typeof(SplashManager).GetField("_form", BindingFlags.NonPublic | BindingFlags.Static);
            typeof(SplashManager).GetField("_installDir", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            MethodInfo show = typeof(SplashManager).GetMethod("ShowSplashForm", BindingFlags.NonPublic | BindingFlags.Static);
            Thread thread = new Thread(delegate() { show.Invoke(null, null); });
            thread.Start();

            SplashForm form = null;
            while (form == null || !form.Visible)
            {
                Thread.Sleep(50);
                form = (SplashForm)formField.GetValue(null);
            }
            Assert.AreEqual(FormBorderStyle.None, form.FormBorderStyle);
            using (Image logo = Image.FromFile(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SUNLOGO.PNG")))
            {
                Assert.AreEqual(logo.Size, form.Size);
            }

            SplashManager.CloseSplash();
            Assert.IsTrue(thread.Join(10000), "the splash thread did not end");
            Assert.IsNull(formField.GetValue(null));
        }
    }
}
