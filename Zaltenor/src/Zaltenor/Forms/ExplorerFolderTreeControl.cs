/*
 * Wraps a FolderTreeView together with a toolbar and a context menu, and reports folder choices
 * through events. When the focused node changes, PathSelected is raised either at once or, if
 * SelectTimeout is positive, once the user stops moving for that long. A right click focuses the
 * node under the cursor, lets BeforeShowMenu subscribers veto or change the menu, and then shows
 * it. The Open and Properties commands act on SelectedFolder through the shell. Dragging over a
 * node focuses it, and a drop raises DragDropped asynchronously.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Zaltenor.Toys;
using DevExpress.XtraBars;
using FolderTree.Shell;
using App.Strings;

namespace Zaltenor.Forms
{
    /// <summary>
    /// Folder tree user control.
    /// </summary>
    public class ExplorerFolderTreeControl : BaseControl
    {
        #region Constructors and destructor

        /// <summary>
        /// Owns barManager1 and ppMenu, which Dispose releases through this container.
        /// </summary>
        private IContainer components;
        private FolderTreeView m_TreeList;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar barToolBar;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.Bar bar4;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.PopupMenu ppMenu;
        private DevExpress.XtraBars.BarButtonItem biOpen;
        private DevExpress.XtraBars.BarButtonItem biProperties;
        private DevExpress.XtraBars.BarButtonItem biRefresh;

        /// <summary>
        /// Delay timer for PathSelected. It is created by the field initializer, so it exists
        /// before InitializeComponent runs. Its Interval comes only from SelectTimeout, and its
        /// Tick is attached only at run time.
        /// </summary>
        private System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ExplorerFolderTreeControl()
        {
            InitializeComponent();

            // In the designer no handlers are attached, so focusing nodes there never raises
            // PathSelected and the timer never ticks.
            if (!Context.DesignMode)
            {
                m_TreeList.AfterFocusNode += new NodeEventHandler(OnAfterFocusNode);
                m_TreeList.KeyUp += new KeyEventHandler(OnTreeListKeyUp);
                m_Timer.Tick += new EventHandler(OnSelectTimeout);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // A pending selection timeout ends with the control.
            if (disposing)
            {
                m_Timer.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the user can drag and drop data onto the control.
        /// </summary>
        public override bool AllowDrop
        {
            // Forwards to the inner tree. The designer's this.AllowDrop = true in
            // InitializeComponent therefore enables dropping on the tree itself.
            get { return m_TreeList.AllowDrop; }
            set { m_TreeList.AllowDrop = value; }
        }

        private int m_SelectTimeout = 0;
        /// <summary>
        /// Gets or sets timeout, for which the tree waits for another selecting node.
        /// If timeout is greater that 0, the PathSelected event is fired by a timer,
        /// that is reset by a subsequent selecting node.
        /// If timeout is 0, the PathSelected event is fired every time when selecting nodes.
        /// </summary>
        public int SelectTimeout
        {
            get { return m_SelectTimeout; }
            set
            {
                // A positive value only sets Interval, and the timer starts on the next focus
                // change. Zero or less stops the timer, which cancels any delayed PathSelected
                // still pending. Example: with a value of 300, arrowing through five nodes 100 ms
                // apart restarts the timer each time, and PathSelected fires once, 300 ms after
                // the last move.
                m_SelectTimeout = value;
                if (m_SelectTimeout <= 0)
                    m_Timer.Stop();
                else
                    m_Timer.Interval = m_SelectTimeout;
            }
        }

        /// <summary>
        /// Gets or sets a path for the selected node.
        /// </summary>
        public string SelectedFolder
        {
            // The path comes straight from the tree's focused node, as GetNodePath reports it.
            get { return m_TreeList.GetNodePath(); }
            set 
            {
                // A null or empty path collapses the whole tree instead of selecting anything.
                if (value == null || value == string.Empty)
                    m_TreeList.CollapseAll();
                else
                {
                    // The true argument makes the comparison ignore case, so "C:\Data" against
                    // "c:\data" counts as equal and SelectNode is not called.
                    if (string.Compare(m_TreeList.GetNodePath(), value, true) != 0)
                        m_TreeList.SelectNode(value);
                }
            }
        }

        private bool m_MenuEnabled = true;
        /// <summary>
        /// Gets or sets a value indicating whether the context menu is enabled.
        /// </summary>
        public bool MenuEnabled
        {
            get { return m_MenuEnabled; }
            set { m_MenuEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the toolbar is enabled.
        /// </summary>
        public bool ToolBarEnabled
        {
            get { return barToolBar.Visible; }
            set { barToolBar.Visible = value; }
        }

        /// <summary>
        /// Adds menu item to the context menu and the toolBar.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="toMenuIndex">Index to popup menu collection.</param>
        /// <param name="toToolBarIndex">Index to tool bar collection.</param>
        public void AddBarItem(BarItem item, int toMenuIndex, int toToolBarIndex)
        {
            // A negative index skips that target, so the same BarItem can go to the menu only, the
            // toolbar only, or both.
            if (toMenuIndex >= 0)
                Menu.ItemLinks.Insert(toMenuIndex, item);
            if (toToolBarIndex >= 0)
                barToolBar.ItemLinks.Insert(toToolBarIndex, item);
        }

        /// <summary>
        /// Gets the menu.
        /// </summary>
        public PopupMenu Menu { get { return ppMenu; } }

        #endregion

        #region Public events

        /// <summary>
        /// Events use explicit add and remove over private delegates, so the control can test for
        /// subscribers; OnTreeListMouseClick does this for m_BeforeShowMenu.
        /// </summary>
        private EventHandler m_PathSelected;
        /// <summary>
        /// Fires when the node has been selected.
        /// </summary>
        public event EventHandler PathSelected
        {
            add { m_PathSelected += value; }
            remove { m_PathSelected -= value; }
        }

        private EventHandler<FolderTreeMenuEventArgs> m_BeforeShowMenu;
        /// <summary>
        /// Fires when the context menu is rising up.
        /// </summary>
        public event EventHandler<FolderTreeMenuEventArgs> BeforeShowMenu
        {
            add { m_BeforeShowMenu += value; }
            remove { m_BeforeShowMenu -= value; }
        }

        private EventHandler m_DragDropped;
        /// <summary>
        /// Fires when the drag and drop is dropped.
        /// </summary>
        public event EventHandler DragDropped
        {
            add { m_DragDropped += value; }
            remove { m_DragDropped -= value; }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Reached from an immediate focus change, from the timer tick, and from the Return key.
        /// </summary>
        private void OnAfterFocusPath()
        {
            if (m_PathSelected != null)
                m_PathSelected(this, EventArgs.Empty);
        }

        /// <summary>
        /// Replaces the captions set by the designer with localized text.
        /// </summary>
        protected override void _UpdateLocalization()
        {
            biRefresh.Caption = Localizer.CtrlFolderTree_RefreshTree;
            biOpen.Caption = Localizer.CtrlFolderTree_OpenInExplorer;
            biProperties.Caption = Localizer.CtrlFolderTree_FolderProperties;
        }

        #endregion

        #region Private methods

        private void OnAfterFocusNode(object sender, NodeEventArgs e)
        {
            // Calling Stop and then Start restarts the full interval, so each new focus postpones
            // the event.
            if (m_SelectTimeout <= 0)
                OnAfterFocusPath();
            else
            {
                m_Timer.Stop();
                m_Timer.Start();
            }
        }

        private void OnTreeListKeyUp(object sender, KeyEventArgs e)
        {
            // Return without modifiers raises PathSelected at once, whatever the timeout. F5
            // without modifiers reloads the tree.
            if (e.KeyCode == Keys.Return && e.Modifiers == 0)
            {
                e.Handled = true;
                OnAfterFocusPath();
            }
            else if (e.KeyCode == Keys.F5 && e.Modifiers == 0)
            {
                e.Handled = true;
                m_TreeList.RefreshAll();
            }
        }

        private void OnSelectTimeout(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once per burst of focus changes instead of
            // repeating every Interval.
            m_Timer.Stop();
            OnAfterFocusPath();
        }

        private void OnTreeListMouseClick(object sender, MouseEventArgs e)
        {
            // Only right clicks open the menu, and only while MenuEnabled is true.
            if (e.Button == MouseButtons.Right && m_MenuEnabled)
            {
                TreeListHitInfo info = m_TreeList.CalcHitInfo(e.Location);
                // Clicks on empty space, where the hit has no node, show no menu.
                if (info.Node != null)
                {
                    // The clicked node is focused before the menu opens, so SelectedFolder and the
                    // menu commands act on the node under the cursor.
                    base.Focus();
                    m_TreeList.FocusedNode = info.Node;

                    // ShowPopup needs screen coordinates, while the event args receive the client
                    // point e.Location.
                    Point pt = m_TreeList.PointToScreen(e.Location);

                    if (m_BeforeShowMenu == null)
                        Menu.ShowPopup(pt);
                    else
                    {
                        // Allow starts as true, so a subscriber must set it to false to cancel.
                        // Args.Menu is ppMenu itself, so subscribers can change its items before
                        // it is shown.
                        FolderTreeMenuEventArgs args =
                            new FolderTreeMenuEventArgs(Menu, e.Location);
                        m_BeforeShowMenu(this, args);
                        if (args.Allow)
                            Menu.ShowPopup(pt);
                    }
                }
            }
        }

        private void OnClickOpen(object sender, ItemClickEventArgs e)
        {
            string path = this.SelectedFolder;
            try
            {
                // Directory.Exists returns false for a null, empty or missing path, and then
                // nothing happens. Shell errors are traced at Medium level, not thrown.
                if (System.IO.Directory.Exists(path) == true)
                    ShellExecute.Open(path);
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, true, ErrorLevel.Medium);
            }
        }

        private void OnClickProperty(object sender, ItemClickEventArgs e)
        {
            string path = this.SelectedFolder;
            try
            {
                // Same guard and error handling as OnClickOpen, but this opens the folder's
                // properties dialog.
                if (System.IO.Directory.Exists(path) == true)
                    ShellExecute.OpenProperties(path);
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, true, ErrorLevel.Medium);
            }
        }

        private void OnClickRefresh(object sender, ItemClickEventArgs e)
        {
            m_TreeList.RefreshAll();
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            // The Copy effect is offered over every point, not only over nodes.
            e.Effect = DragDropEffects.Copy;
            // Drag coordinates are in screen space, so they are converted to tree client
            // coordinates before hit testing.
            TreeListHitInfo info =
                m_TreeList.CalcHitInfo(m_TreeList.PointToClient(new Point(e.X, e.Y)));
            if (info.Node != null)
            {
                // Hovering focuses the node under the pointer, so on drop SelectedFolder already
                // names the target folder.
                base.Focus();
                m_TreeList.FocusedNode = info.Node;
            }
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
            TreeListHitInfo info =
                m_TreeList.CalcHitInfo(m_TreeList.PointToClient(new Point(e.X, e.Y)));
            // BeginInvoke posts the call to the message loop, so DragDropped handlers run after
            // this drop handler has returned. They receive this as sender and null as EventArgs.
            if (info.Node != null && m_DragDropped != null)
                base.BeginInvoke(m_DragDropped, new object[] { this, null });
        }

        /// <summary>
        /// Attached to Load in InitializeComponent but does nothing.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds the toolbar with Refresh, Properties and Open, and the popup menu with Refresh,
        /// Open and Properties, where the true flags begin new groups. Bar3 and bar4 are the bar
        /// manager's main menu and status bar, and both are hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_TreeList = new FolderTreeView();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barToolBar = new DevExpress.XtraBars.Bar();
            this.biRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.biProperties = new DevExpress.XtraBars.BarButtonItem();
            this.biOpen = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.bar4 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.ppMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_TreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // m_TreeList
            // 
            this.m_TreeList.AllowDrop = true;
            this.m_TreeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TreeList.Location = new System.Drawing.Point(0, 51);
            this.m_TreeList.Name = "m_TreeList";
            this.m_TreeList.OptionsBehavior.Editable = false;
            this.m_TreeList.OptionsSelection.InvertSelection = true;
            this.m_TreeList.OptionsSelection.UseIndicatorForSelection = true;
            this.m_TreeList.OptionsView.ShowColumns = false;
            this.m_TreeList.OptionsView.ShowHorzLines = false;
            this.m_TreeList.OptionsView.ShowIndicator = false;
            this.m_TreeList.OptionsView.ShowVertLines = false;
            this.m_TreeList.SetPopupMenu(null);
            this.m_TreeList.Size = new System.Drawing.Size(504, 429);
            this.m_TreeList.TabIndex = 0;
            this.m_TreeList.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
            this.m_TreeList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnTreeListMouseClick);
            this.m_TreeList.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barToolBar,
            this.bar3,
            this.bar4});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.biOpen,
            this.biProperties,
            this.biRefresh});
            this.barManager1.MainMenu = this.bar3;
            this.barManager1.MaxItemId = 7;
            this.barManager1.StatusBar = this.bar4;
            // 
            // barToolBar
            // 
            this.barToolBar.BarName = "MainMenu";
            this.barToolBar.DockCol = 0;
            this.barToolBar.DockRow = 1;
            this.barToolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barToolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.biRefresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.biProperties),
            new DevExpress.XtraBars.LinkPersistInfo(this.biOpen)});
            this.barToolBar.OptionsBar.AllowQuickCustomization = false;
            this.barToolBar.OptionsBar.DisableClose = true;
            this.barToolBar.OptionsBar.DisableCustomization = true;
            this.barToolBar.OptionsBar.UseWholeRow = true;
            this.barToolBar.Text = "MainMenu";
            // 
            // biRefresh
            // 
            this.biRefresh.Caption = "&Refresh";
            this.biRefresh.Glyph = global::FolderTree.Shell.Images.SeventhBitmap();
            this.biRefresh.Id = 5;
            this.biRefresh.Name = "biRefresh";
            this.biRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnClickRefresh);
            // 
            // biProperties
            // 
            this.biProperties.Caption = "Pr&operties";
            this.biProperties.Glyph = global::FolderTree.Shell.Images.SixthBitmap();
            this.biProperties.Id = 4;
            this.biProperties.Name = "biProperties";
            this.biProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnClickProperty);
            // 
            // biOpen
            // 
            this.biOpen.Caption = "&Open";
            this.biOpen.Glyph = global::FolderTree.Shell.Images.FourthBitmap();
            this.biOpen.Id = 2;
            this.biOpen.Name = "biOpen";
            this.biOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnClickOpen);
            // 
            // bar3
            // 
            this.bar3.BarName = StringTable.GetString120();
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar3.OptionsBar.MultiLine = true;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = StringTable.GetString120();
            this.bar3.Visible = false;
            // 
            // bar4
            // 
            this.bar4.BarName = StringTable.GetString121();
            this.bar4.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar4.DockCol = 0;
            this.bar4.DockRow = 0;
            this.bar4.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar4.OptionsBar.AllowQuickCustomization = false;
            this.bar4.OptionsBar.DrawDragBorder = false;
            this.bar4.OptionsBar.UseWholeRow = true;
            this.bar4.Text = StringTable.GetString121();
            this.bar4.Visible = false;
            // 
            // ppMenu
            // 
            this.ppMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.biRefresh, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.biOpen, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.biProperties)});
            this.ppMenu.Manager = this.barManager1;
            this.ppMenu.Name = "ppMenu";
            // 
            // ExplorerFolderTreeControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_TreeList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ExplorerFolderTreeControl";
            this.Size = new System.Drawing.Size(504, 502);
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.m_TreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppMenu)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
