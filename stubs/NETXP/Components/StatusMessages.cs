// Part of the NETXP replacement (stubs/NETXP): stands in for
// NETXP.Components.Extenders.StatusMessages, which shows a command's message on a status bar while
// the mouse is over the command.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using NETXP.Controls.Bars;

namespace NETXP.Components.Extenders
{
	/// <summary>
	/// Shows the message set for a command on StatusBar (its first panel when it shows panels) while
	/// the mouse is over the command, and puts the previous text back afterwards.
	/// </summary>
	public class StatusMessages : Component
	{
		private Hashtable messages = new Hashtable();
		private NETXP.Controls.Bars.StatusBar statusBar;
		private string savedText;
		private bool showing;

		public StatusMessages()
		{
		}

		public StatusMessages(IContainer container)
		{
			if(container != null)
				container.Add(this);
		}

		public NETXP.Controls.Bars.StatusBar StatusBar
		{
			get { return statusBar; }
			set { statusBar = value; }
		}

		/// <summary>
		/// Sets (or, with null, clears) the message of a command.
		/// </summary>
		public void SetStatusMessage(CommandBarItem item, string message)
		{
			if(item == null)
				return;
			bool had = messages.ContainsKey(item);
			if(message == null || message.Length == 0)
			{
				messages.Remove(item);
				if(had)
				{
					item.Hover -= new EventHandler(Item_Hover);
					item.Unhover -= new EventHandler(Item_Unhover);
				}
				return;
			}
			messages[item] = message;
			if(!had)
			{
				item.Hover += new EventHandler(Item_Hover);
				item.Unhover += new EventHandler(Item_Unhover);
			}
		}

		private string Text
		{
			get
			{
				if(statusBar.ShowPanels && statusBar.Panels.Count > 0)
					return statusBar.Panels[0].Text;
				return statusBar.Text;
			}
			set
			{
				if(statusBar.ShowPanels && statusBar.Panels.Count > 0)
					statusBar.Panels[0].Text = value;
				else
					statusBar.Text = value;
			}
		}

		private void Item_Hover(object sender, EventArgs e)
		{
			string message = messages[sender] as string;
			if(statusBar == null || message == null)
				return;
			if(!showing)
				savedText = Text;
			showing = true;
			Text = message;
		}

		private void Item_Unhover(object sender, EventArgs e)
		{
			if(statusBar == null || !showing)
				return;
			showing = false;
			Text = savedText;
		}
	}
}
