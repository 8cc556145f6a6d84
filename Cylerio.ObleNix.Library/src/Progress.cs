using System;

namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// The progress window callers know as Library.Progress: Cylerio.Support.Progress.
	/// </summary>
	public class Progress : Cylerio.Support.Progress
	{
	}
}

namespace Cylerio.ObleNix.Support
{
	/// <summary>
	/// The trace log callers know as Cylerio.ObleNix.Support.Trace: Cylerio.Support.Trace.
	/// </summary>
	public class Trace : Cylerio.Support.Trace
	{
	}
}
