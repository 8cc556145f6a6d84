/*
 * Checks for a newer release of a product. It runs an asynchronous query for the product's update
 * rows and shows a progress window while it waits. It then offers the first newer release that is
 * not marked Beta. The callback hands its result to Check through a shared static field, and Check
 * reads it after polling ends.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace Cylerio.Support
{
	/// <summary>
	/// Update checker.
	/// </summary>
	public class Updates
	{
		/// <summary>
		/// Set only by CheckCallback and never reset here, so after a timeout Check reads whatever
		/// this field holds at that moment.
		/// </summary>
		private static DataSet ds1;
		
		private Updates()
		{
		}

		private static void CheckCallback(IAsyncResult ar)
		{
			// The DBAccess passed as state to BeginSelect comes back here, so EndSelect is called
			// on the same object.
			DB.DBAccess db = (DB.DBAccess) ar.AsyncState;
			ds1 = db.EndSelect(ar);
		}

		/// <summary>
		/// Check for updates.
		/// </summary>
		/// <param name="productID"></param>
		/// <param name="productVersion"></param>
		/// <returns></returns>
		public static bool Check(int productID, string productVersion)
		{
			DB.DBAccess db = new DB.DBAccess();
			Web.Authorize(db);
			// Rows are sorted by ascending Version, so the first match in the loop below is the
			// smallest newer version.
			IAsyncResult ar = db.BeginSelect("SELECT * FROM [UPDATE] WHERE ProductID = " + productID.ToString() + " ORDER BY Version ASC", new AsyncCallback(CheckCallback), db);

			Progress p = new Progress();
			p.Text = "Look for Updates";
			p.Status.Text = "Checking for product updates. Please wait...";
			p.Show();
			int startTick = Environment.TickCount;
			int tick = Environment.TickCount;
			// Polls every 10 ms and pumps messages so the window stays responsive. It stops when
			// the query completes or when Timeout milliseconds have passed.
			while (!ar.IsCompleted && (tick - startTick) < db.Timeout)
			{
				tick = Environment.TickCount;
				// Gives the elapsed time as a percentage of Timeout. With Timeout 5000 and 2500 ms
				// elapsed, 2500 % 5000 / 50 = 50.
				p.ProgressBar.Value = ((tick - startTick) % db.Timeout) / (db.Timeout/100);
				p.Refresh();
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			p.Close();
			db.Dispose();

			// Null means no result arrived, and then no message is shown at all.
			if (ds1 != null)
			{
				if (ds1.Tables[0].Rows.Count > 0)
				{
					bool update = false;
					foreach (DataRow row in ds1.Tables[0].Rows)
					{
						Version v1 = new Version(row["Version"].ToString());
						Version v2 = new Version(productVersion);
						if (v1 > v2)
						{
							// Beta rows are passed over, so a newer Beta never counts as an
							// update.
							if (!row["Type"].ToString().Equals("Beta"))
							{
								update = true;
								string str = "A newer version was found: " + row["Version"].ToString() + ".";
								str += System.Environment.NewLine;
								// A higher major or minor part means a paid upgrade, and anything
								// else means a free update. For example, 2.0 over 1.5, or 1.6 over
								// 1.5, is paid, while 1.5.1 over 1.5 is free.
								if (v1.Major > v2.Major)
									str += "The new version is not a free upgrade.";
								else if (v1.Minor > v2.Minor)
									str += "The new version is not a free upgrade.";
								else
									str += "The new version is a free update.";
								str += System.Environment.NewLine;
								str += "The program will close while installing the update.";
								str += System.Environment.NewLine;
								str += System.Environment.NewLine;
								str += "Would you like to download and install this update?";
								if (MessageBox.Show(str, "Updates", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
								{
									Uri downloadUri;
									// Only absolute http or https URLs are opened. Any other URL
									// falls through to the break and returns false.
									if (Uri.TryCreate(row["URL"].ToString(), UriKind.Absolute, out downloadUri)
										&& (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps))
									{
										System.Diagnostics.Process.Start(downloadUri.AbsoluteUri);
										return true;
									}
								}
								// Only one newer release is ever offered. Once it is found, update
								// is true, so declining it does not bring the "No updates"
								// message.
								break;
							}
						}
					}
					if (!update)
					{
						MessageBox.Show("No updates were found.", "Updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				else
				{
					MessageBox.Show("No updates were found.", "Updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			return false;
		}
	}
}
