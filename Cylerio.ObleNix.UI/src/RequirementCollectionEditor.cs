/*
 * Runs the property grid dialog for a project's list of requirements and adds template-based
 * requirements, optionally downloading their installers first. EditValue clears the change flags
 * and lets the base dialog run. It then raises the static ValueChanged when anything changed and
 * was not cancelled, or Cancelled when Cancel was clicked. Adding a RequirementFromTemplate goes
 * through CreateInstance, which loads the templates and asks for one in a picker; for a local
 * install it makes sure the installer files exist under Redist, rewrites the source paths and
 * queues new support file paths in the static SupportFiles.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Specialized;
using StringCollection = System.Collections.Specialized.StringCollection;
using System.Net;
using System.Threading;
using Cylerio.ObleNix.Library;
using NETXP.Library;
using System.IO;

namespace Cylerio.ObleNix.UI
{
    public class RequirementCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// Both events are static. ValueChanged is raised with the edited collection as sender, and
        /// Cancelled with this editor.
        /// </summary>
        public static event EventHandler ValueChanged;
        public static event EventHandler Cancelled;

        public RequirementCollectionEditor() : base(typeof(RequirementCollection)) { }

        /// <summary>
        /// Opens the distribution topic of Help.chm beside the executable, parented to the main
        /// form's handle.
        /// </summary>
        protected override void ShowHelp()
        {
            Library.Utility.HtmlHelp(Library.Utility.MainForm.FormObject.Handle,
                Application.StartupPath + @"\Help.chm::/Files/Reference/Project Explorer/General/distr.htm#src", Library.Utility.HH_DISPLAY_TOPIC, 0);
        }

        /// <summary>
        /// Static and replaced on each EditValue call, so it holds only the paths queued during the
        /// latest dialog. A Cancel click empties it. Paths already present in the project's
        /// ASSupportFile table are not added.
        /// </summary>
        public static StringCollection SupportFiles;
        private bool cancelClicked = false;

        /// <summary>
        /// A Changed event from the collection marks it dirty, and the per-item flags catch
        /// property edits because ResetDirty cleared them first. Both checks run only after
        /// base.EditValue returns, once the modal dialog has closed.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            RequirementCollection reqs = (RequirementCollection)value;
            SupportFiles = new StringCollection();
            
            cancelClicked = false;
            reqs.dirty = false;
            reqs.Changed += new EventHandler(list_Changed);
            foreach (Requirement req in reqs)
            {
                req.ResetDirty();
            }

            reqs = (RequirementCollection)base.EditValue(context, provider, value);

            // Unsubscribing with a new delegate works because delegates compare by target and
            // method.
            reqs.Changed -= new EventHandler(list_Changed);
            foreach (Requirement req in reqs)
            {
                if (
                    req.ShouldSerializeDestFileName()
                    || req.ShouldSerializeEnvVars()
                    || req.ShouldSerializeESTDLSize()
                    || req.ShouldSerializeFriendlyName()
                    || req.ShouldSerializeInfoURL()
                    || req.ShouldSerializeRequiredVer()
                    || req.ShouldSerializeRunParams()
                    || req.ShouldSerializeSearchFile()
                    || req.ShouldSerializeSourceFile95()
                    || req.ShouldSerializeSourceFileNT()
                    )
                {
                    reqs.dirty = true;
                }
            }

            // A cancelled session raises no ValueChanged even if items were edited before Cancel.
            // The dirty flag is cleared only when the event fires.
            if (ValueChanged != null && reqs.dirty && !cancelClicked)
            {
                reqs.dirty = false;
                ValueChanged(value, EventArgs.Empty);
            }

            if (Cancelled != null && cancelClicked)
            {
                Cancelled(this, EventArgs.Empty);
            }

            return reqs;
        }

        private void list_Changed(object sender, EventArgs e)
        {
            ((RequirementCollection)sender).dirty = true;
        }

        /// <summary>
        /// Returning two types makes the dialog's Add button offer a choice between a
        /// template-based and a custom requirement.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            Type[] types = new Type[2];
            types[0] = typeof(RequirementFromTemplate);
            types[1] = typeof(CustomRequirement);
            return types;
        }

        /// <summary>
        /// Searches three levels of nested controls. Buttons without an image, other than Add, get
        /// the system flat style. Any button whose text contains "Cancel" is hooked so EditValue
        /// can tell a cancelled session. The property grid gets its help pane, its toolbar, and
        /// Control-coloured lines and background.
        /// </summary>
        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm cf = base.CreateCollectionForm();

            foreach (Control c in cf.Controls)
            {
                foreach (Control c2 in c.Controls)
                {
                    foreach (Control c3 in c2.Controls)
                    {
                        if (c3 is Button)
                        {
                            if ((c3 as Button).Image == null && !c3.Text.Equals("&Add"))
                            {
                                (c3 as Button).FlatStyle = FlatStyle.System;
                            }
                            if (c3.Text.IndexOf("Cancel") >= 0)
                            {
                                (c3 as Button).Click += new EventHandler(RequirementCollectionEditor_Click);
                            }
                        }
                        if (c3 is PropertyGrid)
                        {
                            (c3 as PropertyGrid).HelpVisible = true;
                            (c3 as PropertyGrid).LineColor = System.Drawing.SystemColors.Control;
                            (c3 as PropertyGrid).BackColor = System.Drawing.SystemColors.Control;
                            (c3 as PropertyGrid).ToolbarVisible = true;
                        }
                    }
                }
            }

            return cf;
        }

        /// <summary>
        /// Clearing SupportFiles here drops the paths queued by template adds during this session.
        /// </summary>
        private void RequirementCollectionEditor_Click(object sender, EventArgs e)
        {
            cancelClicked = true;
            SupportFiles.Clear();
        }

        /// <summary>
        /// Only RequirementFromTemplate is handled here. Any other type, and a templates file that
        /// fails to load, falls back to the base editor's plain instance.
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            if (itemType == typeof(RequirementFromTemplate))
            {
                NewReqFromTemplate nrftf = new NewReqFromTemplate();

                ReqTemplates rt = new ReqTemplates();
                try
                {
                    rt = (ReqTemplates)NETXP.Library.Utility.Deserialize(Application.StartupPath
                        + @"\Support\Requirements.xml", typeof(ReqTemplates));
                }
                catch (Exception ex)
                {
                    Cylerio.Support.Trace.AddException(ex);
                    return base.CreateInstance(itemType);
                }

                // Each template is copied through the public setters, so template values get the
                // same checks as user edits. Every copy ends with change flags set for the fields
                // whose values differ from the constructor defaults.
                RequirementFromTemplate[] reqs = new RequirementFromTemplate[rt.Requirements.Length];
                int h = 0;
                foreach (ReqXML req in rt.Requirements)
                {
                    reqs[h] = new RequirementFromTemplate();
                    reqs[h].DestFileName = req.DestFileName;
                    reqs[h].ESTDLSize = req.ESTDLSize;
                    reqs[h].FriendlyName = req.FriendlyName;
                    reqs[h].InfoURL = req.InfoURL;
                    reqs[h].RequiredVer = req.RequiredVer;
                    reqs[h].RunParams = req.RunParams;
                    reqs[h].SearchFile = req.SearchFile;
                    reqs[h].SourceFile95 = req.SourceFile95;
                    reqs[h].SourceFileNT = req.SourceFileNT;
                    if (req.EnvVars != null)
                    {
                        foreach (XMLEnvVar xev in req.EnvVars)
                        {
                            ReqEnvVar envvar = new ReqEnvVar();
                            envvar.VarName = xev.VarName;
                            envvar.ValueName = xev.ValueName;
                            envvar.IsRegVar = xev.IsRegVar;
                            envvar.RegPath = xev.RegPath;
                            reqs[h].EnvVars.Add(envvar);
                        }
                    }
                    h++;
                }

                nrftf.ctlList.Items.AddRange(reqs);
                nrftf.ctlList.SelectedIndex = 0;

                if (nrftf.ShowDialog() == DialogResult.Cancel)
                {
                    return null;
                }

                RequirementFromTemplate rft = (RequirementFromTemplate)nrftf.ctlList.SelectedItem;
                // ctlLocation index 0 keeps the template's remote URLs; any other index is treated
                // as a local install.
                if (nrftf.ctlLocation.SelectedIndex == 0)
                {
                    // Online (SourceFile=Remote URL)
                    return rft;
                }
                else
                {
                    // Local redistributables: the NT file, and a separate 95 file if its source differs, must exist.
                    if (
                        !File.Exists(Application.StartupPath + @"\Redist\" + rft.DestFileName) ||
                        (!rft.SourceFile95.Equals(rft.SourceFileNT) &&
                        !File.Exists(Application.StartupPath + @"\Redist\" + Path.GetFileNameWithoutExtension(rft.DestFileName) + "95" + Path.GetExtension(rft.DestFileName)))
                        )
                    {
                        // File nonexistent, so ask if they wish to download
                        if (Msg.AskIsYes(null, "ObleNix", "The required component you selected does not exist locally. Would you like to download it? If you click No, the requirement will be added as Online (to be downloaded at install time) instead."))
                        {
                            // The download runs asynchronously, but this method waits for it by
                            // polling. Messages are pumped while polling so progress and the Cancel
                            // click arrive, and the Cancel click only sets dlCancel.
                            Cylerio.Support.Progress prog = new Cylerio.Support.Progress();
                            prog.Show();
                            prog.CancelButton.Enabled = true;
                            dlCancel = false;
                            prog.CancelButton.Click += new EventHandler(CancelButton_Click);
                            prog.Status.Text = "Downloading " + rft.FriendlyName + "...";
                            // percent is zeroed along with the bar so the first poll does not show
                            // a value left over from an earlier download.
                            prog.ProgressBar.Value = 0;
                            percent = 0;
                            prog.Refresh();
                            WebClient wc = new WebClient();
                            wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wc_DownloadProgressChanged);

                            wc.DownloadFileAsync(new Uri(rft.SourceFileNT), Application.StartupPath + @"\Redist\" + rft.DestFileName);
                            
                            // The loop ends only when the WebClient is no longer busy, so after a
                            // cancel request it keeps polling until the cancellation completes.
                            while (wc.IsBusy)
                            {
                                prog.ProgressBar.Value = percent;
                                prog.Refresh();
                                Thread.Sleep(500);
                                Application.DoEvents();
                                if (dlCancel)
                                {
                                    wc.CancelAsync();
                                }
                            }

                            // The same WebClient is reused, which works only because the loop
                            // above waited until IsBusy turned false. If Cancel was clicked during
                            // the first download, dlCancel is still true, so this second download
                            // is cancelled on its first pass.
                            if (!rft.SourceFile95.Equals(rft.SourceFileNT))
                            {
                                prog.Status.Text = "Downloading " + rft.FriendlyName + " (Win9X)...";
                                percent = 0;
                                wc.DownloadFileAsync(new Uri(rft.SourceFile95), Application.StartupPath + @"\Redist\" + Path.GetFileNameWithoutExtension(rft.DestFileName) + "95" + Path.GetExtension(rft.DestFileName));
                                while (wc.IsBusy)
                                {
                                    prog.ProgressBar.Value = percent;
                                    prog.Refresh();
                                    Thread.Sleep(500);
                                    Application.DoEvents();
                                    if (dlCancel)
                                    {
                                        wc.CancelAsync();
                                    }
                                }
                            }
                            
                            // The WebClient and progress window are released before the file
                            // checks, whether the downloads finished, failed or were cancelled.
                            wc.Dispose();
                            prog.Close();

                            // The NT file, and a separate 95 file if its source differs, are checked
                            // after download before the requirement switches to local paths.
                            if (dlCancel || !File.Exists(Application.StartupPath + @"\Redist\" + rft.DestFileName) ||
                                (!rft.SourceFile95.Equals(rft.SourceFileNT) &&
                                !File.Exists(Application.StartupPath + @"\Redist\" + Path.GetFileNameWithoutExtension(rft.DestFileName) + "95" + Path.GetExtension(rft.DestFileName))))
                            {
                                // Download is either cancelled or failed, so keep it as Online.
                                return rft;
                            }
                        }
                        else
                        {
                            // Answering No keeps the template's remote URLs, as the question text
                            // says.
                            return rft;
                        }
                    }
                    // Do the 95 and NT file paths differ?
                    bool different = !rft.SourceFile95.Equals(rft.SourceFileNT);
                    // With DestFileName "setup.exe", the Win9X file is expected at
                    // Redist\setup95.exe and SourceFile95 becomes @@SrcPath##\setup95.exe. When
                    // both sources are the same URL, both paths point at setup.exe.
                    if (different)
                    {
                        rft.SourceFile95 = @"@@SrcPath##\" + Path.GetFileNameWithoutExtension(rft.DestFileName) + "95" + Path.GetExtension(rft.DestFileName);
                    }
                    else
                    {
                        rft.SourceFile95 = @"@@SrcPath##\" + rft.DestFileName;
                    }
                    rft.SourceFileNT = @"@@SrcPath##\" + rft.DestFileName;
                    // Add source files to Support folder
                    bool exists = false;
                    // Only the NT installer path is queued here. The comparison with the project's
                    // ASSupportFile rows ignores case, so a path already listed in any casing is
                    // not queued twice.
                    string srcpath = Application.StartupPath + @"\Redist\" + rft.DestFileName;
                    foreach (System.Data.DataRow dr in Library.Utility.CurrentProject.Tables["ASSupportFile"].Rows)
                    {
                        if (dr["Path"].ToString().ToLower().Equals(srcpath.ToLower()))
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists)
                    {
                        SupportFiles.Add(srcpath);
                    }
                    // If 95 and NT source files differ, add that too
                    if (different)
                    {
                        // The Win9X installer gets the same lookup under its derived name.
                        exists = false;
                        srcpath = Application.StartupPath + @"\Redist\" + Path.GetFileNameWithoutExtension(rft.DestFileName) + "95" + Path.GetExtension(rft.DestFileName);
                        foreach (System.Data.DataRow dr in Library.Utility.CurrentProject.Tables["ASSupportFile"].Rows)
                        {
                            if (dr["Path"].ToString().ToLower().Equals(srcpath.ToLower()))
                            {
                                exists = true;
                                break;
                            }
                        }
                        if (!exists)
                        {
                            SupportFiles.Add(srcpath);
                        }
                    }
                    // After a local install both source paths use the @@SrcPath## form, so the
                    // returned requirement no longer refers to the remote URLs.
                    return rft;
                }
            }
            return base.CreateInstance(itemType);
        }

        /// <summary>
        /// A template pick cancelled in CreateInstance returns null, which Mono's collection form
        /// still lists; it is left out here because the collection takes no null items.
        /// </summary>
        protected override object SetItems(object editValue, object[] value)
        {
            System.Collections.ArrayList items = new System.Collections.ArrayList();
            foreach (object o in value)
            {
                if (o != null)
                    items.Add(o);
            }
            return base.SetItems(editValue, items.ToArray());
        }

        /// <summary>
        /// Wired to the progress window's Cancel button. The flag is read by the polling loops in
        /// CreateInstance, and again after them to keep the requirement online.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            dlCancel = true;
        }

        /// <summary>
        /// Stores only the latest percentage; the polling loop copies it to the progress bar every
        /// half second.
        /// </summary>
        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            percent = e.ProgressPercentage;
        }

        /// <summary>
        /// Shared between the download event handlers and the polling loops. Both are reset before
        /// the first download starts.
        /// </summary>
        private int percent;
        private bool dlCancel;
    }
}
