/*
 * Builds an updater XML definition from the Project DataSet once per language code from
 * Library.Utility.GetLCIDs, and copies each file into a per-language folder under the configured
 * Location. StartBuild captures the caller's SynchronizationContext and runs BuildAsync on a
 * background thread through the bd delegate. Progress, message and completion events go through
 * BuildEvents.Raise with that context. The running, success and progress fields are written by the
 * worker and read by callers; StopBuild only clears running, and the worker checks it at two
 * points. Project must be set before StartBuild, since every lookup reads it.
 */
namespace Cylerio.ObleNix.Formats
{
	using System;
	using System.IO;
	using System.ComponentModel;
	using System.Data;
	using System.Text;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Collections.Specialized;
	using System.Xml;
	using Cylerio.ObleNix.Library;
	using Cylerio.ObleNix.Plugins;

	public class UPDBuildSystem : System.ComponentModel.Component, IBuildSystem
	{
		int progress;
		/// <summary>
		/// When isBatch is true, BuildAsync clears messages at the start of each build; otherwise
		/// messages from earlier builds are kept.
		/// </summary>
		bool running, success, isBatch;
		NETXP.Library.StringCollection messages;
		DateTime startTime, endTime;
		DataSet project;

		private delegate void BuildAsyncDelegate();

		/// <summary>
		/// The delegate is created once, in the constructor, and StartBuild invokes it
		/// asynchronously for each build.
		/// </summary>
		BuildAsyncDelegate bd;

		public UPDBuildSystem()
		{
			project = null;
			endTime = startTime = DateTime.Now;
			messages = new NETXP.Library.StringCollection();
			// Subscribing here makes each change to the message list during a build surface as the
			// Message event via MessagesChanged and OnMessage.
			messages.Changed += new EventHandler(MessagesChanged);
			progress = 0;
			running = false; success = false;
			bd = new BuildAsyncDelegate(BuildAsync);
		}

		protected virtual void OnProgressChanged(object sender, EventArgs e)
		{
			// context is the one captured by the most recent StartBuild; before any build it is
			// still null.
			if (ProgressChanged != null) BuildEvents.Raise(context, ProgressChanged, sender, e);
		}

		protected virtual void OnBuildDone(object sender, EventArgs e)
		{
			if (BuildDone != null) BuildEvents.Raise(context, BuildDone, sender, e);
		}

		protected virtual void OnMessage(object sender, EventArgs e)
		{
			if (Message != null) BuildEvents.Raise(context, Message, sender, e);
		}
	
