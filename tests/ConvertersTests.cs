/*
 * Each test runs against a small installer project DataSet that the constructor builds and stores
 * in the static Utility.CurrentProject, where the converters, editors and DirEditor helpers look
 * up features, directories and strings. The Condition Builder tests drive a real modal dialog with
 * two WinForms timers that press its buttons and close any message box. The editor tests hand the
 * type editors a fake editor service whose delegates play the user's part. The DirEditor tests
 * rename, add and delete rows and then read the tables back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Cylerio.ObleNix.Converters;
using Cylerio.ObleNix.Library;
using Xunit;

namespace ObleNix.Tests
{
	/// <summary>
	/// The property-grid editors and converters of Cylerio.ObleNix.Converters and the Directory Editor's table helpers, on
	/// a small project DataSet.
	/// </summary>
	[Collection("Project")]
	public class ConvertersTests
	{
		public ConvertersTests()
		{
			// xUnit constructs the class anew for each test, so every test gets a fresh DataSet,
			// and renames or deletions made by one test never reach another.
			Utility.CurrentProject = MakeProject();
		}

		/// <summary>
		/// Directory, Component, Feature, FeatureComponents, ASString and ASConfig tables, and the
		/// _Validation rows that tie Component.Directory_ and Directory.Directory_Parent to Directory.
		/// </summary>
		internal static DataSet MakeProject()
		{
			DataSet ds = new DataSet("MSI4Data");
			DataTable dir = ds.Tables.Add("Directory");
			dir.Columns.Add("Directory");
			dir.Columns.Add("Directory_Parent");
			dir.Columns.Add("DefaultDir");
			// DefaultDir forms used below: "SourceDir" for the root, ".:PROGRA~1|Program Files"
			// for a target of "." with a source name after the colon, and "PRODUCT|My Product" for
			// a short|long pair. DirEditor_CreateDirReadsTheDefaultDirNames checks how these are
			// split.
			dir.Rows.Add("TARGETDIR", null, "SourceDir");
			dir.Rows.Add("ProgramFilesFolder", "TARGETDIR", ".:PROGRA~1|Program Files");
			dir.Rows.Add("Company", "ProgramFilesFolder", "Company");
			dir.Rows.Add("INSTALLDIR", "Company", "PRODUCT|My Product");
			dir.Rows.Add("Docs", "INSTALLDIR", "Docs");

			DataTable cmp = ds.Tables.Add("Component");
			foreach (string c in new string[] {"Component", "ComponentId", "Directory_", "Attributes", "Condition", "KeyPath"})
				cmp.Columns.Add(c);
			// Main sits in INSTALLDIR and Manual in Docs, both below Company, so removing
			// Company's children leaves the Component table empty.
			cmp.Rows.Add("Main", "{11111111-2222-3333-4444-555555555555}", "INSTALLDIR", "0", null, null);
			cmp.Rows.Add("Manual", "{11111111-2222-3333-4444-666666666666}", "Docs", "0", null, null);

			DataTable feat = ds.Tables.Add("Feature");
			feat.Columns.Add("Feature");
			feat.Columns.Add("Feature_Parent");
			// Help is a child of Complete, and only Help holds Manual, which is why
			// FeatureComponentTypeEditor lists just Help for a component named Manual.
			feat.Rows.Add("Complete", null);
			feat.Rows.Add("Help", "Complete");
			DataTable fc = ds.Tables.Add("FeatureComponents");
			fc.Columns.Add("Feature_");
			fc.Columns.Add("Component_");
			fc.Rows.Add("Complete", "Main");
			fc.Rows.Add("Help", "Manual");

			DataTable str = ds.Tables.Add("ASString");
			str.Columns.Add("ASString");
			str.Columns.Add("Language", typeof(int));
			str.Columns.Add("Value");
			// The single localized string that LocalizedTextTypeConverter shows as "{IDS_STRING1}
			// Hello" and later overwrites for language 1033.
			str.Rows.Add("IDS_STRING1", 1033, "Hello");
			DataTable cfg = ds.Tables.Add("ASConfig");
			cfg.Columns.Add("Name");
			cfg.Columns.Add("Value");
			cfg.Rows.Add("DefaultLanguage", "1033");

			DataTable val = ds.Tables.Add("_Validation");
			foreach (string c in new string[] {"Table", "Column", "Nullable", "MinValue", "MaxValue", "KeyTable", "KeyColumn", "Category", "Set", "Description"})
				val.Columns.Add(c);
			// These rows mark Component.Directory_ and Directory.Directory_Parent as keys into
			// Directory, so renaming a directory must also update those columns, as
			// DirEditor_SaveDirRenamesTheDirectoryAndItsReferences expects.
			val.Rows.Add("Component", "Directory_", "N", null, null, "Directory", "1", "Identifier", null, null);
			val.Rows.Add("Directory", "Directory_Parent", "Y", null, null, "Directory", "1", "Identifier", null, null);
			return ds;
		}

		#region Condition Builder
		/// <summary>
		/// Opens the Condition Builder on the expression and presses OK, as a user does; a message
		/// box is closed and then the builder cancelled. Returns how ShowDialog ended and whether
		/// a message box came up.
		/// </summary>
		private static DialogResult PressOK(string expression, out bool notified)
		{
			ConditionBuilder frm = new ConditionBuilder();
			frm.Expression = expression;
			bool boxShown = false;
			int presses = 0;
			// The box opens inside the OK press, so a second timer closes it.
			Timer closer = new Timer();
			closer.Interval = 50;
			closer.Tick += delegate
			{
				// OpenForms is copied first because closing a form while enumerating the live
				// collection would change it. The message box is recognised only by its type name.
				foreach (Form f in new ArrayList(Application.OpenForms))
				{
					if (f != frm && f.GetType().Name.Equals("MessageBoxForm"))
					{
						boxShown = true;
						f.Close();
					}
				}
			};
			Timer user = new Timer();
			user.Interval = 100;
			user.Tick += delegate
			{
				// The first tick presses OK. If the expression is valid the dialog closes with OK
				// and no later tick matters. If it is invalid, the box comes up and is closed by
				// the closer timer, and the second tick presses Cancel, so the dialog ends with
				// Cancel.
				if (presses++ == 0)
					frm.AcceptButton.PerformClick();
				else
					frm.CancelButton.PerformClick();
			};
			closer.Start();
			user.Start();
			// ShowDialog runs its own modal loop, and that loop dispatches both timers' ticks. The
			// timers are stopped afterwards so they don't fire on a disposed form.
			DialogResult res = frm.ShowDialog();
			user.Stop();
			closer.Stop();
			frm.Dispose();
			notified = boxShown;
			return res;
		}

		[Theory]
		[InlineData("VersionNT >= 500 AND NOT Installed")]
		[InlineData("&Feature1=3 OR $Comp1<>2")]
		[InlineData("?Comp1=3 AND !Feature1=2")]
		[InlineData("%PATH >< \"System32\" XOR (A EQV B) IMP NOT C")]
		[InlineData("REMOVE ~= \"ALL\" AND MsiNTProductType << 2 OR -1 < Version.Minor")]
		public void ConditionBuilder_ClosesWithOKOnAValidCondition(string condition)
		{
			bool notified;
			// The valid cases cover prefixes (&, $, ?, !, %), substring, bitwise and
			// case-insensitive operators, logical operators and parentheses. OK on the first press
			// means the builder accepted each one without a message box.
			Assert.Equal(DialogResult.OK, PressOK(condition, out notified));
			Assert.False(notified);
		}

		[Theory]
		[InlineData("(A AND")]
		[InlineData("A = ")]
		[InlineData("A < B < C")]
		[InlineData("Name = \"open")]
		[InlineData("A # B")]
		public void ConditionBuilder_StaysOpenAndSaysSoOnAnInvalidCondition(string condition)
		{
			bool notified;
			// Cancel together with a shown box means the OK press was refused with a message and
			// the dialog stayed open until the second press.
			Assert.Equal(DialogResult.Cancel, PressOK(condition, out notified));
			Assert.True(notified);
		}
		#endregion

		#region Property grid and editors
		[Fact]
		public void PropertyGrid_ShowsFriendlyDisplayNames()
		{
			Form f = new Form();
			PropertyGrid pg = new PropertyGrid();
			f.Controls.Add(pg);
			f.Show();
			ObjDir od = DirEditor.CreateDir("Docs");
			pg.SelectedObject = od;
			// The grid's selected item is some leaf, so the code walks up to the root and then
			// reads the items under each category to collect every visible label.
			GridItem root = pg.SelectedGridItem;
			while (root.Parent != null)
				root = root.Parent;
			System.Collections.Generic.List<string> labels = new System.Collections.Generic.List<string>();
			foreach (GridItem category in root.GridItems)
				foreach (GridItem item in category.GridItems)
					labels.Add(item.Label);
			f.Close();

			Assert.Contains("Target directory name", labels);
			Assert.Contains("Source directory name", labels);
			Assert.DoesNotContain("TargetName", labels);
		}

		/// <summary>
		/// Stands in for the property grid's editor service: ShowDialog and DropDownControl hand
		/// the editor's form or list to the test.
		/// </summary>
		private class EditorService : IWindowsFormsEditorService, IServiceProvider, ITypeDescriptorContext
		{
			/// <summary>
			/// Each test sets only the delegate the editor under test will call. Instance is the
			/// object being edited, which FeatureComponentTypeEditor consults for its component.
			/// </summary>
			public Func<Form, DialogResult> Dialog;
			public Action<Control> DropDown;
			public object Instance { get; set; }

			public object GetService(Type serviceType)
			{
				// Answering only for IWindowsFormsEditorService is enough for the editors, and the
				// same object serves as their ITypeDescriptorContext.
				return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
			}

			public DialogResult ShowDialog(Form dialog)
			{
				return Dialog(dialog);
			}

			public void DropDownControl(Control control)
			{
				DropDown(control);
			}

			public void CloseDropDown()
			{
			}

			public IContainer Container { get { return null; } }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public void OnComponentChanged() { }
			public bool OnComponentChanging() { return true; }
		}

		[Fact]
		public void ConditionTypeEditor_WritesBackTheBuiltConditionOnOK()
		{
			EditorService svc = new EditorService();
			string shown = null;
			svc.Dialog = delegate(Form form)
			{
				ConditionBuilder builder = (ConditionBuilder)form;
				shown = builder.Expression;
				builder.Expression = "NOT Installed";
				return DialogResult.OK;
			};
			// On OK the builder's edited expression is returned. The builder was also seeded with
			// the current value, which the shown check confirms.
			Assert.Equal("NOT Installed", new ConditionTypeEditor().EditValue(svc, svc, "Installed"));
			Assert.Equal("Installed", shown);

			// Although the builder's Expression is changed to X, Cancel makes the editor return
			// the original value unchanged.
			svc.Dialog = delegate(Form form) { ((ConditionBuilder)form).Expression = "X"; return DialogResult.Cancel; };
			Assert.Equal("Installed", new ConditionTypeEditor().EditValue(svc, svc, "Installed"));
		}

		private class ComponentObject
		{
			public string Component { get { return "Manual"; } }
		}

		[Fact]
		public void FeatureEditors_ListTheFeaturesAndWriteThePickBack()
		{
			EditorService svc = new EditorService();
			ArrayList listed = new ArrayList();
			svc.DropDown = delegate(Control c)
			{
				ListBox lb = (ListBox)c;
				listed.AddRange(lb.Items);
				// Selecting an item inside the drop-down callback stands in for a user's click.
				// The editor then returns the selected item.
				lb.SelectedItem = "Help";
			};
			Assert.Equal("Help", new FeatureTypeEditor().EditValue(svc, svc, "Complete"));
			Assert.Equal(new object[] {"Complete", "Help"}, listed.ToArray());

			// Only the features that hold the object's component.
			listed.Clear();
			svc.Instance = new ComponentObject();
			// With ComponentObject as the instance, only features whose FeatureComponents rows
			// hold Manual are offered, so the list is reduced from Complete and Help to Help
			// alone.
			Assert.Equal("Help", new FeatureComponentTypeEditor().EditValue(svc, svc, null));
			Assert.Equal(new object[] {"Help"}, listed.ToArray());
		}
		#endregion

		#region Converters
		[Fact]
		public void GuidTypeConverter_ShowsBracedUpperCaseAndBlankForEmpty()
		{
			GuidTypeConverter c = new GuidTypeConverter();
			Guid g = new Guid("0a1b2c3d-4e5f-6071-8293-a4b5c6d7e8f9");
			// Display form is braced and upper case. Guid.Empty shows as blank, blank input reads
			// back as Guid.Empty, and text that is not a GUID throws FormatException.
			Assert.Equal("{0A1B2C3D-4E5F-6071-8293-A4B5C6D7E8F9}", c.ConvertToString(g));
			Assert.Equal("", c.ConvertToString(Guid.Empty));
			Assert.Equal(g, c.ConvertFromString("0a1b2c3d-4e5f-6071-8293-a4b5c6d7e8f9"));
			Assert.Equal(g, c.ConvertFromString("{0A1B2C3D-4E5F-6071-8293-A4B5C6D7E8F9}"));
			Assert.Equal(Guid.Empty, c.ConvertFromString(" "));
			Assert.Throws<FormatException>(delegate { c.ConvertFromString("not a guid"); });
		}

		[Fact]
		public void LocalizedTextTypeConverter_ShowsTheStringIdAndWritesTypedTextToIt()
		{
			LocalizedTextTypeConverter c = new LocalizedTextTypeConverter();
			LocalizableString str = new LocalizableString("{{@IDS_STRING1}}");
			// The stored field form {{@IDS_STRING1}} is shown as the id in single braces followed
			// by the string's 1033 text.
			Assert.Equal("{IDS_STRING1} Hello", c.ConvertToString(str));

			// Typing text after a known id rewrites that string's 1033 row, while the field keeps
			// referring to the id. Text without a leading id, such as Plain {text}, stays literal
			// with a null ID.
			LocalizableString typed = (LocalizableString)c.ConvertFromString("{IDS_STRING1} Good bye");
			Assert.Equal("IDS_STRING1", typed.ID);
			Assert.Equal("Good bye", Utility.GetString("IDS_STRING1", 1033));
			Assert.Equal("{{@IDS_STRING1}}", Utility.GetFieldFromString(typed));

			LocalizableString plain = (LocalizableString)c.ConvertFromString("Plain {text}");
			Assert.Null(plain.ID);
			Assert.Equal("Plain {text}", Utility.GetFieldFromString(plain));
		}

		[Fact]
		public void KeyConverters_TakeOnlyValuesTheirTablesHold()
		{
			FeatureTypeConverter feature = new FeatureTypeConverter();
			Assert.Equal("Help", feature.ConvertFromString("Help"));
			Assert.Equal("", feature.ConvertFromString(""));
			// Lookup is case-sensitive: help is refused although Help exists. An empty string
			// passes through as no value.
			Assert.Throws<ArgumentException>(delegate { feature.ConvertFromString("help"); });

			Assert.Equal("INSTALLDIR", new DirTypeConverter().ConvertFromString("INSTALLDIR"));
			Assert.Throws<ArgumentException>(delegate { new DirTypeConverter().ConvertFromString("NoSuchDir"); });
			Assert.Equal("Hide", new ControlActionTypeConverter().ConvertFromString("Hide"));
			Assert.Throws<ArgumentException>(delegate { new ControlActionTypeConverter().ConvertFromString("Blink"); });
		}

		[Fact]
		public void FormattedTextTypeConverter_ShowsBinaryDataWithoutItsBytes()
		{
			FormattedTextTypeConverter c = new FormattedTextTypeConverter();
			// A byte array is never rendered as text, only as a placeholder, while plain strings
			// are passed through.
			Assert.Equal("(Binary Data)", c.ConvertToString(new byte[] {1, 2, 3}));
			Assert.Equal("[ProgramFilesFolder]App", c.ConvertFromString("[ProgramFilesFolder]App"));
		}
		#endregion

		#region Directory Editor helpers
		[Fact]
		public void DirEditor_TreeShowsDirectoriesUnderTheTargetMachineAndLocksInstallDir()
		{
			TreeView tv = new TreeView();
			DirEditor.PrePopulate(tv);
			// Populate fills the Target Machine node from TARGETDIR down. The icon indexes
			// asserted below tell the three kinds apart: 2 for the special folder, 3 for
			// INSTALLDIR and 1 for an ordinary folder.
			DirEditor.Populate("TARGETDIR", tv.Nodes[0]);

			Assert.Equal("Target Machine", tv.Nodes[0].Text);
			Assert.Same(tv.Nodes[0], DirEditor.FindNode("TARGETDIR", tv.Nodes));
			TreeNode pf = DirEditor.FindNode("ProgramFilesFolder", tv.Nodes);
			Assert.Equal(2, pf.ImageIndex);
			Assert.Equal(3, DirEditor.FindNode("INSTALLDIR", tv.Nodes).ImageIndex);
			Assert.Equal(1, DirEditor.FindNode("Docs", tv.Nodes).ImageIndex);
			// HasReadonlyChild looks below direct children: ProgramFilesFolder reaches INSTALLDIR
			// through Company, whereas INSTALLDIR itself has only Docs beneath it.
			Assert.True(DirEditor.HasReadonlyChild(pf));
			Assert.False(DirEditor.HasReadonlyChild(DirEditor.FindNode("INSTALLDIR", tv.Nodes)));

			// IsChild(a, b) holds when a is b or lies below it, so Company counts as a child of
			// itself.
			Assert.True(DirEditor.IsChild("Docs", "Company"));
			Assert.True(DirEditor.IsChild("Company", "Company"));
			Assert.False(DirEditor.IsChild("Company", "Docs"));
		}

		[Fact]
		public void DirEditor_CreateDirReadsTheDefaultDirNames()
		{
			ObjDir od = DirEditor.CreateDir("INSTALLDIR");
			Assert.Equal("Company", od.Parent);
			Assert.Equal("My Product", od.TargetName);
			Assert.Equal("PRODUCT", od.ShortTargetName);

			ObjDir special = DirEditor.CreateDir("ProgramFilesFolder");
			Assert.Null(special.TargetName);
			Assert.Equal("Program Files", special.SourceName);
		}

		[Fact]
		public void DirEditor_SaveDirWritesShortNamesDistinctFromTheSiblings()
		{
			DataTable dir = Utility.CurrentProject.Tables["Directory"];
			ObjDir first = new ObjDir();
			first.Identifier = "Samples1";
			first.Parent = "INSTALLDIR";
			first.TargetName = "Sample Files";
			first.SourceName = first.TargetName;
			// The row exists before SaveDir is called, with DefaultDir ".". SaveDir replaces that
			// value with a short|long pair.
			dir.Rows.Add("Samples1", "INSTALLDIR", ".");
			DirEditor.SaveDir("Samples1", first);
			Assert.Equal("SAMPLE~1|Sample Files", dir.Select("Directory='Samples1'")[0]["DefaultDir"]);

			ObjDir second = new ObjDir();
			second.Identifier = "Samples2";
			second.Parent = "INSTALLDIR";
			second.TargetName = "Sample Files 2";
			second.SourceName = second.TargetName;
			dir.Rows.Add("Samples2", "INSTALLDIR", ".");
			DirEditor.SaveDir("Samples2", second);
			// Samples1 already took SAMPLE~1 under INSTALLDIR, so the sibling's short name counts
			// on to SAMPLE~2.
			Assert.Equal("SAMPLE~2|Sample Files 2", dir.Select("Directory='Samples2'")[0]["DefaultDir"]);

			// A renamed target name gets a new short name, not the old one.
			ObjDir docs = DirEditor.CreateDir("Docs");
			docs.TargetName = "Documentation";
			docs.SourceName = "Documentation";
			DirEditor.SaveDir("Docs", docs);
			Assert.Equal("DOCUME~1|Documentation", dir.Select("Directory='Docs'")[0]["DefaultDir"]);
		}

		[Fact]
		public void DirEditor_SaveDirRenamesTheDirectoryAndItsReferences()
		{
			ObjDir od = DirEditor.CreateDir("INSTALLDIR");
			od.Identifier = "APPDIR";
			// Renaming INSTALLDIR to APPDIR moves the key row and rewrites Docs' Directory_Parent
			// and Main's Directory_.
			DirEditor.SaveDir("INSTALLDIR", od);

			DataSet p = Utility.CurrentProject;
			Assert.Single(p.Tables["Directory"].Select("Directory='APPDIR'"));
			Assert.Empty(p.Tables["Directory"].Select("Directory='INSTALLDIR'"));
			Assert.Equal("APPDIR", p.Tables["Directory"].Select("Directory='Docs'")[0]["Directory_Parent"]);
			Assert.Equal("APPDIR", p.Tables["Component"].Select("Component='Main'")[0]["Directory_"]);

			ObjDir taken = DirEditor.CreateDir("Docs");
			taken.Identifier = "Company";
			// Two refusals follow: taking an identifier another row already holds, and making
			// Company's parent Docs, which lies below Company and would form a loop.
			Assert.Throws<ApplicationException>(delegate { DirEditor.SaveDir("Docs", taken); });

			ObjDir loop = DirEditor.CreateDir("Company");
			loop.Parent = "Docs";
			Assert.Throws<ApplicationException>(delegate { DirEditor.SaveDir("Company", loop); });
		}

		[Fact]
		public void DirEditor_RemoveRowChildrenDeletesSubdirectoriesAndTheirComponents()
		{
			DirEditor.RemoveRowChildren("Company");
			DataSet p = Utility.CurrentProject;
			Assert.Empty(p.Tables["Directory"].Select("Directory='INSTALLDIR' OR Directory='Docs'"));
			// Only the descendants go: Company's own row stays, while INSTALLDIR, Docs and the
			// components placed in them are deleted.
			Assert.Single(p.Tables["Directory"].Select("Directory='Company'"));
			Assert.Equal(0, p.Tables["Component"].Rows.Count);
		}
		#endregion
	}
}
