/*
 * Holds a byte payload that is either kept inline or, when the current project has an "ASDataSrc"
 * table and the bytes start with a fixed marker, points to a file whose contents are loaded
 * instead. The constructor picks the case. ID and FullPath are set only for a file reference, and
 * ToString then shows the path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Cylerio.ObleNix.Library
{
    public class BinaryData
    {
        private string id;
        private byte[] binarydata;
        private string fullpath;

        [Browsable(false)]
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        [Browsable(false)]
        public byte[] Data
        {
            get { return binarydata; }
            set { binarydata = value; }
        }

        [Browsable(false)]
        public string FullPath
        {
            get { return fullpath; }
            set { fullpath = value; }
        }

        public BinaryData(byte[] rawData)
        {
            if (Utility.CurrentProject.Tables.Contains("ASDataSrc"))
            {
                if (rawData != null && rawData.Length > 0)
                {
                    char[] ch = new char[rawData.Length];
                    int i = 0;
                    // Each byte becomes one char with the same value, so the marker test below
                    // compares the payload byte by byte.
                    foreach (byte b in rawData)
                    {
                        ch[i] = (char)b;
                        i++;
                    }
                    string strData = new string(ch);
                    if (strData.StartsWith("ASDATA{F8F7ECE7-1E08-4B72-9102-753B6982946E}!"))
                    {
                        // The text after the marker is the ID, so marker plus "abc" gives ID
                        // "abc".
                        id = strData.Remove(0, "ASDATA{F8F7ECE7-1E08-4B72-9102-753B6982946E}!".Length);
                        fullpath = Utility.GetBinaryPath(id);
                        if (System.IO.File.Exists(fullpath))
                        {
                            FileStream fs = new FileStream(fullpath, FileMode.Open, FileAccess.Read, FileShare.Read);
                            binarydata = new byte[fs.Length];
                            fs.Read(binarydata, 0, binarydata.Length);
                            fs.Close();
                        }
                        // This returns even when the file is missing, which leaves Data null.
                        return;
                    }
                }
            }
            // Any other input, including null or empty, is kept as given.
            binarydata = rawData;
            id = null;
            fullpath = null;
        }

        public override string ToString()
        {
            if (id != null)
                return fullpath;
            else
                return "(Binary Data)";
        }
    }
}
