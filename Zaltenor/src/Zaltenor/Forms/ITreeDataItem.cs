namespace Zaltenor.Forms
{
    /// <summary>
    /// The data of a tree node: the text shown, whether it holds children and whether it can be
    /// reported as browsed.
    /// </summary>
    public interface ITreeDataItem
    {
        bool IsFolder { get; }

        bool IsBrowsable { get; }

        string Name { get; }
    }
}
