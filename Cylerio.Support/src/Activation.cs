/*
 * Builds a hardware fingerprint of the local machine and uses it with a web service to activate a
 * serial number, check a license or validate a serial. It also removes a serial's activation
 * through a remote database proxy. GetSysInfo gathers the fingerprint through Win32 calls and WMI,
 * and Activate and IsLicenseValid send it with the serial, product ID and version. Activate,
 * Validate and Deactivate start an asynchronous call, then pump the UI message loop behind a
 * Progress window until the call completes or the proxy's Timeout elapses. Their callbacks store
 * results in static fields that the waiting method reads afterwards, so overlapping calls share
 * that state.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Data;

namespace Cylerio.Support
{
	/// <summary>
	/// Summary description for Activation.
	/// </summary>
	public class Activation
	{

		// Win32 API imports and must have variables.
		#region Win32 API & Variables

		private static Cylerio.Support.CylerioWeb.ActivateResult ActivateResult = Cylerio.Support.CylerioWeb.ActivateResult.Success;
		/// <summary>
		/// Set by ValidateCallback; Validate resets it to false before each call, so a request that
		/// never completes reports false.
		/// </summary>
		private static bool ValidateResult = false;
		/// <summary>
		/// Filled by DeactivateCallback with the order lookup result; Deactivate reads it after its
		/// wait loop.
		/// </summary>
		private static DataSet dsDA = null;

		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		private static extern uint GetDriveType(string root);
		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		private static extern void GlobalMemoryStatus(ref MEMORYSTATUS info);
		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		private static extern void GetSystemInfo(ref SYSTEM_INFO info);
		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		private static extern uint GetDiskFreeSpaceEx(string lpDirectoryName, ref ulong lpFreeBytesAvailable, ref ulong lpTotalNumberOfBytes, ref ulong lpTotalNumberOfFreeBytes);
		/// <summary>
		/// UuidCreateSequential produces a time-based UUID whose last six bytes are the network
		/// adapter address, which GetSysInfo reads as the MAC.
		/// </summary>
		[DllImport("rpcrt4.dll", CharSet=CharSet.Auto)]
		private static extern uint UuidCreate(ref GUID uuid);
		[DllImport("rpcrt4.dll", CharSet=CharSet.Auto)]
		private static extern uint UuidCreateSequential(ref GUID uuid);
		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		private static extern uint GetVolumeInformation(string lpRootPathName, string lpVolumeNameBuffer, uint nVolumeNameSize, ref uint lpVolumeSerialNumber, ref uint lpMaximumComponentLength, ref uint lpFileSystemFlags, string lpFileSystemNameBuffer, uint nFileSystemNameSize); 

		#endregion

		private Activation()
		{}

		/// <summary>
		/// Fills seven strings describing this machine; Activate and IsLicenseValid pass them
		/// straight to the service. WMI failures leave the video card and motherboard as "Unknown"
		/// rather than throwing.
		/// </summary>
		public static void GetSysInfo(out string sysDrvID, out string MAC, out string videoCard, out string CPUID, out string RAM, out string totalHDSizeMB, out string motherboard)
		{

			#region 

			// Get SystemDriveID + MAC address + CPUID + RAM + HD size
			uint ddd = 0; 
			uint _emp, _cl, ID;
			_emp = _cl = ID = ddd;
			string SysDir = new string('\0', 260);
			string VolumeName = new string('\0', 260);
			// Only the volume serial number of C: is kept, formatted as uppercase hex without
			// padding.
			GetVolumeInformation("C:\\", VolumeName, 260, ref ID, ref _emp, ref _cl, SysDir, 260);
			sysDrvID = ID.ToString("X");

			GUID uuid = new GUID();
			uint ret;
			// Below major version 5 UuidCreate is used, otherwise UuidCreateSequential. Each of
			// Data4[2..7] is then formatted as hex without padding, so a byte 0x0A adds just "A"
			// and the MAC string can be shorter than twelve characters.
			if (Environment.OSVersion.Version.Major < 5)
				ret = UuidCreate(ref uuid);
			else 
				ret = UuidCreateSequential(ref uuid);

			// Get network card info
			MAC = uuid.Data4[2].ToString("X") +
				uuid.Data4[3].ToString("X") +
				uuid.Data4[4].ToString("X") +
				uuid.Data4[5].ToString("X") +
				uuid.Data4[6].ToString("X") +
				uuid.Data4[7].ToString("X");

			// Get video card
			videoCard = "Unknown";
			try  
			{  
				System.Management.ManagementClass   moClass   =  new System.Management.ManagementClass("Win32_VideoController");
				foreach (System.Management.ManagementObject mo in moClass.GetInstances())
				{

					// Removes the PCI, VEN, DEV, SUBSYS and REV tokens, the separators and every
					// zero digit, e.g. PCI\VEN_1020&DEV_3040 becomes 1234. With several
					// controllers, the last one enumerated wins.
					videoCard = (mo["PNPDeviceID"]).ToString().Replace("PCI","").Replace("\\","").Replace("&","").Replace("VEN","").Replace("DEV","").Replace("SUBSYS","").Replace("REV","").Replace("_","").Replace("0","");
				} 

			} catch {}

			// Get System and memory info
			SYSTEM_INFO sysinfo = new SYSTEM_INFO();
			GetSystemInfo(ref sysinfo);
			// The CPU value is the sum of several SYSTEM_INFO fields as a 64-bit number in hex,
			// not an identifier read from the processor; a change in any of these fields changes
			// it.
			ulong cpuid = sysinfo.dwActiveProcessorMask +
				sysinfo.dwAllocationGranularity +
				sysinfo.dwNumberOfProcessors +
				sysinfo.dwProcessorID +
				sysinfo.dwProcessorType +
				sysinfo.OemID;
			CPUID = cpuid.ToString("X");

			// Get memory
			MEMORYSTATUS meminfo = new MEMORYSTATUS();
			GlobalMemoryStatus(ref meminfo);
			// dwTotalPhys is in bytes, so dividing twice by 1024 gives megabytes, e.g. 4294967295
			// gives 4095.
			int mem = (int) (meminfo.dwTotalPhys / 1024 / 1024);
			RAM = mem.ToString();

			// Get available HD on all drives
			uint _TotalHDMB = 0;
			uint _MBFreeHD;
			string [] drives = Directory.GetLogicalDrives();
			foreach( string s in drives)
			{
				if (GetDriveType(s) == 3) // must be fixed drive
				{
					ulong TotalHD = 0,AvailHD = 0,_TotalBytes = 0;
					// The drive's total size lands in TotalHD; the other two outputs are not read.
					GetDiskFreeSpaceEx(s, ref _TotalBytes, ref TotalHD, ref AvailHD);
					_MBFreeHD = (uint) (TotalHD / 1048576); 
					// Each fixed drive adds its size in MB divided by 256 with truncation, so a
					// 512000 MB drive adds 2000 and one under 256 MB adds nothing.
					_TotalHDMB += _MBFreeHD / 256; // Take as less as possible
				}
			}
			totalHDSizeMB = _TotalHDMB.ToString();

			// Get BaseBoard
			motherboard = "Unknown";

			try  
			{  
				System.Management.ManagementClass   moClass   =  new System.Management.ManagementClass("Win32_BaseBoard");
				foreach (System.Management.ManagementObject mo in moClass.GetInstances())
				{

					// Board product name, trimmed; the last instance returned is kept.
					motherboard = (mo["Product"]).ToString().Trim();

				} 

			}
			catch (Exception )
			{}

			#endregion
		}


		// Win32 imports
		#region GUID, MEMORYSTATUS AND SYSTEM_INFO

		private struct GUID
		{
         /// <summary>
         /// Field layout follows the Win32 GUID so the rpcrt4 calls can fill it; Data4 is
         /// marshalled as a fixed eight-byte array.
         /// </summary>
         public UInt32 Data1;
         public UInt16 Data2;
         public UInt16 Data3;
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U1)]
         public Byte[] Data4;
       };

		/// <summary>
		/// Filled by GlobalMemoryStatus; only dwTotalPhys is read.
		/// </summary>
		private struct MEMORYSTATUS 
		{
			public uint dwLength;
			public uint dwMemoryLoad;
			public uint dwTotalPhys;
			public uint dwAvailPhys;
			public uint dwTotalPageFile;
			public uint dwAvailPageFile;
			public uint dwTotalVirtual;
			public uint dwAvailVirtual;
		};

		/// <summary>
		/// Filled by GetSystemInfo; GetSysInfo adds several of these 32-bit fields into its CPU
		/// value.
		/// </summary>
		private struct SYSTEM_INFO 
		{
			public uint OemID;
			public uint PageSize;
			public uint lpMinimumApplicationAddress;
			public uint lpMaximumApplicationAddress;
			public uint dwActiveProcessorMask;
			public uint dwNumberOfProcessors;
			public uint dwProcessorType;
			public uint dwAllocationGranularity;
			public uint dwProcessorID;

		};

		#endregion

		// Async Activation callback
		private static void ActivateCallback(IAsyncResult ar)
		{
			Cylerio.Support.CylerioWeb.Activation acti = (Cylerio.Support.CylerioWeb.Activation)ar.AsyncState;
			// Runs on the completion thread; the waiting Activate reads the stored value after its
			// loop ends.
			ActivateResult = acti.EndActivate2(ar);
		}

		// Async Validation callback
		private static void ValidateCallback(IAsyncResult ar)
		{
			Cylerio.Support.CylerioWeb.Activation acti = (Cylerio.Support.CylerioWeb.Activation)ar.AsyncState;
			ValidateResult = acti.EndSerialValidate(ar);
		}

		// Async Deactivation callback
		private static void DeactivateCallback(IAsyncResult ar)
		{
			Cylerio.Support.DB.DBAccess db = (Cylerio.Support.DB.DBAccess)ar.AsyncState;
			dsDA = db.EndSelect(ar);
		}

		/// <summary>
		/// Sends the fingerprint with the serial to the activation service while a progress window
		/// is shown. It returns normally for any result except SerialNotFound and TooMany, which
		/// become ApplicationException with a user-facing message.
		/// </summary>
		public static void Activate(string serial, int productID, string version)
		{
			Cylerio.Support.CylerioWeb.Activation acti = new Cylerio.Support.CylerioWeb.Activation();
			Cylerio.Support.Web.Authorize(acti);
			string SysDriveID, MAC, VideoCard, CPUID, RAM, TotalHDSizeMB, Mobo;

			Cylerio.Support.Activation.GetSysInfo(out SysDriveID, out MAC, out VideoCard, out CPUID, out RAM, out TotalHDSizeMB, out Mobo);
			IAsyncResult aSync = acti.BeginActivate2(serial, SysDriveID, MAC, VideoCard, CPUID, RAM, TotalHDSizeMB, Mobo, productID, version, new AsyncCallback(ActivateCallback), acti);

			Progress p = new Progress();
			p.CancelButton.Enabled = false;
			p.Text = "Activation";
			p.Status.Text = "Processing online activation. Please wait...";
			p.Show();

			int startTime = Environment.TickCount;
			int time = Environment.TickCount;
			// Elapsed time comes from TickCount differences; the loop ends once the callback has
			// completed the call or Timeout milliseconds have passed.
			while (!aSync.IsCompleted && time - startTime < acti.Timeout) 
			{
				time = Environment.TickCount;
				// Elapsed time as a percentage of Timeout, e.g. Timeout 100000 with 25000 ms
				// elapsed gives 25000 / 1000 = 25.
				p.ProgressBar.Value = ((time - startTime) % acti.Timeout / (acti.Timeout / 100));
				// This loop runs on the UI thread, so DoEvents keeps the window painting, and the
				// short sleep stops it from spinning.
				p.Refresh(); System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			p.Close();
			acti.Dispose();

			// ActivateResult is written only by ActivateCallback, so if the loop timed out it
			// holds whatever value it had before.
			switch(ActivateResult)
			{
				case Cylerio.Support.CylerioWeb.ActivateResult.SerialNotFound:
					throw new ApplicationException("Serial number could not be found in database or is invalid.");
				case Cylerio.Support.CylerioWeb.ActivateResult.TooMany:
					throw new ApplicationException("The application has been activated on too many different systems. Contact Cylerio Software.");
			}
		}

		/// <summary>
		/// Synchronous license check with this machine's fingerprint and no progress window; proxy
		/// exceptions reach the caller.
		/// </summary>
		public static bool IsLicenseValid(string serial, int productID, string version)
		{
			Cylerio.Support.CylerioWeb.Activation acti = new Cylerio.Support.CylerioWeb.Activation();
			Cylerio.Support.Web.Authorize(acti);
			string SysDriveID, MAC, VideoCard, CPUID, RAM, TotalHDSizeMB, Mobo;

			Cylerio.Support.Activation.GetSysInfo(out SysDriveID, out MAC, out VideoCard, out CPUID, out RAM, out TotalHDSizeMB, out Mobo);
			return acti.IsValidLicense2(serial, SysDriveID, MAC, VideoCard, CPUID, RAM, TotalHDSizeMB, Mobo, productID, version);
		}

		/// <summary>
		/// Sends only the serial, product ID and version; no hardware data is included.
		/// </summary>
		public static bool Validate(string serial, int productID, string version)
		{
			Activation.ValidateResult = false;
			Cylerio.Support.CylerioWeb.Activation acti = new Cylerio.Support.CylerioWeb.Activation();
			Cylerio.Support.Web.Authorize(acti);
			IAsyncResult aSync = acti.BeginSerialValidate(serial, productID, version, new AsyncCallback(ValidateCallback), acti);

			Progress p = new Progress();
			p.Text = "Activation";
			p.CancelButton.Enabled = false;
			p.Status.Text = "Processing online activation. Please wait...";
			p.Show();

			int startTime = Environment.TickCount;
			int time = Environment.TickCount;
			while (!aSync.IsCompleted && time - startTime < acti.Timeout) 
			{
				time = Environment.TickCount;
				p.ProgressBar.Value = ((time - startTime) % acti.Timeout / (acti.Timeout / 100));
				p.Refresh(); System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			p.Close();
			acti.Dispose();

			return ValidateResult;
		}

		/// <summary>
		/// Looks up the order for the serial, then deletes the Activation rows for the first
		/// matching OrderID.
		/// </summary>
		public static void Deactivate(string serial)
		{
			Cylerio.Support.DB.DBAccess acc = new Cylerio.Support.DB.DBAccess();
			Cylerio.Support.Web.Authorize(acc);
			// Single quotes in the serial are doubled so it stays inside the SQL literal; a null
			// serial is searched as an empty string.
			IAsyncResult aSync = acc.BeginSelect("SELECT OrderID FROM Orders WHERE SerialNo='" + (serial ?? "").Replace("'", "''") + "'", new AsyncCallback(DeactivateCallback), acc);

			Progress p = new Progress();
			p.Text = "Deactivation";
			p.Status.Text = "Processing online deactivation. Please wait...";
			p.Show();

			int startTime = Environment.TickCount;
			int time = Environment.TickCount;
			while (!aSync.IsCompleted && time - startTime < acc.Timeout) 
			{
				time = Environment.TickCount;
				p.ProgressBar.Value = ((time - startTime) % acc.Timeout / (acc.Timeout / 100));
				p.Refresh(); System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}

			// A lookup with no rows, or a dsDA that was never filled, leads to the not-found
			// error.
			if (Activation.dsDA != null && dsDA.Tables[0].Rows.Count > 0)
				acc.Update("DELETE FROM Activation WHERE OrderID=" + dsDA.Tables[0].Rows[0]["OrderID"].ToString());
			else
			{
				// The window and proxy are released before throwing so the dialog does not stay on
				// screen.
				p.Close();
				acc.Dispose();
				throw new ApplicationException("Could not deactivate. The serial number could not be found in the database.");
			}

			p.Close();
			acc.Dispose();
		}
	}
}
