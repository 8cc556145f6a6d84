// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Controls' plain controls
// (XPButton, XPCheckBox, XPGroupBox, TreeViewEx, RealPanel, AutoTextBox, XPictureBox), thin
// subclasses of the Windows Forms controls.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Forms;

namespace NETXP.Controls
{
	/// <summary>
	/// A push button that shows its image left of its text.
	/// </summary>
	public class XPButton : Button
	{
		public XPButton()
		{
			this.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.Size = new Size(88, 24);
		}
	}

	/// <summary>
	/// A check box.
	/// </summary>
	public class XPCheckBox : CheckBox
	{
	}

	/// <summary>
	/// A group box.
	/// </summary>
	public class XPGroupBox : GroupBox
	{
	}

	/// <summary>
	/// A tree view.
	/// </summary>
	public class TreeViewEx : TreeView
	{
	}

	/// <summary>
	/// A panel (a dockable pane's body).
	/// </summary>
	public class RealPanel : Panel
	{
	}

	/// <summary>
	/// A picture box that can take its image from an image list.
	/// </summary>
	public class XPictureBox : PictureBox
	{
		private ImageList imageList;
		private int imageIndex = -1;

		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; ApplyImage(); }
		}

		public int ImageIndex
		{
			get { return imageIndex; }
			set { imageIndex = value; ApplyImage(); }
		}

		private void ApplyImage()
		{
			if(imageList != null && imageIndex >= 0 && imageIndex < imageList.Images.Count)
				this.Image = imageList.Images[imageIndex];
		}
	}

	/// <summary>
	/// A text box that remembers what was typed in it and offers it again. Boxes with the same
	/// AutoCompleteHeader share one history, kept in the user's isolated storage.
	/// </summary>
	public class AutoTextBox : TextBox
	{
		private const int MaxEntries = 20;
		private string header = String.Empty;

		public string AutoCompleteHeader
		{
			get { return header; }
			set
			{
				header = value != null ? value : String.Empty;
				LoadHistory();
			}
		}

		private string FileName
		{
			get { return "AutoComplete." + header + ".txt"; }
		}

		private ArrayList ReadHistory()
		{
			ArrayList list = new ArrayList();
			try
			{
				IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly();
				if(store.GetFileNames(FileName).Length == 0)
					return list;
				using(StreamReader r = new StreamReader(new IsolatedStorageFileStream(FileName, FileMode.Open, FileAccess.Read, store)))
				{
					string line;
					while((line = r.ReadLine()) != null)
						if(line.Length > 0)
							list.Add(line);
				}
			}
			catch(Exception)
			{
			}
			return list;
		}

		private void LoadHistory()
		{
			if(header.Length == 0)
				return;
			try
			{
				AutoCompleteStringCollection source = new AutoCompleteStringCollection();
				foreach(string s in ReadHistory())
					source.Add(s);
				this.AutoCompleteCustomSource = source;
				this.AutoCompleteSource = AutoCompleteSource.CustomSource;
				this.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			}
			catch(Exception)
			{
			}
		}

		protected override void OnValidated(EventArgs e)
		{
			base.OnValidated(e);
			string text = this.Text.Trim();
			if(header.Length == 0 || text.Length == 0)
				return;
			try
			{
				ArrayList list = ReadHistory();
				list.Remove(text);
				list.Insert(0, text);
				while(list.Count > MaxEntries)
					list.RemoveAt(list.Count - 1);
				IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly();
				using(StreamWriter w = new StreamWriter(new IsolatedStorageFileStream(FileName, FileMode.Create, FileAccess.Write, store)))
				{
					foreach(string s in list)
						w.WriteLine(s);
				}
				if(!this.AutoCompleteCustomSource.Contains(text))
					this.AutoCompleteCustomSource.Add(text);
			}
			catch(Exception)
			{
			}
		}
	}
}
