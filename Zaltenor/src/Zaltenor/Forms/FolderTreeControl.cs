/*
 * Shows two folder trees in the top panel of a split container and a file preview in the bottom
 * panel. One tree is the shell tree under a desktop root; the other holds one top node per
 * bookmarked directory. The Bookmarks flag picks which tree is visible, and CurrentTreeControl
 * sends path, selection and refresh calls to that tree. Children are loaded lazily through each
 * tree's PrepareNodeTree event, as subfolders and then files. A left click on a file shows it
 * either in the mail viewer or in the preview handler host.
 */
namespace Zaltenor.Forms
{
    using App.Strings;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using Zaltenor.Toys;
    using FolderTree.Shell;
    using log4net;
    using ShellDll;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;

    public class FolderTreeControl : FolderTreeControlBase
    {
        #region Static stuff

        /// <summary>
        /// Set once in the static constructor. The debug lines in ReloadTreeNode and
        /// _OnPrepareNodeTree always go here, while the Tracer calls run only when EnableLogging is
        /// set.
        /// </summary>
        private static readonly ILog _log;

        #endregion

        #region Private members

        /// <summary>
        /// Read only by InitializeBookmarksTree, so assigning a new list changes nothing on screen
        /// until that method runs again.
        /// </summary>
        private List<DirectoryInfo> _bookmarksList;
        /// <summary>
        /// GetNodePath reads this field directly to decide whether the shell root node maps to the
        /// desktop directory.
        /// </summary>
        private bool _bookmarks;
        /// <summary>
        /// Not created in design mode, and set back to null by Dispose.
        /// </summary>
        private PreviewHandlerHost m_PreviewHandlerHost = null;

        #endregion

        #region Public 

        public override List<DirectoryInfo> BookmarksList
        {
            get
            {
                return this._bookmarksList;
            }
            set
            {
                this._bookmarksList = value;
            }
        }

        /// <summary>
        /// The setter swaps visibility only. It neither reloads nor refocuses, so SelectedPath then
        /// reads whatever node was focused in the tree now shown.
        /// </summary>
        public override bool Bookmarks
        {
            get
            {
                return this._bookmarks;
            }
            set
            {
                this.Tree.Visible = !value;
                this.TreeBookMarks.Visible = value;
                this._bookmarks = value;
            }
        }

        /// <summary>
        /// Synkronisiert Tree Ansicht und selektierten Pfad
        /// </summary>
        public override string SelectedPath
        {
            get
            {
                // Returns an empty string when nothing is focused, because GetNodePath maps null
                // to empty.
                return this.GetNodePath(this.CurrentTreeControl.TreeList.FocusedNode);
            }
            set
            {
                // A null or empty value collapses the visible tree and leaves focus as it was.
                if (string.IsNullOrEmpty(value))
                {
                    this.CurrentTreeControl.TreeList.CollapseAll();
                }
                else
                {
                    // This test is exact and case-sensitive, so "c:\temp" against a focused
                    // "C:\Temp" still runs SelectPath, which then matches without regard to case.
                    if (this.SelectedPath != value)
                    {
                        this.SelectPath(value);
                    }
                }
            }
        }

        /// <summary>
        /// Every path, selection and refresh member goes through this property, so the hidden tree
        /// is never touched by them.
        /// </summary>
        private TreeControl CurrentTreeControl
        {
            get
            {
                return (this.Bookmarks) ? this.TreeBookMarks : this.Tree;
            }
        }

        /// <summary>
        /// SelektiertesTreeItem
        /// </summary>
        public override IFolderTreeNodeItem SelectedItem
        {
            get
            {
                TreeListNode node = this.CurrentTreeControl.TreeList.FocusedNode;
                if (node != null)
                    return TreeControl.GetNodeItem(node) as IFolderTreeNodeItem;
                return null;
            }
        }

        public override TreeControl Tree => this.tree;

        public override TreeControl TreeBookMarks => this.treeBookMarks;

