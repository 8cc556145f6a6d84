/*
 * Drives the IDE's main window from xUnit tests on a dedicated UI thread. UiThread starts an STA
 * thread with its own message loop and queues each test action onto it through a hidden host form,
 * blocking the test until the action returns. Meanwhile a timer on that thread finds each visible
 * modal dialog, records it, and either runs the callback registered under the dialog's type name
 * or closes it. IdeFixture sets up a fresh environment and starts one IDE for the whole UI
 * collection, and offers helpers that script the New Project dialog. Each MainFormTests instance
 * calls Reset in its constructor, then reaches private members through the reflection helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cylerio.ObleNix.Main;
using Xunit;

namespace ObleNix.Tests
{
	/// <summary>
	/// One thread that runs a message loop for the forms of the tests in the UI collection, with a
	/// watcher that answers the dialogs the code opens (by form type name) and closes any other.
	/// </summary>
	public sealed class UiThread : IDisposable
	{
		/// <summary>
		/// The STA thread whose message loop owns the host, the watcher and every form the tests
		/// open through Run; it is a background thread, so it cannot keep the process alive.
		/// </summary>
		private readonly Thread thread;
		/// <summary>
		/// Hidden form made first on the UI thread; every Run, queued answer, close and Dispose is
		/// sent to the thread through it, and the watcher skips it.
		/// </summary>
		private Form host;
		/// <summary>
		/// A Windows Forms timer, so its Tick runs on the UI thread's message loop, including the
		/// nested loop a modal dialog runs while a test action waits inside ShowDialog.
		/// </summary>
		private System.Windows.Forms.Timer watcher;
		/// <summary>
		/// Modal forms already answered while still visible, so a dialog is answered once and not
		/// on every tick; it is only touched on the UI thread.
		/// </summary>
		private readonly HashSet<Form> handled = new HashSet<Form>();

		/// <summary>Answers for dialogs by form type name; an answer returns true once it closed the form.</summary>
		public readonly Dictionary<string, Func<Form, bool>> Answers = new Dictionary<string, Func<Form, bool>>();
		/// <summary>Type name and text of every dialog the watcher saw.</summary>
		public readonly List<string> Seen = new List<string>();
		/// <summary>Exceptions raised in event handlers.</summary>
		public readonly List<Exception> Errors = new List<Exception>();

		/// <summary>
		/// Returns only after the thread has made its host and started the watcher, so Run can be
		/// called as soon as the constructor returns.
		/// </summary>
		public UiThread()
		{
			ManualResetEvent ready = new ManualResetEvent(false);
			thread = new Thread(delegate()
			{
				// Added on the UI thread, for exceptions of that thread's event handlers; the lock
				// is needed because tests read and clear the list from the test thread.
				Application.ThreadException += delegate(object s, ThreadExceptionEventArgs e) { lock (Errors) Errors.Add(e.Exception); };
				host = new Form();
				// Reading Handle creates the window handle without showing the form; BeginInvoke
				// and Invoke on the host need it.
				IntPtr h = host.Handle;
				// Mono's WindowsFormsSynchronizationContext hands every Send to one static control, made on
				// whichever thread made the process's first control; the program has one UI thread, the tests
				// make controls on several, so the build systems' events are pointed at this one.
				typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, host);
				watcher = new System.Windows.Forms.Timer();
				// A new dialog is seen at the first tick after it becomes visible, about 150 ms
				// later at most.
				watcher.Interval = 150;
				watcher.Tick += Watch;
				watcher.Start();
				// Signalled before Application.Run starts; anything queued with BeginInvoke in
				// between waits in the queue until the loop runs it.
				ready.Set();
				Application.Run();
			});
			// The apartment must be set before Start; Windows Forms dialogs, drag and drop and the
			// clipboard expect an STA thread.
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start();
			ready.WaitOne();
		}

		/// <summary>
		/// Example: a test action shows a MessageBoxForm; at the next tick it is visible and modal,
		/// so it is added to Seen and handled, and the answer under "MessageBoxForm" is queued, or
		/// with none the form is simply closed, which ends its ShowDialog.
		/// </summary>
		private void Watch(object sender, EventArgs e)
		{
			// The open forms are copied into a list first, so the loop below works on a fixed set
			// while forms open and close.
			List<Form> forms = new List<Form>();
			foreach (Form f in Application.OpenForms)
				forms.Add(f);
			// A form that was hidden is seen again when it is shown again (the file dialogs reuse theirs).
			handled.RemoveWhere(delegate(Form f) { return !f.Visible || f.IsDisposed; });
			foreach (Form f in forms)
			{
				// Only visible modal forms are answered; modeless windows such as the main window
				// and the splash are left alone.
				if (f == host || !f.Visible || !f.Modal || handled.Contains(f))
					continue;
				handled.Add(f);
				string name = f.GetType().Name;
				lock (Seen) Seen.Add(name + ": " + TextOf(f));
				// Answered after the tick returns: an answer may open a nested dialog of its own.
				Form form = f;
				Func<Form, bool> answer;
				// The answer's bool is not used here; the form stays in handled until it is hidden
				// or disposed, whatever the answer did.
				if (Answers.TryGetValue(name, out answer))
					host.BeginInvoke((MethodInvoker)delegate { answer(form); });
				else
					host.BeginInvoke((MethodInvoker)delegate { form.Close(); });
			}
		}

		/// <summary>The texts of a form and its controls, for assertions on what a dialog showed.</summary>
		public static string TextOf(Control c)
		{
			// Depth first: the control's own text, then each child with its own children, joined
			// by " | ". Example: a form "Trial" holding a label "x" and a button "OK" gives "Trial
			// | x | OK".
			string s = c.Text;
			foreach (Control child in c.Controls)
				s += " | " + TextOf(child);
			return s;
		}

		/// <summary>
		/// Queues the action on the UI thread and blocks the caller until it ends; an exception it
		/// throws is rethrown here, wrapped, with the original as inner exception. Calling it on
		/// the UI thread itself would block the loop that has to run the action until the timeout.
		/// </summary>
		public void Run(Action action)
		{
			Exception error = null;
			IAsyncResult done = host.BeginInvoke((MethodInvoker)delegate
			{
				try { action(); }
				catch (Exception x) { error = x; }
			});
			// An action stays inside a modal loop until its dialog closes, so a dialog whose
			// answer never closes it holds this wait until the 90 seconds pass.
			if (!done.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(90)))
			{
				// A dialog nobody answered: close every modal form so the UI thread returns, and fail.
				string open = "";
				// Also queued to the UI thread, where it runs from inside the open dialog's nested
				// loop.
				IAsyncResult closed = host.BeginInvoke((MethodInvoker)delegate
				{
					List<Form> forms = new List<Form>();
					foreach (Form f in Application.OpenForms)
						forms.Add(f);
					foreach (Form f in forms)
						if (f != host && f.Visible && f.Modal)
						{
							open += " [" + f.GetType().Name + ": " + f.Text + "]";
							// Cancel is set explicitly, so ShowDialog returns Cancel whatever
							// result the dialog held before.
							f.DialogResult = DialogResult.Cancel;
							f.Close();
						}
				});
				// Both waits are bounded, so the TimeoutException below is thrown even if the
				// forms do not close.
				closed.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10));
				done.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30));
				throw new TimeoutException("The UI thread did not return within 90 s; dialogs left open:" + open);
			}
			// The wait on the handle comes before this read, so any error the action set is seen
			// here.
			if (error != null)
				throw new Exception("On the UI thread: " + error.Message, error);
		}

		/// <summary>
		/// Same as Run, returning what the function returned; on a timeout or error nothing is
		/// returned and the exception propagates.
		/// </summary>
		public T Run<T>(Func<T> func)
		{
			T result = default(T);
			Run(delegate { result = func(); });
			return result;
		}

		/// <summary>
		/// Ends the thread with its forms and timers: Application.OpenForms is one list for every
		/// thread, and the tests of the other collections open their forms on threads of their own,
		/// so no watcher may go through it while they run.
		/// </summary>
		public void Dispose()
		{
			// Invoke waits until the watcher is stopped and ExitThread has been asked for, so the
			// loop ends and the Join below can finish.
			host.Invoke((MethodInvoker)delegate
			{
				watcher.Stop();
				Application.ExitThread();
			});
			// The join is bounded; as a background thread, a thread that did not end still cannot
			// keep the process running.
			thread.Join(TimeSpan.FromSeconds(30));
		}

		#region Reflection helpers
		/// <summary>
		/// Picks a method by name and parameter count only, across public, non-public, instance and
		/// static members; when several match, the last one GetMethods lists is used. With a Type
		/// as target, a static method of that type is called.
		/// </summary>
		public static object Call(object target, string method, params object[] args)
		{
			Type t = target as Type ?? target.GetType();
			MethodInfo m = null;
			foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (mi.Name == method && mi.GetParameters().Length == args.Length)
					m = mi;
			try
			{
				return m.Invoke(target is Type ? null : target, args);
			}
			catch (TargetInvocationException x)
			{
				// Rethrows the method's own exception with its original stack trace, so tests and
				// Run see it and not the reflection wrapper; Throw always throws, so the throw
				// after it is never reached.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(x.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// Reads a field by its exact name on the target's own type; as with Call, a Type as target
		/// reads a static field.
		/// </summary>
		public static object Get(object target, string field)
		{
			Type t = target as Type ?? target.GetType();
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			return f.GetValue(target is Type ? null : target);
		}

		/// <summary>
		/// Writes a field the same way Get reads it; a Type as target writes a static field, as the
		/// tests do for MainForm's static flags.
		/// </summary>
		public static void Set(object target, string field, object value)
		{
			Type t = target as Type ?? target.GetType();
			t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target is Type ? null : target, value);
		}

		/// <summary>
		/// Edits a property in a property grid as the user does: selects its row, then sets the value
		/// through the grid's own entry, which raises PropertyValueChanged (Mono's entry answers
		/// false, with no error, when the object's setter changed the value given). With modal, the
		/// value comes from a modal editor, which disables the window while it is open.
		/// </summary>
		public static void GridSet(PropertyGrid grid, string property, object value, bool modal = false)
		{
			// RootGridItem is non-public, so it is read by reflection; the search goes from it
			// through every category and nested item.
			GridItem item = FindGridItem((GridItem)typeof(PropertyGrid).GetProperty("RootGridItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid, null), property);
			Assert.True(item != null, "No grid item " + property);
			// The row is selected first, as a user's click would, before its value is set.
			grid.SelectedGridItem = item;
			if (modal)
			{
				// Disabling and re-enabling the window reproduces what a modal editor does to it
				// around the change of value.
				grid.FindForm().Enabled = false;
				grid.FindForm().Enabled = true;
			}
			object[] args = new object[] { value, null };
			// The overload taking the value and an out string; args[1] receives the error message
			// after Invoke.
			bool ok = (bool)item.GetType().GetMethod("SetValue", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { typeof(object), typeof(string).MakeByRefType() }, null).Invoke(item, args);
			// False with no message is accepted, for the case above where the setter changed the
			// value given; false with a message fails the test and shows it.
			Assert.True(ok || args[1] == null, "Grid refused " + property + ": " + args[1]);
		}

		/// <summary>
		/// Depth first; an item matches by its descriptor's name or by its shown label, so a
		/// property with a display name is found either way. Category rows have no descriptor and
		/// are only searched through.
		/// </summary>
		private static GridItem FindGridItem(GridItem item, string property)
		{
			if (item.PropertyDescriptor != null && (item.PropertyDescriptor.Name == property || item.Label == property))
				return item;
			foreach (GridItem child in item.GridItems)
			{
				GridItem found = FindGridItem(child, property);
				if (found != null)
					return found;
			}
			return null;
		}
		#endregion
	}

	/// <summary>
	/// The IDE started the way Main starts it, on a fresh user profile (empty isolated storage),
	/// with the web services pointed at the stand-ins in the install folder.
	/// </summary>
	public sealed class IdeFixture : IDisposable
	{
		/// <summary>
		/// One UI thread shared by every test of the collection.
		/// </summary>
		public readonly UiThread Ui;
		public MainForm Form;
		/// <summary>
		/// Set by the Trial answer each time the trial dialog is answered; Start clears it first,
		/// so null afterwards means the dialog did not appear.
		/// </summary>
		public string TrialText;
		/// <summary>
		/// A temp folder unique to this fixture, named from a new GUID, holding the profile, the
		/// desktop folder and the tests' projects.
		/// </summary>
		public readonly string Work;

		public IdeFixture()
		{
			AppFolder.Link();
			Work = Path.Combine(Path.GetTempPath(), "oblenix-ide-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Work);
			// A fresh profile: the settings live in isolated storage below XDG_CONFIG_HOME.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Work, "config"));
			// Mono's file dialogs open on the desktop folder and refuse every name while it is missing.
			Directory.CreateDirectory(Path.Combine(Work, "Desktop"));
			Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Path.Combine(Work, "Desktop"));
			// The web address is a file URL to a folder under the app folder, so no network is
			// used.
			Environment.SetEnvironmentVariable("CYLERIO_WEB_URL", "file://" + Path.Combine(AppFolder.App, "WebServer"));
			// The UI thread is made after the environment is set, so the IDE started on it reads
			// the new variables.
			Ui = new UiThread();
			// Registered before Start because the trial dialog appears while the IDE starts; Reset
			// keeps this one answer.
			Ui.Answers["Trial"] = delegate(Form f)
			{
				TrialText = UiThread.TextOf(f);
				((Button)UiThread.Get(f, "ctlBtnTrial")).PerformClick();
				return true;
			};
			Start();
		}

		/// <summary>Starts the IDE as Main does: splash first, then the main window.</summary>
		public void Start()
		{
			TrialText = null;
			Ui.Run(delegate
			{
				// Splash is not public, so its type is found by name and made through its
				// non-public constructor, which the true argument allows.
				Type splash = typeof(MainForm).Assembly.GetType("Cylerio.ObleNix.Main.Splash");
				Form s = (Form)Activator.CreateInstance(splash, true);
				s.Show();
				// Put in MainForm's static splash field, where Main leaves it, before MainForm is
				// made.
				UiThread.Set(typeof(MainForm), "splash", s);
				Form = new MainForm();
				Form.Show();
			});
		}

		/// <summary>File > New with the given format, in a folder of the work folder; returns the project file.</summary>
		public string NewProject(string displayName, string folder, string name)
		{
			// The project is written into a subfolder named after it, as the returned path
			// assumes: NewUpdProject("NewUpd") gives Work/Projects/NewUpd/NewUpd.asproj.xml.
			string loc = Path.Combine(Work, folder);
			// Replaces any earlier NewProject answer: it selects only the list item whose text is
			// the format name, then fills in the name and location.
			Ui.Answers["NewProject"] = delegate(Form f)
			{
				ListView list = (ListView)UiThread.Get(f, "ctlListView");
				foreach (ListViewItem item in list.Items)
					item.Selected = item.Text == displayName;
				((TextBox)UiThread.Get(f, "ctlTxtName")).Text = name;
				((TextBox)UiThread.Get(f, "ctlTxtLocation")).Text = loc;
				// Setting DialogResult on a modal form closes it, so no Close call is needed.
				f.DialogResult = DialogResult.OK;
				return true;
			};
			Ui.Run(delegate { Form.CreateNewProject(); });
			return Path.Combine(loc, name, name + ".asproj.xml");
		}

		/// <summary>A new project of the updater format (no wizard) made through File > New.</summary>
		public string NewUpdProject(string name)
		{
			return NewProject("Updater Project", "Projects", name);
		}

		/// <summary>
		/// Brings the IDE back to no open project before a test: the tests share one window, and
		/// the answers, errors and open project a test leaves, or a CurrentProject set by another
		/// collection, must not reach the next one.
		/// </summary>
		public void Reset()
		{
			// The keys are copied into a list because entries are removed inside the loop.
			foreach (string key in new List<string>(Ui.Answers.Keys))
				if (key != "Trial")
					Ui.Answers.Remove(key);
			lock (Ui.Errors) Ui.Errors.Clear();
			lock (Ui.Seen) Ui.Seen.Clear();
			Ui.Run(delegate
			{
				// The dirty flag is cleared before deactivating, so the test's unsaved edits are
				// dropped with the project.
				if (Form.Project != null)
				{
					UiThread.Call(Form, "SetDirty", false);
					UiThread.Call(Form, "DeactivateProject", true);
				}
				Cylerio.ObleNix.Library.Utility.CurrentProject = null;
			});
		}

		/// <summary>
		/// Closes any open project before the UI thread ends.
		/// </summary>
		public void Dispose()
		{
			Reset();
			Ui.Dispose();
		}
	}

	/// <summary>
	/// One IdeFixture is made for all classes in the UI collection, and xUnit runs the tests of one
	/// collection one at a time, which the shared window needs.
	/// </summary>
	[CollectionDefinition("UI")]
	public class UiCollection : ICollectionFixture<IdeFixture>
	{
	}

	[Collection("UI")]
	public class MainFormTests
	{
		private readonly IdeFixture ide;

		/// <summary>
		/// xUnit makes a new instance for each test, so Reset runs before every test.
		/// </summary>
		public MainFormTests(IdeFixture ide)
		{
			this.ide = ide;
			ide.Reset();
		}

		/// <summary>
		/// Read on the UI thread; null while no project is open.
		/// </summary>
		private DataSet Project
		{
			get { return ide.Ui.Run(delegate { return ide.Form.Project; }); }
		}

		private void Close()
		{
			// Answers No to the save prompt, so an edited project is closed without saving.
			ide.Ui.Answers["MessageBoxForm"] = delegate(Form f) { f.DialogResult = DialogResult.No; return true; };
			ide.Ui.Run(delegate { UiThread.Call(ide.Form, "DeactivateProject", true); });
		}

		[Fact]
		public void Start_ShowsTheTrialReminderWith30DaysAndTheStartPage()
		{
			// The trial dialog was answered when the fixture, or a later Start, started the IDE;
			// the Trial answer kept its text.
			Assert.NotNull(ide.TrialText);
			Assert.Contains("Trial Reminder", ide.TrialText);
			Assert.Contains("30 days", ide.TrialText);
			Assert.Equal("StartPage", ide.Ui.Run(delegate { return ide.Form.CentralControl.Controls[0].GetType().Name; }));
		}

		[Fact]
		public void FileNew_WritesTheProjectOfTheChosenFormatAndOpensIt()
		{
			string file = ide.NewUpdProject("NewUpd");
			Assert.True(File.Exists(file));
			// UPD4Data is the data set name the "Updater Project" format gives.
			Assert.Equal("UPD4Data", Project.DataSetName);
			Assert.Equal("NewUpd - ObleNix", ide.Ui.Run(delegate { return ide.Form.Text; }));
			Close();
		}

		[Fact]
		public void OpenSaveAsClose_WritesTheCopyAndListsItAmongTheRecentProjects()
		{
			string file = ide.NewUpdProject("Opened");
			Close();
			ide.Ui.Run(delegate { ide.Form.OpenProject(file); });
			Assert.Equal("UPD4Data", Project.DataSetName);
			string copy = Path.Combine(ide.Work, "copy.asproj.xml");
			// Saving to a new path renames the window after the new file.
			ide.Ui.Run(delegate { UiThread.Call(ide.Form, "SaveProject", copy); });
			Assert.True(File.Exists(copy));
			Assert.Equal("copy - ObleNix", ide.Ui.Run(delegate { return ide.Form.Text; }));
			Close();
			Cylerio.ObleNix.Library.Settings settings = (Cylerio.ObleNix.Library.Settings)ide.Ui.Run(delegate { return ide.Form.SettingsObject; });
			// Cast turns the recent list into strings with forward slashes, so they compare with
			// the path built here.
			Assert.Contains(copy, settings.RecentProjects.Cast());
			Assert.Null(Project);
			Assert.Equal("StartPage", ide.Ui.Run(delegate { return ide.Form.CentralControl.Controls[0].GetType().Name; }));
		}

		[Fact]
		public void OpenOverAnEditedProject_CancelKeepsItAndYesSavesItAndLeavesOnlyTheNewFormatsMenus()
		{
			string left = ide.NewUpdProject("Left");
			string next = ide.NewUpdProject("Next");
			Close();
			ide.Ui.Run(delegate { ide.Form.OpenProject(left); });
			ide.Ui.Run(delegate
			{
				ide.Form.Project.Tables["ASConfig"].Rows[0]["Value"] = "edited";
				ide.Form.ProjectChanged();
			});
			// The closure reads answer when the prompt appears, so changing the variable between
			// the two opens changes the reply.
			DialogResult answer = DialogResult.Cancel;
			ide.Ui.Answers["MessageBoxForm"] = delegate(Form f) { f.DialogResult = answer; return true; };
			ide.Ui.Run(delegate { ide.Form.OpenProject(next); });
			// Cancel left the edited project open; the asterisk marks unsaved changes.
			Assert.Equal("Left - ObleNix*", ide.Ui.Run(delegate { return ide.Form.Text; }));
			answer = DialogResult.Yes;
			ide.Ui.Run(delegate { ide.Form.OpenProject(next); });
			Assert.Equal("Next - ObleNix", ide.Ui.Run(delegate { return ide.Form.Text; }));
			Assert.Contains("edited", File.ReadAllText(left));
			// Opening over a project of the same format must leave exactly one Build menu.
			int builds = ide.Ui.Run(delegate
			{
				int n = 0;
				foreach (NETXP.Controls.Bars.CommandBarItem item in ide.Form.MainMenu.Items)
					if (item.Text == "&Build")
						n++;
				return n;
			});
			Assert.Equal(1, builds);
			Close();
		}

		[Fact]
		public void NextStartAfterACrash_OffersTheAutosaveAndCopiesItOverTheProject()
		{
			string file = ide.NewUpdProject("Crashed");
			string autosave = null;
			ide.Ui.Run(delegate
			{
				Cylerio.ObleNix.Library.Settings settings = (Cylerio.ObleNix.Library.Settings)ide.Form.SettingsObject;
				settings.AutoSave = true;
				settings.AutoSaveMinutes = 1;
				ide.Form.Project.Tables["ASConfig"].Rows[0]["Value"] = "unsaved";
				// The autosave path is the temp folder plus the project data set's hash code, read
				// while the project is still open.
				autosave = Path.Combine(Path.GetTempPath(), ide.Form.Project.GetHashCode() + ".autosave");
				UiThread.Call(ide.Form, "cmpAutoSaveTimer_Tick", null, EventArgs.Empty);
				// Copied aside because closing the project deletes the autosave, as the Autosave
				// test checks; the copy is moved back after the close.
				File.Copy(autosave, autosave + ".crash");
			});
			Close();
			// What a crash leaves: the autosave file of the project that was open.
			File.Move(autosave + ".crash", autosave);
			// Closes the main window as on exit, so the next Start makes a new one.
			ide.Ui.Run(delegate { ide.Form.Close(); });
			string listed = null;
			ide.Ui.Answers["LoadAutoSave"] = delegate(Form f)
			{
				// Checks the first listed autosave and confirms with OK.
				ListViewItem item = ((LoadAutoSave)f).ctlListView.Items[0];
				listed = item.Text;
				item.Checked = true;
				f.DialogResult = DialogResult.OK;
				return true;
			};
			// Main finds the first running instance so.
			UiThread.Set(typeof(MainForm), "firstInstance", true);
			// The static flag is set back in finally, so it is false again even if Start throws.
			try
			{
				ide.Start();
			}
			finally
			{
				UiThread.Set(typeof(MainForm), "firstInstance", false);
			}
			Assert.Equal("Crashed", listed);
			// The autosave's content was copied over the project file, and the autosave itself
			// removed.
			Assert.Contains("unsaved", File.ReadAllText(file));
			Assert.False(File.Exists(autosave));
		}

		[Fact]
		public void ResetSettings_GoesBackToTheDefaultsAndKeepsTheTrialStart()
		{
			// A trial start three days back, so it differs from any default made now.
			DateTime start = DateTime.Now.AddDays(-3);
			Cylerio.ObleNix.Library.Settings after = (Cylerio.ObleNix.Library.Settings)ide.Ui.Run(delegate
			{
				Cylerio.ObleNix.Library.Settings settings = (Cylerio.ObleNix.Library.Settings)ide.Form.SettingsObject;
				settings.AutoSaveMinutes = 3;
				settings.Balloon = start;
				UiThread.Call(ide.Form, "SaveSettings");
				ide.Form.ResetSettings();
				return ide.Form.SettingsObject;
			});
			// 15 is the default, so the 3 saved before did not survive the reset, while Balloon
			// kept the saved start.
			Assert.Equal(15, after.AutoSaveMinutes);
			Assert.Equal(start, after.Balloon);
		}

		[Fact]
		public void AboutsHiddenScreens_ShowTheSupportText()
		{
			string text = File.ReadAllText(Path.Combine(Application.StartupPath, "Support", "Semiramis.txt"));
			List<string> shown = new List<string>();
			// Records the text of each hidden screen and closes it, so the About handler can go
			// on.
			Func<Form, bool> keep = delegate(Form f) { shown.Add(UiThread.TextOf(f)); f.Close(); return true; };
			ide.Ui.Answers["AtlantisFrm"] = keep;
			ide.Ui.Answers["SemiramisFrm"] = keep;
			ide.Ui.Answers["About"] = delegate(Form f)
			{
				// One double click and two edition clicks are made; two screens are expected from
				// them, as the assertion below checks.
				UiThread.Call(f, "ctlAtlantis_DoubleClick", null, EventArgs.Empty);
				UiThread.Call(f, "ProdEdition_Click", null, EventArgs.Empty);
				UiThread.Call(f, "ProdEdition_Click", null, EventArgs.Empty);
				f.Close();
				return true;
			};
			ide.Ui.Run(delegate { UiThread.Call(ide.Form, "cmpCMHelpAbout_Click", null, EventArgs.Empty); });
			Assert.Equal(2, shown.Count);
			Assert.All(shown, delegate(string s) { Assert.Contains(text, s); });
		}

		[Fact]
		public void DropAProjectFileOnTheWindow_OpensIt()
		{
			string file = ide.NewUpdProject("Dropped");
			Close();
			// A file-drop data object holding one path, as a file dropped on the window gives.
			DataObject data = new DataObject(DataFormats.FileDrop, new string[] { file });
			ide.Ui.Run(delegate { UiThread.Call(ide.Form, "MainForm_DragDrop", null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.Move)); });
			Assert.Equal("UPD4Data", Project.DataSetName);
			Assert.Equal("Dropped - ObleNix", ide.Ui.Run(delegate { return ide.Form.Text; }));
			Close();
		}

		[Fact]
		public void UndoAndRedo_RestoreTheProjectBeforeAndAfterAnEdit()
		{
			ide.NewUpdProject("Undo");
			// config is the table as it is before the edit; the edit, the change notice and the
			// undo run in one Run.
			DataTable config = Project.Tables["ASConfig"];
			string before = (string)config.Rows[0]["Value"];
			ide.Ui.Run(delegate
			{
				config.Rows[0]["Value"] = "edited";
				ide.Form.ProjectChanged();
				UiThread.Call(ide.Form, "cmpCMEditUndo_Click", null, EventArgs.Empty);
			});
			// The table is read again through Project after the undo, not through config.
			Assert.Equal(before, Project.Tables["ASConfig"].Rows[0]["Value"]);
			ide.Ui.Run(delegate { UiThread.Call(ide.Form, "cmpCMEditRedo_Click", null, EventArgs.Empty); });
			Assert.Equal("edited", Project.Tables["ASConfig"].Rows[0]["Value"]);
			Close();
		}

		[Fact]
		public void Autosave_WritesTheProjectToTheTempFolderWhenItsMinutesHavePassed()
		{
			ide.NewUpdProject("Auto");
			string file = null;
			ide.Ui.Run(delegate
			{
				Cylerio.ObleNix.Library.Settings settings = (Cylerio.ObleNix.Library.Settings)ide.Form.SettingsObject;
				settings.AutoSave = true;
				settings.AutoSaveMinutes = 1;
				file = Path.Combine(Path.GetTempPath(), ide.Form.Project.GetHashCode() + ".autosave");
				UiThread.Call(ide.Form, "cmpAutoSaveTimer_Tick", null, EventArgs.Empty);
			});
			Assert.True(File.Exists(file));
			DataSet saved = new DataSet();
			// Only the schema is read; the project's name is kept as an extended property of the
			// data set, which the schema carries.
			saved.ReadXmlSchema(file);
			Assert.Equal("Auto", saved.ExtendedProperties["Name"]);
			Close();
			// Closing the project deletes its autosave.
			Assert.False(File.Exists(file));
		}

		[Fact]
		public void SupportRequest_WritesTheMessageToTheOutbox()
		{
			string outbox = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Outbox");
			// Files counted before, so the assertion below needs exactly one new message.
			int before = Directory.Exists(outbox) ? Directory.GetFiles(outbox).Length : 0;
			Form support = null;
			bool stayedOpen = false;
			List<string> messages = new List<string>();
			// Records each message box's text and closes it, so the Support dialog's loop goes on.
			ide.Ui.Answers["MessageBoxForm"] = delegate(Form f) { messages.Add((string)UiThread.Get(f, "msgbox_text")); f.Close(); return true; };
			ide.Ui.Answers["Support"] = delegate(Form f)
			{
				support = f;
				((TextBox)UiThread.Get(f, "ctlNameTxt")).Text = "Tess Tester";
				((TextBox)UiThread.Get(f, "ctlProblemTxt")).Text = "The build stops.";
				((TextBox)UiThread.Get(f, "ctlStepsTxt")).Text = "Press F7.";
				// OK with the e-mail empty: one message, and the dialog stays open with the input.
				((Button)UiThread.Get(f, "OKBtn")).PerformClick();
				// Checked inside the answer, right after the first OK, while the dialog is still
				// shown.
				stayedOpen = f.Visible && ((TextBox)UiThread.Get(f, "ctlNameTxt")).Text == "Tess Tester";
				((TextBox)UiThread.Get(f, "ctlEmailTxt")).Text = "tess@example.org";
				((Button)UiThread.Get(f, "OKBtn")).PerformClick();
				return true;
			};
			ide.Ui.Run(delegate { UiThread.Call(ide.Form, "cmpCMHelpSupport_Click", null, EventArgs.Empty); });
			Assert.True(stayedOpen);
			// The empty e-mail field gives exactly one "fill in all the fields" message.
			Assert.Single(messages.FindAll(delegate(string m) { return m == "Please fill in all the fields."; }));
			// Disposed where it was shown: left to the finalizer, Mono's form touches its owner off the UI thread.
			Assert.True(support.IsDisposed);
			string[] mails = Directory.GetFiles(outbox, "*.eml");
			Assert.Equal(before + 1, mails.Length);
			// After sorting by name, the last file is taken as the new message.
			Array.Sort(mails);
			string mail = File.ReadAllText(mails[mails.Length - 1]);
			Assert.Contains("To: contact@vendor.example", mail);
			Assert.Contains("The build stops.", mail);
		}

		[Fact]
		public void Validate_MergesTheSuiteRunsItAndWritesTheResultToTheOutputPane()
		{
			string dir = Path.Combine(ide.Work, "Validate");
			Directory.CreateDirectory(dir);
			// A tab-separated table file: header lines, then one row with the product name.
			File.WriteAllText(Path.Combine(dir, "Property.idt"), "Property\tValue\ns72\tl0\nProperty\tProperty\nProductName\tCheckMe\n");
			// Builds a small package and imports the table through a shell; WaitForExit makes the
			// package complete before the IDE reads it.
			Process p = Process.Start("sh", "-c \"cd '" + dir + "' && msibuild check.msi -s Check Cylerio ';1033' '{22222222-2222-2222-2222-222222222222}' && msibuild check.msi -i Property.idt\"");
			p.WaitForExit();
			// The validation file shipped in the program folder's Installer/Validation folder.
			string cub = Path.Combine(Application.StartupPath, "Installer", "Validation", "darice.cub");
			string output = ide.Ui.Run(delegate
			{
				UiThread.Call(ide.Form, "MSIValidate", Path.Combine(dir, "check.msi"), cub);
				return ide.Form.OutputText.Text;
			});
			Assert.Contains("Info: (ICE01)", output);
			// The output must end with the summary line, with no error or warning.
			Assert.EndsWith("Validation completed with 0 error(s) and 0 warning(s).", output);
			Assert.Equal("Validation", ide.Ui.Run(delegate { return ide.Form.OutputCombo.SelectedItem.ToString(); }));
		}

		[Fact]
		public void ImportConvert_MakesAProjectOfThePackageWithItsFilesExtracted()
		{
			string dir = Path.Combine(ide.Work, "Import");
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "readme.txt"), "hello");
			// Installer XML source for one product with one component holding readme.txt.
			File.WriteAllText(Path.Combine(dir, "app.wxs"), "<?xml version=\"1.0\"?><Wix xmlns=\"http://schemas.microsoft.com/wix/2006/wi\">"
				+ "<Product Id=\"*\" Name=\"ImpDemo\" Language=\"1033\" Version=\"1.0.0\" Manufacturer=\"Cylerio Test\" UpgradeCode=\"33333333-3333-3333-3333-333333333333\">"
				+ "<Package InstallerVersion=\"200\" Compressed=\"yes\" /><Media Id=\"1\" Cabinet=\"app.cab\" EmbedCab=\"yes\" />"
				+ "<Directory Id=\"TARGETDIR\" Name=\"SourceDir\"><Directory Id=\"ProgramFilesFolder\"><Directory Id=\"INSTALLDIR\" Name=\"ImpDemo\">"
				+ "<Component Id=\"MainComp\" Guid=\"44444444-4444-4444-4444-444444444444\"><File Id=\"ReadmeFile\" Name=\"readme.txt\" Source=\"readme.txt\" KeyPath=\"yes\" /></Component>"
				+ "</Directory></Directory></Directory><Feature Id=\"Main\" Level=\"1\"><ComponentRef Id=\"MainComp\" /></Feature></Product></Wix>");
			// Builds imp.msi from the source, waiting for the tool to end.
			Process p = Process.Start("sh", "-c \"cd '" + dir + "' && wixl -o imp.msi app.wxs\"");
			p.WaitForExit();
			// The admin install runs the installer stand-in from the program folder (the test host's):
			// a script there hands on to the one in app/, which loads its assemblies from there.
			string msiexec = Path.Combine(Application.StartupPath, "msiexec.exe");
			// A shell script that runs the program from the app folder with mono and hands on
			// every argument.
			File.WriteAllText(msiexec, "#!/bin/sh\nexec mono \"" + Path.Combine(AppFolder.App, "msiexec.exe") + "\" \"$@\"\n");
			// The script must be executable to be started as msiexec.exe.
			Process.Start("chmod", "+x \"" + msiexec + "\"").WaitForExit();
			string projects = Path.Combine(dir, "Projects");
			// Imports the package into the Projects folder under the name ImpDemo, as the MSI4Data
			// format.
			ide.Ui.Run(delegate { UiThread.Call(ide.Form, "ImportProject", Path.Combine(dir, "imp.msi"), projects, "ImpDemo", "MSI4Data"); });
			Assert.True(File.Exists(Path.Combine(projects, "ImpDemo", "ImpDemo.asproj.xml")));
			Assert.Equal("hello", File.ReadAllText(Path.Combine(projects, "ImpDemo", "Files", "ImpDemo", "readme.txt")));
			Assert.Equal("MSI4Data", Project.DataSetName);
			// Exactly one file source row for the package's readme file.
			Assert.Single(Project.Tables["ASFileSrc"].Select("File_='ReadmeFile'"));
			// The project's template rows are merged by their keys: the package's own values stay.
			Assert.Equal("Cylerio Test", Assert.Single(Project.Tables["Property"].Select("Property='Manufacturer'"))["Value"]);
			Assert.Single(Project.Tables["InstallExecuteSequence"].Select("Action='InstallFiles'"));
			Assert.Single(Project.Tables["_Validation"].Select("Table='File' AND Column='File'"));
			Close();
		}

		[Fact]
		public void CheckForUpdates_StartsTheUpdaterWithTheUpdateListAndProductCode()
		{
			string log = Path.Combine(AppFolder.App, "Installer", "Updater", "Updater.log");
			// Deleted first, so the log existing later proves a new run of the updater.
			File.Delete(log);
			ide.Ui.Run(delegate { UiThread.Call(ide.Form, "cmpCMOnlineUpdate_Click", null, EventArgs.Empty); });
			// Polls up to 100 times at 100 ms, about 10 seconds, since the updater runs as a
			// separate process.
			for (int i = 0; i < 100 && !File.Exists(log); i++)
				Thread.Sleep(100);
			// The log must show the update list address followed by the product code, as the
			// updater was called.
			Assert.Contains("http://app.vendor.example/update.xml {DCE13E20-9C8B-43D0-AD36-0B05A68D6DC0}", File.ReadAllText(log));
		}

		[Fact]
		public void Activate_IsRefusedAndLeavesTheProductUnlicensed()
		{
			ide.Ui.Answers["Activate"] = delegate(Form f)
			{
				((TextBox)UiThread.Get(f, "CtlSerial")).Text = "ABCD-EFGH";
				f.DialogResult = DialogResult.OK;
				return true;
			};
			// Cleared so only the dialogs of this action are counted.
			lock (ide.Ui.Seen) ide.Ui.Seen.Clear();
			ide.Ui.Run(delegate { UiThread.Call(ide.Form, "cmpCMOnlineActivate_Click", null, EventArgs.Empty); });
			string seen;
			lock (ide.Ui.Seen) seen = string.Join("\n", ide.Ui.Seen.ToArray());
			Assert.Contains("MessageBoxForm", seen);
			Cylerio.ObleNix.Library.Settings settings = (Cylerio.ObleNix.Library.Settings)ide.Ui.Run(delegate { return ide.Form.SettingsObject; });
			// No stored key and no licence after the refused activation.
			Assert.Null(settings.Encode);
			Assert.False(Cylerio.ObleNix.Library.Utility.IsLicensed());
		}

		[Fact]
		public void Settings_WindowsDefaultStyle_IsStoredAndShownAgain()
		{
			Cylerio.ObleNix.Library.Settings settings = (Cylerio.ObleNix.Library.Settings)ide.Ui.Run(delegate { return ide.Form.SettingsObject; });
			// Kept to restore the style in finally.
			Cylerio.ObleNix.Library.VisualStyle before = settings.Style;
			int shown = -1;
			ide.Ui.Answers["Settings"] = delegate(Form f)
			{
				ComboBox style = (ComboBox)UiThread.Get(f, "ctlCBInterface");
				shown = style.SelectedIndex;
				// Index 1 is chosen, which the assertion below expects to be stored as WindowsSE.
				style.SelectedIndex = 1;
				((Button)UiThread.Get(f, "OKBtn")).PerformClick();
				return true;
			};
			try
			{
				ide.Ui.Run(delegate { UiThread.Call(ide.Form, "cmpCMToolsSettings_Click", null, EventArgs.Empty); });
				Assert.Equal(Cylerio.ObleNix.Library.VisualStyle.WindowsSE, settings.Style);
				ide.Ui.Run(delegate { UiThread.Call(ide.Form, "cmpCMToolsSettings_Click", null, EventArgs.Empty); });
				// shown comes from the second opening, so it reads back the stored style.
				Assert.Equal(1, shown);
			}
			finally
			{
				// The old style and renderers come back, so the rest of the collection runs with
				// the original look.
				ide.Ui.Run(delegate { settings.Style = before; UiThread.Call(ide.Form, "InitRenderers"); });
			}
		}

		[Fact]
		public void PluginSettings_EditingAFolderLabel_IsUndone()
		{
			bool undone = false;
			ide.Ui.Answers["ConfigPlugins"] = delegate(Form f)
			{
				TreeView tree = (TreeView)UiThread.Get(f, "ctlTreeView");
				// Folders are listed first; a folder node has no file behind it.
				NodeLabelEditEventArgs edit = new NodeLabelEditEventArgs(tree.Nodes[0], "Renamed");
				// The handler is called directly with the tree as sender; CancelEdit tells whether
				// the rename was refused.
				UiThread.Call(f, "ctlTreeView_AfterLabelEdit", tree, edit);
				undone = edit.CancelEdit;
				f.Close();
				return true;
			};
			lock (ide.Ui.Seen) ide.Ui.Seen.Clear();
			ide.Ui.Run(delegate { UiThread.Call(ide.Form, "cmpCMToolsPluginsettings_Click", null, EventArgs.Empty); });
			Assert.True(undone);
			// Only the ConfigPlugins dialog appeared, so the refusal showed no message box.
			lock (ide.Ui.Seen) Assert.Single(ide.Ui.Seen);
		}

		[Fact]
		public void TransformWizard_WritesTheTransformAndAnEmptyOutputPathKeepsTheWizardOpen()
		{
			string dir = Path.Combine(ide.Work, "Transform");
			foreach (string name in new string[] { "Old", "New" })
			{
				Directory.CreateDirectory(Path.Combine(dir, name));
				File.WriteAllText(Path.Combine(dir, name, "Property.idt"), "Property\tValue\ns72\tl0\nProperty\tProperty\nProductName\t" + name + "\n");
				Process.Start("sh", "-c \"cd '" + Path.Combine(dir, name) + "' && msibuild p.msi -s P Cylerio ';1033' '{22222222-2222-2222-2222-222222222222}' && msibuild p.msi -i Property.idt\"").WaitForExit();
			}
			string mst = Path.Combine(dir, "out.mst");
			// Counts the temp files named tmp*, so the wizard must leave none behind.
			int temps = Directory.GetFiles(Path.GetTempPath(), "tmp*").Length;
			Form wizard = null;
			List<string> messages = new List<string>();
			ide.Ui.Answers["TransformWiz"] = delegate(Form f)
			{
				wizard = f;
				((Control)UiThread.Get(f, "ctlTxtSrc")).Text = Path.Combine(dir, "Old", "p.msi");
				((Control)UiThread.Get(f, "ctlTxtUpd")).Text = Path.Combine(dir, "New", "p.msi");
				Button next = (Button)UiThread.Get(f, "NextButton");
				// Clicks Next until the button reads Finish, then Finish once with the output path
				// still empty.
				while (next.Text != "Finish")
					next.PerformClick();
				next.PerformClick();
				return true;
			};
			ide.Ui.Answers["MessageBoxForm"] = delegate(Form f)
			{
				messages.Add((string)UiThread.Get(f, "msgbox_text"));
				f.Close();
				// The wizard stays open for the output path; Finish again once its closing was cancelled.
				((Control)UiThread.Get(wizard, "ctlTxtXfrmLocationSave")).Text = mst;
				// A timer on the UI thread delays the second Finish by 300 ms, until the message
				// box has closed and the first Finish has returned.
				System.Windows.Forms.Timer later = new System.Windows.Forms.Timer();
				later.Interval = 300;
				later.Tick += delegate { later.Stop(); ((Button)UiThread.Get(wizard, "NextButton")).PerformClick(); };
				later.Start();
				return true;
			};
			ide.Ui.Run(delegate { UiThread.Call(ide.Form, "cmpCMToolsTransform_Click", null, EventArgs.Empty); });
			// Exactly one message, from the first Finish with no output path.
			Assert.Equal(new string[] { "Could not write to transform. Make sure the output path exists." }, messages.ToArray());
			Assert.True(File.Exists(mst));
			// The same number of tmp* files as before, so the wizard removed its own.
			Assert.Equal(temps, Directory.GetFiles(Path.GetTempPath(), "tmp*").Length);
			lock (ide.Ui.Errors) Assert.Empty(ide.Ui.Errors);
		}

		[Fact]
		public void ExitAndNextStart_KeepTheRecentProjectsTheTrialStartAndTheDockingLayout()
		{
			string file = ide.NewUpdProject("Kept");
			Close();
			// Closing the main window writes the settings and the docking layout to isolated
			// storage under the work folder's config.
			ide.Ui.Run(delegate { ide.Form.Close(); });
			string config = Path.Combine(ide.Work, "config");
			string[] settings = Directory.GetFiles(config, "Settings.xml", SearchOption.AllDirectories);
			Assert.NotEmpty(settings);
			Assert.Contains("<Balloon>", File.ReadAllText(settings[0]));
			// The docking layout files written on exit.
			Assert.NotEmpty(Directory.GetFiles(config, "OBLENIX45_*", SearchOption.AllDirectories));

			// The second start reads the stored settings; the trial still counts 30 days from the
			// same start.
			ide.Start();
			Assert.Contains("30 days", ide.TrialText);
			Cylerio.ObleNix.Library.Settings loaded = (Cylerio.ObleNix.Library.Settings)ide.Ui.Run(delegate { return ide.Form.SettingsObject; });
			Assert.Contains(file, loaded.RecentProjects.Cast());
		}
	}

	internal static class CollectionExtensions
	{
		/// <summary>
		/// Named like LINQ's Cast but yields strings: each item's ToString with backslashes turned
		/// into forward slashes, so stored paths compare with the ones built here.
		/// </summary>
		public static IEnumerable<string> Cast(this System.Collections.IEnumerable items)
		{
			foreach (object o in items)
				yield return o.ToString().Replace('\\', '/');
		}
	}
}
