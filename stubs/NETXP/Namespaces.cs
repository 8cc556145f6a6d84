// Part of the NETXP replacement (stubs/NETXP): namespaces of NETXP that the project imports without
// using any of their types. Each holds one internal marker type so that the namespace exists in
// NETXP.dll.
namespace NETXP
{
	internal sealed class NamespaceMarker
	{
	}
}

namespace NETXP.Library.Drawing
{
	internal sealed class NamespaceMarker
	{
	}
}

namespace NETXP.Library.XML
{
	internal sealed class NamespaceMarker
	{
	}
}

namespace NETXP.Controls.Bars.ToolStrips
{
	internal sealed class NamespaceMarker
	{
	}
}

namespace NETXP.Controls.Compatibility
{
	internal sealed class NamespaceMarker
	{
	}
}

namespace NETXP.Controls.Design
{
	internal sealed class NamespaceMarker
	{
	}
}

namespace NETXP.Controls.TreeViewDragNDrop
{
	internal sealed class NamespaceMarker
	{
	}
}

namespace NETXP.Forms.Design
{
	internal sealed class NamespaceMarker
	{
	}
}