        /// <summary>
        /// For the shell root, the desktop file-system folder is returned instead of the item's own
        /// path, so a typed desktop path can match the root. In bookmark mode the field test fails
        /// and every node reports its item path.
        /// </summary>
        public override string GetNodePath(TreeListNode node)
        {
            string result;
            if (node == null)
                result = string.Empty;
            else
            {
                if (this._rootNode == node && !this._bookmarks)
                {
                    result = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                }
                else
                {
                    IFolderTreeNodeItem item = TreeControl.GetNodeItem(node) as IFolderTreeNodeItem;
                    result = item.Path;
                }
            }
            return result;
        }

        /// <summary>
        /// Einzelen Knoten Refreshen
        /// </summary>
        public override void RefreshFocusedTree()
        {
            // Does nothing when no node is focused.
            if (this.CurrentTreeControl.TreeList.FocusedNode != null)
                this.ReloadTreeNode(this.CurrentTreeControl.TreeList.FocusedNode);
        }
        protected override void OnResize(EventArgs e)
        {
            // The null check covers a resize that arrives before InitializeComponent has created
            // the split container.
            if (splitContainerControl != null)
                splitContainerControl.Refresh();
            base.OnResize(e);
        }
        protected override void OnLoad(EventArgs e)
        {
            // ResizeRedraw makes the control repaint fully on each size change, not just the newly
            // exposed area.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            base.OnLoad(e);
        }

        public FolderTreeControl()
        {
            this.InitializeComponent();
            // In design mode, event wiring and the preview host are skipped, so the designer shows
            // only the layout from InitializeComponent.
            if (!this.DesignMode)
            {
                this._HandleControlDragging(this.tree.TreeList);
                this._HandleControlDragging(this.treeBookMarks.TreeList);
                // Each tree gets its own ImageCollection, stored in _images and _imagesBookmarks,
                // so icons of the two trees are kept apart.
                this.Tree.TreeList.SelectImageList = (this._images = new ImageCollection());
                // Both trees share the same handlers. _OnPrepareNodeTree finds its tree through
                // sender; the others act on CurrentTreeControl.
                this.Tree.PrepareNodeTree += new EventHandler<TreeNodeEventArgs>(this._OnPrepareNodeTree);

                this.Tree.TreeList.AfterFocusNode += new NodeEventHandler(this._OnAfterFocusNode);
                this.Tree.TreeList.KeyUp += new KeyEventHandler(this._OnKeyUp);
                this.Tree.TreeList.MouseClick += new MouseEventHandler(this._OnMouseClick);

                this.TreeBookMarks.TreeList.SelectImageList = (this._imagesBookmarks = new ImageCollection());
                this.TreeBookMarks.PrepareNodeTree += new EventHandler<TreeNodeEventArgs>(this._OnPrepareNodeTree);
                this.TreeBookMarks.TreeList.AfterFocusNode += new NodeEventHandler(this._OnAfterFocusNode);
                this.TreeBookMarks.TreeList.KeyUp += new KeyEventHandler(this._OnKeyUp);
                this.TreeBookMarks.TreeList.MouseClick += new MouseEventHandler(this._OnMouseClick);

                // The preview host starts out in the bottom panel, and _SetMailPreview later swaps
                // it with mailPreview.
                m_PreviewHandlerHost = new PreviewHandlerHost();
                m_PreviewHandlerHost.Dock = DockStyle.Fill;
                m_PreviewHandlerHost.MinimumSize = new System.Drawing.Size(100, 100);
                m_PreviewHandlerHost.Height = 300;
                

                this.splitContainerControl.Panel2.Controls.Add(m_PreviewHandlerHost);
            }
            
        }
        /// <summary>
        /// Attached to mailPreview.PreviewKeyDown in InitializeComponent.
        /// </summary>
        private void _OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e) { }
        /// <summary>
        /// The bottom panel holds exactly one viewer at a time. Clearing it first keeps the mail
        /// viewer and the preview host from stacking. Removed controls are not disposed, so they
        /// can be shown again later; Dispose releases both.
        /// </summary>
        private void _SetMailPreview(bool isMail)
        {
            if (isMail)
            {
                splitContainerControl.Panel2.Controls.Clear();
                splitContainerControl.Panel2.Controls.Add(mailPreview);
            }
            else
            {
                splitContainerControl.Panel2.Controls.Clear();
                splitContainerControl.Panel2.Controls.Add(m_PreviewHandlerHost);
            }
        }

        static FolderTreeControl()
        {
            _log = LogManager.GetLogger(typeof(FolderTreeControl));
        }

