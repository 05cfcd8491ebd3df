using System.Runtime.CompilerServices;

// TreeControl takes its folder nodes as the library's internal FolderItem (it casts to it), so the
// example and the tests fill a TreeControl with FolderItems, as the folder tree controls do.
[assembly: InternalsVisibleTo("ControlsExample")]
[assembly: InternalsVisibleTo("Tests")]
