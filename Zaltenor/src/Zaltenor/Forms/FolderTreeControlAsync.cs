/*
 * A control that hosts two shell folder trees, a main tree and a bookmarks tree, with the
 * Bookmarks flag choosing which one every operation acts on. When a node needs children,
 * OnPrepareNode adds a waiting child and expands the folder either inline or on a below-normal
 * background thread. ExpandFolder enumerates the shell folder, and OnExpandCompleted moves back to
 * the UI thread to swap the waiting child for FolderItem nodes. A pending ExpandPath is retried
 * after each preparation or expansion, so setting SelectedPath can walk down to a folder whose
 * ancestors are not loaded yet. Disposal sets a flag and an event that each stage checks, then
 * waits for or aborts the worker threads kept in _lstThreads.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Threading;

using DevExpress.Utils;

using ShellDll;

using Zaltenor.Toys;
using App.Strings;
using FolderTree.Shell;

namespace Zaltenor.Forms {
	public class FolderTreeControlAsync : FolderTreeControlBase {
		/// <summary>
		/// Volatile because worker threads read it. Together with _evDispose it tells each
		/// expansion stage to stop once disposal has begun.
		/// </summary>
		private volatile bool _bDispose;
		/// <summary>
		/// Holds the target still to be selected. It is cleared once a selection resolves to a
		/// path; otherwise it stays set and is retried after later node loads.
		/// </summary>
		private string _sExpandPath;
		private ManualResetEvent _evDispose;
		private bool _bBookmarks;
		private List<DirectoryInfo> _lstBookmarks;
		private IContainer components;
		private TreeControl _tree;
		private TreeControl _treeBookmarks;
		/// <summary>
		/// Background expansion threads, keyed by managed thread id. Entries are added before
		/// Start, removed in OnExpandCompleted on the UI thread, and joined or aborted in _Dispose.
		/// </summary>
		private SortedList<int, Thread> _lstThreads = new SortedList<int, Thread>();

		private string ExpandPath {
			get { return _sExpandPath; }
			set {
				if (EnableLogging) {
					Tracer.TraceDebug(StringTable.GetString197() + (string.IsNullOrEmpty(value) ? StringTable.GetString198() : value));
				}
				_sExpandPath = value;
			}
		}

		/// <summary>
		/// Both trees get the same focus, key and right-click handlers but separate image
		/// collections. None of this wiring happens in design mode.
		/// </summary>
		public FolderTreeControlAsync() {
			_evDispose = new ManualResetEvent(false);
			InitializeComponent();
			if (!DesignMode) {
				_HandleControlDragging(_tree.TreeList);
				_HandleControlDragging(_treeBookmarks.TreeList);

				Tree.TreeList.SelectImageList = _images = new ImageCollection();
				Tree.PrepareNodeTree += new EventHandler<TreeNodeEventArgs>(OnPrepareNode);
				Tree.TreeList.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(
					_tree_TreeList_AfterFocusNode);
				_tree.TreeList.KeyUp += new KeyEventHandler(_tree_TreeList_KeyUp);
				_tree.TreeList.MouseClick += new MouseEventHandler(
					_tree_TreeList_MouseClick);

				TreeBookMarks.TreeList.SelectImageList = _imagesBookmarks = new ImageCollection();
				TreeBookMarks.PrepareNodeTree += new EventHandler<TreeNodeEventArgs>(OnPrepareNode);
				TreeBookMarks.TreeList.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(
					_tree_TreeList_AfterFocusNode);
				TreeBookMarks.TreeList.KeyUp += new KeyEventHandler(_tree_TreeList_KeyUp);
				TreeBookMarks.TreeList.MouseClick += new MouseEventHandler(
					_tree_TreeList_MouseClick);
			}
		}

		/// <summary>
		/// The tree that selection, focus, reload and update locking act on; it is the bookmarks
		/// tree whenever Bookmarks is true.
		/// </summary>
		private TreeControl _CurrentTreeControl {
			get {
				return !Bookmarks ? _tree : _treeBookmarks;
			}
		}

		/// <summary>
		/// The finalizer still runs _Dispose, so the dispose event is signalled even when Dispose
		/// was never called.
		/// </summary>
		~FolderTreeControlAsync() {
			Dispose(false);
		}

		protected override void Dispose(bool disposing) {
			_Dispose(disposing);
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Runs its body only once, because the _bDispose check turns repeat calls into no-ops.
		/// Signalling _evDispose first lets DoExpand and the stage checks bail out. Each live
		/// worker then gets one second to finish before it is aborted and joined, and any exception
		/// per thread is only logged.
		/// </summary>
		private void _Dispose(bool disposing) {
			if (_bDispose) {
				return;
			}
			_evDispose.Set();
			_bDispose = true;
			// With no recorded threads, it returns without the start and end trace lines.
			if (_lstThreads.Count < 1) {
				return;
			}
			Tracer.TraceDebug(StringTable.GetString199());
			try {
				foreach (Thread thread in _lstThreads.Values) {
					try {
						if (thread != null && thread.IsAlive) {
							if (!thread.Join(1000)) {
								thread.Abort();
								thread.Join();
							}
						}
					}
					catch (Exception exception) {
						if (EnableLogging) {
							Tracer.TraceDebug(string.Format(StringTable.GetString200(), thread.ManagedThreadId, exception.Message));
						}
					}
				}
			}
			catch (Exception exception) {
				if (EnableLogging) {
					Tracer.TraceDebug(string.Format(StringTable.GetString201(), exception.Message));
				}
			}
			_bDispose = true;
			Tracer.TraceDebug(StringTable.GetString202());
		}

		/// <summary>
		/// The getter returns the path of the focused node in the current tree. Setting null or
		/// empty collapses that tree. Setting the path already selected only clears ExpandPath. Any
		/// other path is saved in ExpandPath before the selection attempt, so it can be retried
		/// when nodes finish loading; the comparison is culture-aware and case-sensitive.
		/// </summary>
		public override string SelectedPath {
			get {
				return GetNodePath(_CurrentTreeControl.TreeList.FocusedNode);
			}
			set {
				if (string.IsNullOrEmpty(value)) {
					_CurrentTreeControl.TreeList.CollapseAll();
					return;
				}
				if (!string.Equals(SelectedPath, value, StringComparison.CurrentCulture)) {
					ExpandPath = value;
					_SelectNode(ExpandPath);
				}
				else {
					ExpandPath = string.Empty;
				}
			}
		}

		/// <summary>
		/// Returns null when no node has focus.
		/// </summary>
		public override IFolderTreeNodeItem SelectedItem {
			get {
				DevExpress.XtraTreeList.Nodes.TreeListNode node = _CurrentTreeControl.TreeList.FocusedNode;
				return node == null ? null : TreeControl.GetNodeItem(node) as IFolderTreeNodeItem;
			}
		}

		public override TreeControl TreeBookMarks {
			get {
				return _treeBookmarks;
			}
		}

		public override TreeControl Tree {
			get {
				return _tree;
			}
		}

		/// <summary>
		/// Returns empty for a null node and the desktop directory for the root node; every other
		/// node uses its item's Path.
		/// </summary>
		public override string GetNodePath(DevExpress.XtraTreeList.Nodes.TreeListNode node) {
			return node == null ? string.Empty : _rootNode == node ? Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) : (TreeControl.GetNodeItem(node) as IFolderTreeNodeItem).Path;
		}

		public override void RefreshFocusedTree() {
			if (_CurrentTreeControl.TreeList.FocusedNode != null) {
				_RefreshShellItemForNode(_CurrentTreeControl.TreeList.FocusedNode);
			}
		}

		/// <summary>
		/// Acts only on FolderItem nodes. It updates the underlying shell item, then reloads the
		/// focused node of the current tree.
		/// </summary>
		private void _RefreshShellItemForNode(DevExpress.XtraTreeList.Nodes.TreeListNode node) {
			ITreeDataItem item = TreeControl.GetNodeItem(node);
			if (item.GetType() == typeof(FolderItem)) {
				(item as FolderItem).GetShellItem().Update(true, true);
				_CurrentTreeControl.ReloadTree(_CurrentTreeControl.TreeList.FocusedNode);
			}
		}

		/// <summary>
		/// Selects the node for path in the current tree, loading ancestors as needed, and returns
		/// the selected path. It returns empty when nothing matched. The path must pass
		/// File.GetAttributes; otherwise focus falls back to the root.
		/// </summary>
		private string _SelectNode(string path) {
			if (EnableLogging) {
				Tracer.TraceDebug(StringTable.GetString178() + path);
			}
			DevExpress.XtraTreeList.Nodes.TreeListNode node = null;
			bool bExists = false;
			try {
				// Only IOException and ArgumentException are caught and logged here; both leave
				// bExists false.
				File.GetAttributes(path);
				bExists = true;
			}
			catch (IOException exception) {
				if (EnableLogging) {
					Tracer.TraceDebug(exception.ToString());
				}
			}
			catch (ArgumentException exception) {
				if (EnableLogging) {
					Tracer.TraceDebug(exception.ToString());
				}
			}
			if (bExists) {
				// Locks updates only when no caller already holds a lock, so a nested call never
				// ends an outer lock early.
				bool bLockUpdate = !_CurrentTreeControl.IsUpdateLocked;
				if (bLockUpdate) {
					_CurrentTreeControl.BeginUpdate();
				}
				// Removes the final character when the path ends with the GetString11 text and is
				// longer than three characters; shorter paths keep it.
				if (path.Length > 3 && path.LastIndexOf(StringTable.GetString11()) == path.Length - 1) {
					path = path.Substring(0, path.Length - 1);
				}
				// The target is upper-cased because _SelectNodeCore upper-cases every node path
				// before comparing.
				node = _SelectNodeCore(_rootNode.Nodes, path.ToUpper());
				if (node != null) {
					// Expands every ancestor of the match up to, but not including, the root.
					for (DevExpress.XtraTreeList.Nodes.TreeListNode current = node; current != _rootNode; current = current.ParentNode) {
						current.Expanded = true;
					}
					_CurrentTreeControl.TreeList.FocusedNode = node;
				}
				if (bLockUpdate) {
					_CurrentTreeControl.EndUpdate();
				}
			}
			// With no match the root gets focus, selectPath comes back empty, and ExpandPath is
			// kept so a later expansion can retry.
			if (node == null) {
				_CurrentTreeControl.TreeList.FocusedNode = _rootNode;
			}
			string selectPath = GetNodePath(node);
			if (EnableLogging) {
				Tracer.TraceDebug(StringTable.GetString179() + (string.IsNullOrEmpty(selectPath) ? StringTable.GetString198() : selectPath));
			}
			if (!string.IsNullOrEmpty(selectPath) && !string.IsNullOrEmpty(ExpandPath)) {
				ExpandPath = string.Empty;
			}
			return selectPath;
		}

		/// <summary>
		/// Depth-first search over nodes. An exact upper-cased path match wins. A node whose path
		/// appears anywhere inside the target is loaded and searched recursively; for example, the
		/// target C:\DATA\X contains C:\ and then C:\DATA. The first non-null result stops the
		/// loop, and null means the children are not there yet.
		/// </summary>
		private DevExpress.XtraTreeList.Nodes.TreeListNode _SelectNodeCore(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, string path) {
			if (EnableLogging) {
				Tracer.TraceDebug(StringTable.GetString178() + path);
			}
			DevExpress.XtraTreeList.Nodes.TreeListNode result = null;
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes) {
				string oNodePath = GetNodePath(node).ToUpper();
				if (EnableLogging) {
					Tracer.TraceDebug(StringTable.GetString180() + oNodePath);
				}
				// Nodes whose path equals the GetString12 text are expanded and searched even if
				// the target does not contain their path. If nothing is found beneath, the same
				// node still gets the checks below.
				if (oNodePath == StringTable.GetString12()) {
					node.Expanded = true;
					DevExpress.XtraTreeList.Nodes.TreeListNode found = _SelectNodeCore(node.Nodes, path);
					if (found != null) {
						result = found;
						break;
					}
				}
				if (path == oNodePath) {
					result = node;
					break;
				}
				if (path.IndexOf(oNodePath) > -1) {
					_CurrentTreeControl.LoadNode(node);
					if ((result = _SelectNodeCore(node.Nodes, path)) != null) {
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Right-clicks on a node focus the control and that node first, so the popup acts on it.
		/// Clicks on empty space are ignored; the menu location is converted to screen coordinates.
		/// </summary>
		private void _tree_TreeList_MouseClick(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Right) {
				DevExpress.XtraTreeList.TreeList tree = sender as DevExpress.XtraTreeList.TreeList;
				DevExpress.XtraTreeList.TreeListHitInfo info = tree.CalcHitInfo(e.Location);
				if (info.Node != null) {
					this.Focus();
					tree.FocusedNode = info.Node;
					Point location = tree.PointToScreen(e.Location);
					_OnPopupMenu(location);
				}
			}
		}

		/// <summary>
		/// Enter raises PathSelected for the focused node and F5 reloads it; both act only when no
		/// modifier key is held.
		/// </summary>
		void _tree_TreeList_KeyUp(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return && e.Modifiers == Keys.None) {
				e.Handled = true;
				_OnPathSelect(_CurrentTreeControl.TreeList.FocusedNode);
			}
			if (e.KeyCode == Keys.F5 && e.Modifiers == Keys.None) {
				e.Handled = true;
				_CurrentTreeControl.ReloadTree(_CurrentTreeControl.TreeList.FocusedNode);
			}
		}

		/// <summary>
		/// A focus change raises PathSelected only when ShowDefaultItemInFolder is on.
		/// </summary>
		private void _tree_TreeList_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e) {
			if (ShowDefaultItemInFolder) {
				_OnPathSelect(e.Node);
			}
		}

		/// <summary>
		/// Handles a tree's request for a node's children. FolderItem nodes get a waiting child and
		/// then an inline or threaded expansion, depending on e.Async. Any other item goes to the
		/// PrepareUnboundNodes handlers and retries ExpandPath.
		/// </summary>
		private void OnPrepareNode(object sender, TreeNodeEventArgs e) {
			ExpandContext context = new ExpandContext();
			context.owner = this;
			context.args = e;
			if (_bDispose) {
				return;
			}
			if (_evDispose.WaitOne(0, false)) { // Component exiting
				return;
			}
			if (EnableLogging ) {
				Tracer.TraceDebug(StringTable.GetString203());
			}
			DevExpress.XtraTreeList.Nodes.TreeListNode node = e.Node;
			IFolderTreeNodeItem item = TreeControl.GetNodeItem(node) as IFolderTreeNodeItem;
			if (item.GetType() == typeof(FolderItem)) {
				bool bLockUpdate = !_CurrentTreeControl.IsUpdateLocked;
				Cursor oldCursor = Cursor.Current;
				try {
					Cursor.Current = Cursors.WaitCursor;
					if (bLockUpdate) {
						if (EnableLogging) {
							Tracer.TraceDebug(StringTable.GetString204());
						}
						_CurrentTreeControl.BeginUpdate();
					}
					FolderItem folderItem = item as FolderItem;
					context.folderItem = folderItem;
					// The waiting child is added before any work starts, so the node shows it at
					// once; OnExpandCompleted deletes it in every outcome.
					DevExpress.XtraTreeList.Nodes.TreeListNode expandNode = _CurrentTreeControl.AppendTreeNode(node, new PlaceholderItem()); // Wait for folder info
					context.placeholderNode = expandNode;
					if (e.Async) {
						// The thread is registered in _lstThreads before Start, under the
						// ManagedThreadId it later reports back, so OnExpandCompleted can remove
						// it by that id.
						Thread thread = new Thread(context.RunExpandOnThread);
						thread.Priority = ThreadPriority.BelowNormal;
						if (EnableLogging) {
							Tracer.TraceDebug(StringTable.GetString205() + folderItem.GetShellItem().Path);
						}
						_lstThreads.Add(thread.ManagedThreadId, thread);
						thread.Start();
					}
					else {
						ExpandFolder(folderItem, node, expandNode);
					}
				}
				finally {
					// In the async case the lock ends right after the thread starts, before any
					// results arrive; OnExpandCompleted takes its own lock.
					if (bLockUpdate) {
						_CurrentTreeControl.EndUpdate();
					}
					Cursor.Current = oldCursor;
				}
			}
			else {
				_OnPrepareUnboundNodes(node);
				if (!string.IsNullOrEmpty(ExpandPath)) {
					_SelectNode(ExpandPath);
				}
			}
		}

		/// <summary>
		/// Runs on a worker thread or inline on the UI thread. It passes _evDispose to DoExpand and
		/// records any exception for OnExpandCompleted instead of throwing. Disposal is checked
		/// again after DoExpand because it can begin while enumeration runs.
		/// </summary>
		private void ExpandFolder(FolderItem item, DevExpress.XtraTreeList.Nodes.TreeListNode node, DevExpress.XtraTreeList.Nodes.TreeListNode expandNode) {
			if (_bDispose) {
				return;
			}
			if (_evDispose.WaitOne(0, false)) { // Component exiting 
				return;
			}
			// Expand target folder
			ShellItem.ExpandResult expandResult = null;
			Exception lastError = null;
			try {
				if (EnableLogging) {
					Tracer.TraceDebug(StringTable.GetString206() + item.GetShellItem().Path);
				}
				expandResult = ShellItem.DoExpand(item.GetShellItem(), false, true, this.Handle, EnableLogging ? new ShellItem.LogCallback(Tracer.TraceDebug) : null, _evDispose);
				if (EnableLogging) {
					Tracer.TraceDebug(string.Format(StringTable.GetString187(), expandResult.expandReturnResult));
				}
			}
			catch (Exception exception) {
				lastError = exception;
			}
			if (_bDispose) {
				return;
			}
			if (_evDispose.WaitOne(0, false)) { // Component exiting
				return;
			}
			// For an inline expansion this is the UI thread's id, which is not in _lstThreads, so
			// the removal there is skipped.
			OnExpandCompleted(lastError, item, node, expandNode, expandResult, Thread.CurrentThread.ManagedThreadId);
		}

		/// <summary>
		/// Called first from the expanding thread. Off the UI thread it only reposts itself with
		/// BeginInvoke; the UI-thread pass removes the worker entry and replaces the waiting child
		/// with the results.
		/// </summary>
		private void OnExpandCompleted(Exception exception, FolderItem item, DevExpress.XtraTreeList.Nodes.TreeListNode node, DevExpress.XtraTreeList.Nodes.TreeListNode expandNode, ShellItem.ExpandResult expandResult, int threadId) {
			if (_bDispose) {
				return;
			}
			if (_evDispose.WaitOne(0, false)) { // Component exiting 
				return;
			}
			if (EnableLogging) {
				Tracer.TraceDebug(StringTable.GetString199());
			}
			if (InvokeRequired) { // Setting data must be done in UI thread
				if (EnableLogging) {
					Tracer.TraceDebug(StringTable.GetString207());
				}
				ExpandCompletedHandler expandDelegate = new ExpandCompletedHandler(OnExpandCompleted);
				// BeginInvoke does not wait, so the worker thread finishes right away, and the
				// closing trace line runs on both passes.
				BeginInvoke(expandDelegate, exception, item, node, expandNode, expandResult, threadId);
			}
			else {
				// The entry is removed before the disposal checks, so a finished worker leaves the
				// list even if disposal has started.
				if (_lstThreads.ContainsKey(threadId)) {
					_lstThreads.Remove(threadId);
				}
				if (_bDispose) {
					return;
				}
				if (_evDispose.WaitOne(0, false)) { // Component exiting 
					return;
				}
				bool bLockUpdate = !_CurrentTreeControl.IsUpdateLocked;
				Cursor oldCursor = Cursor.Current;
				try {
					Cursor.Current = Cursors.WaitCursor;
					if (bLockUpdate) {
						if (EnableLogging) {
							Tracer.TraceDebug(StringTable.GetString204());
						}
						_CurrentTreeControl.BeginUpdate();
					}
					// Delete wait for folder info
					if (expandNode != null) {
						_CurrentTreeControl.DeleteNode(expandNode);
					}
					// Process result
					if (exception != null) {
						if (EnableLogging) {
							Tracer.TraceDebug(StringTable.GetString208() + exception.ToString());
						}
					}
					else {
						// The enumeration results are stored on the shell item before SubFolders
						// is read below.
						item.GetShellItem()._subFolders = expandResult.subFolders;
						item.GetShellItem()._foldersExpanded = expandResult.foldersExpanded;
						item.GetShellItem()._subFiles = expandResult.subFiles;
						item.GetShellItem()._filesExpanded = expandResult.filesExpanded;
						if (EnableLogging) {
							Tracer.TraceDebug(string.Format(StringTable.GetString188(), item.GetShellItem().Path));
						}
						// Each subfolder becomes a FolderItem node with its shell icon assigned.
						foreach (ShellItem subItem in item.GetShellItem().SubFolders) {
							_AssignIcon(_CurrentTreeControl.AppendTreeNode(node, false, new FolderItem(subItem)));
						}
						if (EnableLogging) {
							Tracer.TraceDebug(StringTable.GetString189());
						}
						// Handlers can add extra nodes after the folder nodes.
						_OnPrepareUnboundNodes(node);
					}
				}
				finally {
					if (bLockUpdate) {
						_CurrentTreeControl.EndUpdate();
					}
					Cursor.Current = oldCursor;
				}
				// Retrying the pending selection once new children exist is how SelectedPath
				// reaches deep folders that load asynchronously.
				if (!string.IsNullOrEmpty(ExpandPath)) {
					_SelectNode(ExpandPath);
				}
			}
			if (EnableLogging) {
				Tracer.TraceDebug(StringTable.GetString202());
			}
		}

        /// <summary>
        /// A one-shot tick: it stops the timer and unsubscribes itself, then expands the root node.
        /// </summary>
        private void Timer_Tick( object sender, EventArgs e ) {
            if( sender is System.Windows.Forms.Timer) {
                System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)sender;
                timer.Enabled = false;
                timer.Stop();
                timer.Tick -= new EventHandler( this.Timer_Tick );
            }
            _rootNode.Expanded = true;
        }

		/// <summary>
		/// Does nothing; the tree is built in the Load handler.
		/// </summary>
		public override void InitializeTree() {
		}

		/// <summary>
		/// Builds the root from the desktop item in the current tree and optionally raises
		/// PathSelected for it. It then expands the root through a 20 ms timer, so the expansion
		/// runs after Load returns.
		/// </summary>
		private void FolderTreeControlAsync_Load(object sender, EventArgs e) {
			if (!DesignMode) {
				_CurrentTreeControl.BeginUpdate();
				_rootNode = _CurrentTreeControl.AppendTreeNode(null, new FolderItem(_browser.DesktopItem));
				_AssignIcon(_rootNode);
				_CurrentTreeControl.EndUpdate();
				if (_selectRoot) {
					_OnPathSelect(_rootNode);
				}
				System.Windows.Forms.Timer fstTimer = new System.Windows.Forms.Timer();
				fstTimer.Tick += new EventHandler(Timer_Tick);
				fstTimer.Interval = 20;
				fstTimer.Enabled = true;
				fstTimer.Start();
			}
		}

		/// <summary>
		/// Only changes which tree _CurrentTreeControl returns; the setter touches no control.
		/// </summary>
		public override bool Bookmarks {
			get {
				return _bBookmarks;
			}
			set {
				_bBookmarks = value;
			}
		}

		public override List<DirectoryInfo> BookmarksList {
			get {
				return _lstBookmarks;
			}

			set {
				_lstBookmarks = value;
			}
		}

		/// <summary>
		/// Both trees are set to fill the control, but only _tree is added to Controls here.
		/// </summary>
		private void InitializeComponent() {
			this._tree = new Zaltenor.Forms.TreeControl();
			this._treeBookmarks = new Zaltenor.Forms.TreeControl();
			this.SuspendLayout();
			// 
			// _tree
			// 
			this._tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tree.Editable = true;
			this._tree.Location = new System.Drawing.Point(0, 0);
			this._tree.Name = "_tree";
			this._tree.PostBrowsable = true;
			this._tree.Size = new System.Drawing.Size(336, 695);
			this._tree.TabIndex = 0;
			// 
			// _treeBookmarks
			// 
			this._treeBookmarks.Dock = System.Windows.Forms.DockStyle.Fill;
			this._treeBookmarks.Editable = true;
			this._treeBookmarks.Location = new System.Drawing.Point(0, 0);
			this._treeBookmarks.Name = "_treeBookmarks";
			this._treeBookmarks.PostBrowsable = true;
			this._treeBookmarks.Size = new System.Drawing.Size(336, 695);
			this._treeBookmarks.TabIndex = 0;
			// 
			// FolderTreeControlAsync
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._tree);
			this.Name = "FolderTreeControlAsync";
			this.Size = new System.Drawing.Size(336, 695);
			this.Load += new System.EventHandler(this.FolderTreeControlAsync_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Carries the expansion arguments into the worker thread, since a ThreadStart delegate
		/// takes no parameters.
		/// </summary>
		private sealed class ExpandContext {
			public FolderTreeControlAsync owner;
			public TreeNodeEventArgs args;
			public FolderItem folderItem;
			public DevExpress.XtraTreeList.Nodes.TreeListNode placeholderNode;

			internal void RunExpandOnThread() {
				owner.ExpandFolder(folderItem, args.Node, placeholderNode);
			}
		}

		/// <summary>
		/// Matches OnExpandCompleted so it can be passed to BeginInvoke.
		/// </summary>
		private delegate void ExpandCompletedHandler(Exception exception, FolderItem item, DevExpress.XtraTreeList.Nodes.TreeListNode node, DevExpress.XtraTreeList.Nodes.TreeListNode expandNode, ShellItem.ExpandResult expandResult, int threadId);

	}
}
