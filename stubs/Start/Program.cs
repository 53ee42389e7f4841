// Stand-in for the host navigator shell's start (Start.exe): the host's part of starting the
// SunSystems 4 controller - command line, splash, sign-in (a plain user and password prompt, unless
// the command-line macro signed in), controller initialization, the main frame with its first
// navigation group, and asking the controller before the frame closes.
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.Util.CommandLine;

namespace Dorveren.SunSystems.App
{
    internal static class Program
    {
        private const string USERS_FILE = "users.xml";

        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // An exception the program leaves to the host on the UI thread (as the URL preview's
            // URLLinkExecutionException) is reported to the user.
            Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
            {
                LansaRio.Common.GUI.Error.ErrorReporter.ShowError(e.Exception);
            };

            ApplicationContext context = new ApplicationContext(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, USERS_FILE));
            SunSystems4Controller controller = new SunSystems4Controller();
            context.Controller = controller;

            CommandLine commandLine = new CommandLine();
            controller.AddCommandLineArguments(commandLine);
            try
            {
                commandLine.Parse(args);
            }
            catch (ArgumentException e)
            {
                MessageBox.Show(e.Message, SunSystems4Controller.SUNSYSTEMS_APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            SplashManager.OpenSplash(args);
            try
            {
                // A command-line macro may sign in here with its first two lines.
                if (!controller.PreInitialize(context))
                {
                    return;
                }
                if (context.User == null && !SignInDialog.SignIn(context))
                {
                    return;
                }
                if (!controller.Initialize(context))
                {
                    return;
                }
            }
            catch (Exception e)
            {
                SplashManager.CloseSplash();
                MessageBox.Show(e.Message, SunSystems4Controller.SUNSYSTEMS_APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }
            MainFrame frame = new MainFrame(context);
            controller.OnFrameCreated(frame);
            controller.AmendBaseActionModel(frame.BaseActionModel);
            NavigationGroup group = context.NavigationContext.AddGroup();
            controller.InitializeNavGroup(group);
            context.NavigationContext.ActivateGroup(group);

            frame.FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                if (!controller.IsOkToExit())
                {
                    e.Cancel = true;
                }
            };
            frame.Shown += delegate { SplashManager.CloseSplash(); };
            Application.Run(frame);
        }
    }

    /// <summary>
    /// Asks for a user name and password until the sign-in service accepts them or the user
    /// cancels.
    /// </summary>
    internal class SignInDialog : Form
    {
        private readonly TextBox _userBox = new TextBox();
        private readonly TextBox _passwordBox = new TextBox();

        private SignInDialog()
        {
            Text = "Sign in - " + SunSystems4Controller.SUNSYSTEMS_APP_NAME;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            ClientSize = new Size(300, 110);

            Label userLabel = new Label();
            userLabel.Text = "User:";
            userLabel.SetBounds(10, 14, 80, 20);
            _userBox.SetBounds(95, 10, 190, 20);
            Label passwordLabel = new Label();
            passwordLabel.Text = "Password:";
            passwordLabel.SetBounds(10, 44, 80, 20);
            _passwordBox.SetBounds(95, 40, 190, 20);
            _passwordBox.UseSystemPasswordChar = true;

            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(125, 75, 75, 25);
            ok.DialogResult = DialogResult.OK;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.SetBounds(210, 75, 75, 25);
            cancel.DialogResult = DialogResult.Cancel;
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.AddRange(new Control[] { userLabel, _userBox, passwordLabel, _passwordBox, ok, cancel });
        }

        internal static bool SignIn(ApplicationContext context)
        {
            using (SignInDialog dialog = new SignInDialog())
            {
                while (dialog.ShowDialog() == DialogResult.OK)
                {
                    if (context.SecurityPool.Authenticate(dialog._userBox.Text.Trim(), dialog._passwordBox.Text))
                    {
                        return true;
                    }
                    MessageBox.Show(dialog, "The user name or password is not valid.", dialog.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    dialog._passwordBox.Clear();
                    dialog.ActiveControl = dialog._passwordBox;
                }
            }
            return false;
        }
    }
}
