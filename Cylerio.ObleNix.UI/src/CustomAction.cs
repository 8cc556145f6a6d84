/*
 * A wizard dialog that lets the user pick a custom action kind, a subtype and four groups of
 * execution options, and packs them into one integer held in the public Type field. The low bits
 * of Type hold a base code for the kind and subtype, and each option group adds bits from 64
 * upward. When the form loads with a nonzero Type, CustomAction_Load decodes it back into control
 * selections. ctlTP1List_SelectedIndexChanged keeps the subtype box in step with the chosen kind.
 * When the user presses the button while it reads "Finish", NextButton_Click rebuilds Type from
 * the current selections, and the caller reads it afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NETXP.Forms;
using Cylerio.ObleNix.Library;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Wizard to ease the configuration of custom actions. Gui only, the rest of the work is done by MainForm.
	/// </summary>
	public class CustomAction : NETXP.Forms.Wizard
	{
		private System.Windows.Forms.TabPage ctlTPWelcome;
		private System.Windows.Forms.Label ctlLabelHDR;
		private System.Windows.Forms.Label ctlLabelContent;
		/// <summary>
		/// Step 1 page, holding the action kind list and the subtype box whose indices the encoding
		/// switches depend on.
		/// </summary>
		private System.Windows.Forms.TabPage ctlTP1;
		private System.Windows.Forms.Label ctlTP1Label;
		/// <summary>
		/// The position of each entry in this list selects the base code, so reordering its items
		/// changes the codes that are written and read.
		/// </summary>
		private System.Windows.Forms.ListBox ctlTP1List;
		private System.Windows.Forms.TabPage ctlTP2;
		private System.Windows.Forms.Label ctlTP2Label;
		/// <summary>
		/// Step 2 panel, holding the four option boxes whose indices map to the bit masks added in
		/// NextButton_Click.
		/// </summary>
		private System.Windows.Forms.Panel ctlTP2Panel;
		private System.Windows.Forms.Label ctlReturnTypeLabel;
		private System.Windows.Forms.ComboBox ctlReturnType;
		private System.Windows.Forms.ComboBox ctlScheduling;
		private System.Windows.Forms.Label ctlSchedulingLabel;
		private System.Windows.Forms.ComboBox ctlTarget;
		private System.Windows.Forms.Label ctlTargetLabel;
        private System.Windows.Forms.ComboBox ctlInScript;
        private System.Windows.Forms.Label ctlLabelInScript;
		private System.Windows.Forms.TabPage ctlTPFinish;
		private System.Windows.Forms.Label ctlLabelFinish;
		private System.Windows.Forms.Label ctlLabelHDRFinish;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Encoded action code shared with the caller. A value of 0 makes CustomAction_Load skip
		/// decoding, so every box keeps the first entry set in the constructor.
		/// </summary>
		public int Type;
		private System.Windows.Forms.Label ctlSubTypeLabel;
		private System.Windows.Forms.ComboBox ctlSubtype;
        private NETXP.Controls.XPButton HelpBtn;
		
		#region "Utility Code Here"

		/// <summary>
		/// The SelectedIndex assignments must come after InitializeComponent, because the items are
		/// added there and selecting an index in an empty box throws ArgumentOutOfRangeException.
		/// </summary>
		public CustomAction() 
		{
			InitializeComponent();

			// Selecting the first entry raises SelectedIndexChanged, which fills ctlSubtype, so
			// the subtype box is never empty when the wizard opens.
			ctlInScript.SelectedIndex = 0;
			ctlReturnType.SelectedIndex = 0;
			ctlScheduling.SelectedIndex = 0;
			ctlTarget.SelectedIndex = 0;
			ctlTP1List.SelectedIndex = 0;
		}

		// handles navigation and converts dialog selections to Type
		private void NextButton_Click(object sender, System.EventArgs e)
		{
			// Type is only computed when the wizard's button reads "Finish". On earlier pages this
			// handler does nothing here.
			if(NextButton.Text.Equals("Finish")) 
			{
				// The base code depends on the action kind and its subtype. For kinds with several
				// subtypes, the final else also catches any index beyond the listed ones.
				switch(ctlTP1List.SelectedIndex) 
				{
					case 0: 
					{
						// Type is assigned here, not OR-ed, so any bits from the loaded value or
						// an earlier Finish are dropped before the option bits are added again.
						Type = 19;
						break;
					}
					case 1: 
					{
						if(ctlSubtype.SelectedIndex == 0) 
						{
							Type = 1;
						}
						else 
						{
							// Any subtype index other than 0 gives 17 here.
							Type = 17;
						}
						break;
					}
					case 2: 
					{
						if(ctlSubtype.SelectedIndex == 0) 
						{
							Type = 2;
						}
						else if(ctlSubtype.SelectedIndex == 1) 
						{
							Type = 18;
						}
						else if(ctlSubtype.SelectedIndex == 2) 
						{
							Type = 34;
						}
						else 
						{
							Type = 50;
						}
						break;
					}
					case 3: 
					{
						if(ctlSubtype.SelectedIndex == 0) 
						{
							Type = 5;
						}
						else if(ctlSubtype.SelectedIndex == 1) 
						{
							Type = 21;
						}
						else if(ctlSubtype.SelectedIndex == 2) 
						{
							Type = 37;
						}
						else 
						{
							Type = 53;
						}
						break;
					}
					case 4: 
					{
						if(ctlSubtype.SelectedIndex == 0) 
						{
							Type = 6;
						}
						else if(ctlSubtype.SelectedIndex == 1) 
						{
							Type = 22;
						}
						else if(ctlSubtype.SelectedIndex == 2) 
						{
							Type = 38;
						}
						else 
						{
							Type = 54;
						}
						break;
					}
					case 5: 
					{
						if(ctlSubtype.SelectedIndex == 0) 
						{
							Type = 7;
						}
						else if(ctlSubtype.SelectedIndex == 1) 
						{
							Type = 23;
						}
						else 
						{
							// A third subtype, or anything past it, gives 39.
							Type = 39;
						}
						break;
					}
					case 6: 
					{
						if(ctlSubtype.SelectedIndex == 0) 
						{
							Type = 51;
						}
						else 
						{
							Type = 35;
						}
						break;
					}
					// An unexpected list index falls back to the same code as the first entry.
					default: 
					{
						Type = 19;
						break;
					}
				}
				// now check additional options in top panel
				switch(ctlReturnType.SelectedIndex) 
				{
					case 1: 
					{
						// Index 0 adds nothing. 192 is 64 | 128, so the last entry sets both bits
						// of this group.
						Type = Type | 64;
						break;
					}
					case 2: 
					{
						Type = Type | 128;
						break;
					}
					case 3: 
					{
						Type = Type | 192;
						break;
					}
				}
				switch(ctlScheduling.SelectedIndex) 
				{
					case 1: 
					{
						// Index 0 adds nothing. 768 is 256 | 512.
						Type = Type | 256;
						break;
					}
					case 2: 
					{
						Type = Type | 512;
						break;
					}
					case 3: 
					{
						Type = Type | 768;
						break;
					}
				}
				// Only the second Target entry adds a bit. The first keeps the default.
				if(ctlTarget.SelectedIndex==1) 
				{
					// Worked example: kind 3 with subtype 2 gives 37, return type 3 gives 37 | 192
					// = 229, scheduling 1 gives 485, and this target choice gives 8677.
					Type = Type | 8192;
				}
				// Several of these masks combine bits. For example, 1280 = 1024 | 256 and 17408 =
				// 16384 | 1024, so in-script choices can also set bits that the scheduling box
				// uses.
				switch(ctlInScript.SelectedIndex) 
				{
					case 1: 
					{
						Type = Type | 1024;
						break;
					}
					case 2: 
					{
						Type = Type | 1280;
						break;
					}
					case 3: 
					{
						Type = Type | 1536;
						break;
					}
					case 4: 
					{
						Type = Type | 3072;
						break;
					}
					case 5: 
					{
						// 3328 is 2048 | 1024 | 256, so this entry also turns on the bit that
						// scheduling index 1 uses.
						Type = Type | 3328;
						break;
					}
					case 6: 
					{
						Type = Type | 3584;
						break;
					}
					case 7: 
					{
						Type = Type | 17408;
						break;
					}
					case 8: 
					{
						Type = Type | 17664;
						break;
					}
					case 9: 
					{
						Type = Type | 17920;
						break;
					}
				}
			}
		}

		// when user chooses a type in the list, changes dialog box to match
		private void ctlTP1List_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The subtype entries are rebuilt on every change. Their order must match the subtype
			// indices tested in NextButton_Click and set in CustomAction_Load.
			ctlSubtype.Items.Clear();
			// With no selection the index is -1, no case matches, and the box stays empty, with
			// its Enabled state left as it was.
			switch(ctlTP1List.SelectedIndex) 
			{
				case 0: 
				{
					// failure message
					ctlSubtype.Items.AddRange(new object[]{"With error message"});
					ctlSubtype.SelectedIndex = 0;
					// The first kind has a single subtype, so the box is filled but disabled.
					ctlSubtype.Enabled = false;
					break;
				}
				case 1: 
				{
					// dll file
					ctlSubtype.Items.AddRange(new object[]{"Stored in Binary table stream", "Installed with the product"});
					ctlSubtype.SelectedIndex = 0;
					// Each of the later kinds turns the box back on, since the first kind leaves
					// it disabled.
					ctlSubtype.Enabled = true;
					break;
				}
				case 2: 
				{
					// exe file
					ctlSubtype.Items.AddRange(new object[]{"Stored in Binary table stream", "Installed with the product", "From a specified directory", "Path given by property value"});
					ctlSubtype.SelectedIndex = 0;
					ctlSubtype.Enabled = true;
					break;
				}
				case 3: 
				{
					// jscript
					ctlSubtype.Items.AddRange(new object[]{"Stored in Binary table stream", "Installed with the product", "Inline script with this action", "Script specified by property value"});
					ctlSubtype.SelectedIndex = 0;
					ctlSubtype.Enabled = true;
					break;
				}
				case 4: 
				{
					// vbscript
					ctlSubtype.Items.AddRange(new object[]{"Stored in Binary table stream", "Installed with the product", "Inline script with this action", "Script specified by property value"});
					ctlSubtype.SelectedIndex = 0;
					ctlSubtype.Enabled = true;
					break;
				}
				case 5: 
				{
					// nested MSI
					ctlSubtype.Items.AddRange(new object[]{"From within this package", "From this package's source media", "Run MSI of an installed or advertised application"});
					ctlSubtype.SelectedIndex = 0;
					ctlSubtype.Enabled = true;
					break;
				}
				case 6: 
				{
					// set property or directory
					ctlSubtype.Items.AddRange(new object[]{"Set a property value", "Set a directory path"});
					ctlSubtype.SelectedIndex = 0;
					ctlSubtype.Enabled = true;
					break;
				}
			}
		}

		// receives the Type from MainForm and initializes the dialog box accordingly
		private void CustomAction_Load(object sender, System.EventArgs e)
		{
			// init dialog box here
			if(Type != 0) 
			{
				// remove options valid only for dialog box (leaves us with just the type)
				int temp = Type;
				// num walks the nine powers of two from 64 to 16384.
				int num;
				// This clears every option bit from 64 to 16384, leaving only the base code. For
				// example, 1089 becomes 1. Bits above 16384 are left in temp, so such a code
				// matches no case below.
				for(num=64;num<=16384;num *= 2) 
				{
					if((Type & num)==num) 
					{
						// XOR can only clear here, because the test above has shown the bit is
						// set.
						temp ^= num;
					}
				}
				
				// see what remains
				switch(temp) 
				{
					// A remainder with no matching case changes nothing, so the list keeps the
					// constructor's first entry.
					case 19: 
					{
						// Setting the list index first matters because its change handler clears
						// and refills ctlSubtype. A subtype set before it would be lost.
						ctlTP1List.SelectedIndex = 0;
						break;
					}
					case 1: 
					{
						ctlTP1List.SelectedIndex = 1;
						// The subtype is set after the list index so that it lands in the freshly
						// rebuilt items. The index must exist in that kind's item list.
						ctlSubtype.SelectedIndex = 0;
						break;
					}
					case 17: 
					{
						ctlTP1List.SelectedIndex = 1;
						ctlSubtype.SelectedIndex = 1;
						break;
					}
					case 2: 
					{
						ctlTP1List.SelectedIndex = 2;
						ctlSubtype.SelectedIndex = 0;
						break;
					}
					case 18: 
					{
						ctlTP1List.SelectedIndex = 2;
						ctlSubtype.SelectedIndex = 1;
						break;
					}
					case 34: 
					{
						ctlTP1List.SelectedIndex = 2;
						ctlSubtype.SelectedIndex = 2;
						break;
					}
					case 50: 
					{
						ctlTP1List.SelectedIndex = 2;
						ctlSubtype.SelectedIndex = 3;
						break;
					}
					case 5: 
					{
						ctlTP1List.SelectedIndex = 3;
						ctlSubtype.SelectedIndex = 0;
						break;
					}
					case 21: 
					{
						ctlTP1List.SelectedIndex = 3;
						ctlSubtype.SelectedIndex = 1;
						break;
					}
					case 37: 
					{
						ctlTP1List.SelectedIndex = 3;
						ctlSubtype.SelectedIndex = 2;
						break;
					}
					case 53: 
					{
						ctlTP1List.SelectedIndex = 3;
						ctlSubtype.SelectedIndex = 3;
						break;
					}
					case 6: 
					{
						ctlTP1List.SelectedIndex = 4;
						ctlSubtype.SelectedIndex = 0;
						break;
					}
					case 22: 
					{
						ctlTP1List.SelectedIndex = 4;
						ctlSubtype.SelectedIndex = 1;
						break;
					}
					case 38: 
					{
						ctlTP1List.SelectedIndex = 4;
						ctlSubtype.SelectedIndex = 2;
						break;
					}
					case 54: 
					{
						ctlTP1List.SelectedIndex = 4;
						ctlSubtype.SelectedIndex = 3;
						break;
					}
					case 7: 
					{
						ctlTP1List.SelectedIndex = 5;
						ctlSubtype.SelectedIndex = 0;
						break;
					}
					case 23: 
					{
						ctlTP1List.SelectedIndex = 5;
						ctlSubtype.SelectedIndex = 1;
						break;
					}
					case 39: 
					{
						ctlTP1List.SelectedIndex = 5;
						ctlSubtype.SelectedIndex = 2;
						break;
					}
					case 51: 
					{
						ctlTP1List.SelectedIndex = 6;
						ctlSubtype.SelectedIndex = 0;
						break;
					}
					case 35: 
					{
						ctlTP1List.SelectedIndex = 6;
						ctlSubtype.SelectedIndex = 1;
						break;
					}
				}
				// These checks run from smaller to larger masks, so a combined mask tested later
				// overrides a single bit tested earlier. For example, 192 sets index 3 after 64
				// and 128 have set 1 and 2.
				if((Type & 64)==64) 
				{
					// If neither return type bit is set, the box keeps index 0 from the
					// constructor.
					ctlReturnType.SelectedIndex = 1;
				}
				if((Type & 128)==128) 
				{
					ctlReturnType.SelectedIndex = 2;
				}
				if((Type & 192)==192) 
				{
					ctlReturnType.SelectedIndex = 3;
				}
				// The scheduling bits are tested on the full Type, so bits set by an in-script
				// choice such as 1280 also show up here.
				if((Type & 256)==256) 
				{
					ctlScheduling.SelectedIndex = 1;
				}
				if((Type & 512)==512) 
				{
					ctlScheduling.SelectedIndex = 2;
				}
				if((Type & 768)==768) 
				{
					ctlScheduling.SelectedIndex = 3;
				}
				if((Type & 8192)==8192) 
				{
					// Without bit 8192, the target box stays on its first entry.
					ctlTarget.SelectedIndex = 1;
				}
				// The same override order applies here: 17920 is tested last and wins over every
				// mask it contains.
				if((Type & 1024)==1024) 
				{
					// Without any of these masks the in-script box stays on index 0. Because only
					// matching masks assign, a lower index is never set after a higher one.
					ctlInScript.SelectedIndex = 1;
				}
				if((Type & 1280)==1280) 
				{
					ctlInScript.SelectedIndex = 2;
				}
				if((Type & 1536)==1536) 
				{
					ctlInScript.SelectedIndex = 3;
				}
				if((Type & 3072)==3072) 
				{
					ctlInScript.SelectedIndex = 4;
				}
				if((Type & 3328)==3328) 
				{
					ctlInScript.SelectedIndex = 5;
				}
				if((Type & 3584)==3584) 
				{
					ctlInScript.SelectedIndex = 6;
				}
				if((Type & 17408)==17408) 
				{
					ctlInScript.SelectedIndex = 7;
				}
				if((Type & 17664)==17664) 
				{
					ctlInScript.SelectedIndex = 8;
				}
				if((Type & 17920)==17920) 
				{
					ctlInScript.SelectedIndex = 9;
				}
			}
		}

		#endregion

		#region "Windows Form Designer generated code"

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is released only on an explicit Dispose and only if it was created.
			if ( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			// The Wizard base is always given the chance to release its own resources, whatever
			// the disposing flag.
			base.Dispose( disposing );
		}
		/// <summary>
		/// Builds the four tab pages in the order Welcome, Step 1, Step 2, Finish. It fills the
		/// list and option boxes, whose item order defines the indices used by the encoding code,
		/// and wires the Next click, list change, Load and Help click handlers.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomAction));
            this.ctlTPWelcome = new System.Windows.Forms.TabPage();
            this.ctlLabelContent = new System.Windows.Forms.Label();
            this.ctlLabelHDR = new System.Windows.Forms.Label();
            this.ctlTP1 = new System.Windows.Forms.TabPage();
            this.ctlTP1List = new System.Windows.Forms.ListBox();
            this.ctlSubTypeLabel = new System.Windows.Forms.Label();
            this.ctlTP1Label = new System.Windows.Forms.Label();
            this.ctlSubtype = new System.Windows.Forms.ComboBox();
            this.ctlTP2 = new System.Windows.Forms.TabPage();
            this.ctlTP2Panel = new System.Windows.Forms.Panel();
            this.ctlInScript = new System.Windows.Forms.ComboBox();
            this.ctlLabelInScript = new System.Windows.Forms.Label();
            this.ctlTarget = new System.Windows.Forms.ComboBox();
            this.ctlTargetLabel = new System.Windows.Forms.Label();
            this.ctlScheduling = new System.Windows.Forms.ComboBox();
            this.ctlSchedulingLabel = new System.Windows.Forms.Label();
            this.ctlReturnType = new System.Windows.Forms.ComboBox();
            this.ctlReturnTypeLabel = new System.Windows.Forms.Label();
            this.ctlTP2Label = new System.Windows.Forms.Label();
            this.ctlTPFinish = new System.Windows.Forms.TabPage();
            this.ctlLabelFinish = new System.Windows.Forms.Label();
            this.ctlLabelHDRFinish = new System.Windows.Forms.Label();
            this.HelpBtn = new NETXP.Controls.XPButton();
            this.TitlePanel.SuspendLayout();
            this.LowerPanel.SuspendLayout();
            this.WizardPages.SuspendLayout();
            this.ctlTPWelcome.SuspendLayout();
            this.ctlTP1.SuspendLayout();
            this.ctlTP2.SuspendLayout();
            this.ctlTP2Panel.SuspendLayout();
            this.ctlTPFinish.SuspendLayout();
            this.SuspendLayout();
            // 
            // TitlePanel
            // 
            this.TitlePanel.DockPadding.All = 8;
            this.TitlePanel.Name = "TitlePanel";
            this.TitlePanel.Size = new System.Drawing.Size(578, 48);
            // 
            // ProductLogo
            // 
            this.ProductLogo.Image = ((System.Drawing.Bitmap)(resources.GetObject("ProductLogo.Image")));
            this.ProductLogo.Location = new System.Drawing.Point(538, 8);
            this.ProductLogo.Name = "ProductLogo";
            // 
            // PageTitle
            // 
            this.PageTitle.Name = "PageTitle";
            this.PageTitle.Size = new System.Drawing.Size(515, 32);
            this.PageTitle.Text = "Custom Action Wizard";
            // 
            // Separator
            // 
            this.Separator.Name = "Separator";
            // 
            // WizardLogo
            // 
            this.WizardLogo.Image = ((System.Drawing.Bitmap)(resources.GetObject("WizardLogo.Image")));
            this.WizardLogo.Name = "WizardLogo";
            // 
            // LowerPanel
            // 
            this.LowerPanel.Controls.Add(this.HelpBtn);
            this.LowerPanel.Location = new System.Drawing.Point(0, 348);
            this.LowerPanel.Name = "LowerPanel";
            this.LowerPanel.Size = new System.Drawing.Size(578, 40);
            this.LowerPanel.Controls.SetChildIndex(this.BackButton, 0);
            this.LowerPanel.Controls.SetChildIndex(this.NextButton, 0);
            this.LowerPanel.Controls.SetChildIndex(this.OKBtn, 0);
            this.LowerPanel.Controls.SetChildIndex(this.CancelBtn, 0);
            this.LowerPanel.Controls.SetChildIndex(this.HelpBtn, 0);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
            this.CancelBtn.Location = new System.Drawing.Point(384, 8);
            this.CancelBtn.Name = "CancelBtn";
            // 
            // NextButton
            // 
            this.NextButton.Image = ((System.Drawing.Image)(resources.GetObject("NextButton.Image")));
            this.NextButton.Location = new System.Drawing.Point(280, 8);
            this.NextButton.Name = "NextButton";
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // BackButton
            // 
            this.BackButton.Image = ((System.Drawing.Image)(resources.GetObject("BackButton.Image")));
            this.BackButton.Location = new System.Drawing.Point(184, 8);
            this.BackButton.Name = "BackButton";
            // 
            // WizardPages
            // 
            this.WizardPages.Controls.Add(this.ctlTPWelcome);
            this.WizardPages.Controls.Add(this.ctlTP1);
            this.WizardPages.Controls.Add(this.ctlTP2);
            this.WizardPages.Controls.Add(this.ctlTPFinish);
            this.WizardPages.Name = "WizardPages";
            this.WizardPages.Size = new System.Drawing.Size(578, 290);
            // 
            // EtchedLine
            // 
            this.EtchedLine.Location = new System.Drawing.Point(0, 340);
            this.EtchedLine.Name = "EtchedLine";
            this.EtchedLine.Size = new System.Drawing.Size(578, 8);
            // 
            // OKBtn
            // 
            this.OKBtn.Location = new System.Drawing.Point(392, 8);
            this.OKBtn.Name = "OKBtn";
            // 
            // ctlTPWelcome
            // 
            this.ctlTPWelcome.Controls.Add(this.ctlLabelContent);
            this.ctlTPWelcome.Controls.Add(this.ctlLabelHDR);
            this.ctlTPWelcome.DockPadding.All = 8;
            this.ctlTPWelcome.Location = new System.Drawing.Point(4, 22);
            this.ctlTPWelcome.Name = "ctlTPWelcome";
            this.ctlTPWelcome.Size = new System.Drawing.Size(570, 264);
            this.ctlTPWelcome.TabIndex = 0;
            this.ctlTPWelcome.Text = "Welcome";
            // 
            // ctlLabelContent
            // 
            this.ctlLabelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlLabelContent.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLabelContent.Location = new System.Drawing.Point(8, 48);
            this.ctlLabelContent.Name = "ctlLabelContent";
            this.ctlLabelContent.Size = new System.Drawing.Size(554, 208);
            this.ctlLabelContent.TabIndex = 1;
            this.ctlLabelContent.Text = "Welcome to the custom action wizard. This wizard will guide you through the proce" +
                "ss of creating a new custom action. In most cases, standard actions are enough t" +
                "o execute an entire installation. However, in some situations it may be necessar" +
                "y to write a custom action. For example, you need to write a custom action if y" +
                "ou want to launch an executable during installation, call special functions defi" +
                "ned in a DLL, use VBScript or JScript, or run a nested MSI installation. To start" +
                " configuring this custom action, click Next. You may need to refer to the ActiS" +
                "etup documentation on the various types of custom actions as you proceed through" +
                " this wizard.";
            // 
            // ctlLabelHDR
            // 
            this.ctlLabelHDR.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLabelHDR.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLabelHDR.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ctlLabelHDR.Location = new System.Drawing.Point(8, 8);
            this.ctlLabelHDR.Name = "ctlLabelHDR";
            this.ctlLabelHDR.Size = new System.Drawing.Size(554, 40);
            this.ctlLabelHDR.TabIndex = 0;
            this.ctlLabelHDR.Text = "Welcome";
            // 
            // ctlTP1
            // 
            this.ctlTP1.Controls.Add(this.ctlTP1List);
            this.ctlTP1.Controls.Add(this.ctlSubTypeLabel);
            this.ctlTP1.Controls.Add(this.ctlTP1Label);
            this.ctlTP1.Controls.Add(this.ctlSubtype);
            this.ctlTP1.DockPadding.All = 8;
            this.ctlTP1.Location = new System.Drawing.Point(4, 22);
            this.ctlTP1.Name = "ctlTP1";
            this.ctlTP1.Size = new System.Drawing.Size(568, 298);
            this.ctlTP1.TabIndex = 1;
            this.ctlTP1.Text = "Step 1";
            // 
            // ctlTP1List
            // 
            this.ctlTP1List.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlTP1List.Items.AddRange(new object[] {
                                                             "Terminate this installation with an error message",
                                                             "Execute a function from a DLL file",
                                                             "Launch an EXE file",
                                                             "Run JScript code",
                                                             "Run VBScript code",
                                                             "Run another MSI installation",
                                                             "Set a property value or directory path"});
            this.ctlTP1List.Location = new System.Drawing.Point(8, 48);
            this.ctlTP1List.Name = "ctlTP1List";
            this.ctlTP1List.Size = new System.Drawing.Size(552, 199);
            this.ctlTP1List.TabIndex = 1;
            this.ctlTP1List.SelectedIndexChanged += new System.EventHandler(this.ctlTP1List_SelectedIndexChanged);
            // 
            // ctlSubTypeLabel
            // 
            this.ctlSubTypeLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ctlSubTypeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlSubTypeLabel.Location = new System.Drawing.Point(8, 253);
            this.ctlSubTypeLabel.Name = "ctlSubTypeLabel";
            this.ctlSubTypeLabel.Size = new System.Drawing.Size(552, 16);
            this.ctlSubTypeLabel.TabIndex = 2;
            this.ctlSubTypeLabel.Text = "Action Subtype:";
            // 
            // ctlTP1Label
            // 
            this.ctlTP1Label.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlTP1Label.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlTP1Label.Location = new System.Drawing.Point(8, 8);
            this.ctlTP1Label.Name = "ctlTP1Label";
            this.ctlTP1Label.Size = new System.Drawing.Size(552, 40);
            this.ctlTP1Label.TabIndex = 0;
            this.ctlTP1Label.Text = "The first step in configuring a custom action is choosing what you wish to do wit" +
                "h it. Choose a type of custom action from the list below, then choose a subtype " +
                "if applicable, and click Next to proceed.";
            // 
            // ctlSubtype
            // 
            this.ctlSubtype.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ctlSubtype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlSubtype.Location = new System.Drawing.Point(8, 269);
            this.ctlSubtype.Name = "ctlSubtype";
            this.ctlSubtype.Size = new System.Drawing.Size(552, 21);
            this.ctlSubtype.TabIndex = 3;
            // 
            // ctlTP2
            // 
            this.ctlTP2.Controls.Add(this.ctlTP2Panel);
            this.ctlTP2.Controls.Add(this.ctlTP2Label);
            this.ctlTP2.DockPadding.All = 8;
            this.ctlTP2.Location = new System.Drawing.Point(4, 22);
            this.ctlTP2.Name = "ctlTP2";
            this.ctlTP2.Size = new System.Drawing.Size(568, 298);
            this.ctlTP2.TabIndex = 2;
            this.ctlTP2.Text = "Step 2";
            // 
            // ctlTP2Panel
            // 
            this.ctlTP2Panel.Controls.Add(this.ctlInScript);
            this.ctlTP2Panel.Controls.Add(this.ctlLabelInScript);
            this.ctlTP2Panel.Controls.Add(this.ctlTarget);
            this.ctlTP2Panel.Controls.Add(this.ctlTargetLabel);
            this.ctlTP2Panel.Controls.Add(this.ctlScheduling);
            this.ctlTP2Panel.Controls.Add(this.ctlSchedulingLabel);
            this.ctlTP2Panel.Controls.Add(this.ctlReturnType);
            this.ctlTP2Panel.Controls.Add(this.ctlReturnTypeLabel);
            this.ctlTP2Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlTP2Panel.Location = new System.Drawing.Point(8, 48);
            this.ctlTP2Panel.Name = "ctlTP2Panel";
            this.ctlTP2Panel.Size = new System.Drawing.Size(552, 242);
            this.ctlTP2Panel.TabIndex = 1;
            // 
            // ctlInScript
            // 
            this.ctlInScript.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlInScript.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlInScript.Items.AddRange(new object[] {
                                                             "Immediate execution",
                                                             "Deferred execution",
                                                             "Execute only at rollback",
                                                             "Execute only at commit",
                                                             "Deferred execution in system context",
                                                             "Rollback execution in system context",
                                                             "Commit execution in system context",
                                                             "Deferred execution, Win2003 Terminal Server aware",
                                                             "Rollback execution, Win2003 Terminal Server aware",
                                                             "Commit execution, Win2003 Terminal Server aware"});
            this.ctlInScript.Location = new System.Drawing.Point(0, 155);
            this.ctlInScript.Name = "ctlInScript";
            this.ctlInScript.Size = new System.Drawing.Size(552, 21);
            this.ctlInScript.TabIndex = 7;
            // 
            // ctlLabelInScript
            // 
            this.ctlLabelInScript.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLabelInScript.Location = new System.Drawing.Point(0, 132);
            this.ctlLabelInScript.Name = "ctlLabelInScript";
            this.ctlLabelInScript.Size = new System.Drawing.Size(552, 23);
            this.ctlLabelInScript.TabIndex = 6;
            this.ctlLabelInScript.Text = "In-Script Execution Options:";
            this.ctlLabelInScript.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlTarget
            // 
            this.ctlTarget.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTarget.Items.AddRange(new object[] {
                                                           "Write value of Target column to log file",
                                                           "Don\'t write value of Target column to log file"});
            this.ctlTarget.Location = new System.Drawing.Point(0, 111);
            this.ctlTarget.Name = "ctlTarget";
            this.ctlTarget.Size = new System.Drawing.Size(552, 21);
            this.ctlTarget.TabIndex = 5;
            // 
            // ctlTargetLabel
            // 
            this.ctlTargetLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlTargetLabel.Location = new System.Drawing.Point(0, 88);
            this.ctlTargetLabel.Name = "ctlTargetLabel";
            this.ctlTargetLabel.Size = new System.Drawing.Size(552, 23);
            this.ctlTargetLabel.TabIndex = 4;
            this.ctlTargetLabel.Text = "Target Field:";
            this.ctlTargetLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlScheduling
            // 
            this.ctlScheduling.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlScheduling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlScheduling.Items.AddRange(new object[] {
                                                               "Always execute, may run multiple times",
                                                               "Execute once, first time in sequence",
                                                               "Execute once per process",
                                                               "Execute multiple times only on the client"});
            this.ctlScheduling.Location = new System.Drawing.Point(0, 67);
            this.ctlScheduling.Name = "ctlScheduling";
            this.ctlScheduling.Size = new System.Drawing.Size(552, 21);
            this.ctlScheduling.TabIndex = 3;
            // 
            // ctlSchedulingLabel
            // 
            this.ctlSchedulingLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlSchedulingLabel.Location = new System.Drawing.Point(0, 44);
            this.ctlSchedulingLabel.Name = "ctlSchedulingLabel";
            this.ctlSchedulingLabel.Size = new System.Drawing.Size(552, 23);
            this.ctlSchedulingLabel.TabIndex = 2;
            this.ctlSchedulingLabel.Text = "Scheduling Options:";
            this.ctlSchedulingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlReturnType
            // 
            this.ctlReturnType.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlReturnType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlReturnType.Items.AddRange(new object[] {
                                                               "Synchronous, fail if exit code is not zero",
                                                               "Synchronous, ignore exit code",
                                                               "Asynchronous, wait for exit code at the end of action sequence",
                                                               "Asynchronous, don\'t wait for completion"});
            this.ctlReturnType.Location = new System.Drawing.Point(0, 23);
            this.ctlReturnType.Name = "ctlReturnType";
            this.ctlReturnType.Size = new System.Drawing.Size(552, 21);
            this.ctlReturnType.TabIndex = 1;
            // 
            // ctlReturnTypeLabel
            // 
            this.ctlReturnTypeLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlReturnTypeLabel.Location = new System.Drawing.Point(0, 0);
            this.ctlReturnTypeLabel.Name = "ctlReturnTypeLabel";
            this.ctlReturnTypeLabel.Size = new System.Drawing.Size(552, 23);
            this.ctlReturnTypeLabel.TabIndex = 0;
            this.ctlReturnTypeLabel.Text = "Return Type:";
            this.ctlReturnTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlTP2Label
            // 
            this.ctlTP2Label.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlTP2Label.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlTP2Label.Location = new System.Drawing.Point(8, 8);
            this.ctlTP2Label.Name = "ctlTP2Label";
            this.ctlTP2Label.Size = new System.Drawing.Size(552, 40);
            this.ctlTP2Label.TabIndex = 0;
            this.ctlTP2Label.Text = "Now that you\'ve chosen what type of action you would like to perform, you need to" +
                " configure some additional options for the custom action.";
            // 
            // ctlTPFinish
            // 
            this.ctlTPFinish.Controls.Add(this.ctlLabelFinish);
            this.ctlTPFinish.Controls.Add(this.ctlLabelHDRFinish);
            this.ctlTPFinish.DockPadding.All = 8;
            this.ctlTPFinish.Location = new System.Drawing.Point(4, 22);
            this.ctlTPFinish.Name = "ctlTPFinish";
            this.ctlTPFinish.Size = new System.Drawing.Size(568, 298);
            this.ctlTPFinish.TabIndex = 3;
            this.ctlTPFinish.Text = "Finish";
            // 
            // ctlLabelFinish
            // 
            this.ctlLabelFinish.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlLabelFinish.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLabelFinish.Location = new System.Drawing.Point(8, 48);
            this.ctlLabelFinish.Name = "ctlLabelFinish";
            this.ctlLabelFinish.Size = new System.Drawing.Size(552, 242);
            this.ctlLabelFinish.TabIndex = 3;
            this.ctlLabelFinish.Text = "Congratulations! You have completed the custom action wizard. You may now proceed" +
                " to configuring your custom action\'s parameters and giving your custom action a" +
                " name. Select this custom action from the list in the Custom Actions section (i" +
                "t will be called NewCustomAction# where # is a number) and press F2 to rename it" +
                ". Then, select the action again and configure its parameters in the property gri" +
                "d. Once you\'ve done that, you must add your custom action to the action sequence" +
                ", by going to the Sequences section, right-clicking a sequence, and choosing Add" +
                " Action.... Click Finish to close this wizard.";
            // 
            // ctlLabelHDRFinish
            // 
            this.ctlLabelHDRFinish.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlLabelHDRFinish.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ctlLabelHDRFinish.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ctlLabelHDRFinish.Location = new System.Drawing.Point(8, 8);
            this.ctlLabelHDRFinish.Name = "ctlLabelHDRFinish";
            this.ctlLabelHDRFinish.Size = new System.Drawing.Size(552, 40);
            this.ctlLabelHDRFinish.TabIndex = 2;
            this.ctlLabelHDRFinish.Text = "Finished";
            // 
            // HelpBtn
            // 
            this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.HelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
            this.HelpBtn.Location = new System.Drawing.Point(480, 8);
            this.HelpBtn.Name = "HelpBtn";
            this.HelpBtn.Size = new System.Drawing.Size(88, 23);
            this.HelpBtn.TabIndex = 12;
            this.HelpBtn.Text = "&Help";
            this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
            // 
            // CustomAction
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(578, 388);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(584, 420);
            this.Name = "CustomAction";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Custom Action Wizard";
            this.Load += new System.EventHandler(this.CustomAction_Load);
            this.TitlePanel.ResumeLayout(false);
            this.LowerPanel.ResumeLayout(false);
            this.WizardPages.ResumeLayout(false);
            this.ctlTPWelcome.ResumeLayout(false);
            this.ctlTP1.ResumeLayout(false);
            this.ctlTP2.ResumeLayout(false);
            this.ctlTP2Panel.ResumeLayout(false);
            this.ctlTPFinish.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Passes the form's window handle along with a compiled help path, in which the part after
        /// "::" names the topic page inside the help file.
        /// </summary>
        private void HelpBtn_Click(object sender, System.EventArgs e)
        {
            // The help topic is opened from the Help.chm file in the application's startup folder.
            Utility.HtmlHelp(Handle, System.Windows.Forms.Application.StartupPath + "\\Help.chm::/Files/Reference/Project Explorer/Custom Functionality/custact.htm", Utility.HH_DISPLAY_TOPIC, 0);
        }

	}
}
