// Stand-in for the maker's SendMail web service (Cylerio.ObleNix.Main/src/SendMail/SendMail.cs
// is its generated client proxy). There is no mail service here: the proxy's Send hands its call
// to Outbox.Invoke, which writes the message as a text file <time>.eml into the folder Outbox
// beside the program. Also the proxy's own types that were generated with it and are missing
// (MailFormat, MailPriority, SendCompletedEventHandler). Compiled into ObleNix.exe.
using System;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace Cylerio.ObleNix.Main.SendMail
{
	/// <summary>
	/// Format of the mail body
	/// </summary>
	public enum MailFormat
	{
		Text,
		Html
	}

	/// <summary>
	/// Priority of the mail
	/// </summary>
	public enum MailPriority
	{
		Normal,
		Low,
		High
	}

	/// <summary>
	/// Completion of an asynchronous Send
	/// </summary>
	public delegate void SendCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

	/// <summary>
	/// The local outbox that takes the proxy's calls
	/// </summary>
	internal class Outbox
	{
		private Outbox()
		{
		}

		/// <summary>
		/// The outbox folder: Outbox beside the program
		/// </summary>
		public static string Folder
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Outbox"); }
		}

		/// <summary>
		/// Takes a web method call of the SendMail service. Send(from, to, subject, body, cc, bcc,
		/// encoding, format, priority, urlBase, urlLocation) writes one message file.
		/// </summary>
		/// <returns>The web method's results (none)</returns>
		public static object[] Invoke(string methodName, object[] parameters)
		{
			if(!methodName.Equals("Send"))
				throw new NotSupportedException("The outbox does not offer " + methodName + ".");

			StringBuilder msg = new StringBuilder();
			Header(msg, "From", parameters[0]);
			Header(msg, "To", parameters[1]);
			Header(msg, "Cc", parameters[4]);
			Header(msg, "Bcc", parameters[5]);
			Header(msg, "Subject", parameters[2]);
			Header(msg, "Date", DateTime.Now.ToString("R"));
			Header(msg, "X-Format", parameters[7]);
			Header(msg, "X-Priority", parameters[8]);
			Header(msg, "X-Url-Base", parameters[9]);
			Header(msg, "X-Url-Location", parameters[10]);
			msg.Append(Environment.NewLine);
			msg.Append(parameters[3]);

			Directory.CreateDirectory(Folder);
			string file = Path.Combine(Folder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".eml");
			File.WriteAllText(file, msg.ToString(), System.Text.Encoding.UTF8);
			return new object[0];
		}

		/// <summary>
		/// Appends one header line when the value is given
		/// </summary>
		private static void Header(StringBuilder msg, string name, object value)
		{
			if(value != null && value.ToString().Length > 0)
				msg.Append(name + ": " + value.ToString() + Environment.NewLine);
		}
	}
}
