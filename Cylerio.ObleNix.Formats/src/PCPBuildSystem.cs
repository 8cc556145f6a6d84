/*
 * Builds a patch (.msp) from a patch project DataSet on a background thread. StartBuild captures
 * the caller's SynchronizationContext and runs BuildAsync through a delegate's BeginInvoke.
 * BuildAsync works on a copy of the project: it stamps summary information into the copy's streams
 * and converts the copy to a Patch.pcp database through XML. It then runs MsiMsp.exe and copies
 * several summary properties into the finished patch. Progress, every added message and the end of
 * the build are reported through events raised via BuildEvents.Raise with the captured context.
 * Cancellation works by clearing the shared running flag, which BuildAsync checks between steps.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Cylerio.ObleNix.Library;
using Cylerio.ObleNix.Plugins;
using Cylerio.ObleNix.Converters;
using System.Data.Odbc;

using NETXP.Library;
using Utility = Cylerio.ObleNix.Library.Utility;
using NETXP.Win32;

namespace Cylerio.ObleNix.Formats
{
	public class PCPBuildSystem : System.ComponentModel.Component, IBuildSystem
	{
		private int progress;
		private bool running;
		private bool success;
		private bool isBatch;
		/// <summary>
		/// Every Add fires Changed, which MessagesChanged turns into a Message event, so listeners
		/// see each line as it is added.
		/// </summary>
		private StringCollection messages;
		DateTime startTime;
		DateTime endTime;
		DataSet project;

		public PCPBuildSystem()
		{
			project = null;
			endTime = startTime = DateTime.Now;

			messages = new StringCollection();
			messages.Changed += new EventHandler(MessagesChanged);

			progress = 0;
			running = false;
			success = false;

			// Created once and reused by every StartBuild call.
			bd = new BuildAsyncDelegate(BuildAsync);
		}

		#region Events
		event EventHandler messageHandler;		

		public event EventHandler Message 
		{
			// Synchronized accessors lock on the instance, so subscribing from the UI thread
			// cannot race with another thread changing the same handler list.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				messageHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				messageHandler -= value;
			}
		}

		event EventHandler progressChanged;

		public event EventHandler ProgressChanged 
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				progressChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				progressChanged -= value;
			}
		}
		
		event EventHandler buildDone;

		public event EventHandler BuildDone 
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				buildDone += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				buildDone -= value;
			}
		}		
		#endregion
		
		#region Interface routines
		public string GetDefaultConfig()
		{
			return null;
		}

		/// <summary>
		/// The config argument is not used. Any failure, such as a null project or a missing
		/// ASConfig table or Location row, gives null.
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
		/// Path and file name are joined without a separator, so Location must end with one, e.g.
		/// "Out\" + "Patch.msp" gives "Out\Patch.msp". It returns null if either lookup fails.
		/// </summary>
		public string GetOutputFile(string config)
		{
			try 
			{
				string file=null;
				file = project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"].ToString();

				return GetOutputPath(config) + file;
			} 
			catch (Exception)
			{
			}
			return null;		
		}
		#endregion
		
		#region Event routines
		/// <summary>
		/// These three raisers pass the handlers and the context captured by StartBuild to
		/// BuildEvents.Raise.
		/// </summary>
		protected virtual void OnProgressChanged(object sender, EventArgs e)
		{
			if(progressChanged != null)
				BuildEvents.Raise(context, progressChanged, sender, e);
		}

		protected virtual void OnBuildDone(object sender, EventArgs e)
		{
			if(buildDone != null)
				BuildEvents.Raise(context, buildDone, sender, e);
		}

		protected virtual void OnMessage(object sender, EventArgs e)
		{
			if(messageHandler != null)
				BuildEvents.Raise(context, messageHandler, sender, e);
		}		
		#endregion

		#region Private methods (async)
		/// <summary>
		/// Raised through Raise, so handlers that touch controls run on the thread that started the build.
		/// </summary>
		void UpdateProgress(int progress) 
		{
			this.progress = progress;
			OnProgressChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Adds two summary lines, then raises BuildDone. Example: messages holding one "Error: (1)
		/// Build cancelled by the user." give "Info: Build failed with 1 error(s) and 0
		/// warning(s)."
		/// </summary>
		void EndBuild(bool success)
		{
			endTime = DateTime.Now;
			running = false;
			this.success = success;
			progress = 0;
			messages.Add("Info: Build finished at " + endTime.ToLongTimeString() + ".");
			string state = "completed successfully";
			
			if(!success)
				state = "failed";
			int errors = 0;
			int warnings = 0;
			
			// Counts by prefix over the whole collection, so outside batch mode, messages kept
			// from an earlier build on this instance are counted again.
			foreach(string message in messages)
			{
				if(message.StartsWith("Error"))
					errors++;
				else if(message.StartsWith("Warning"))
					warnings++;
			}
			
			messages.Add("Info: Build " + state + " with " + errors + " error(s) and " + warnings + " warning(s).");

			OnBuildDone(this, EventArgs.Empty);
		}

		/// <summary>
		/// Unlike the public overloads, these throw if the table or row is missing; BuildAsync
		/// relies on its outer catch for that case.
		/// </summary>
		private string GetOutputPath() 
		{
			return project.Tables["ASConfig"].Select("Name='Location'")[0]["Value"].ToString();
		}

		private string GetOutputFile() 
		{
			return project.Tables["ASConfig"].Select("Name='FileName'")[0]["Value"].ToString();
		}

		private string GenerateGUID()
		{
			API.GUID g = new API.GUID();
			API.UuidCreate(ref g);
			Guid guid = new Guid(g.Data1, g.Data2, g.Data3, g.Data4);
			
			return guid.ToString("B").ToUpper();
		}

		/// <summary>
		/// Writes one property straight into a built package file. The update count of 1 allows one
		/// changed value per open, so each call opens, sets, persists and closes.
		/// </summary>
		private void MsiSetSummaryProperty(string file, PropertyIDs id, VariantTypes type, object value)
		{
			IntPtr sumInfo = IntPtr.Zero;
			API.MsiGetSummaryInformation(IntPtr.Zero, file, 1, ref sumInfo);
						
			if(!sumInfo.Equals(IntPtr.Zero))
			{
				System.Runtime.InteropServices.ComTypes.FILETIME time = new System.Runtime.InteropServices.ComTypes.FILETIME();

				if(type == VariantTypes.VT_FILETIME)
				{
					// The DateTime is turned into a 64-bit file time and split into the two halves
					// that FILETIME holds.
					long dt = ((DateTime)value).ToFileTime();
					time.dwLowDateTime = API.LODWORD(dt);
					time.dwHighDateTime = API.HIDWORD(dt);
				}

				try
				{
					// The integer argument is parsed only for VT_I2 and VT_I4 and is 0 otherwise.
					// Any exception here, including a null value, is swallowed, and the handle is
					// still persisted and closed.
					API.MsiSummaryInfoSetProperty(
						sumInfo, 
						(int)id, 
						(int)type, 
						(type == VariantTypes.VT_I2) || (type == VariantTypes.VT_I4) ? int.Parse(value.ToString()) : 0, 
						ref time, 
						value.ToString()
						);
				} 
				catch(Exception) 
				{
				}

				API.MsiSummaryInfoPersist(sumInfo);
				API.MsiCloseHandle(sumInfo);
			}
		}

		/// <summary>
		/// Edits the summary stream kept as bytes in the DataSet's _Streams table. It loads the
		/// bytes into a MemoryStream, rewinds so Utility reads from the start, changes one property
		/// and stores the buffer back in the same row.
		/// </summary>
		private void SetSummaryProperty(DataSet temp, PropertyIDs id, object value) 
		{
			byte[] data = (byte[]) Utility.MapMSIField(temp, "_Streams", "Data", "Name", 
				"\x05SummaryInformation");
			MemoryStream ms = new MemoryStream();
			ms.Write(data, 0, data.Length);
			ms.Seek(0, SeekOrigin.Begin);
			Utility.SetSummaryProperty(ms, id, value);
			Utility.SetMSIField(temp, "_Streams", "Data", "Name", 
				"\x05SummaryInformation", ms.GetBuffer());
			ms.Close();
		}

		/// <summary>
		/// Reads one property from the same _Streams summary bytes, leaving the DataSet unchanged.
		/// </summary>
		private object GetSummaryProperty(DataSet temp, PropertyIDs id) 
		{
			byte[] data = (byte[]) Utility.MapMSIField(temp, "_Streams", "Data", "Name", 
				"\x05SummaryInformation");
			MemoryStream ms = new MemoryStream();
			ms.Write(data, 0, data.Length);
			ms.Seek(0, SeekOrigin.Begin);
			object temp2 = Utility.GetSummaryProperty(ms, id);
			ms.Close();
			return temp2;
		}

		private delegate void BuildAsyncDelegate();
		private BuildAsyncDelegate bd;

		/// <summary>
		/// Runs on a worker thread. Each step is followed by a check of running, because StopBuild
		/// only clears that flag. A stop shows up only at these checkpoints, never during a
		/// conversion or while MsiMsp.exe is running.
		/// </summary>
		private void BuildAsync()
		{
			running = true;
			success = false;
			progress = 0;
			startTime = DateTime.Now;

			if(IsBatch) 
			{
				messages.Clear();
			}

			try
			{
				#region Step 1: Prepare

				messages.Add("Info: Building project...");
				messages.Add("Info: Build started at " + startTime.ToLongTimeString() + ".");
				Utility.CurrentProject = project;
				// The build edits only this copy, so the project shown in the editor keeps its
				// ASConfig table and its summary stream unchanged.
				DataSet temp = project.Copy();

				UpdateProgress(7);

				if(!running) 
				{
					messages.Add("Error: (1) Build cancelled by the user.");
					EndBuild(false);
					return;
				}

				messages.Add("Info: Removing ObleNix tables...");
				// Dropped from the copy only; GetOutputPath and GetOutputFile still read ASConfig
				// from the original project.
				temp.Tables.Remove("ASConfig");				

				UpdateProgress(12);

				if(!running) 
				{
					messages.Add("Error: (1) Build cancelled by the user.");
					EndBuild(false);
					return;
				}

				messages.Add("Info: Configuring streams...");

				// Generate a fresh list of guids
				string guids = GenerateGUID();
				try
				{
					// The fresh GUID is put in front of the stored list with no separator in
					// between. If the row is missing, the revision number holds just the new GUID.
					guids = guids + project.Tables["Properties"].Select("Name='ListOfPatchGUIDsToReplace'")[0]["Value"].ToString();
				}
				catch (Exception) {}
			
				// Get the list of package codes
				string packageCodes = null;
				try
				{
					packageCodes = project.Tables["Properties"].Select("Name='PatchSourceList'")[0]["Value"].ToString();
				}
				catch (Exception) {}
		
				// Get the list of target product codes
				string targetProductCodes = null;
				try
				{
					targetProductCodes = project.Tables["Properties"].Select("Name='ListOfTargetProductCodes'")[0]["Value"].ToString();
				}
				catch (Exception) {}
			
				// Work out the validation flags
				int validationFlags = 1;
				string msiVersion = "100";
				try
				{
					msiVersion = project.Tables["Properties"].Select("Name='MinimumRequiredMsiVersion'")[0]["Value"].ToString();
				}
				catch (Exception) {}
				// A non-numeric value throws here and ends up in the outer catch as an "Error:
				// (2)" message. Example: "200" gives flags 3, "150" gives 2, and the default "100"
				// gives 1.
				int msiVersionNumber = int.Parse(msiVersion);
				if (msiVersionNumber >= 120)
					validationFlags = 2;
				if (msiVersionNumber >= 200)
					validationFlags = 3;

				// Update this table with important information
				SetSummaryProperty(temp,PropertyIDs.PID_APPNAME,"Cylerio ObleNix 4");
				SetSummaryProperty(temp,PropertyIDs.PID_KEYWORDS,packageCodes);
				SetSummaryProperty(temp,PropertyIDs.PID_CREATE_DTM,DateTime.Now);
				SetSummaryProperty(temp,PropertyIDs.PID_LASTSAVE_DTM,DateTime.Now);
				SetSummaryProperty(temp,PropertyIDs.PID_REVNUMBER, guids);
				SetSummaryProperty(temp,PropertyIDs.PID_TEMPLATE,targetProductCodes);
				SetSummaryProperty(temp,PropertyIDs.PID_TITLE,"Patch");
				SetSummaryProperty(temp,PropertyIDs.PID_WORDCOUNT,validationFlags);

				UpdateProgress(30);

				if(!running) 
				{
					messages.Add("Error: (1) Build cancelled by the user.");
					EndBuild(false);
					return;
				}

				#endregion

				#region Step 2: Admin Images

				messages.Add("Info: Extracting admin images...");

				// Both loops replace MsiPath in the copy with an admin image path whenever the
				// listed file is not one already.
				foreach(DataRow r in temp.Tables["TargetImages"].Rows) 
				{
					// Check if the image is already extracted, otherwise extract it
					if(!Utility.IsAdminImage(r["MsiPath"].ToString())) 
					{
						r["MsiPath"] = Utility.GenerateAdminImage(r["MsiPath"].ToString(), r["Target"].ToString());
					}

					if(!running) 
					{
						try 
						{
							// Each exit path after this step removes the PATCHTMP folder under the
							// temp path and ignores any failure to do so.
							System.IO.Directory.Delete(Path.GetTempPath() + "PATCHTMP", true);
						} 
						catch (Exception) 
						{
						}
						messages.Add("Error: (1) Build cancelled by the user.");
						EndBuild(false);
						return;
					}					
				}

				foreach(DataRow r in temp.Tables["UpgradedImages"].Rows) 
				{
					// Check if the image is already extracted, otherwise extract it
					if(!Utility.IsAdminImage(r["MsiPath"].ToString())) 
					{
						r["MsiPath"] = Utility.GenerateAdminImage(r["MsiPath"].ToString(), r["Upgraded"].ToString());
					}
					
					if(!running) 
					{
						try 
						{
							System.IO.Directory.Delete(Path.GetTempPath() + "PATCHTMP", true);
						} 
						catch (Exception) 
						{
						}
						messages.Add("Error: (1) Build cancelled by the user.");
						EndBuild(false);
						return;
					}					
				}

				UpdateProgress(50);

				if(!running) 
				{
					try 
					{
						System.IO.Directory.Delete(Path.GetTempPath() + "PATCHTMP", true);
					} 
					catch (Exception) 
					{
					}
					messages.Add("Error: (1) Build cancelled by the user.");
					EndBuild(false);
					return;
				}

				#endregion

				#region Step 3: PCP & MSP

				messages.Add("Info: Building raw patch project (PCP)...");

				// Patch.pcp and Build.log are written into the output folder; the XML form goes to
				// a temporary file that is deleted after conversion.
				string rawProjectMSI = GetOutputPath() + "Patch.pcp";
				string rawProjectXML = Path.GetTempFileName();
				string log = GetOutputPath() + "Build.log";
				
				string dir = GetOutputPath();
				// Drops the trailing separator, e.g. "Out\" becomes "Out", before the folder is
				// created. An empty Location throws here and is caught by the outer catch.
				string d = dir.Remove(dir.Length - 1, 1);

				try 
				{
					// Removes the old log so a failure below reports only this run's log.
					System.IO.File.Delete(log);
				} 
				catch (Exception) 
				{
				}

				// Tells the patch project where MsiMsp.exe must write the .msp, the same path
				// passed with -p below.
				Utility.SetMSIField(temp, "Properties", "Value", "Name", "PatchOutputPath", GetOutputPath() + GetOutputFile());

				try 
				{
					System.IO.Directory.CreateDirectory(d);
				} 
				catch(Exception) 
				{
				}

				temp.WriteXml(rawProjectXML, XmlWriteMode.WriteSchema);
				
					MSIXML.Converter.XMLToMSI(rawProjectXML, rawProjectMSI);

				File.Delete(rawProjectXML);

				UpdateProgress(65);

				if(!running) 
				{
					try 
					{
						System.IO.Directory.Delete(Path.GetTempPath() + "PATCHTMP", true);
					} 
					catch (Exception) 
					{
					}
					messages.Add("Error: (1) Build cancelled by the user.");
					EndBuild(false);
					return;
				}

				messages.Add("Info: Building patch package (MSP)..."); 

				string file = Path.Combine(Application.StartupPath, "MsiMsp.exe");

				// -s names the Patch.pcp database, -p the output patch and -l the log, with each
				// path quoted to allow spaces.
				ProcessStartInfo ps = new ProcessStartInfo(file,
					"-s \"" + rawProjectMSI + "\" -p \"" + GetOutputPath() + GetOutputFile() + "\" -l \"" + log + "\"");

				ps.WindowStyle = ProcessWindowStyle.Hidden;
				ps.ErrorDialog = false;
				ps.UseShellExecute = false;
				ps.CreateNoWindow = true;				

				Process proc = Process.Start(ps);

				// Blocks this worker thread until the tool exits; a stop request is honoured only
				// after that.
				proc.WaitForExit();

				if(!running) 
				{
					try 
					{
						System.IO.Directory.Delete(Path.GetTempPath() + "PATCHTMP", true);
					} 
					catch (Exception) 
					{
					}
					messages.Add("Error: (1) Build cancelled by the user.");
					EndBuild(false);
					return;
				}

				if(proc.ExitCode != 0) 
				{
					try 
					{
						System.IO.Directory.Delete(Path.GetTempPath() + "PATCHTMP", true);
					} 
					catch (Exception) 
					{
					}
					messages.Add("Error: (3) Patch creation failed with error code " + proc.ExitCode + ".");
					
					// Appends the whole log as one message. If the tool wrote no log, the
					// StreamReader throws and the outer catch reports it instead.
					StreamReader sr = new StreamReader(log);
					messages.Add(sr.ReadToEnd());
					sr.Close();
					
					EndBuild(false);
					return;
				}

				// Now we need to add the information from the table into the MSP summary info
				string msp = GetOutputPath() + GetOutputFile();
				MsiSetSummaryProperty(msp, PropertyIDs.PID_APPNAME, VariantTypes.VT_LPSTR, GetSummaryProperty(temp, PropertyIDs.PID_APPNAME));
				MsiSetSummaryProperty(msp, PropertyIDs.PID_AUTHOR, VariantTypes.VT_LPSTR, GetSummaryProperty(temp, PropertyIDs.PID_AUTHOR));
				MsiSetSummaryProperty(msp, PropertyIDs.PID_COMMENTS, VariantTypes.VT_LPSTR, GetSummaryProperty(temp, PropertyIDs.PID_COMMENTS));
				MsiSetSummaryProperty(msp, PropertyIDs.PID_SUBJECT, VariantTypes.VT_LPSTR, GetSummaryProperty(temp, PropertyIDs.PID_SUBJECT));
				MsiSetSummaryProperty(msp, PropertyIDs.PID_TITLE, VariantTypes.VT_LPSTR, GetSummaryProperty(temp, PropertyIDs.PID_TITLE));

				UpdateProgress(100);

				if(!running) 
				{
					try 
					{
						System.IO.Directory.Delete(Path.GetTempPath() + "PATCHTMP", true);
					} 
					catch (Exception) 
					{
					}
					messages.Add("Error: (1) Build cancelled by the user.");
					EndBuild(false);
					return;
				}

				#endregion

				try 
				{
					System.IO.Directory.Delete(Path.GetTempPath() + "PATCHTMP", true);
				} 
				catch (Exception) 
				{
				}

				EndBuild(true);
			}
			catch(Exception ex) 
			{
				try 
				{
					System.IO.Directory.Delete(Path.GetTempPath() + "PATCHTMP", true);
				} 
				catch (Exception) 
				{
				}
				// Any failure not handled above ends the build as "Error: (2)" with the exception
				// text and stack trace.
				messages.Add("Error: (2) " + ex.Message + " : " + ex.StackTrace);
				EndBuild(false);
				return;
			}
		}

		#endregion
		
		#region Public methods
		/// <summary>
		/// Set in StartBuild and used by the On* raisers so that events reach the thread that
		/// started the build.
		/// </summary>
		private System.Threading.SynchronizationContext context;

		/// <summary>
		/// Must be called on the thread whose handlers touch the UI, since that thread's context is
		/// captured here. BeginInvoke runs BuildAsync on a pool thread and returns at once.
		/// </summary>
		public void StartBuild()
		{
			context = System.Threading.SynchronizationContext.Current;
			// Async version
			bd.BeginInvoke(null, null);
		}

		/// <summary>
		/// Only clears the flag; BuildAsync then records "Error: (1)" at its next checkpoint and
		/// raises BuildDone.
		/// </summary>
		public void StopBuild()
		{
			this.running = false;
		}
		#endregion

		#region Public properties
		public string[] Configurations 
		{
			get 
			{
				return null;
			}
		}

		public string[] BatchConfigs 
		{
			set 
			{
			}
			get 
			{
				return null;
			}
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

		/// <summary>
		/// When true, BuildAsync clears the messages at the start of each build; otherwise they
		/// build up across builds on this instance.
		/// </summary>
		public bool IsBatch 
		{
			set 
			{
				isBatch = value;
			}
			get 
			{
				return isBatch;
			}
		}

		public bool Succeeded 
		{
			get 
			{
				return success;
			}
		}

		/// <summary>
		/// The live collection that BuildAsync writes to from the worker thread; handlers read it
		/// when Message or BuildDone is raised.
		/// </summary>
		public StringCollection Messages 
		{
			get 
			{
				return messages;
			}
		}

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
			set 
			{
				project = value;
			}
			get 
			{
				return project;
			}
		}

		public string Configuration 
		{
			set 
			{
			}
			get 
			{
				return null;
			}
		}

		public System.Collections.Specialized.StringCollection MergeModuleSearchPaths 
		{
			set 
			{
			}
			get 
			{
				return null;
			}
		}
#endregion
		
		/// <summary>
		/// Turns every change to the messages collection into a Message event with this build
		/// system as the sender.
		/// </summary>
		void MessagesChanged(object sender, EventArgs e)
		{
			OnMessage(this, e);
		}
}
}
