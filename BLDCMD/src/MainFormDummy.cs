/*
 * Stands in for the main window when building without a UI: every IMainForm property returns null,
 * every method does nothing, and neither event is raised here. It also reads license details from
 * a registry key under HKLM\SOFTWARE, shifts the stored serial's characters and checks its length
 * and character set. A serial that fails the check gets its whole key deleted.
 */
using System;
using NETXP.Controls.Docking;
using System.Windows.Forms;
using NETXP.Controls.Bars;
using Cylerio.ObleNix.Plugins;
using System.Data;
using System.Drawing;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace Cylerio.ObleNix
{
	/// <summary>
	/// Summary description for Dummy.
	/// </summary>
	internal class MainFormDummy : IMainForm
	{
        #region Unused Code
        /// <summary>
        /// Each member in this region returns null or does nothing, so a caller that uses a result
        /// without a null check throws NullReferenceException.
        /// </summary>
        public PropertyGrid PropertyGrid
        {
            get
            {
                return null;
            }
        }

        public void ProjectChanged()
        {
        }

        public ListView TaskList
        {
            get
            {
                return null;
            }
        }

        public System.Windows.Forms.TreeView ProjectExplorer
        {
            get
            {
                return null;
            }
        }

        public TextBox OutputText
        {
            get
            {
                return null;
            }
        }

        public NETXP.Controls.Bars.StatusBar StatusBar
        {
            get
            {
                return null;
            }
        }


        public object SettingsObject
        {
            get
            {
                return null;
            }
        }

        public AxHost DynamicHelp
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Exceptions passed here are discarded without any output.
        /// </summary>
        public void HandleException(Exception x, ErrorLevel level)
        {
        }

        public CommandBar ToolBar
        {
            get
            {
                return null;
            }
        }

        public void Scale(Font oldFont, Font newFont)
        {

        }

        public System.Windows.Forms.ComboBox OutputCombo
        {
            get
            {
                return null;
            }
        }

        public NETXP.Controls.Bars.CommandBarManager CommandBarManager
        {
            get
            {
                return null;
            }
        }
        
        public void ClearCentralControl()
        {
        }

        public NETXP.Controls.Docking.DockingManager DockingManager
        {
            get
            {
                return null;
            }
        }

        public DockObject GetDockContent(string title)
        {
            return null;
        }

        public event System.EventHandler DocumentOpened;

        public DataSet Project
        {
            get
            {
                return null;
            }
        }

        public System.Windows.Forms.Form FormObject
        {
            get
            {
                return null;
            }
        }

        public PluginManager PluginManager
        {
            get
            {
                return null;
            }
        }

        public event System.EventHandler DocumentClosed;

        public CommandBar MainMenu
        {
            get
            {
                return null;
            }
        }

        public ContainerControl CentralControl
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region Registration Stuff
        /// <summary>
        /// GetLicenseDetails reads this subkey of HKLM\SOFTWARE and deletes its tree when the
        /// stored serial fails validation.
        /// </summary>
        internal const string KeyName = "WinNT"; // Controls where to put registry in registry tree.

        // Returns license info from registry
        //***************************************
        public void GetLicenseDetails(out int copies, out string serial)
        {
            try
            {
                // Setting the out parameters first gives them values on every return path inside
                // the try.
                serial = null;
                copies = 1;
                // OpenSubKey returns null for a missing key, so a missing SOFTWARE key throws on
                // the chained call and ends in the outer catch with the defaults.
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey(KeyName);
                if (key != null)
                {
                    // Item holds the stored serial and Iterator holds the copy count. If either is
                    // missing, the method closes the key and falls back to one copy and no serial.
                    object value1 = key.GetValue("Item");
                    object value2 = key.GetValue("Iterator");
                    if (value1 != null && value2 != null)
                    {
                        string rawSerial = (string)value1;
                        // A non-numeric Iterator makes int.Parse throw, and the outer catch then
                        // yields the defaults.
                        int lastCopies = int.Parse(value2.ToString());

                        // The serial is returned in its shifted form, as SerialValidate sees it,
                        // not as it is stored.
                        rawSerial = DecryptSerial(rawSerial);

                        serial = rawSerial;
                        try
                        {
                            if (SerialValidate(rawSerial))
                            {
                                copies = lastCopies;
                                key.Close();
                                return;
                            }
                            else
                            {
                                // An invalid serial reopens SOFTWARE for writing and deletes the
                                // whole subkey tree. Later calls then find no key and return one
                                // copy and no serial.
                                key.Close();
                                key = Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
                                key.DeleteSubKeyTree(KeyName);
                                key.Close();
                                serial = null;
                                copies = 1;
                                return;
                            }
                        }
                        catch (Exception)
                        {
                            // Reached when validation or the registry deletion throws. In that
                            // case the shifted serial stays in serial and the stored copy count is
                            // used.
                            copies = lastCopies;
                            key.Close();
                            return;
                        }
                    }
                    else
                    {
                        key.Close();
                    }
                }
            }
            catch
            {
            }
            // Defaults for a missing key or value, or for any exception raised outside the inner
            // try.
            serial = null;
            copies = 1;
        }
        //***************************************

        //Method to code the serial
        private string DecryptSerial(string serial)
        {
            // Uppercases the serial, then moves each listed digit and letter to a neighbouring
            // character. Within each run the higher characters are replaced first, so a character
            // produced by one step is never shifted again by a later step. For example, existing
            // "8"s have already become "9" before "7" becomes "8". Characters not listed, such as
            // "4" or "B", pass through unchanged.
            serial = serial.ToUpper();
            serial = serial.Replace("0", "-");
            serial = serial.Replace("8", "9");
            serial = serial.Replace("7", "8");
            serial = serial.Replace("6", "7");
            serial = serial.Replace("5", "6");
            serial = serial.Replace("3", "4");
            serial = serial.Replace("2", "3");
            serial = serial.Replace("1", "2");
            serial = serial.Replace("C", "B");
            serial = serial.Replace("D", "C");
            serial = serial.Replace("F", "D");
            serial = serial.Replace("G", "F");
            serial = serial.Replace("H", "G");
            serial = serial.Replace("J", "H");
            serial = serial.Replace("K", "J");
            serial = serial.Replace("M", "K");
            serial = serial.Replace("P", "M");
            serial = serial.Replace("Q", "P");
            serial = serial.Replace("R", "Q");
            serial = serial.Replace("T", "R");
            serial = serial.Replace("V", "T");
            serial = serial.Replace("W", "V");
            serial = serial.Replace("X", "W");
            serial = serial.Replace("Y", "X");
            serial = serial.Replace("Z", "Y");
            return serial;
        }

        // Unused
        //Method to code the serial
        private string EncryptSerial(string serial)
        {
            serial = serial.Replace("Y", "Z");
            serial = serial.Replace("X", "Y");
            serial = serial.Replace("W", "X");
            serial = serial.Replace("V", "W");
            serial = serial.Replace("T", "V");
            serial = serial.Replace("R", "T");
            serial = serial.Replace("Q", "R");
            serial = serial.Replace("P", "Q");
            serial = serial.Replace("M", "P");
            serial = serial.Replace("K", "M");
            serial = serial.Replace("J", "K");
            serial = serial.Replace("H", "J");
            serial = serial.Replace("G", "H");

            serial = serial.Replace("F", "G");
            serial = serial.Replace("D", "F");
            serial = serial.Replace("C", "D");
            serial = serial.Replace("B", "C");
            serial = serial.Replace("2", "1");
            serial = serial.Replace("3", "2");
            serial = serial.Replace("4", "3");
            serial = serial.Replace("6", "5");
            serial = serial.Replace("7", "6");
            serial = serial.Replace("8", "7");
            serial = serial.Replace("9", "8");
            serial = serial.Replace("-", "0");

            serial = serial.ToLower();

            return serial;
        }



        private bool SerialValidate(string serialtxt)
        {
            // Only 41-character serials can pass; any other length fails before the character
            // scan.
            if (serialtxt.Length != 41) return false;


            // The 24 accepted characters. The comparison is case-sensitive, so a lowercase letter
            // counts as invalid.
            char[] valid_chars = { '9', 'B', '8', 'C', '7', 'D', '6', 'F', '4', 'G', '3', 'H', '2', 'J', 'Y', 'K', 'X', 'M', 'W', 'P', 'V', 'Q', 'R', 'T' };

            // a counts the characters found in valid_chars. The inner break stops at the first
            // match, so each character adds at most one.
            int a = 0;
            foreach (char i in serialtxt)
            {
                foreach (char j in valid_chars)
                {
                    if (i.Equals(j))
                    {
                        a++;
                        break;
                    }
                }
            }

            // Up to five characters may fall outside the set. For example, 36 valid characters out
            // of 41 gives 36 >= 36 and passes, while 35 fails. Dashes produced from "0" during the
            // shift are not in valid_chars, so they count against those five.
            if (a >= (serialtxt.Length - 5))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
	}
}
