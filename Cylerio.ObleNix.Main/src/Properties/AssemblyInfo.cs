using System.Runtime.CompilerServices;

// The tests drive the main window through the same internal members its start page and menus use.
[assembly: InternalsVisibleTo("ObleNix.Tests")]
