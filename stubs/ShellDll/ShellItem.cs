// Stand-in for ShellDll.ShellItem (a Windows shell-namespace library): an item of the shell
// namespace (the desktop, a folder or a file) with its sub-folders and files, read on demand.
// Here the items are directories and files read through System.IO. The desktop holds, like the
// Windows desktop, the user's own folder and the computer's file system (its root, "/"), then the
// folders and files of the desktop folder. Hidden items (dot names, hidden or system attribute)
// are left out, as the shell does by default; items are sorted by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace ShellDll
{
    public class ShellItem
    {
        /// <summary>Receives a line of the item's log (expansion steps).</summary>
        public delegate void LogCallback(string message);

        /// <summary>What DoExpand read; the fields match the item's fields of the same names.</summary>
        public class ExpandResult
        {
            public bool expandReturnResult;
            public List<ShellItem> subFolders;
            public bool foldersExpanded;
            public List<ShellItem> subFiles;
            public bool filesExpanded;
        }

        private enum Kind
        {
            Desktop,
            Folder,
            File
        }

        // The item's contents; set by Expand, or copied in from an ExpandResult.
        public List<ShellItem> _subFolders = new List<ShellItem>();
        public List<ShellItem> _subFiles = new List<ShellItem>();
        public bool _foldersExpanded;
        public bool _filesExpanded;

        private readonly Kind _kind;
        private readonly FileSystemInfo _info;
        private readonly string _text;

        /// <summary>A folder item for a directory, under parent.</summary>
        public ShellItem(ShellBrowser browser, ShellItem parent, DirectoryInfo directory, LogCallback log)
            : this(browser, Kind.Folder, directory, _FolderText(directory))
        {
            log?.Invoke(string.Format("ShellItem '{0}'", Path));
        }

        private ShellItem(ShellBrowser browser, Kind kind, FileSystemInfo info, string text)
        {
            Browser = browser;
            _kind = kind;
            _info = info;
            _text = text;
        }

        internal static ShellItem CreateDesktop(ShellBrowser browser, DirectoryInfo desktop)
        {
            return new ShellItem(browser, Kind.Desktop, desktop, "Desktop");
        }

        public ShellBrowser Browser { get; }

        /// <summary>The name shown for the item.</summary>
        public string Text
        {
            get { return _text; }
        }

        /// <summary>The item's full path in the file system.</summary>
        public string Path
        {
            get { return _info.FullName; }
        }

        public bool IsFolder
        {
            get { return _kind != Kind.File; }
        }

        /// <summary>Whether the item is a part of the file system (every item here is).</summary>
        public bool IsFileSystem
        {
            get { return true; }
        }

        /// <summary>Whether the item has sub-folders to show under it.</summary>
        public bool IsExpandable
        {
            get
            {
                if (_kind == Kind.Desktop)
                {
                    return true;
                }
                if (_kind == Kind.File)
                {
                    return false;
                }
                try
                {
                    foreach (DirectoryInfo directory in ((DirectoryInfo)_info).EnumerateDirectories())
                    {
                        if (!_IsHidden(directory))
                        {
                            return true;
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (IOException)
                {
                }
                return false;
            }
        }

        /// <summary>Index in ShellImageList of the item's icon.</summary>
        public int ImageIndex
        {
            get { return _ImageIndex(false); }
        }

        /// <summary>Index in ShellImageList of the item's icon while it is selected.</summary>
        public int SelectedImageIndex
        {
            get { return _ImageIndex(true); }
        }

        /// <summary>The sub-folders read by the last expansion (empty before one).</summary>
        public IEnumerable<ShellItem> SubFolders
        {
            get { return _subFolders ?? new List<ShellItem>(); }
        }

        /// <summary>The files read by the last expansion (empty before one).</summary>
        public IEnumerable<ShellItem> SubFiles
        {
            get { return _subFiles ?? new List<ShellItem>(); }
        }

        /// <summary>The path of the item in the file system.</summary>
        public static string GetRealPath(ShellItem item)
        {
            return item.Path;
        }

        /// <summary>
        /// Reads the files and/or sub-folders not read yet into the item. Returns false when the
        /// folder cannot be read.
        /// </summary>
        public bool Expand(bool expandFiles, bool expandFolders, IntPtr winHandle, LogCallback log)
        {
            ExpandResult result = DoExpand(this, expandFiles, expandFolders, winHandle, log, null);
            _subFolders = result.subFolders;
            _foldersExpanded = result.foldersExpanded;
            _subFiles = result.subFiles;
            _filesExpanded = result.filesExpanded;
            return result.expandReturnResult;
        }

        /// <summary>Forgets the files and/or sub-folders read, so the next expansion reads them again.</summary>
        public void Clear(bool clearFiles, bool clearFolders)
        {
            if (clearFiles)
            {
                _subFiles = new List<ShellItem>();
                _filesExpanded = false;
            }
            if (clearFolders)
            {
                _subFolders = new List<ShellItem>();
                _foldersExpanded = false;
            }
        }

        /// <summary>
        /// Reads the files and/or sub-folders already read again: items still there are kept (with
        /// what they hold), new ones are added, removed ones dropped.
        /// </summary>
        public void Update(bool updateFiles, bool updateFolders)
        {
            ExpandResult fresh = DoExpand(this, updateFiles && _filesExpanded, updateFolders && _foldersExpanded, IntPtr.Zero, null, null, true);
            if (!fresh.expandReturnResult)
            {
                return;
            }
            if (updateFiles && _filesExpanded)
            {
                _subFiles = _Merge(_subFiles, fresh.subFiles);
            }
            if (updateFolders && _foldersExpanded)
            {
                _subFolders = _Merge(_subFolders, fresh.subFolders);
            }
        }

        /// <summary>
        /// Reads the files and/or sub-folders of item that are not read yet, without changing the
        /// item (it may run on another thread); the parts not asked for are the item's own. Stops
        /// with expandReturnResult false when cancel is set or the folder cannot be read.
        /// </summary>
        public static ExpandResult DoExpand(ShellItem item, bool expandFiles, bool expandFolders, IntPtr winHandle, LogCallback log, ManualResetEvent cancel)
        {
            return DoExpand(item, expandFiles && !item._filesExpanded, expandFolders && !item._foldersExpanded, winHandle, log, cancel, false);
        }

        private static ExpandResult DoExpand(ShellItem item, bool readFiles, bool readFolders, IntPtr winHandle, LogCallback log, ManualResetEvent cancel, bool update)
        {
            ExpandResult result = new ExpandResult();
            result.subFolders = item._subFolders;
            result.foldersExpanded = item._foldersExpanded;
            result.subFiles = item._subFiles;
            result.filesExpanded = item._filesExpanded;
            result.expandReturnResult = item.IsFolder;
            if (!item.IsFolder)
            {
                return result;
            }
            log?.Invoke(string.Format("Expand '{0}' (files: {1}, folders: {2})", item.Path, readFiles, readFolders));
            try
            {
                DirectoryInfo directory = (DirectoryInfo)item._info;
                if (readFolders)
                {
                    List<ShellItem> folders = new List<ShellItem>();
                    if (item._kind == Kind.Desktop)
                    {
                        folders.AddRange(item._DesktopPlaces(log));
                    }
                    List<ShellItem> read = new List<ShellItem>();
                    foreach (DirectoryInfo sub in directory.EnumerateDirectories())
                    {
                        if (_Cancelled(cancel))
                        {
                            result.expandReturnResult = false;
                            return result;
                        }
                        if (!_IsHidden(sub))
                        {
                            read.Add(new ShellItem(item.Browser, Kind.Folder, sub, _FolderText(sub)));
                        }
                    }
                    read.Sort(_CompareText);
                    folders.AddRange(read);
                    result.subFolders = folders;
                    result.foldersExpanded = true;
                    log?.Invoke(string.Format("'{0}': {1} folders", item.Path, folders.Count));
                }
                if (readFiles)
                {
                    List<ShellItem> files = new List<ShellItem>();
                    foreach (FileInfo file in directory.EnumerateFiles())
                    {
                        if (_Cancelled(cancel))
                        {
                            result.expandReturnResult = false;
                            return result;
                        }
                        if (!_IsHidden(file))
                        {
                            files.Add(new ShellItem(item.Browser, Kind.File, file, file.Name));
                        }
                    }
                    files.Sort(_CompareText);
                    result.subFiles = files;
                    result.filesExpanded = true;
                    log?.Invoke(string.Format("'{0}': {1} files", item.Path, files.Count));
                }
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is System.Security.SecurityException)
            {
                log?.Invoke(string.Format("'{0}' cannot be read: {1}", item.Path, exception.Message));
                result.expandReturnResult = false;
            }
            return result;
        }

        /// <summary>The places the desktop shows before its own folders: the user's folder and the file system.</summary>
        private List<ShellItem> _DesktopPlaces(LogCallback log)
        {
            List<ShellItem> places = new List<ShellItem>();
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            if (!string.IsNullOrEmpty(home) && Directory.Exists(home) && !_SamePath(home, Path))
            {
                places.Add(new ShellItem(Browser, this, new DirectoryInfo(home), log));
            }
            places.Add(new ShellItem(Browser, this, new DirectoryInfo(System.IO.Path.GetPathRoot(Path)), log));
            return places;
        }

        private int _ImageIndex(bool selected)
        {
            if (_kind == Kind.Desktop)
            {
                return ShellImageList.DesktopIcon;
            }
            if (_kind == Kind.File)
            {
                return ShellImageList.FileIcon;
            }
            DirectoryInfo directory = (DirectoryInfo)_info;
            if (directory.Parent == null)
            {
                return ShellImageList.DriveIcon;
            }
            if (_SamePath(directory.FullName, Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)))
            {
                return ShellImageList.HomeIcon;
            }
            return selected ? ShellImageList.OpenFolderIcon : ShellImageList.FolderIcon;
        }

        private static List<ShellItem> _Merge(List<ShellItem> old, List<ShellItem> fresh)
        {
            Dictionary<string, ShellItem> known = new Dictionary<string, ShellItem>();
            foreach (ShellItem item in old)
            {
                known[item.Path] = item;
            }
            List<ShellItem> merged = new List<ShellItem>();
            foreach (ShellItem item in fresh)
            {
                ShellItem kept;
                merged.Add(known.TryGetValue(item.Path, out kept) ? kept : item);
            }
            return merged;
        }

        private static string _FolderText(DirectoryInfo directory)
        {
            return directory.Parent == null ? directory.FullName : directory.Name;
        }

        private static bool _IsHidden(FileSystemInfo info)
        {
            return info.Name.StartsWith(".", StringComparison.Ordinal)
                || (info.Attributes & (FileAttributes.Hidden | FileAttributes.System)) != 0;
        }

        private static bool _Cancelled(ManualResetEvent cancel)
        {
            return cancel != null && cancel.WaitOne(0, false);
        }

        private static bool _SamePath(string a, string b)
        {
            return string.Equals(a.TrimEnd(System.IO.Path.DirectorySeparatorChar), b.TrimEnd(System.IO.Path.DirectorySeparatorChar), StringComparison.Ordinal);
        }

        private static int _CompareText(ShellItem a, ShellItem b)
        {
            return string.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
