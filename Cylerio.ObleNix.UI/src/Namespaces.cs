// Namespaces that the UI sources import but that hold no types (names of an older layout).
// Declaring them here lets those using directives resolve; nothing is defined in them.

namespace Cylerio.CC
{
}

namespace Cylerio.ObleNix.Forms
{
}

namespace Cylerio.ObleNix.Data
{
}

namespace Cylerio.ObleNix.Obj
{
}

namespace Cylerio.ObleNix.Update
{
}

namespace Cylerio.ObleNix.Localisation
{
}

namespace Cylerio.ObleNix.Support.Converters
{
}

namespace Cylerio.ObleNix.Library.Design
{
}

namespace Cylerio.ObleNix.UI.Forms
{
}

namespace Cylerio.ObleNix.UI.TaskPane
{
}

namespace Microsoft.Win32.Msm
{
}

namespace Microsoft.Msm.Interop.MSMMERGETYPELib
{
}
