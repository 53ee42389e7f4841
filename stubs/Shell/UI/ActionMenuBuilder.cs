// Stand-in for the host navigator shell's rendering of action models (Dorveren.SunSystems.App.UI):
// turns the menus and toolbars of a LansaRio action model into menu items and toolbar buttons that
// perform their actions and follow the actions' enabled state and name.
using System;
using System.Windows.Forms;
using LansaRio.Common.GUI.Action;
using LansaRio.Common.GUI.Action.Model;

namespace Dorveren.SunSystems.App.UI
{
    internal static class ActionMenuBuilder
    {
        /// <summary>
        /// Adds the menu's entries: actions as items, submenus as drop-downs, separators (never
        /// two in a row or first).
        /// </summary>
        internal static void Fill(ToolStripItemCollection items, ActionModelMenu menu)
        {
            foreach (ActionModelMenuItem entry in menu.MenuItems)
            {
                if (entry.IsSeparator)
                {
                    if (items.Count > 0 && !(items[items.Count - 1] is ToolStripSeparator))
                    {
                        items.Add(new ToolStripSeparator());
                    }
                }
                else if (entry.Menu != null)
                {
                    ToolStripMenuItem submenu = new ToolStripMenuItem(entry.Menu.Name);
                    Fill(submenu.DropDownItems, entry.Menu);
                    items.Add(submenu);
                }
                else
                {
                    ToolStripMenuItem item = new ToolStripMenuItem();
                    if (entry.Action.Image != null)
                    {
                        item.Image = entry.Action.Image;
                    }
                    if (entry.Action.ShortcutKeys != Keys.None && ToolStripManager.IsValidShortcut(entry.Action.ShortcutKeys))
                    {
                        item.ShortcutKeys = entry.Action.ShortcutKeys;
                    }
                    Bind(item, entry.Action);
                    items.Add(item);
                }
            }
            if (items.Count > 0 && items[items.Count - 1] is ToolStripSeparator)
            {
                items.RemoveAt(items.Count - 1);
            }
        }

        /// <summary>
        /// A toolbar button for the entry: the action's image, and its text when the entry asks
        /// for it or there is no image.
        /// </summary>
        internal static ToolStripItem CreateButton(ActionModelMenuItem entry)
        {
            if (entry.IsSeparator || entry.Action == null)
            {
                return new ToolStripSeparator();
            }
            ToolStripButton button = new ToolStripButton();
            if (entry.Action.Image != null)
            {
                button.Image = entry.Action.Image;
                button.DisplayStyle = entry.ShowText ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
            }
            else
            {
                button.DisplayStyle = ToolStripItemDisplayStyle.Text;
            }
            Bind(button, entry.Action);
            return button;
        }

        /// <summary>
        /// Disposes the items (which lets go of their actions) and empties the collection.
        /// </summary>
        internal static void Clear(ToolStripItemCollection items)
        {
            ToolStripItem[] old = new ToolStripItem[items.Count];
            items.CopyTo(old, 0);
            items.Clear();
            foreach (ToolStripItem item in old)
            {
                item.Dispose();
            }
        }

        private static void Bind(ToolStripItem item, AbstractAction action)
        {
            item.Text = action.Name;
            item.ToolTipText = action.ToolTip ?? action.Name;
            item.Enabled = action.Enabled;
            item.Click += delegate { action.Perform(); };
            EventHandler changed = null;
            changed = delegate
            {
                ToolStrip owner = item.GetCurrentParent() ?? item.Owner;
                MethodInvoker update = delegate
                {
                    item.Text = action.Name;
                    item.Enabled = action.Enabled;
                };
                if (owner != null && owner.IsHandleCreated && owner.InvokeRequired)
                {
                    owner.BeginInvoke(update);
                }
                else
                {
                    update();
                }
            };
            action.Changed += changed;
            item.Disposed += delegate { action.Changed -= changed; };
        }
    }
}
