// Stand-in for the DevExpress.XtraBars items (DevExpress WinForms): a bar item is a command with a
// caption and a glyph; its links place it in bars and popup menus, which show it as a tool strip
// button or menu item and raise ItemClick when it is clicked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.XtraBars
{
    public class ItemClickEventArgs : EventArgs
    {
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public abstract class BarItem : Component
    {
        private string _caption = string.Empty;
        private Image _glyph;
        private bool _enabled = true;

        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value ?? string.Empty;
                OnChanged();
            }
        }

        /// <summary>The image shown on the item's buttons and menu entries.</summary>
        public Image Glyph
        {
            get { return _glyph; }
            set
            {
                _glyph = value;
                OnChanged();
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                OnChanged();
            }
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public BarManager Manager { get; internal set; }

        public event ItemClickEventHandler ItemClick;

        /// <summary>Raised when a setting shown on the item's buttons changes.</summary>
        internal event EventHandler Changed;

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises ItemClick as a click on the item does (sender: the item's manager, else the item).</summary>
        internal void PerformClick()
        {
            if (_enabled)
            {
                ItemClick?.Invoke((object)Manager ?? this, new ItemClickEventArgs());
            }
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    /// <summary>One place of an item in a bar or popup menu; BeginGroup puts a separator before it.</summary>
    public class BarItemLink
    {
        internal BarItemLink(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; }

        public bool BeginGroup { get; set; }
    }

    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        private readonly List<BarItemLink> _links = new List<BarItemLink>();

        internal event EventHandler Changed;

        /// <summary>Inserts a link at index; an index past the end appends.</summary>
        public BarItemLink Insert(int index, BarItem item)
        {
            BarItemLink link = new BarItemLink(item, false);
            _links.Insert(Math.Max(0, Math.Min(index, _links.Count)), link);
            Changed?.Invoke(this, EventArgs.Empty);
            return link;
        }

        internal void Add(BarItemLink link)
        {
            _links.Add(link);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerator<BarItemLink> GetEnumerator()
        {
            return _links.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A link as the designer writes it: the item and whether a group begins there.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
            : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; }

        public bool BeginGroup { get; }
    }

    /// <summary>Links written by the designer; each one added becomes a link of the owner's ItemLinks.</summary>
    public class LinksInfo
    {
        private readonly BarItemLinkCollection _links;

        internal LinksInfo(BarItemLinkCollection links)
        {
            _links = links;
        }

        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (LinkPersistInfo info in infos)
            {
                _links.Add(new BarItemLink(info.Item, info.BeginGroup));
            }
        }
    }
}
