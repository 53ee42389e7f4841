// Stand-in for the host navigator shell's status bar (Dorveren.SunSystems.App.UI): a message at the
// left and the application's status items (icon, text and value) at the right, in sequence order.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Model;

namespace Dorveren.SunSystems.App.UI
{
    public class StatusBar : StatusStrip
    {
        private readonly ToolStripStatusLabel _message = new ToolStripStatusLabel();
        private readonly List<StatusItem> _items = new List<StatusItem>();
        private readonly Dictionary<StatusItem, ToolStripStatusLabel> _labels = new Dictionary<StatusItem, ToolStripStatusLabel>();

        internal StatusBar()
        {
            _message.Spring = true;
            _message.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Items.Add(_message);
        }

        /// <summary>
        /// The message shown at the left; may be set from any thread.
        /// </summary>
        public string StatusMessage
        {
            set
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new MethodInvoker(delegate { StatusMessage = value; }));
                    return;
                }
                _message.Text = value;
            }
        }

        /// <summary>
        /// Shows the item; it follows the item's value from then on.
        /// </summary>
        public void AddStatusItem(StatusItem item)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate { AddStatusItem(item); }));
                return;
            }
            if (_labels.ContainsKey(item))
            {
                return;
            }
            ToolStripStatusLabel label = new ToolStripStatusLabel();
            label.Image = item.Icon;
            label.ToolTipText = item.ToolTip;
            label.BorderSides = ToolStripStatusLabelBorderSides.Left;
            _labels[item] = label;
            _items.Add(item);
            _items.Sort(delegate(StatusItem x, StatusItem y) { return x.Sequence.CompareTo(y.Sequence); });
            Items.Insert(1 + _items.IndexOf(item), label);
            item.ValueChanged += OnValueChanged;
            ShowValue(item);
        }

        public void RemoveStatusItem(StatusItem item)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate { RemoveStatusItem(item); }));
                return;
            }
            ToolStripStatusLabel label;
            if (_labels.TryGetValue(item, out label))
            {
                item.ValueChanged -= OnValueChanged;
                _labels.Remove(item);
                _items.Remove(item);
                Items.Remove(label);
                label.Dispose();
            }
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            StatusItem item = (StatusItem)sender;
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { ShowValue(item); }));
                return;
            }
            ShowValue(item);
        }

        private void ShowValue(StatusItem item)
        {
            ToolStripStatusLabel label;
            if (_labels.TryGetValue(item, out label))
            {
                label.Text = String.IsNullOrEmpty(item.Text) ? item.Value : item.Text + ": " + item.Value;
            }
        }
    }
}
