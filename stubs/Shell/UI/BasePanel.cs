// Stand-in for the host navigator shell's panels (Dorveren.SunSystems.App.UI): the base of an
// application's node panel, and the panel of a web node, which shows the link's address and closes.
using System;
using System.Drawing;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Navigation.Model;

namespace Dorveren.SunSystems.App.UI
{
    /// <summary>
    /// Base of an application's panel for a navigation node. The frame calls Initialize when it
    /// first shows the panel, and OnHotKeyPressed for each key typed while the panel is on screen.
    /// </summary>
    public class BasePanel : UserControl, INavigationPanel
    {
        private readonly ApplicationContext _context;
        private readonly NavigationNode _navNode;

        public BasePanel()
        {
        }

        public BasePanel(ApplicationContext context, NavigationNode node)
        {
            _context = context;
            _navNode = node;
        }

        public MainFrame Frame
        {
            get { return _context == null ? null : _context.Frame; }
        }

        public NavigationNode NavNode
        {
            get { return _navNode; }
        }

        public Control Control
        {
            get { return this; }
        }

        internal bool IsInitialized { get; set; }

        public virtual void Initialize()
        {
        }

        public virtual void OnHotKeyPressed(Keys keys)
        {
        }
    }

    /// <summary>
    /// Shows the address of a web link.
    /// </summary>
    internal class WebPanel : UserControl, INavigationPanel
    {
        internal WebPanel(NavigationNode node, Uri address)
        {
            Dock = DockStyle.Fill;
            // Closing the web node shows the node navigated to before it again (the menu).
            Button closeButton = new Button();
            closeButton.Text = "Close";
            closeButton.Dock = DockStyle.Top;
            closeButton.Click += delegate { BeginInvoke(new MethodInvoker(node.Close)); };
            Controls.Add(closeButton);
            TextBox addressBox = new TextBox();
            addressBox.ReadOnly = true;
            addressBox.Dock = DockStyle.Top;
            addressBox.Text = address == null ? String.Empty : address.ToString();
            Controls.Add(addressBox);
        }

        public Control Control
        {
            get { return this; }
        }
    }
}