        /// <summary>
        /// Einzelen Knoten Refreshen 
        /// </summary>
        /// <param name="tln"></param>
        private void ReloadTreeNode(TreeListNode tln)
        {
            _log.Debug(StringTable.GetString171());
            ITreeDataItem tdi = TreeControl.GetNodeItem(tln);
            _log.Debug(StringTable.GetString172());
            // An exact type test, so types derived from FolderItem fall through to the closing log
            // line only.
            if (tdi.GetType() == typeof(FolderItem))
            {
                _log.Debug(StringTable.GetString173());
                FolderItem ftni = tdi as FolderItem;
                _log.Debug(StringTable.GetString174());
                ftni.GetShellItem().Update(true, true);
                _log.Debug(StringTable.GetString175());
                this.CurrentTreeControl.ReloadTree(this.CurrentTreeControl.TreeList.FocusedNode);
                _log.Debug(StringTable.GetString176());
            }
            _log.Debug(StringTable.GetString177());

        }

        /// <summary>
        /// Synkronisiert Tree Ansicht und selektierten Pfad
        /// </summary>
        /// <param name="path"></param>
        private string SelectPath(string path)
        {
            if (EnableLogging)
                Tracer.TraceDebug("Path='" + path);
            TreeListNode result = null;
            bool exists;
            // GetAttributes is used as an existence probe. Only IOException, which covers missing
            // files and directories, sets exists to false; any other exception leaves the method.
            try
            {
                File.GetAttributes(path);
                exists = true;
            }
            catch (IOException)
            {
                exists = false;
            }
            if (exists)
            {
                // Only a caller that takes the update lock releases it, so nested BeginUpdate and
                // EndUpdate pairs stay balanced.
                bool isUpdateLocked = this.CurrentTreeControl.IsUpdateLocked;
                if (!isUpdateLocked)
                    this.CurrentTreeControl.BeginUpdate();

                // Remove last '\' 
                if (path.Length > 3 && path.LastIndexOf(StringTable.GetString11()) == path.Length - 1) 
                    path = path.Substring(0, path.Length - 1);

                // Both sides are upper-cased, so the match ignores case. The bookmark tree is
                // searched from its own top nodes.
                result = this.SelectNodeByPath(this.Bookmarks ? this.TreeBookMarks.TreeList.Nodes : this._rootNode.Nodes, path.ToUpper());
                if (result != null)
                {
                    // Every ancestor up to, but not including, the root (or a top bookmark's
                    // missing parent) is expanded, so the focused node is visible.
                    for (TreeListNode node = result; node != null && node != this._rootNode; node = node.ParentNode)
                        node.Expanded = true;

                    this.CurrentTreeControl.TreeList.FocusedNode = result;
                }
                if (!isUpdateLocked)
                    this.CurrentTreeControl.EndUpdate();
            }
            // When the shell tree has no match, focus falls back to the desktop root. The bookmark
            // tree keeps its focus.
            if (result == null && !this.Bookmarks)
            {
                this.CurrentTreeControl.TreeList.FocusedNode = this._rootNode;
            }
            // A null result gives an empty string, even when the root was focused as a fallback
            // above.
            string createdPath = this.GetNodePath(result);
            if (this.EnableLogging)
                Tracer.TraceDebug("Result='" + createdPath);
            return createdPath;
        }

