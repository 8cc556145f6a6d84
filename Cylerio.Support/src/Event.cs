/*
 * Holds one logged occurrence: its type, message, extra comment, priority, source component,
 * optional exception and time. These are set through properties or the full constructor. GetRow
 * flattens the occurrence into a seven-value array for tabular storage.
 */
using System;

namespace Cylerio.Support
{
	/// <summary>
	/// Summary description for Event.
	/// </summary>
	[Serializable]
	public class Event
	{
		private EventType type;

		// Informative string.
		private string message;

		// Extra information.
		private string comment;

		private EventPriority priority;

		// Name of calling component.
		private string location;

		// Holder for the exception, if any.
		private Exception exception;

		// Event time.
		private System.DateTime time;

		public EventType Type
		{
			get { return type; }
			set { type = value; }
		}

		public string Message
		{
			get { return message; }
			set { message = value; }
		}

		public string Comment
		{
			get { return comment; }
			set { comment = value; }
		}

		public EventPriority Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		public string Location
		{
			get { return location; }
			set { location = value; }
		}

		public Exception Exception
		{
			get { return exception; }
			set { exception = value; }
		}

		public System.DateTime Time
		{
			get { return time; }
			set { time = value; }
		}

		/// <summary>
		/// Leaves every field at its default, time included, for callers that set properties one at
		/// a time.
		/// </summary>
		public Event()
		{
		}

		public Event(EventType type, string msg, string comment, EventPriority priority, string location, Exception ex, System.DateTime time)
		{
			this.type = type;
			this.message = msg;
			this.comment = comment;
			this.priority = priority;
			this.location = location;
			this.exception = ex;
			this.time = time;
		}

		/// <summary>
		/// Order is type, message, comment, priority, location, exception text, time. A missing
		/// exception becomes an empty string, and enums and time go through ToString.
		/// </summary>
		internal object[] GetRow()
		{
			object[] ret = new object[7];
			ret[0] = type.ToString();
			ret[1] = message;
			ret[2] = comment;
			ret[3] = priority.ToString();
			ret[4] = location;
			ret[5] = (exception == null ? "" : exception.ToString());
			ret[6] = time.ToString();
			return ret;
		}
	}
}