		void UpdateProgress(int progress)
		{
			this.progress = progress;
			OnProgressChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Errors and warnings are counted by prefix over the whole message list, so without
		/// IsBatch messages from earlier builds are counted too. Progress is reset to 0 here, so
		/// Progress reads 0 once BuildDone fires, even after UpdateProgress(100).
		/// </summary>
		void EndBuild(bool success)
		{
			endTime = DateTime.Now;
			this.running = false;
			this.success = success;
			this.progress = 0;

			messages.Add("Info: Build finished at " + endTime.ToLongTimeString() + ".");

			string result = "completed successfully";
			if (!success) result = "failed";

			int numErrors = 0, numWarnings = 0;
			foreach (string msg in messages)
			{
				if (msg.StartsWith("Error")) numErrors++;
				else if (msg.StartsWith("Warning")) numWarnings++;
			}

			messages.Add("Info: Build " + result + " with " + numErrors + " error(s) and " + numWarnings + " warning(s).");

			OnBuildDone(this, EventArgs.Empty);
		}

		string GetOutputPath()
		{
			// Reads the ASConfig row named Location. If there is no such row, indexing [0] throws,
			// and the outer catch in BuildAsync turns that into an error (2).
			return project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"].ToString();
		}

		string GetOutputFile()
		{
			return project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"].ToString();
		}

		void BuildAsync()
		{
			this.running = true;
			this.success = false;
			this.progress = 0;
			startTime = DateTime.Now;

			if (IsBatch) messages.Clear();

			try
			{
				messages.Add("Info: Building project...");
				messages.Add("Info: Build started at " + startTime.ToLongTimeString() + ".");
				Library.Utility.CurrentProject = project;

				// running was set true just above, so this fires only if StopBuild ran in that
				// short window.
				if (!this.running)
				{ 
					messages.Add("Error: (1) Build cancelled by the user.");
					EndBuild(false);
					return; 
				}
				
				foreach (string lcid in Library.Utility.GetLCIDs())
				{
					messages.Add("Info: Building " + GetOutputFile() + " for language " +
						lcid + "...");

					// Each language resolves strings on its own copy, so the next language starts
					// from the unresolved project.
					DataSet projectCopy = project.Copy();

					// A language code that is not numeric makes int.Parse throw, which ends the
					// build as error (2).
					Library.Utility.ResolveAllStrings(projectCopy, int.Parse(lcid));

					// Every build uses the same fixed AS_BUILD folder under the system temp path.
					String tempDir = Path.GetTempPath() + "AS_BUILD";
					String location = tempDir + Path.DirectorySeparatorChar + GetOutputFile();

					// Recreate the temporary folder for the package to be created in.
					try
					{
						// Clears leftovers from a previous run; failures such as a missing folder
						// are ignored.
						Directory.Delete(tempDir, true);
					}
					catch (Exception) { }

					Directory.CreateDirectory(tempDir);

					// Generate XML definition.
					XmlTextWriter xtw = new XmlTextWriter(location, Encoding.UTF8);
					// The finally block closes the writer even when writing throws, so the file is
					// released before the outer catch runs.
					try
					{
					xtw.Formatting = Formatting.Indented;
					xtw.WriteStartDocument();
					xtw.WriteComment(" :: Created by ObleNix Version " + Application.ProductVersion + " :: ");

					// Updater node
					xtw.WriteStartElement("Updater");
					// Definitions node
					xtw.WriteStartElement("Definitions");
					// Strings node
					xtw.WriteStartElement("Strings");

					// Each reserved string becomes an element named after its Name. A Name that is
					// not a valid XML name makes WriteStartElement throw and fails the build,
					// while a failure writing the value leaves that element empty.
					foreach (DataRow row in projectCopy.Tables["ASReservedStrings"].Rows)
					{
						string key = row["Name"].ToString();

						xtw.WriteStartElement(key);

						try
						{
							xtw.WriteString(row["Value"].ToString());
						}
						catch (Exception) { }

						xtw.WriteEndElement();
					}

					// Strings node
					xtw.WriteEndElement();
					// Definitions node
					xtw.WriteEndElement();
					// Updates node
					xtw.WriteStartElement("Updates");
					// Update entities
					foreach (DataRow row in projectCopy.Tables["ASUpdates"].Rows)
					{
						// Child elements are always written in this order. A column missing from
						// ASUpdates throws when read and fails the build, except for Description,
						// which falls back to an empty element.
						xtw.WriteStartElement("Update");
						// ID
						xtw.WriteStartElement("ID");
						xtw.WriteString(row["ID"].ToString());
						xtw.WriteEndElement();
						// FriendlyName
						xtw.WriteStartElement("FriendlyName");
						xtw.WriteString(row["FriendlyName"].ToString());
						xtw.WriteEndElement();
						// ProductVersion
						xtw.WriteStartElement("ProductVersion");
						xtw.WriteString(row["ProductVersion"].ToString());
						xtw.WriteEndElement();
						// ReleaseDate
						xtw.WriteStartElement("ReleaseDate");
						xtw.WriteString(row["ReleaseDate"].ToString());
						xtw.WriteEndElement();
						// Description
						try
						{
							xtw.WriteStartElement("Description");
							xtw.WriteString(row["Description"].ToString());
							xtw.WriteEndElement();
						}
						catch (Exception) 
						{
							xtw.WriteStartElement("Description");
							xtw.WriteEndElement();
						}
						// Size
						xtw.WriteStartElement("Size");
						xtw.WriteString(row["Size"].ToString());
						xtw.WriteEndElement();
						// DownloadURL
						xtw.WriteStartElement("DownloadURL");
						xtw.WriteString(row["DownloadURL"].ToString());
						xtw.WriteEndElement();
						// ProductCode
						xtw.WriteStartElement("ProductCode");
						xtw.WriteString(row["ProductCode"].ToString());
						xtw.WriteEndElement();
						// UpgradeCode
						xtw.WriteStartElement("UpgradeCode");
						xtw.WriteString(row["UpgradeCode"].ToString());
						xtw.WriteEndElement();
						// RequiredSequence
						xtw.WriteStartElement("RequiredSequence");
						xtw.WriteString(row["RequiredSequence"].ToString());
						xtw.WriteEndElement();
						// Sequence
						xtw.WriteStartElement("Sequence");
						xtw.WriteString(row["Sequence"].ToString());
						xtw.WriteEndElement();

						// Update
						xtw.WriteEndElement();
					}

					// End of Updates node
					xtw.WriteEndElement();
					// End of Updater node
					xtw.WriteEndElement();

					// End of XML contents
					xtw.WriteEndDocument();

					}
					finally
					{
					// Commit contents and close stream.
					xtw.Close();
					}


					// A stop requested while the XML was being written takes effect here, before
					// the copy. Languages already copied stay in place.
					if (!this.running)
					{ 
						messages.Add("Error: (1) Build cancelled by the user.");
						EndBuild(false);
						return; 
					}

					// Move package to desired location
					try
					{
						// Location is used as a plain prefix: with Location "C:\out\" and code
						// "1033" the folder is "C:\out\1033". A creation failure is ignored here
						// but then surfaces as an exception from File.Copy.
						Directory.CreateDirectory(GetOutputPath() + lcid);
					}
					catch (Exception) { }

					// Overwrite is true, so a rebuild replaces the file from the previous build
					// for that language.
					File.Copy(location, GetOutputPath() + lcid + "\\" + GetOutputFile(), true);

					// Cleanup temporary files
					try
					{
						Directory.Delete(tempDir, true);
					}
					catch (Exception) { }
				}

				UpdateProgress(100);
				EndBuild(true);
			}
			catch (Exception err)
			{
				// The message starts with "Error", so EndBuild counts it among the errors.
				messages.Add("Error: (2) " + err.Message + " : " + err.StackTrace);
				EndBuild(false);
			}
		}

		private void MessagesChanged(object sender, EventArgs e)
		{
			OnMessage(this, e);
		}

		#region IBuildSystem Members
		/// <summary>
		/// Configuration-related members return null or ignore assignments.
		/// </summary>
		public string[] Configurations { get { return null; } }
		public int Progress { get { return progress; } }
		public bool IsRunning { get { return this.running; } }
		public bool IsBatch { get { return this.isBatch; } set { this.isBatch = value; } }
		public string[] BatchConfigs { get { return null; } set { } }
		public bool Succeeded { get { return this.success; } }
		public NETXP.Library.StringCollection Messages { get { return this.messages; } }
		public DateTime StartTime { get { return this.startTime; } }
		public DateTime EndTime { get { return this.endTime; } }
		public DataSet Project { get { return this.project; } set { this.project = value; } }


		public event System.EventHandler Message;
		public event System.EventHandler ProgressChanged;
		public event System.EventHandler BuildDone;
		
		public string GetDefaultConfig() { return null; }

		/// <summary>
		/// config is ignored. This does the same lookup as the private GetOutputPath, but returns
		/// null on any failure instead of throwing.
		/// </summary>
		public string GetOutputPath(string config)
		{
			try
			{
				return project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"].ToString();
			}
			catch (Exception) { }
			return null;
		}
		
		public string GetOutputFile(string config) { return null; }

		private System.Threading.SynchronizationContext context;

		public void StartBuild()
		{
			// Capture this on the thread that should receive the build events, since it is read on
			// the worker thread.
			context = System.Threading.SynchronizationContext.Current;
			// The build runs on a thread-pool thread; BuildEvents.Raise hands its events to this thread.
			bd.BeginInvoke(null, null);
		}
		
		/// <summary>
		/// Only clears the flag. The worker notices it only at its two checks, so a step already in
		/// progress finishes first.
		/// </summary>
		public void StopBuild() { this.running = false; }

		public string Configuration { get { return null; } set { } }

		public System.Collections.Specialized.StringCollection MergeModuleSearchPaths { get { return null; } set { } }

		#endregion
	}
}
