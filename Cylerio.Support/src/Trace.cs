/*
 * Keeps an XML trace log of program events in the file Trace.logx under the application's startup
 * folder, holding every event in memory in a DataSet as well. Init or Load must run first so that
 * TraceLog exists. Until then Add returns without doing anything, and so do all the helpers that
 * call it. Each Add writes its new row into the file as text, while Save rewrites the whole file
 * from memory. Strace records a location that the later helper calls reuse.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;

namespace Cylerio.Support
{
	/// <summary>
	/// Summary description for Trace.
	/// </summary>
	public class Trace
	{
		/// <summary>
		/// Holds the log in memory: one table of events whose rows are added in order and never
		/// removed, except by Clear.
		/// </summary>
		public static DataSet TraceLog;
		/// <summary>
		/// The location written with most events. Only Strace sets it, and every Add helper except
		/// AddException reuses it, so it stays null until Strace first runs.
		/// </summary>
		private static string StackTrace;
		/// <summary>
		/// Makes Init take effect only once per process. Load's call to Init is skipped after that.
		/// </summary>
		private static bool Inited = false;

		/// <summary>
		/// Create schema for trace log.
		/// </summary>
		/// <returns></returns>
		internal static DataSet GetSchema()
		{
			// Builds a DataSet named TraceLog with one table, Event, of seven string columns. Each
			// column is mapped as an attribute, so WriteXml writes each row as a single Event
			// element, the shape SaveAppend copies.
			DataSet ds = new DataSet("TraceLog");
			ds.Tables.Add("Event");
			DataColumn col;
			col = new DataColumn("Type", typeof(string));
			col.ColumnMapping = MappingType.Attribute;
			ds.Tables[0].Columns.Add(col);
			col = new DataColumn("Message", typeof(string));
			col.ColumnMapping = MappingType.Attribute;
			ds.Tables[0].Columns.Add(col);
			col = new DataColumn("Comment", typeof(string));
			col.ColumnMapping = MappingType.Attribute;
			ds.Tables[0].Columns.Add(col);
			col = new DataColumn("Priority", typeof(string));
			col.ColumnMapping = MappingType.Attribute;
			ds.Tables[0].Columns.Add(col);
			col = new DataColumn("Location", typeof(string));
			col.ColumnMapping = MappingType.Attribute;
			ds.Tables[0].Columns.Add(col);
			col = new DataColumn("Exception", typeof(string));
			col.ColumnMapping = MappingType.Attribute;
			ds.Tables[0].Columns.Add(col);
			col = new DataColumn("Time", typeof(string));
			col.ColumnMapping = MappingType.Attribute;
			ds.Tables[0].Columns.Add(col);
			return ds;
		}

		/// <summary>
		/// Initalize trace log.
		/// </summary>
		public static void Init()
		{
			// Only the first call builds a new schema. It replaces any DataSet that Load created
			// earlier.
			if (!Inited)
			{
				TraceLog = GetSchema();
				Event e;
				// Frame 0 of a trace taken here is Init itself, so all four header events share
				// this location.
				string loc = new System.Diagnostics.StackTrace(true).GetFrame(0).ToString();
				e = new Event(EventType.General, "Beginning Trace Log", Application.ProductName, EventPriority.Low, loc, null, DateTime.Now);
				TraceLog.Tables[0].Rows.Add(e.GetRow());
				e = new Event(EventType.General, "OS Version", Environment.OSVersion.ToString(), EventPriority.Low, loc, null, DateTime.Now);
				TraceLog.Tables[0].Rows.Add(e.GetRow());
				e = new Event(EventType.General, "Application Version", Application.ProductVersion, EventPriority.Low, loc, null, DateTime.Now);
				TraceLog.Tables[0].Rows.Add(e.GetRow());
				e = new Event(EventType.General, "Application Path", Application.StartupPath, EventPriority.Low, loc, null, DateTime.Now);
				TraceLog.Tables[0].Rows.Add(e.GetRow());
				// Writes the four header events to the file, overwriting any earlier log. This
				// leaves a closing TraceLog tag for SaveAppend to insert before.
				Save();
				Inited = true;
			}
		}

		/// <summary>
		/// End trace log
		/// </summary>
		public static void End()
		{
			// Needs TraceLog to be set already, since unlike Add it does not check for null.
			Event e;
			string loc = new System.Diagnostics.StackTrace(true).GetFrame(0).ToString();
			e = new Event(EventType.General, "End of Log", "End", EventPriority.Low, loc, null, DateTime.Now);
			TraceLog.Tables[0].Rows.Add(e.GetRow());
			Save();
		}

		/// <summary>
		/// Add Log event.
		/// </summary>
		/// <param name="strace">Location</param>
		/// <param name="type">Event type.</param>
		/// <param name="msg">Message</param>
		/// <param name="comment">Event comment.</param>
		/// <param name="priority">Priority of the event.</param>
		/// <param name="ex">Optional exception object.</param>
		public static void Add(string strace, EventType type, string msg, string comment, EventPriority priority, Exception ex)
		{
			// A null TraceLog means neither Init nor Load has run, so the event is dropped.
			if (TraceLog == null) // Database error return.
				return;
			Event e = new Event(type, msg, comment, priority, strace, ex, DateTime.Now);
			// The row is stored in memory and then appended to the file alone, so the whole log is
			// not rewritten for each event.
			DataRow row = TraceLog.Tables[0].Rows.Add(e.GetRow());
			SaveAppend(row);
		}

		/// <summary>
		/// Generate stack trace.
		/// </summary>
		/// <param name="st"></param>
		public static void Strace(System.Diagnostics.StackTrace st)
		{
			// Frame 0 is the innermost frame of the trace passed in. For a trace made inside the
			// caller, that is the caller's own method.
			StackTrace = st.GetFrame(0).ToString();
			Add(StackTrace, EventType.General, "Trace Event", "", EventPriority.Low, null);
		}

		/// <summary>
		/// Add general event.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="comment"></param>
		public static void AddGeneral(string message, string comment)
		{
			Add(StackTrace, EventType.General, message, comment, EventPriority.Low, null);
		}

		/// <summary>
		/// Add user action event.
		/// </summary>
		/// <param name="action"></param>
		/// <param name="parameters"></param>
		public static void AddUserAction(string action, string parameters)
		{
			Add(StackTrace, EventType.UserAction, action, parameters, EventPriority.Low, null);
		}

		public static void AddException(Exception ex)
		{
			// Takes its location from the exception's own stack trace, not from the shared field,
			// and always has Fatal priority.
			Add(ex.StackTrace, EventType.Exception, ex.Message, ex.Source, EventPriority.Fatal, ex);
			// Exception thrown, last record given possibly incomplete, save currently held trace log.
			Save();
		}

		public static void AddAssign(string variable, object value)
		{
			// Calls ToString on value, so value must not be null.
			Add(StackTrace, EventType.Assign, variable, value.ToString(), EventPriority.Low, null);
		}

		public static void AddLoop(string condition)
		{
			Add(StackTrace, EventType.Condition, "Loop", condition, EventPriority.Low, null);
		}

		public static void AddCall(string function, params string[] parameters)
		{
			// Joins the parameters with commas. For example, "a" and "b" become "a,b," and the
			// last comma is then removed, giving "a,b". No parameters, or null, gives an empty
			// string.
			string p = "";
			if (parameters != null)
			{
				foreach (string s in parameters)
				{
					p += s + ",";
				}
			}
			if (p.Length > 0)
				p = p.Remove(p.Length - 1, 1);
			Add(StackTrace, EventType.Call, function, p, EventPriority.Low, null);
		}

		public static void AddError(string message, string comment, EventPriority priority)
		{
			Add(StackTrace, EventType.Error, message, comment, priority, null);
			// Errors also rewrite the whole file from memory, as AddException does.
			Save();
		}

		public static void AddCondition(string condition, bool result)
		{
			Add(StackTrace, EventType.Condition, condition, result.ToString(), EventPriority.Low, null);
		}

		public static void Clear()
		{
			// Removes the rows only from memory. The file keeps them until the next Save rewrites
			// it.
			TraceLog.Clear();
		}

		public static string GetPath()
		{
			// Builds the same path that Save, SaveAppend and Load use.
			return  Application.StartupPath + @"\Trace.logx";
		}
		/// <summary>
		/// Save trace log.
		/// </summary>
		public static void Save()
		{
			try
			{
				// WriteSchema puts the schema in the file, so Load's ReadSchema can rebuild the
				// columns. Any failure to write is ignored.
				TraceLog.WriteXml(Application.StartupPath + @"\Trace.logx", XmlWriteMode.WriteSchema);
			}
			catch (Exception)
			{
				return;
			}
		}

		/// <summary>
		/// Append trace log based on row.
		/// </summary>
		/// <param name="r"></param>
		public static void SaveAppend(DataRow r)
		{
			try
			{
				string path = Application.StartupPath + @"\Trace.logx";
				// Reads the whole file so the new element can be spliced in before the closing
				// tag.
				StreamReader sr = new StreamReader(path);
				string text = sr.ReadToEnd();
				sr.Close();

				// If the tag is missing, IndexOf gives -1 and Insert throws. The catch below then
				// drops this append without a sign.
				int index = text.IndexOf("</TraceLog>");
				// The Exception attribute is written only when the value is not empty. Each value
				// escapes & before <, > and the quote mark, so the entities it adds are not
				// escaped twice. Time is written in the sortable "s" format.
				if (r["Exception"].ToString().Length > 0)
					text = text.Insert(index, "  <Event Type=\"" + r["Type"].ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;") + "\" Message=\"" + r["Message"].ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;") + "\" Comment=\"" + r["Comment"].ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;") + "\" Priority=\"" + r["Priority"].ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;") + "\" Location=\"" + r["Location"].ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;") + "\" Time=\"" + DateTime.Parse(r["Time"].ToString()).ToString("s") + "\" Exception=\"" + r["Exception"].ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;") + "\" />" + Environment.NewLine);
				else
					text = text.Insert(index, "  <Event Type=\"" + r["Type"].ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;") + "\" Message=\"" + r["Message"].ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;") + "\" Comment=\"" + r["Comment"].ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;") + "\" Priority=\"" + r["Priority"].ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;") + "\" Location=\"" + r["Location"].ToString().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;") + "\" Time=\"" + DateTime.Parse(r["Time"].ToString()).ToString("s") + "\" />" + Environment.NewLine);

				// Stores each char as one byte. Any char above 255 makes Convert.ToByte throw, and
				// the append is then skipped by the catch.
				byte[] data = new byte[text.Length];
				int i = 0;
				foreach (char c in text)
				{
					data[i] = Convert.ToByte(c);
					i++;
				}
				// FileMode.Create cuts the file to empty before the whole new text is written.
				FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Write, 4096);
				fs.Write(data, 0, data.Length);
				fs.Close();
			}
			catch (Exception)
			{
				return;
			}
		}

		/// <summary>
		/// Load trace log.
		/// </summary>
		public static bool Load()
		{
			try
			{
				// Creates a DataSet with no schema, so that ReadXml can take the columns from the
				// file.
				if (TraceLog == null)
				{
					TraceLog = new DataSet();
				}
				if (File.Exists(Application.StartupPath + @"\Trace.logx"))
				{
					// Clears first, so that reading into an existing DataSet does not add the
					// file's rows to rows already held.
					TraceLog.Clear();
					TraceLog.ReadXml(Application.StartupPath + @"\Trace.logx", XmlReadMode.ReadSchema);
					return true;
				}
				else
				{
					// When there is no file, Init creates one, but Load still returns false.
					Init();
				}
			}
			catch (Exception)
			{
				return false;
			}
			// Returns true only when an existing file was read. A missing file or any exception
			// gives false.
			return false;
		}
	}
}
