// Stand-in for PreviewHandlerHost (a control that hosts Windows' file preview handlers, the shell
// extensions that draw a preview of a file): Windows' preview handlers are absent here, so the
// control shows the name, folder, size and date of the file it opens.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class PreviewHandlerHost : Control
{
    private string _path;

    public PreviewHandlerHost()
    {
        SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        BackColor = SystemColors.Window;
    }

    /// <summary>Shows the file's preview; false when the file does not exist.</summary>
    public bool Open(string path)
    {
        UnloadPreviewHandler();
        if (!File.Exists(path))
        {
            return false;
        }
        _path = path;
        FileInfo file = new FileInfo(path);
        Text = string.Format("{0}\r\n{1}\r\n{2:N0} bytes, {3:g}", file.Name, file.DirectoryName, file.Length, file.LastWriteTime);
        Invalidate();
        return true;
    }

    /// <summary>Drops the preview shown.</summary>
    public void UnloadPreviewHandler()
    {
        _path = null;
        Text = string.Empty;
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        e.Graphics.Clear(BackColor);
        if (_path != null)
        {
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(8, 8, Math.Max(0, Width - 16), Math.Max(0, Height - 16)), ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
        }
    }
}