        /// <summary>
        /// A depth-first search over upper-cased node paths. An exact match ends the search. A node
        /// whose path occurs anywhere inside checkPath has its children loaded and is searched
        /// next. When that branch returns null, the loop goes on to the node's siblings. Example:
        /// for "C:\TEMP\A", the node "C:\TEMP" is descended into, while "D:\" is skipped.
        /// </summary>
        private TreeListNode SelectNodeByPath(TreeListNodes nodes, string checkPath)
        {
            if (this.EnableLogging)
                Tracer.TraceDebug("Path='" + checkPath);

            TreeListNode result = null;
            foreach (TreeListNode node in nodes)
            {
                string nodepath = this.GetNodePath(node).ToUpper();
                if (this.EnableLogging)
                    Tracer.TraceDebug("TestPath='" + nodepath);

                if (nodepath == "DESKTOP")
                {
                    // A node whose path reads DESKTOP is expanded and searched first. If nothing
                    // is found there, the same node still gets the equality and containment tests
                    // below.
                    node.Expanded = true;
                    TreeListNode found = this.SelectNodeByPath(node.Nodes, checkPath);
                    if (found != null)
                    {
                        result = found;
                        break;
                    }
                }
                if (checkPath == nodepath) // Check if this Node is the Search Node
                {
                    result = node;
                    break;
                }
                else if (checkPath.IndexOf(nodepath) > -1) // Check if search Node is in subnodes
                {
                    // LoadNode fills node.Nodes, so the recursive call has children to walk.
                    this.CurrentTreeControl.LoadNode(node);

                    if ((result = this.SelectNodeByPath(node.Nodes, checkPath)) != null)
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// A right click focuses the node under the pointer and opens the popup menu. A left click
        /// previews the node only when its shell path is an existing file; File.Exists is false for
        /// directories. Extensions are lower-cased and compared with two string-table entries to
        /// choose the mail viewer, and any other file goes to the preview host. Errors in either
        /// viewer are logged and not rethrown.
        /// </summary>
        private void _OnMouseClick(object sender, MouseEventArgs e)
        {
            TreeList treeList = sender as TreeList;
            if (e.Button == MouseButtons.Right)
            {
                TreeListHitInfo info = treeList.CalcHitInfo(e.Location);
                if (info.Node != null)
                {
                    this.Focus();
                    treeList.FocusedNode = info.Node;
                    // The mouse location is relative to the tree list, so it is turned into screen
                    // coordinates for the menu.
                    System.Drawing.Point screen = treeList.PointToScreen(e.Location);

                    this._OnPopupMenu(screen);
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                TreeListHitInfo info = treeList.CalcHitInfo(e.Location);
                if (info.Node != null)
                {
                    FolderItem item = info.Node.Tag as FolderItem;
                    if (File.Exists(item.GetShellItem().Path))
                    {
                        try
                        {
                            string path = item.GetShellItem().Path;
                            if (Path.GetExtension(path).ToLower() == StringTable.GetString68() || Path.GetExtension(path).ToLower() == StringTable.GetString181())
                            {
                                this._SetMailPreview(true);
                                mailPreview.ShowMessage(path);
                            }
                            else
                            {
                                this._SetMailPreview(false);
                                m_PreviewHandlerHost.Open(path);
                                m_PreviewHandlerHost.Invalidate();
                            }
                            
                        }
                        catch (Exception ex)
                        {
                            _log.Error("Fehler beim öffnen", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both keys act only without modifiers and mark the event handled. Return passes the
        /// focused node to _OnPathSelect. F5 reloads the focused node without the shell-item Update
        /// that ReloadTreeNode performs.
        /// </summary>
        private void _OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && e.Modifiers == Keys.None)
            {
                e.Handled = true;
                _OnPathSelect(this.CurrentTreeControl.TreeList.FocusedNode);
            }
            else if (e.KeyCode == Keys.F5 && e.Modifiers == Keys.None)
            {
                e.Handled = true;
                this.CurrentTreeControl.ReloadTree(this.CurrentTreeControl.TreeList.FocusedNode);
            }
        }

        private void _OnAfterFocusNode(object sender, NodeEventArgs e)
        {
            // Focus changes trigger path selection only when ShowDefaultItemInFolder is set.
            if (this.ShowDefaultItemInFolder)
                this._OnPathSelect(e.Node);
        }

        /// <summary>
        /// Loads the children of e.Node into the tree that raised the event. On a reload, the shell
        /// item's expanded flags are set and its children cleared, so Expand enumerates again.
        /// Subfolders are appended before files, so folders come first. _OnPrepareUnboundNodes runs
        /// for every item type, not only for FolderItem.
        /// </summary>
        private void _OnPrepareNodeTree(object sender, TreeNodeEventArgs e)
        {
            _log.Debug(@"Start");
            TreeControl tree = sender as TreeControl;
            IFolderTreeNodeItem item = TreeControl.GetNodeItem(e.Node) as IFolderTreeNodeItem;
            if (this.EnableLogging)
                Tracer.TraceDebug(string.Format(@"FullName='{0}'", item.Path));

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Bringt zwar nix, aber egal
            bool isUpdateLocked = tree.IsUpdateLocked;
            if (!isUpdateLocked)
            {
                if (this.EnableLogging)
                    Tracer.TraceDebug("Path='Begin Update Tree'");

                tree.BeginUpdate();
            }
            try
            {
                if (item.GetType() == typeof(FolderItem))
                {
                    FolderItem ftni = item as FolderItem;

                    if (e.Reload)
                    {
                        ftni.GetShellItem()._filesExpanded = true;
                        ftni.GetShellItem()._foldersExpanded = true;
                        ftni.GetShellItem().Clear(true, true);
                    }

                    if (this.EnableLogging)
                        Tracer.TraceDebug("Items='Load Childs'");
                    // The Tracer callback is passed only when logging is on; otherwise Expand gets
                    // null.
                    bool retVal = ftni.GetShellItem().Expand(true, true, this.Handle,
                                                        this.EnableLogging ? new ShellItem.LogCallback(Tracer.TraceDebug) : null);
                    if (this.EnableLogging)
                        Tracer.TraceDebug(string.Format("result='{0}'", retVal));

                    if (this.EnableLogging)
                        Tracer.TraceDebug(string.Format("Source='{0}'", ftni.GetShellItem().Path));
                    foreach (ShellItem shi in ftni.GetShellItem().SubFolders)
                    {
                        TreeListNode newnode = tree.AppendTreeNode(e.Node, new FolderItem(shi));
                        this._AssignIcon(newnode);
                    }
                    foreach (ShellItem shi in ftni.GetShellItem().SubFiles)
                    {
                        TreeListNode newnode = tree.AppendTreeNode(e.Node, new FolderItem(shi));
                        this._AssignIcon(newnode);
                    }
                    if (this.EnableLogging)
                        Tracer.TraceDebug("Items='End Load Childs'");
                }
                this._OnPrepareUnboundNodes(e.Node);
            }
            catch (Exception ex)
            {
                if (this.EnableLogging)
                    Tracer.TraceDebug("Exception="+ex.ToString());
                // The bare throw keeps the original stack trace. The finally block still releases
                // the update lock and restores the cursor.
                throw;
            }
            finally
            {
                if (!isUpdateLocked)
                {
                    tree.EndUpdate();
                }
                Cursor.Current = oldCursor;
            }
            _log.Debug(@"Ende");
            if (this.EnableLogging)
                Tracer.TraceDebug(string.Format(StringTable.GetString192()));
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// 2012-08-23Bugfix : Nicht wie bisher beim Drücken von Expand
        /// </summary>
        /// <since>2012-08-23</since>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _ExpandTimer_Tick(object sender, EventArgs e)
        {
            if (sender is Timer)
            {
                Timer timer = (Timer)sender;
                timer.Enabled = false;
                timer.Stop();

                timer.Tick -= new EventHandler(this._ExpandTimer_Tick);
            }
            this._rootNode.Expanded = true;
        }
        #endregion

        #region Init Gui

        private void _OnLoad(object sender, EventArgs e)
        {
            this.InitializeTree();
        }

        /// <summary>
        /// Adds the desktop root to the shell tree, gives it an icon and optionally selects it.
        /// Expanding the root is left to a 20 ms timer, so it happens on a later tick rather than
        /// during the load itself. _OnLoad calls this through the Load event wired in
        /// InitializeComponent.
        /// </summary>
        public override void InitializeTree()
        {
            if (!this.DesignMode)
            {
                this.Tree.BeginUpdate();

                // root node (desktop)
                this._rootNode = this.Tree.AppendTreeNode(null, new FolderItem(this._browser.DesktopItem));
                this._AssignIcon(this._rootNode);

                this.Tree.EndUpdate();

                // With _selectRoot set, the desktop root is passed to _OnPathSelect before the
                // root is expanded.
                if (this._selectRoot)
                    this._OnPathSelect(this._rootNode);

                this.Tree.EndUpdate();

                // 2012-08-23Bugfix : Es kommt zu falschen Breiten der Zuweisung der Einträge evtl. Dies verhindern in dem ein Timer aufgezogen wird
                // und der Root nach aufbau evtl. um 20Ms verzögter expandiert wird.
                Timer expandTimer = new Timer();
                expandTimer.Tick += this._ExpandTimer_Tick;
                expandTimer.Interval = 20;
                expandTimer.Enabled = true;
                expandTimer.Start();
            }
        }

        /// <summary>
        /// Clears the bookmark tree and appends one top-level node per directory in BookmarksList,
        /// in list order. Each shell item uses the desktop item as its parent. An empty list leaves
        /// the tree empty.
        /// </summary>
        public void InitializeBookmarksTree()
        {
            this.TreeBookMarks.BeginUpdate();
            this.TreeBookMarks.TreeList.ClearNodes();
            foreach (DirectoryInfo di in this.BookmarksList)
            {
                TreeListNode newNode = this.TreeBookMarks.AppendTreeNode(null, new FolderItem(new ShellItem(this._browser, this._browser.DesktopItem, di, Tracer.TraceDebug)));
                this._AssignIcon(newNode);
            }

            this.TreeBookMarks.EndUpdate();
        }
        #endregion

        #region Components

        /// <summary>
        /// The designer container; Dispose releases it only when disposing is true.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// The preview host is unloaded and disposed whether or not disposing is true. Errors from
        /// unloading are swallowed so that disposal of the remaining parts goes on.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_PreviewHandlerHost != null)
            {
                try
                {
                    m_PreviewHandlerHost.UnloadPreviewHandler();
                }
                catch
                {

                }
                m_PreviewHandlerHost.Dispose();
                m_PreviewHandlerHost = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The mail viewer is not disposed with the panel while the preview host shows.
            if (disposing && mailPreview != null)
            {
                mailPreview.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Both trees fill Panel1 on top of each other, and the Bookmarks setter decides which one
        /// shows. mailPreview is configured here but added to no panel; only _SetMailPreview puts
        /// it on screen. The Load event leads to InitializeTree.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(Zaltenor.Forms.FolderTreeControl));
            this.tree = new Zaltenor.Forms.TreeControl();
            this.treeBookMarks = new Zaltenor.Forms.TreeControl();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.Editable = true;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.PostBrowsable = true;
            this.tree.Size = new System.Drawing.Size(336, 695);
            this.tree.TabIndex = 0;
            this.tree.Bookmarks = false;
            // 
            // treeBookMarks
            // 
            this.treeBookMarks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeBookMarks.Editable = true;
            this.treeBookMarks.Location = new System.Drawing.Point(0, 0);
            this.treeBookMarks.Name = "treeBookMarks";
            this.treeBookMarks.PostBrowsable = true;
            this.treeBookMarks.Size = new System.Drawing.Size(336, 695);
            this.treeBookMarks.TabIndex = 0;
            this.treeBookMarks.Bookmarks = true;
            // 
            // mailPreview
            // 
            this.mailPreview = new Zaltenor.Forms.Controls.MailPreview();
            this.mailPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mailPreview.Enabled = true;
            this.mailPreview.Location = new System.Drawing.Point(0, 0);
            this.mailPreview.Name = "mailPreview";
            this.mailPreview.Size = new System.Drawing.Size(628, 336);
            this.mailPreview.TabIndex = 0;
            this.mailPreview.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this._OnPreviewKeyDown);
            // 
            // splitContainerControl
            // 
            this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.splitContainerControl.Horizontal = false;
            this.splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl.SuspendLayout();
            this.splitContainerControl.Panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.tree,
                this.treeBookMarks});
            this.splitContainerControl.ResumeLayout(true);
            // 
            // FolderTreeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl);
            this.Name = "FolderTreeControl";
            this.Size = new System.Drawing.Size(336, 695);
            this.Load += new System.EventHandler(this._OnLoad);
            this.ResumeLayout(false);
        }

        private Zaltenor.Forms.TreeControl tree;
        private Zaltenor.Forms.TreeControl treeBookMarks;
        /// <summary>
        /// Horizontal is false, so Panel1 with the trees sits above Panel2 with the preview.
        /// </summary>
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        /// <summary>
        /// Stays out of the control tree until the first mail file is clicked, which is why Dispose
        /// disposes it explicitly.
        /// </summary>
        private Zaltenor.Forms.Controls.MailPreview mailPreview;

        #endregion

    }
}
