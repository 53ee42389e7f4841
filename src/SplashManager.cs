/*
 * Shows a splash image on a separate thread at startup and lets any other thread close it. The
 * window is shown unless the process is not interactive or the first argument marks background
 * mode. _formLock guards the shared _form and _closeRequested. The flag means a CloseSplash that
 * arrives before the form is created stops it from being shown at all.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using Dorveren.SunSystems.V4.UI;
using Dorveren.SunSystems.V4.Common;
using System.Drawing;

namespace Dorveren.SunSystems.V4
{
	public class SplashManager
	{
        private const String SPLASH_IMAGE = "SUNLOGO.PNG";
        private const String SPLASH_PATH_FORMAT = "{0}/{1}";
		/// <summary>
		/// Worked out once on first use, then cached.
		/// </summary>
		private static String _installDir = null;
        private static SplashForm _form;
        private static readonly Object _formLock = new Object();
        private static Boolean _closeRequested = false;

		public static void OpenSplash(String[] args)
		{
            if (Environment.UserInteractive &&
                !IsBackgroundMode(args))
            {
                lock (_formLock)
                {
                    _closeRequested = false;
                }
                // ShowDialog blocks this thread until the form is closed, so the caller's thread
                // carries on with startup.
                Thread t = new Thread(new ThreadStart(ShowSplashForm));
                t.Name = "Splash Form Thread";
                t.Start();
            }
		}

		private static void ShowSplashForm()
		{
			// Looks in the install directory first, then falls back to a relative path under the
			// current directory.
			String splashImage = String.Format(SPLASH_PATH_FORMAT, InstallDirectory, SPLASH_IMAGE);
			if (File.Exists(splashImage))
			{
				ShowSplash(splashImage);
			}
			else if (File.Exists(SPLASH_IMAGE))
			{
				ShowSplash(SPLASH_IMAGE);
			}
		}

        private static void ShowSplash(String imagePath)
        {
            SplashForm form;
            lock (_formLock)
            {
                // A close already requested wins, so a late splash thread shows nothing.
                if (_closeRequested)
                {
                    return;
                }
                if (_form == null)
                {
                    _form = new SplashForm();
                }
                form = _form;
            }
            
            Image image = Image.FromFile(imagePath);
            form.Size = image.Size;
            form.BackgroundImage = image;

            form.ShowDialog();
        }

        public static void CloseSplash()
        {
            lock (_formLock)
            {
                _closeRequested = true;
                if (_form != null)
                {
                    _form.CloseForm();

                    // The next OpenSplash/ShowSplash pair then creates a fresh form.
                    _form = null;
                }
            }
        }

		private static Boolean IsBackgroundMode(String[] args)
		{
			Boolean isBackgroundMode = false;
			if (args == null || args.Length == 0)
			{
				return isBackgroundMode;
			}

			// Example: "X,b" splits into ["X","b"], and the trimmed, upper-cased "B" gives true.
			// "X" alone has one field and gives false.
			String[] str = args[0].Split(',');

			if (str.Length <= 1)
			{
				return isBackgroundMode;
			}

			String runMode = str[1].Trim().ToUpper();

			if ("B".Equals(runMode))
			{
				isBackgroundMode = true;
			}

			return isBackgroundMode;
		}

		private static String InstallDirectory
		{
			get
			{
				if (_installDir == null)
				{
					// There can be no entry assembly, for example when the code is hosted from
					// unmanaged code, so the executing assembly is used instead.
					Assembly a = Assembly.GetEntryAssembly();
					if (a == null)
					{
						a = Assembly.GetExecutingAssembly();
					}

					_installDir = Path.GetDirectoryName(a.Location);

				}
				return _installDir;
			}
		}
	}
}
