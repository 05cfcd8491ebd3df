namespace Zaltenor.Forms
{
    /// <summary>
    /// A folder tree node's item: the path it stands for.
    /// </summary>
    public interface IFolderTreeNodeItem
    {
        string Path { get; }
    }
}
