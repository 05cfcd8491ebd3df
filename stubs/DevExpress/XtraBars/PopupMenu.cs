// Stand-in for DevExpress.XtraBars.PopupMenu (DevExpress WinForms): a context menu of bar item
// links, shown as a System.Windows.Forms.ContextMenuStrip at a screen point; clicking an entry
// raises its item's ItemClick.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class PopupMenu : Component, ISupportInitialize
    {
        private ContextMenuStrip _strip;

        public PopupMenu()
        {
            ItemLinks = new BarItemLinkCollection();
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }

        public PopupMenu(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public BarItemLinkCollection ItemLinks { get; }

        public LinksInfo LinksPersistInfo { get; }

        public BarManager Manager { get; set; }

        public string Name { get; set; }

        /// <summary>Opens the menu with its top-left corner at a point in screen coordinates.</summary>
        public void ShowPopup(Point point)
        {
            if (_strip != null)
            {
                _strip.Dispose();
            }
            _strip = new ContextMenuStrip();
            foreach (BarItemLink link in ItemLinks)
            {
                if (link.BeginGroup && _strip.Items.Count > 0)
                {
                    _strip.Items.Add(new ToolStripSeparator());
                }
                BarItem item = link.Item;
                ToolStripMenuItem entry = new ToolStripMenuItem(item.Caption, item.Glyph);
                entry.Enabled = item.Enabled;
                entry.Click += delegate { item.PerformClick(); };
                _strip.Items.Add(entry);
            }
            _strip.Show(point);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _strip != null)
            {
                _strip.Dispose();
                _strip = null;
            }
            base.Dispose(disposing);
        }
    }
}
