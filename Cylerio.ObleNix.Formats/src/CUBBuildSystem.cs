/*
 * Builds a CUB file from a project DataSet on a background thread. StartBuild captures the
 * caller's SynchronizationContext and starts BuildAsync through BeginInvoke. BuildAsync works on a
 * copy of the project. It strips the ObleNix tables, rebuilds _Streams and the summary information
 * stream, and converts to MSI through MSIXML. It then reads the MSI back to XML, converts it to
 * MSI again, and copies the temp folder to the configured location. Each change to messages raises
 * Message, each progress step raises ProgressChanged, and EndBuild raises BuildDone, all through
 * BuildEvents.Raise with the captured context. StopBuild only clears running, and the build stops
 * at the next checkpoint.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cylerio.ObleNix.Library;
using System.Data;
using System.IO;
using Cylerio.ObleNix.Plugins;
using System.Diagnostics;
using NETXP.Win32;
using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace Cylerio.ObleNix.Formats
{
	public class CUBBuildSystem : Component, IBuildSystem
	{
		/// <summary>
		/// A percentage from 0 to 100, set by UpdateProgress and set back to 0 by EndBuild.
		/// </summary>
		private int progress;
		/// <summary>
		/// Set to true when BuildAsync begins and cleared by StopBuild or EndBuild; the checkpoints
		/// in BuildAsync read it to detect cancellation.
		/// </summary>
		private bool running;
		private bool success;
		/// <summary>
		/// When true, BuildAsync clears the messages first; otherwise messages from earlier builds
		/// on this instance are kept, and EndBuild counts them too.
		/// </summary>
		private bool isBatch;
		/// <summary>
		/// The same instance lives as long as the object; each Add or Clear raises Message through
		/// MessagesChanged.
		/// </summary>
		private StringCollection messages;
		private DateTime startTime;
		private DateTime endTime;
		private DataSet project;

		private delegate void BuildAsyncDelegate();
		/// <summary>
		/// Created once in the constructor and started by StartBuild with BeginInvoke.
		/// </summary>
		BuildAsyncDelegate bd;

		public CUBBuildSystem()
		{
			project = null;
			endTime = startTime = DateTime.Now;
			messages = new StringCollection();
			messages.Changed += new EventHandler(MessagesChanged);
			progress = 0;
			running = false;
			success = false;
			bd = new BuildAsyncDelegate(BuildAsync);
		}

		/// <summary>
		/// Hands the event to BuildEvents.Raise with the context captured by StartBuild; the null
		/// check skips it when nobody has subscribed.
		/// </summary>
		protected virtual void OnProgressChanged(object sender, EventArgs e)
		{
			if (progressChangedHandler != null)
				BuildEvents.Raise(context, progressChangedHandler, sender, e);
		}

		protected virtual void OnBuildDone(object sender, EventArgs e)
		{
			if (buildDoneHandler != null)
				BuildEvents.Raise(context, buildDoneHandler, sender, e);
		}

		protected virtual void OnMessage(object sender, EventArgs e)
		{
			if (messageHandler != null) BuildEvents.Raise(context, messageHandler, sender, e);
		}

		/// <summary>
		/// Backing delegate for the Message event's explicit add and remove accessors; OnMessage
		/// invokes it.
		/// </summary>
		event EventHandler messageHandler;
		public event EventHandler Message
		{
			add
			{
				messageHandler += value;
			}

			remove
			{
				messageHandler -= value;
			}
		}

		event EventHandler progressChangedHandler;
		public event System.EventHandler ProgressChanged
		{
			add
			{
				progressChangedHandler += value;
			}

			remove
			{
				progressChangedHandler -= value;
			}
		}

		/// <summary>
		/// Stores the new percentage before raising the event, so handlers that read Progress see
		/// the new value.
		/// </summary>
		void UpdateProgress(int progress)
		{
			this.progress = progress;
			OnProgressChanged(this, EventArgs.Empty);
		}

		event EventHandler buildDoneHandler;
		public event EventHandler BuildDone
		{
			add
			{
				buildDoneHandler += value;
			}

			remove
            {
                buildDoneHandler -= value;
            }
        }

        /// <summary>
        /// Appends two summary lines and then raises BuildDone, so Message fires twice before
        /// BuildDone. For example, with the cancel line "Error: (1) …", e is 1 and the summary is
        /// "Build failed with 1 error(s) and 0 warning(s)."
        /// </summary>
        void EndBuild(bool success)
        {
            endTime = DateTime.Now;
            running = false;
            this.success = success;
            progress = 0;
            
            messages.Add("Info: Build finished at " + endTime.ToLongTimeString() + ".");
            string m = "completed successfully";
            if (!success) m = "failed";
            int e = 0;
            int w = 0;
            foreach (string s in messages)
            {
                if (s.StartsWith("Error"))
                    e++;
                else if (s.StartsWith("Warning"))
                    w++;
            }
            messages.Add("Info: Build " + m + " with " + e + " error(s) and " + w + " warning(s).");

            OnBuildDone(this, EventArgs.Empty);
        }

        /// <summary>
        /// This format has no configurations, and GetOutputPath and GetOutputFile ignore their
        /// config argument.
        /// </summary>
        public string GetDefaultConfig()
        {
            return null;
        }

        public string[] Configurations
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the Value of the ASConfig row whose Name is 'Location'. A missing table or row
        /// throws inside the try, and the method then returns null.
        /// </summary>
        public string GetOutputPath(string config)
        {
            try
            {
                return project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"].ToString();
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Without a catch, any error here reaches BuildAsync's outer catch and fails the build.
        /// </summary>
        private string GetOutputPath()
        {
            return project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"].ToString();
        }

        private string GetOutputFile()
        {
            return project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"].ToString();
        }

        /// <summary>
        /// Joins path and name with no separator, so Location is expected to end in one, e.g.
        /// "C:\Out\" + "Checks.cub".
        /// </summary>
        public string GetOutputFile(string config)
        {
            try
            {
                string fileName = null;
                fileName = project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"].ToString();
                return GetOutputPath(config) + fileName;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// UuidCreate fills the struct, and the result is formatted with "B" (in braces) and upper
        /// case; a new value is made on every build.
        /// </summary>
        private string GenerateGUID()
        {
            API.GUID guid = new API.GUID();
            API.UuidCreate(ref guid);
            return new Guid(guid.Data1, guid.Data2, guid.Data3, guid.Data4).ToString("B").ToUpper();
        }

        /// <summary>
        /// Reads the current bytes of the "\x05SummaryInformation" row in _Streams, changes one
        /// property in a MemoryStream and writes the buffer back. Each call decodes and re-encodes
        /// the whole stream, and later calls see the earlier edits.
        /// </summary>
        private void SetSummaryProperty(DataSet temp, PropertyIDs id, object value)
        {
            byte[] tempbin = (byte[])Utility.MapMSIField(
                temp, "_Streams", "Data", "Name", "\x05SummaryInformation");

            MemoryStream tempstrm = new MemoryStream();
            tempstrm.Write(tempbin, 0, tempbin.Length);
            tempstrm.Seek(0, SeekOrigin.Begin);
            Utility.SetSummaryProperty(tempstrm, id, value);

            Utility.SetMSIField(
                temp, "_Streams", "Data", "Name", "\x05SummaryInformation",
                tempstrm.GetBuffer());
            tempstrm.Close();
        }

        /// <summary>
        /// Runs on a thread-pool thread through BeginInvoke, so every message and progress event
        /// raised from here is handed on by BuildEvents.Raise.
        /// </summary>
        private void BuildAsync()
        {
            running = true;
            success = false;
            progress = 0;
            startTime = DateTime.Now;
            // Only batch builds clear earlier messages.
            if (IsBatch)
                messages.Clear();

            try
            {
                messages.Add("Info: Building project...");
                messages.Add("Info: Build started at " + startTime.ToLongTimeString() + ".");

                Utility.CurrentProject = project;

                // remove unreferenced binary data
                messages.Add("Info: Removing unreferenced binary data...");
                // The build changes only this copy, never the open project.
                DataSet temp = project.Copy();
                Utility.RemoveUnreferencedBinaries(temp);
                UpdateProgress(7);
                // A cancellation checkpoint; the same check follows each progress step. Its
                // "Error: (1) …" text fits the format that the task list parser expects.
                if (!running)
                {
                    messages.Add("Error: (1) Build cancelled by the user.");
                    EndBuild(false);
                    return;
                }

                // resolve binary data
                messages.Add("Info: Resolving binary data...");
                Utility.ResolveAllBinaries(temp);

                // remove raw tables
                messages.Add("Info: Removing ObleNix tables...");
                // ASFileSrc and ASPathVar are removed only when ASDataSrc exists. ASConfig is
                // always removed, and DataTableCollection.Remove throws when the name is absent,
                // which ends in the outer catch. GetOutputFile and GetOutputPath read project, not
                // temp, so they still work.
                if (temp.Tables.Contains("ASDataSrc"))
                {
                    temp.Tables.Remove("ASFileSrc");
                    temp.Tables.Remove("ASPathVar");
                    temp.Tables.Remove("ASDataSrc");
                }
                temp.Tables.Remove("ASConfig");
                UpdateProgress(12);
                if (!running)
                {
                    messages.Add("Error: (1) Build cancelled by the user.");
                    EndBuild(false);
                    return;
                }

                // Setup streams
                messages.Add("Info: Configuring streams...");

                // Load standard stream info from original package's summary information stream
                byte[] summaryStreamData = (byte[])Utility.MapMSIField(
                    temp, "_Streams", "Data", "Name", "\x05SummaryInformation");

                // Each default is kept when the property is missing or reading it throws. Each
                // read opens its own MemoryStream, so one failure leaves the others untouched.
                string security = "Installer,MSI,Database";
                try
                {
                    MemoryStream tmp = new MemoryStream(summaryStreamData);
                    security = Utility.GetSummaryProperty(tmp, PropertyIDs.Security).ToString();
                    tmp.Close();
                }
                catch (Exception) { }

                string platform = "Intel";
                try
                {
                    MemoryStream tmp = new MemoryStream(summaryStreamData);
                    platform = Utility.GetSummaryProperty(tmp, PropertyIDs.Platform).ToString();
                    tmp.Close();
                }
                catch (Exception) { }

                string author = "Microsoft";
                try
                {
                    MemoryStream tmp = new MemoryStream(summaryStreamData);
                    author = Utility.GetSummaryProperty(tmp, PropertyIDs.Author).ToString();
                    tmp.Close();
                }
                catch (Exception) { }

                string comments = "Contact:  Your local administrator";
                try
                {
                    MemoryStream tmp = new MemoryStream(summaryStreamData);
                    comments = Utility.GetSummaryProperty(tmp, PropertyIDs.Comments).ToString();
                    tmp.Close();
                }
                catch (Exception) { }

                string title = "ICE Database";
                try
                {
                    MemoryStream tmp = new MemoryStream(summaryStreamData);
                    title = Utility.GetSummaryProperty(tmp, PropertyIDs.Title).ToString();
                    tmp.Close();
                }
                catch (Exception) { }

                // Remove existing streams
                temp.Tables["_Streams"].Rows.Clear();
                temp.Tables["_Streams"].AcceptChanges();

                // Rewrite binary data streams
                foreach (DataRow r in temp.Tables["Binary"].Rows)
                {
                    // Each Binary row gets a stream row named "Binary." plus its Name, e.g. "Logo"
                    // becomes "Binary.Logo", with DBNull data.
                    temp.Tables["_Streams"].Rows.Add(
                        new object[] { "Binary." + r["Name"].ToString(), System.DBNull.Value });
                }

                // Rewrite summary information stream
                StreamReader rdr = new StreamReader(
                    Application.StartupPath + @"\Installer\SummaryInformation.stream");
                string summaryBase64 = rdr.ReadToEnd();
                rdr.Close();
                byte[] data = Convert.FromBase64String(summaryBase64);
                MemoryStream rs = new MemoryStream();
                rs.Write(data, 0, data.Length);
                rs.Flush();
                rs.Seek(0, SeekOrigin.Begin);
                temp.Tables["_Streams"].Rows.Add(
                    new object[] { "\x05SummaryInformation", rs.GetBuffer() });
                rs.Close();

                // Configure Summary Properties
                string packageCode = GenerateGUID();
                SetSummaryProperty(temp, PropertyIDs.Application, 
                    "Cylerio ObleNix 4");
                SetSummaryProperty(temp, PropertyIDs.Author, author);
                SetSummaryProperty(temp, PropertyIDs.Comments, comments);
                SetSummaryProperty(temp, PropertyIDs.CreateDate, DateTime.Now);
                SetSummaryProperty(temp, PropertyIDs.LastPrintDate, DateTime.Now);
                SetSummaryProperty(temp, PropertyIDs.LastSaveDate, DateTime.Now);
                SetSummaryProperty(temp, PropertyIDs.Security, security);
                SetSummaryProperty(temp, PropertyIDs.WordCount, 200);
                SetSummaryProperty(temp, PropertyIDs.PackageCode, packageCode);
                SetSummaryProperty(temp, PropertyIDs.ValidationInfo, 2);
                SetSummaryProperty(temp, PropertyIDs.Title, title);
                SetSummaryProperty(temp, PropertyIDs.Platform, platform);
                SetSummaryProperty(temp, PropertyIDs.UnknownSubject, "Installation Database");
                SetSummaryProperty(temp, PropertyIDs.PageCount, 0);

                UpdateProgress(30);
                if (!running)
                {
                    messages.Add("Error: (1) Build cancelled by the user.");
                    EndBuild(false);
                    return;
                }

                messages.Add("Info: Building raw MSI database...");

                // Create raw MSI database
                string tp = Path.GetTempPath() + "AS_BUILD";
                // GetTempFileName creates an empty file; it is used as the XML scratch file three
                // times and deleted after each use.
                string tf = Path.GetTempFileName();
                string to = tp + Path.DirectorySeparatorChar + GetOutputFile();
                try { Directory.Delete(tp, true); }
                catch (Exception) { }
                Directory.CreateDirectory(tp);
                temp.WriteXml(tf, XmlWriteMode.WriteSchema);
                MSIXML.Converter.XMLToMSI(tf, to);
                File.Delete(tf);

                UpdateProgress(45);
                if (!running)
                {
                    messages.Add("Error: (1) Build cancelled by the user.");
                    EndBuild(false);
                    return;
                }

                // Interpret created MSI database
                MSIXML.Converter.MSIToXML(to, tf, "CUBData");
                temp = new DataSet();
                temp.CaseSensitive = true;
                temp.ReadXml(tf, XmlReadMode.ReadSchema);
                File.Delete(tf);

                UpdateProgress(75);
                if (!running)
                {
                    messages.Add("Error: (1) Build cancelled by the user.");
                    EndBuild(false);
                    return;
                }

                // Rebuild MSI to make valid
                messages.Add("Info: Finalizing build...");
                temp.WriteXml(tf, XmlWriteMode.WriteSchema);
                File.Delete(to);
                MSIXML.Converter.XMLToMSI(tf, to);
                File.Delete(tf);

                UpdateProgress(100);
                if (!running)
                {
                    messages.Add("Error: (1) Build cancelled by the user.");
                    EndBuild(false);
                    return;
                }

                // Move files
                string op = GetOutputPath();
                string up = op.Remove(op.Length - 1, 1);
                string ip = tp;
                string vp = up;
                Utility.CopyDirectory(ip, vp);
                try { Directory.Delete(tp, true); }
                catch (Exception) { }

                EndBuild(true);
            }
            catch (Exception ex)
            {
                // Any exception fails the build. The task list then shows code "2" with the
                // exception message and stack trace as the description.
                messages.Add("Error: (2) " + ex.Message + " : " + ex.StackTrace);
                EndBuild(false);
            }
        }

        /// <summary>
        /// Forwards every change to the collection, including Clear and each Add.
        /// </summary>
        void MessagesChanged(object sender, EventArgs e)
        {
            OnMessage(this, e);
        }

        private System.Threading.SynchronizationContext context;

        /// <summary>
        /// Captures the caller's SynchronizationContext before starting, so events raised from the
        /// worker can be passed to it; the method returns immediately.
        /// </summary>
        public void StartBuild()
        {
        	context = System.Threading.SynchronizationContext.Current;
            bd.BeginInvoke(null, null);
        }

        /// <summary>
        /// Only clears the flag: the current step finishes, and the next checkpoint adds the cancel
        /// message. A stop that comes before BuildAsync begins is overwritten when BuildAsync sets
        /// running to true.
        /// </summary>
        public void StopBuild()
        {
            running = false;
        }

        public int Progress
        {
            get
            {
                return progress;
            }
        }

        public bool IsRunning
        {
            get
            {
                return running;
            }
        }

		public bool IsBatch
		{
			get
			{
				return isBatch;
			}
			set
			{
				isBatch = value;
			}
		}

        public string[] BatchConfigs
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Stays false until an EndBuild(true).
        /// </summary>
        public bool Succeeded
        {
            get
            {
                return success;
            }
        }

        /// <summary>
        /// Anything a caller adds here also raises Message and is counted by EndBuild.
        /// </summary>
        public StringCollection Messages
        {
            get
            {
                return messages;
            }
        }

        /// <summary>
        /// Equal to the construction time until the first BuildAsync runs; EndTime is set by
        /// EndBuild.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return startTime;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return endTime;
            }
        }

		public DataSet Project
		{
			get
			{
				return project;
			}
			set
			{
				project = value;
			}
		}

		public string Configuration
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

        public System.Collections.Specialized.StringCollection MergeModuleSearchPaths
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
    }
}
