// Part of the NETXP replacement (stubs/NETXP): stands in for NETXP.Controls.Bars' command items
// (CommandBarItem, CommandBarButtonItem, CommandBarSeparatorItem, CommandBarLabelItem,
// CommandBarComboItem, CommandBarItemCollection and their enums). An item is a command that can sit
// in several bars and menus at once; each place shows it through its own ToolStrip item, which
// follows the command's state.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NETXP.Controls.Bars
{
	/// <summary>
	/// How a button item shows its Checked state.
	/// </summary>
	public enum ButtonItemCheckType
	{
		Check,
		RadioButton,
		CheckRadio,
		Radio
	}

	/// <summary>
	/// A plain button, or one with a drop-down arrow that opens its Items.
	/// </summary>
	public enum ButtonItemStyle
	{
		Normal,
		DropDown
	}

	/// <summary>
	/// Where an item is shown: in a drop-down menu, on a menu bar or on a toolbar.
	/// </summary>
	internal enum ItemPlace
	{
		Menu,
		MenuBar,
		ToolBar
	}

	#region CommandBarItem
	/// <summary>
	/// A command shown on bars and in menus.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public abstract class CommandBarItem : Component
	{
		private string text = String.Empty;
		private object tag;
		private bool enabled = true;
		private bool visible = true;
		private string toolTipText;
		private bool infrequent;
		private ArrayList views = new ArrayList();

		/// <summary>
		/// Raised when the mouse enters or leaves any place the command is shown.
		/// </summary>
		internal event EventHandler Hover;
		internal event EventHandler Unhover;

		public string Text
		{
			get { return text; }
			set { text = value; UpdateViews(); }
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if(enabled == value)
					return;
				enabled = value;
				UpdateViews();
			}
		}

		public bool Visible
		{
			get { return visible; }
			set
			{
				if(visible == value)
					return;
				visible = value;
				UpdateViews();
			}
		}

		public string ToolTipText
		{
			get { return toolTipText; }
			set { toolTipText = value; UpdateViews(); }
		}

		/// <summary>
		/// Marks a rarely used command; it is shown like any other.
		/// </summary>
		public bool Infrequent
		{
			get { return infrequent; }
			set { infrequent = value; }
		}

		/// <summary>
		/// The text without its mnemonic marker.
		/// </summary>
		internal string PlainText
		{
			get
			{
				if(text == null)
					return String.Empty;
				return text.Replace("&&", "\u0001").Replace("&", "").Replace("\u0001", "&");
			}
		}

		#region Views
		/// <summary>
		/// Makes the ToolStrip item that shows this command in the given place.
		/// </summary>
		internal ToolStripItem CreateView(ItemPlace place)
		{
			ToolStripItem view = MakeView(place);
			view.Tag = this;
			if(!views.Contains(view))
			{
				views.Add(view);
				view.Disposed += new EventHandler(View_Disposed);
				view.MouseEnter += new EventHandler(View_Hover);
				view.MouseLeave += new EventHandler(View_Unhover);
			}
			UpdateView(view);
			return view;
		}

		/// <summary>
		/// Removes a view from its strip; it is disposed unless the item reuses it.
		/// </summary>
		internal virtual void ReleaseView(ToolStripItem view)
		{
			if(view.Owner != null)
				view.Owner.Items.Remove(view);
			view.Dispose();
		}

		private void View_Hover(object sender, EventArgs e)
		{
			if(Hover != null)
				Hover(this, e);
		}

		private void View_Unhover(object sender, EventArgs e)
		{
			if(Unhover != null)
				Unhover(this, e);
		}

		private void View_Disposed(object sender, EventArgs e)
		{
			views.Remove(sender);
		}

		internal abstract ToolStripItem MakeView(ItemPlace place);

		internal virtual void UpdateView(ToolStripItem view)
		{
			view.Available = visible;
			view.Enabled = enabled;
			// Only bar buttons show tooltips; menu entries show their text.
			if(!(view is ToolStripMenuItem))
			{
				string tip = toolTipText;
				if(tip == null || tip.Length == 0)
					tip = PlainText;
				view.ToolTipText = tip;
			}
		}

		protected void UpdateViews()
		{
			foreach(ToolStripItem view in (ArrayList)views.Clone())
				UpdateView(view);
		}

		protected ICollection Views
		{
			get { return views; }
		}
		#endregion

		/// <summary>
		/// Finds the enabled, visible command below this one whose shortcut is the given key.
		/// </summary>
		internal virtual CommandBarButtonItem FindShortcut(Keys key)
		{
			return null;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				foreach(ToolStripItem view in (ArrayList)views.Clone())
					ReleaseView(view);
			}
			base.Dispose(disposing);
		}
	}
	#endregion

	#region CommandBarButtonItem
	/// <summary>
	/// A command button; with Items it opens a submenu (on a toolbar, a drop-down).
	/// </summary>
	public class CommandBarButtonItem : CommandBarItem
	{
		private Image image;
		private Image hotImage;
		private ImageList imageList;
		private ImageList hotImageList;
		private Form mdiForm;
		private Shortcut shortcut = Shortcut.None;
		private bool isChecked;
		private ButtonItemCheckType checkType = ButtonItemCheckType.Check;
		private ButtonItemStyle style = ButtonItemStyle.Normal;
		private bool showText;
		private CommandBarItemCollection items = new CommandBarItemCollection();

		public event EventHandler Click;

		public CommandBarButtonItem()
		{
		}

		public CommandBarButtonItem(string text)
		{
			this.Text = text;
		}

		public CommandBarButtonItem(string text, EventHandler click)
		{
			this.Text = text;
			this.Click += click;
		}

		#region Properties
		public Image Image
		{
			get { return image; }
			set { image = value; UpdateViews(); }
		}

		/// <summary>
		/// The image shown on a toolbar while the mouse is over the button.
		/// </summary>
		public Image HotImage
		{
			get { return hotImage; }
			set { hotImage = value; }
		}

		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; }
		}

		public ImageList HotImageList
		{
			get { return hotImageList; }
			set { hotImageList = value; }
		}

		/// <summary>
		/// The MDI child form the command belongs to, if any.
		/// </summary>
		public Form MDIForm
		{
			get { return mdiForm; }
			set { mdiForm = value; }
		}

		public Shortcut Shortcut
		{
			get { return shortcut; }
			set { shortcut = value; UpdateViews(); }
		}

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if(isChecked == value)
					return;
				isChecked = value;
				UpdateViews();
			}
		}

		public ButtonItemCheckType CheckType
		{
			get { return checkType; }
			set { checkType = value; UpdateViews(); }
		}

		public ButtonItemStyle Style
		{
			get { return style; }
			set { style = value; }
		}

		/// <summary>
		/// Shows the text beside the image on a toolbar.
		/// </summary>
		public bool ShowText
		{
			get { return showText; }
			set { showText = value; UpdateViews(); }
		}

		/// <summary>
		/// The submenu.
		/// </summary>
		public CommandBarItemCollection Items
		{
			get { return items; }
		}
		#endregion

		/// <summary>
		/// Runs the command as a click on it does.
		/// </summary>
		public void PerformClick()
		{
			if(!Enabled)
				return;
			OnClick(EventArgs.Empty);
		}

		protected virtual void OnClick(EventArgs e)
		{
			if(Click != null)
				Click(this, e);
		}

		internal override CommandBarButtonItem FindShortcut(Keys key)
		{
			if(!Enabled || !Visible)
				return null;
			if(shortcut != Shortcut.None && (Keys)shortcut == key)
				return this;
			return items.FindShortcut(key);
		}

		#region Views
		internal override ToolStripItem MakeView(ItemPlace place)
		{
			ToolStripItem view;
			if(place == ItemPlace.ToolBar)
			{
				if(style == ButtonItemStyle.DropDown)
				{
					ToolStripSplitButton split = new ToolStripSplitButton();
					split.ButtonClick += new EventHandler(View_Click);
					split.DropDownOpening += new EventHandler(View_DropDownOpening);
					view = split;
				}
				else if(items.Count > 0)
				{
					ToolStripDropDownButton drop = new ToolStripDropDownButton();
					drop.DropDownOpening += new EventHandler(View_DropDownOpening);
					view = drop;
				}
				else
				{
					ToolStripButton btn = new ToolStripButton();
					btn.Click += new EventHandler(View_Click);
					btn.MouseEnter += new EventHandler(View_MouseEnter);
					btn.MouseLeave += new EventHandler(View_MouseLeave);
					view = btn;
				}
				view.AutoToolTip = false;
			}
			else
			{
				ToolStripMenuItem mi = new ToolStripMenuItem();
				mi.Click += new EventHandler(View_Click);
				mi.DropDownOpening += new EventHandler(View_DropDownOpening);
				view = mi;
			}
			if(view is ToolStripDropDownItem)
				FillDropDown((ToolStripDropDownItem)view);
			return view;
		}

		internal override void UpdateView(ToolStripItem view)
		{
			base.UpdateView(view);
			view.Text = Text;
			view.Image = image;
			if(view is ToolStripMenuItem)
			{
				ToolStripMenuItem mi = (ToolStripMenuItem)view;
				mi.Checked = isChecked;
				if(shortcut != Shortcut.None)
				{
					mi.ShortcutKeyDisplayString = ShortcutText(shortcut);
					mi.ShowShortcutKeys = true;
				}
				else
				{
					mi.ShortcutKeyDisplayString = null;
					mi.ShowShortcutKeys = false;
				}
				mi.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			}
			else
			{
				if(view is ToolStripButton)
					((ToolStripButton)view).Checked = isChecked;
				if(image == null)
					view.DisplayStyle = ToolStripItemDisplayStyle.Text;
				else if(showText)
					view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
				else
					view.DisplayStyle = ToolStripItemDisplayStyle.Image;
				if(shortcut != Shortcut.None && view.ToolTipText != null && view.ToolTipText.IndexOf('(') < 0)
					view.ToolTipText += " (" + ShortcutText(shortcut) + ")";
			}
		}

		internal static string ShortcutText(Shortcut s)
		{
			Keys k = (Keys)s;
			string text = String.Empty;
			if((k & Keys.Control) != 0)
				text += "Ctrl+";
			if((k & Keys.Shift) != 0)
				text += "Shift+";
			if((k & Keys.Alt) != 0)
				text += "Alt+";
			Keys code = k & Keys.KeyCode;
			string name;
			if(code >= Keys.D0 && code <= Keys.D9)
				name = ((int)(code - Keys.D0)).ToString();
			else if(code == Keys.Delete)
				name = "Del";
			else if(code == Keys.Insert)
				name = "Ins";
			else if(code == Keys.Back)
				name = "Backspace";
			else
				name = code.ToString();
			return text + name;
		}

		/// <summary>
		/// Fills a drop-down with the views of the submenu items.
		/// </summary>
		private void FillDropDown(ToolStripDropDownItem view)
		{
			ArrayList old = new ArrayList(view.DropDownItems);
			foreach(ToolStripItem child in old)
			{
				CommandBarItem item = child.Tag as CommandBarItem;
				if(item != null)
					item.ReleaseView(child);
				else
					child.Dispose();
			}
			view.DropDownItems.Clear();
			foreach(CommandBarItem item in items)
				view.DropDownItems.Add(item.CreateView(ItemPlace.Menu));
			view.DropDown.ShowItemToolTips = false;
			if(view.Owner != null && view.Owner.Renderer != null)
				view.DropDown.Renderer = view.Owner.Renderer;
		}

		private void View_DropDownOpening(object sender, EventArgs e)
		{
			FillDropDown((ToolStripDropDownItem)sender);
		}

		private void View_Click(object sender, EventArgs e)
		{
			ToolStripDropDownItem drop = sender as ToolStripDropDownItem;
			// A click on a submenu opens it; the command itself runs only for a leaf.
			if(drop != null && !(drop is ToolStripSplitButton) && drop.HasDropDownItems)
				return;
			PerformClick();
		}

		private void View_MouseEnter(object sender, EventArgs e)
		{
			if(hotImage != null)
				((ToolStripItem)sender).Image = hotImage;
		}

		private void View_MouseLeave(object sender, EventArgs e)
		{
			if(hotImage != null)
				((ToolStripItem)sender).Image = image;
		}
		#endregion
	}
	#endregion

	#region CommandBarSeparatorItem
	/// <summary>
	/// A separator line between commands.
	/// </summary>
	public class CommandBarSeparatorItem : CommandBarItem
	{
		internal override ToolStripItem MakeView(ItemPlace place)
		{
			return new ToolStripSeparator();
		}
	}
	#endregion

	#region CommandBarLabelItem
	/// <summary>
	/// A text on a bar.
	/// </summary>
	public class CommandBarLabelItem : CommandBarItem
	{
		internal override ToolStripItem MakeView(ItemPlace place)
		{
			return new ToolStripLabel();
		}

		internal override void UpdateView(ToolStripItem view)
		{
			base.UpdateView(view);
			view.Text = Text;
		}
	}
	#endregion

	#region CommandBarComboItem
	/// <summary>
	/// A combo box on a bar. Text is its tooltip, ComboText the text in the box.
	/// </summary>
	public class CommandBarComboItem : CommandBarItem
	{
		private ComboBox combo;
		private ToolStripControlHost host;

		public CommandBarComboItem()
		{
			combo = new ComboBox();
			combo.Width = 100;
			combo.DropDownStyle = ComboBoxStyle.DropDown;
		}

		/// <summary>
		/// The combo box itself.
		/// </summary>
		public ComboBox Combo
		{
			get { return combo; }
		}

		public ComboBox.ObjectCollection Items
		{
			get { return combo.Items; }
		}

		public string ComboText
		{
			get { return combo.Text; }
			set { combo.Text = value; }
		}

		public int Width
		{
			get { return combo.Width; }
			set
			{
				combo.Width = value;
				if(host != null)
					host.Width = value;
			}
		}

		public ComboBoxStyle Style
		{
			get { return combo.DropDownStyle; }
			set { combo.DropDownStyle = value; }
		}

		internal override ToolStripItem MakeView(ItemPlace place)
		{
			// The one combo box can only sit in one place; its host is reused.
			if(host == null)
			{
				host = new ToolStripControlHost(combo);
				host.AutoSize = false;
				host.Width = combo.Width;
				host.Height = combo.Height;
			}
			return host;
		}

		internal override void ReleaseView(ToolStripItem view)
		{
			if(view.Owner != null)
				view.Owner.Items.Remove(view);
			if(view != host)
				view.Dispose();
		}

		internal override void UpdateView(ToolStripItem view)
		{
			base.UpdateView(view);
			combo.Enabled = Enabled;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if(disposing)
			{
				if(host != null)
					host.Dispose();
				else
					combo.Dispose();
				host = null;
			}
		}
	}
	#endregion

	#region CommandBarItemCollection
	/// <summary>
	/// The commands of a bar, a menu or a submenu; Changed follows every change.
	/// </summary>
	public class CommandBarItemCollection : CollectionBase
	{
		internal event EventHandler Changed;

		public CommandBarItem this[int index]
		{
			get { return (CommandBarItem)List[index]; }
		}

		public int Add(CommandBarItem item)
		{
			return List.Add(item);
		}

		public void AddRange(CommandBarItem[] items)
		{
			foreach(CommandBarItem item in items)
				InnerList.Add(item);
			OnChanged();
		}

		public void Insert(int index, CommandBarItem item)
		{
			if(index > Count)
				index = Count;
			if(index < 0)
				index = 0;
			List.Insert(index, item);
		}

		public void Remove(CommandBarItem item)
		{
			if(List.Contains(item))
				List.Remove(item);
		}

		public bool Contains(CommandBarItem item)
		{
			return List.Contains(item);
		}

		public int IndexOf(CommandBarItem item)
		{
			return List.IndexOf(item);
		}

		internal CommandBarButtonItem FindShortcut(Keys key)
		{
			foreach(CommandBarItem item in InnerList)
			{
				CommandBarButtonItem found = item.FindShortcut(key);
				if(found != null)
					return found;
			}
			return null;
		}

		protected override void OnValidate(object value)
		{
			if(!(value is CommandBarItem))
				throw new ArgumentException("Not a CommandBarItem.");
		}

		protected override void OnInsertComplete(int index, object value) { OnChanged(); }
		protected override void OnRemoveComplete(int index, object value) { OnChanged(); }
		protected override void OnSetComplete(int index, object oldValue, object newValue) { OnChanged(); }
		protected override void OnClearComplete() { OnChanged(); }

		private void OnChanged()
		{
			if(Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}
	#endregion
}
