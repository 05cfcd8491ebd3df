namespace App.Strings
{
    /// <summary>
    /// Texts of the control library: control names, captions, resource keys, formats, masks and
    /// first values, grouped by the code that reads them.
    /// </summary>
    public static class StringTable
    {
        // WaitForm: name of the picture label
        public static string GetString25() { return "pic_Time"; }

        // Images: resource keys
        public static string GetString53() { return "FirstBitmap"; }
        public static string GetString54() { return "SecondBitmap"; }
        public static string GetString55() { return "ThirdBitmap"; }
        public static string GetString56() { return "FourthBitmap"; }
        public static string GetString57() { return "FifthBitmap"; }
        public static string GetString58() { return "SixthBitmap"; }
        public static string GetString59() { return "SeventhBitmap"; }
        public static string GetString60() { return "WaitImage"; }

        // MailPreview: licence key of the mail viewer; no key is kept here
        public static string GetString62() { return ""; }

        // ScheduleEditor: date format of the date editors
        public static string GetString127() { return "yyyy-MM-dd"; }

        // WaitForm, ScheduleEditor: label names (and the wait text's first text)
        public static string GetString150() { return "labelControl1"; }
        public static string GetString151() { return "labelControl2"; }

        // WaitForm: the cancel button's name and first text
        public static string GetString152() { return "simpleButton1"; }

        // WaitForm: names and first caption
        public static string GetString157() { return "marqueeProgressBarControl1"; }
        public static string GetString158() { return "WaitForm"; }
        public static string GetString159() { return "WaitForm"; }

        // PropertyEditor2: empty file or folder value in edit mode
        public static string GetString160() { return "(click the button to choose)"; }

        // PropertyEditor2: description pane, text before the option's name
        public static string GetString161() { return ""; }

        // PropertyEditor2: description pane, text between the option's name and description
        public static string GetString162() { return ": "; }

        // PropertyEditor2: file filter of the save dialog
        public static string GetString163() { return "All files (*.*)|*.*"; }

        // PropertyEditor2: description of the folder dialog
        public static string GetString164() { return "Select a folder"; }

        // ScheduleEditor: control names, captions, initial values and masks
        public static string GetString165() { return "_mainPanel"; }
        public static string GetString211() { return "_scrollerPanel"; }
        public static string GetString212() { return "Schedule"; }
        public static string GetString213() { return "_separatorLabel2"; }
        public static string GetString214() { return ":"; }
        public static string GetString215() { return "0"; }
        public static string GetString216() { return "_textEdit_minutes"; }
        public static string GetString217() { return "d"; }
        public static string GetString218() { return "_textEdit_seconds"; }
        public static string GetString219() { return "8"; }
        public static string GetString220() { return "_textEdit_hours"; }
        public static string GetString221() { return "_timeEdit_last"; }
        public static string GetString222() { return "HH:mm:ss"; }
        public static string GetString223() { return "_dateEdit_last"; }
        public static string GetString224() { return "_lastExe_checkEdit"; }
        public static string GetString225() { return "Last run:"; }
        public static string GetString226() { return "_repeatCheckEdit"; }
        public static string GetString227() { return "Repeat every"; }
        public static string GetString228() { return "_timeEdit_first"; }
        public static string GetString229() { return "_dateEdit_first"; }
        public static string GetString230() { return "First run:"; }
        public static string GetString231() { return "_enableCheckEdit"; }
        public static string GetString232() { return "Enabled"; }
        public static string GetString233() { return "_hoursLabel"; }
        public static string GetString234() { return "h"; }
        public static string GetString235() { return "_minutesLabel"; }
        public static string GetString236() { return "min"; }
        public static string GetString237() { return "_secondsLabel"; }
        public static string GetString238() { return "sec"; }
        public static string GetString239() { return "ScheduleEditor"; }

        // PropertyEditor: field name of the value column, control names
        public static string GetString240() { return "Value"; }
        public static string GetString241() { return "gridControl1"; }
        public static string GetString242() { return "gridView1"; }
        public static string GetString243() { return "PropertyEditor"; }

        // FolderTreeControl, FolderTreeControlAsync: path separator; the desktop's special path
        public static string GetString11() { return System.IO.Path.DirectorySeparatorChar.ToString(); }
        public static string GetString12() { return "DESKTOP"; }

        // MailPreview: class ids of the mail library and broker, text after an open error
        public static string GetString61() { return "00000000-0000-0000-0000-000000000000"; }
        public static string GetString63() { return "00000000-0000-0000-0000-000000000000"; }
        public static string GetString65() { return ""; }

        // FolderTreeControl: extensions of mail files shown in the mail preview
        public static string GetString68() { return ".msg"; }
        public static string GetString181() { return ".eml"; }

        // ExplorerFolderTreeControl: names of the main menu and status bar
        public static string GetString120() { return "Main menu"; }
        public static string GetString121() { return "Status bar"; }

        // FolderTreeControlBase: log texts around PrepareUnboundNodes
        public static string GetString125() { return "PrepareUnboundNodes: start"; }
        public static string GetString126() { return "PrepareUnboundNodes: end"; }

        // TreeControl: names of the tree, its column (and field) and editor, and the control
        public static string GetString133() { return "treeNodes"; }
        public static string GetString134() { return "Name"; }
        public static string GetString135() { return "repositoryItemTextEdit1"; }
        public static string GetString136() { return "TreeControl"; }

        // FolderTreeControl: log texts of ReloadTreeNode and SelectPath
        public static string GetString171() { return "ReloadTreeNode: start"; }
        public static string GetString172() { return "ReloadTreeNode: item read"; }
        public static string GetString173() { return "ReloadTreeNode: folder item"; }
        public static string GetString174() { return "ReloadTreeNode: updating the shell item"; }
        public static string GetString175() { return "ReloadTreeNode: reloading the tree"; }
        public static string GetString176() { return "ReloadTreeNode: tree reloaded"; }
        public static string GetString177() { return "ReloadTreeNode: end"; }
        public static string GetString192() { return "SelectPath: end"; }

        // FolderTreeControlAsync: log texts (187, 188, 200, 201 are formats)
        public static string GetString178() { return "Select node: "; }
        public static string GetString179() { return "Selected node: "; }
        public static string GetString180() { return "Node path: "; }
        public static string GetString187() { return "Expand result: {0}"; }
        public static string GetString188() { return "Expanded: {0}"; }
        public static string GetString189() { return "Sub-folders appended"; }
        public static string GetString197() { return "Path to expand: "; }
        public static string GetString198() { return "(none)"; }
        public static string GetString199() { return "Stopping the expand threads"; }
        public static string GetString200() { return "Thread {0} could not be stopped: {1}"; }
        public static string GetString201() { return "Stopping the threads failed: {0}"; }
        public static string GetString202() { return "Done"; }
        public static string GetString203() { return "Expanding node"; }
        public static string GetString204() { return "Tree update locked"; }
        public static string GetString205() { return "Expand thread started: "; }
        public static string GetString206() { return "Expanding folder: "; }
        public static string GetString207() { return "Handing the result to the UI thread"; }
        public static string GetString208() { return "Expand failed: "; }
    }
}
