namespace Cylerio.ObleNix.Formats
{
	using System;
	using System.Threading;

	/// <summary>
	/// The build systems build on a thread-pool thread: their events are handed to the thread that
	/// started the build (the IDE's UI thread, whose handlers fill the Output pane and the Task List),
	/// or raised on the build thread when the starting thread has no synchronization context (BLDCMD).
	/// </summary>
	internal static class BuildEvents
	{
		public static void Raise(SynchronizationContext context, EventHandler handler, object sender, EventArgs e)
		{
			if (context != null)
				context.Send(delegate { handler(sender, e); }, null);
			else
				handler(sender, e);
		}
	}
}
