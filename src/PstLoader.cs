/*
 * Opens a PST file through Redemption, shows its folders in the main form's tree, and runs split
 * exports while keeping the form's controls in step. BrowseAndOpenPst logs on a new session, adds
 * the store and starts LoadPst on a new thread. LoadPst reads the store with a PstExporter, then
 * uses Invoke to return to the UI thread in ShowLoadedTree or ShowLoadError. RunExport sends each
 * form change through mainForm.Invoke, reads a size box into SplitSizeKb and calls the exporter
 * once for each checked option. The public Set and Request methods post progress, item details and
 * result-tree nodes to the form the same way, and the Configure and Add row methods fill the grid
 * of the ProgressForm that BeginExport opens.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Redemption;

public sealed class PstLoader
{
    /// <summary>
    /// Set once by the constructor; every control this class reads or changes belongs to this form.
    /// </summary>
    private MainForm mainForm;
    /// <summary>
    /// Non-null while a detail window is open. BeginExport opens no second one until
    /// CloseProgressForm clears this, and every grid method below reads through it.
    /// </summary>
    private ProgressForm progressForm;
    /// <summary>
    /// Replaced by a new dialog on each ShowTreeDialog call.
    /// </summary>
    private TreeForm treeForm;
    /// <summary>
    /// Created by LoadPst on the worker thread, so it stays null until a file has loaded; every
    /// read, split and count call goes through it.
    /// </summary>
    private PstExporter exporter;
    /// <summary>
    /// Replaced on each successful open, and the previous session is logged off first.
    /// </summary>
    public RDOSession Session;
    public RDOPstStore PstStore;
    public RDOFolder RootFolder;
    public TreeNode PendingNode;
    /// <summary>
    /// The folder node that AddChildNodes created most recently. UpdateProgressText rewrites the
    /// text of this node, so that method needs AddChildNodes to have run first.
    /// </summary>
    public TreeNode FolderNode;
    public TreeNode SelectedNode;
    /// <summary>
    /// Holds the path the last dialog returned; it is empty when the dialog was cancelled.
    /// </summary>
    private string fileName = string.Empty;
    public string CurrentItem = string.Empty;
    /// <summary>
    /// Holds the byte count the exporter reports until ShowLoadedTree divides it down to megabytes.
    /// </summary>
    public double SizeMb = 0;
    public long ItemBytes = 0;
    /// <summary>
    /// CurrentItem, ItemBytes and ItemPath are what RefreshItemLabels shows. RunExport resets them
    /// at the start and end of a run.
    /// </summary>
    public string ItemPath = string.Empty;
    public string TargetPath = string.Empty;
    /// <summary>
    /// Holds whichever size box was read last. RunExport multiplies it by 1024, so a box holding
    /// 500 gives 512000 bytes.
    /// </summary>
    public long SplitSizeKb = 0;
    /// <summary>
    /// Folder names chosen for a marked run. Duplicates are kept, and RunExport clears the list
    /// after every run that completes.
    /// </summary>
    public ArrayList MarkedNames = new ArrayList();
    /// <summary>
    /// Comes from the exporter's item count. AddFolderNodes divides by it to get Percent.
    /// </summary>
    public int TotalItems = 0;
    public int Percent = 0;
    /// <summary>
    /// Static, so all instances share it; BrowseAndOpenPst resets it before each open.
    /// </summary>
    private static int folderCounter = 0;
    /// <summary>
    /// These delegate types exist so methods can be passed to mainForm.Invoke. Several have the
    /// same shape and are used for different targets.
    /// </summary>
    public delegate void ProgressValueDelegate(int progress);
    public delegate void RefreshLabelsDelegate();
    public delegate void UpdateTreeDelegate();
    public delegate void ControlToggleDelegate();
    public delegate void ReadSizeDelegate();
    public delegate void ControlStateDelegate();
    public delegate void FolderTreeDelegate();
    public delegate void TreeResetDelegate();
    public delegate void AddNodeDelegate(TreeNode node);
    public delegate void AddChildrenDelegate(string folder, TreeNode node, ArrayList subfolders, long size);
    public delegate void EmptyDelegate();
    public delegate void PanelVisibilityDelegate();
    public delegate void ProgressTextDelegate(long value, string folder);
    public delegate void MessageDelegate(string message, string kind);
    public delegate void ClearInfoDelegate();

    public PstLoader(MainForm mainForm)
    {
        this.mainForm = mainForm;
    }

    /// <summary>
    /// Shows one modal box per marked name, in the order the names were added; each box appears
    /// after the one before it is dismissed.
    /// </summary>
    internal void ShowMarkedItems()
    {
        foreach (Object s in this.MarkedNames)
        {
            MessageBox.Show(s.ToString());
        }
    }

    internal void BrowseAndOpenPst()
    {
        try
        {
            // These counters are zeroed before the dialog opens, so they are zeroed even when the
            // dialog is then cancelled and an earlier file stays loaded.
            folderCounter = 0;
            TotalItems = 0;
            Percent = 0;
            ItemBytes = 0;
            SizeMb = 0;
            // Open stays disabled through the dialog and the whole load.
            mainForm.OpenButton.Enabled = false;

            mainForm.SourceFileDialog.Filter = StringTable.ls(163105505);
            // The name is cleared first, so a cancelled dialog shows up as an empty FileName on
            // the next lines; the dialog's return value is not checked.
            mainForm.SourceFileDialog.FileName = string.Empty;
            mainForm.SourceFileDialog.ShowDialog();
            fileName = mainForm.SourceFileDialog.FileName;

            // An empty result from the dialog is accepted only when no file was loaded before; in
            // that case the open action is enabled again and nothing is reset further. If a file is
            // already showing, cancelling falls to the else branch and leaves that file in place.
            if (!fileName.Equals(string.Empty) || mainForm.FileNameBox.Text.Equals(string.Empty))
            {
                if (fileName.Equals(string.Empty))
                {
                    mainForm.OpenButton.Enabled = true;
                    return;
                }
                // Marked names belong to the file being replaced, so they are dropped before the
                // new one loads.
                MarkedNames.Clear();
                // DoEvents lets the form repaint the new path and the cleared tree before the
                // slower session work starts.
                Application.DoEvents();
                mainForm.FileNameBox.Text = fileName;
                mainForm.FolderTree.Nodes.Clear();
                mainForm.ProgressBar.Visible = true;
                Application.DoEvents();
                //Open Session
                if (Session != null) Session.Logoff();
                // A new session is created for each open and logged on with all arguments null.
                Session = new RDOSessionClass();
                Session.Logon(null, null, null, null, null, null);
                // The path is read back from the box, which holds fileName at this point.
                PstStore = Session.Stores.AddPSTStore(mainForm.FileNameBox.Text, 1, string.Empty);
                RootFolder = PstStore.IPMRootFolder;
                // The kind label is set only for the ANSI and Unicode store kinds; any other kind
                // keeps the label's earlier text.
                if (PstStore.StoreKind == TxStoreKind.skPstAnsi) mainForm.KindLabel.Text = StringTable.ls(163105423);
                if (PstStore.StoreKind == TxStoreKind.skPstUnicode) mainForm.KindLabel.Text = StringTable.ls(163105457);
                mainForm.NameLabel.Text = GetFileName(fileName);
                // ParameterizedThreadStart passes one object, so the path and this loader travel
                // together in a LoadArgs.
                LoadArgs args = new LoadArgs();
                args.FileName = mainForm.FileNameBox.Text;
                args.Owner = this;
                Application.DoEvents();
                // The thread is not marked as a background thread, so it keeps running even if the
                // form closes first.
                Thread thread = new Thread(new ParameterizedThreadStart(this.LoadPst));
                thread.Start(args);
                // The open action is re-enabled when loading ends, in ShowLoadedTree or
                // ShowLoadError, so no second file can be opened while the first is being read.
            }
            else
            {
                mainForm.OpenButton.Enabled = true;
            }
        }
        catch (Exception)
        {
            // A failure anywhere in the open, for example when the store cannot be added, ends in
            // ShowLoadError, which gives Open back.
            ShowLoadError();
        }
    }

    /// <summary>
    /// Ends a load that failed: the bar goes, Open comes back, and the message names the file.
    /// </summary>
    private void ShowLoadError()
    {
        mainForm.ProgressBar.Visible = false;
        mainForm.OpenButton.Enabled = true;
        MessageBox.Show(StringTable.ls(163105444) + mainForm.FileNameBox.Text + StringTable.ls(163106134), StringTable.ls(163106079), MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    /// <summary>
    /// Returns the trimmed text after the last separator from the table. If no separator is
    /// present, LastIndexOf gives -1 and Substring(0) keeps the whole path.
    /// </summary>
    private string GetFileName(string path)
    {
        int index = 0;
        index = path.LastIndexOf(StringTable.ls(163106054));
        string name = path.Substring(index + 1);
        name = name.Trim();
        return (name);
    }

    /// <summary>
    /// Runs on the worker thread. A failure ends the load through ShowLoadError on the UI thread,
    /// unless the window is already closed.
    /// </summary>
    private void LoadPst(object args)
    {
        try
        {
            // The argument has to be the LoadArgs that BrowseAndOpenPst passes; any other object
            // makes the cast throw, and the catch handles it.
            LoadArgs open = (LoadArgs)args;
            // The exporter is given the loader that started the thread as its owner.
            exporter = new PstExporter(open.Owner);
            exporter.ReadStore(open.FileName);
            // Invoke blocks this worker until ShowLoadedTree has finished on the UI thread.
            mainForm.Invoke(new UpdateTreeDelegate(this.ShowLoadedTree));
        }
        catch (Exception)
        {
            if (!mainForm.IsDisposed) mainForm.Invoke(new UpdateTreeDelegate(this.ShowLoadError));
        }
    }

    /// <summary>
    /// Runs on the UI thread. It builds one top node for the store and then fills that node with
    /// the folder hierarchy.
    /// </summary>
    private void ShowLoadedTree()
    {
        try
        {
            Application.DoEvents();
            string storeName = exporter.GetStoreName();
            TotalItems = exporter.GetItemCount();
            SizeMb = exporter.GetFileSize(mainForm.FileNameBox.Text);
            // Converts bytes to megabytes: 5242880 bytes gives 5.
            SizeMb = SizeMb / 1048576f;

            // The count in the node text is RootFolder.Folders.Count, which covers only the
            // top-level folders, not all folders.
            TreeNode node = new TreeNode(storeName + StringTable.ls(163106110) + SizeMb.ToString(StringTable.ls(163106089)) + StringTable.ls(163106085) + RootFolder.Folders.Count + StringTable.ls(163106262));
            node.ImageIndex = 0;
            node.SelectedImageIndex = 0;
            mainForm.FolderTree.Nodes.Add(node);

            // Passing false makes only top-level folders advance folderCounter. Nested calls pass
            // true.
            AddFolderNodes(PstStore.IPMRootFolder, node, false);
            node.Expand();
            // Uses the same number format as the top node, so the label and the node agree.
            mainForm.SizeLabel.Text = SizeMb.ToString(StringTable.ls(163106089)) + StringTable.ls(163106254);
            mainForm.ItemsLabel.Text = TotalItems.ToString();
            mainForm.ProgressBar.Value = 0;
            mainForm.ProgressBar.Visible = false;
            mainForm.OpenButton.Enabled = true;
        }
        catch (Exception)
        {
            ShowLoadError();
        }
    }

    /// <summary>
    /// Adds nodes depth first, and each node shows the folder's name and its own item count.
    /// </summary>
    private void AddFolderNodes(RDOFolder parentFolder, TreeNode parentNode, bool nested)
    {
        try
        {
            foreach (RDOFolder folder in parentFolder.Folders)
            {
                if (!nested)
                {
                    folderCounter = folderCounter + 1;
                    // For example, the third top-level folder with TotalItems at 150 gives 3 / 150
                    // * 100 = 2. The value is only stored in Percent and is not pushed to the bar
                    // here.
                    float prosent = (float)folderCounter / (float)TotalItems * 100;
                    Percent = (int)prosent;
                }
                TreeNode childNode = new TreeNode(folder.Name + StringTable.ls(163106110) + folder.Items.Count + StringTable.ls(163106262));
                // A folder with no items gets a regular-style font built from the tree's font.
                if (folder.Items.Count == 0)
                {
                    System.Drawing.Font font = new System.Drawing.Font(mainForm.FolderTree.Font, System.Drawing.FontStyle.Regular);
                    childNode.NodeFont = font;
                }
                childNode.ImageIndex = 1;
                childNode.SelectedImageIndex = 1;
                parentNode.Nodes.Add(childNode);
                // Recurses only when the folder has subfolders, and passes true so nested folders
                // are not counted.
                if (folder.Folders.Count > 0)
                {
                    AddFolderNodes(folder, childNode, true);
                }
                // This runs on the UI thread, so DoEvents keeps the window responsive while large
                // stores are walked.
                Application.DoEvents();
            }
 
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Moves to tab 1 and makes the three export options selectable.
    /// </summary>
    internal void EnableActions()
    {
        mainForm.Tabs.SelectedIndex = 1;
        mainForm.EachFolderOption.Enabled = true;
        mainForm.WholeFileOption.Enabled = true;
        mainForm.MarkedFoldersOption.Enabled = true;
    }


    /// <summary>
    /// Each Invoke waits for the UI thread, so the control changes happen in the order written and
    /// finish before any export work starts.
    /// </summary>
    internal void RunExport(string target)
    {
        try
        {
            ItemBytes = 0;
            Percent = 0;
            CurrentItem = string.Empty;
            ItemPath = string.Empty;
            TargetPath = target;
            mainForm.Invoke(new PanelVisibilityDelegate(this.HidePanels));
            mainForm.Invoke(new ControlStateDelegate(this.DisableControls));
            mainForm.Invoke(new ControlToggleDelegate(this.ShowProgressControls));
            mainForm.Invoke(new ControlToggleDelegate(this.ShowCancelControls));
            mainForm.Invoke(new ClearInfoDelegate(this.ClearInfoLabels));
            long size;
            // The three options are tested with separate ifs, so each checked option runs in turn
            // within one call.
            if (mainForm.WholeFileOption.Checked)
            {
                // The box is parsed on the UI thread. A parse failure comes back through Invoke as
                // an exception and reaches the general catch below.
                mainForm.Invoke(new ReadSizeDelegate(this.ReadSplitSizeKb));
                // Converts kilobytes to bytes in long arithmetic: 2048 gives 2097152.
                size = SplitSizeKb * 1024;
                // The result tree is cleared and tab 2 is shown before the exporter adds anything
                // to it.
                mainForm.Invoke(new TreeResetDelegate(this.ResetSelectedTree));
                exporter.SplitWholeFile(target, size);
            }
            if (mainForm.EachFolderOption.Checked)
            {
                mainForm.Invoke(new ReadSizeDelegate(this.ReadChunkSizeKb));
                size = SplitSizeKb * 1024;
                mainForm.Invoke(new TreeResetDelegate(this.ResetSelectedTree));
                exporter.SplitEachFolder(target, size);
            }
            if (mainForm.MarkedFoldersOption.Checked)
            {
                // The marked run resets Percent to 0 and uses a fixed size of 1048576 bytes
                // instead of reading a box.
                Percent = 0;
                int count = MarkedNames.Count;
                int index = 0;
                string name = string.Empty;
                size = 1048576;
                if (MarkedNames.Count == 0)
                {
                    // For this kind, ShowResultMessage shows its own fixed text, so the first
                    // argument is not what appears.
                    mainForm.Invoke(new MessageDelegate(this.ShowResultMessage), new object[]
				    {
						    StringTable.ls(163106299),
						    StringTable.ls(163106197)
				    });
                    // With nothing marked, the run restores the controls, returns to tab 1 and
                    // exits before the final steps.
                    mainForm.Invoke(new ControlToggleDelegate(this.EndRunEarly));
                    mainForm.Invoke(new ControlStateDelegate(this.ResetControls));
                    mainForm.Invoke(new TreeResetDelegate(this.ShowFirstTab));
                    return;
                }
                mainForm.Invoke(new TreeResetDelegate(this.ResetSelectedTree));
                mainForm.Invoke(new FolderTreeDelegate(this.DisableFolderTree));

                // Names are exported in the order they were marked. Each name runs through
                // SplitMarkedFolder and then updates the bar.
                foreach (Object s in this.MarkedNames)
                {
                    index++;
                    name = s.ToString();
                    // A name equal to this table entry exports every folder and ends the loop.
                    // Names after it are skipped, and the bar is not advanced for it.
                    if (name == StringTable.ls(163106179))
                    {
						exporter.SplitEachFolder(target, size);
						break;
					}
					exporter.SplitMarkedFolder(target, name, size);
					// For example, the second of four names gives 2 / 4 * 100 = 50.
					float prosent = (float)index / (float)count * 100;
					Percent = (int)prosent;
					mainForm.Invoke(new ProgressValueDelegate(this.UpdateProgress), new object[]
					{
						Percent
					});
				}
            }
            mainForm.Invoke(new ControlToggleDelegate(this.HideCancelControls));
            // Invoke waits until the modal box is dismissed, so the reset steps below run only
            // after the user closes the message.
            mainForm.Invoke(new MessageDelegate(this.ShowResultMessage), new object[]
			{
				StringTable.ls(163106216),
				StringTable.ls(163105876)
			});
            CurrentItem = string.Empty;
            ItemBytes = 0;
            ItemPath = string.Empty;
            mainForm.Invoke(new EmptyDelegate(this.DoNothing));
            mainForm.Invoke(new RefreshLabelsDelegate(this.RefreshItemLabels));
            mainForm.Invoke(new ControlStateDelegate(this.ResetControls));
            mainForm.Invoke(new ControlToggleDelegate(this.HideProgressControls));
            mainForm.Invoke(new FolderTreeDelegate(this.EnableFolderTree));
            // The marks are dropped after every completed run, whichever option was used.
            MarkedNames.Clear();
        }
        catch (ThreadAbortException)
        {
        }
        catch (Exception ex)
        {
            // A run that fails, a size box that holds no number say, gives the window back as a
            // finished run does and says why; a window already closed has nothing to give back.
            if (mainForm.IsDisposed) return;
            mainForm.Invoke(new PanelVisibilityDelegate(this.HidePanels));
            mainForm.Invoke(new ControlToggleDelegate(this.EndRunEarly));
            mainForm.Invoke(new ControlStateDelegate(this.ResetControls));
            mainForm.Invoke(new MessageDelegate(this.ShowResultMessage), new object[] { ex.GetBaseException().Message, StringTable.ls(163105876) });
        }
    }

    /// <summary>
    /// The kinds are tested with separate ifs. Only the first kind shows the message passed in; the
    /// other two show fixed texts, and an unknown kind shows nothing.
    /// </summary>
    public void ShowResultMessage(string message, string kind)
    {
        if (kind == StringTable.ls(163105876))
        {
            MessageBox.Show(mainForm, message, StringTable.ls(163106079), MessageBoxButtons.OK);
        }
        if (kind == StringTable.ls(163106197))
        {
            MessageBox.Show(mainForm, StringTable.ls(163106299), StringTable.ls(163106079), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        if (kind == StringTable.ls(163105861))
        {
            MessageBox.Show(mainForm, StringTable.ls(163105905), StringTable.ls(163106079), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }

    internal void ClearMarked()
    {
        MarkedNames.Clear();
    }

    /// <summary>
    /// Stores the item details, then waits on the UI thread while the labels are redrawn, so the
    /// caller does not go on until they show.
    /// </summary>
    public void SetCurrentItem(string subject, long size, string folder)
    {
        CurrentItem = subject;
        ItemBytes = size;
        ItemPath = folder;
        mainForm.Invoke(new RefreshLabelsDelegate(this.RefreshItemLabels));
    }

    public void RefreshItemLabels()
    {
        mainForm.ItemLabel.Text = CurrentItem;
        // The size is shown in bytes followed by a suffix from the table.
        mainForm.ItemSizeLabel.Text = ItemBytes.ToString() + StringTable.ls(163105827);
        mainForm.ItemFolderLabel.Text = ItemPath;
    }

    /// <summary>
    /// These Request methods can be called from any thread. The Show and Hide methods they invoke
    /// change controls directly and must run on the UI thread.
    /// </summary>
    public void RequestShowPanels()
    {
        mainForm.Invoke(new PanelVisibilityDelegate(this.ShowPanels));
    }

    public void ShowPanels()
    {
        mainForm.CopiedLabel.Visible = true;
        mainForm.CopiedCountLabel.Visible = true;
        mainForm.CopiedItemsLabel.Visible = true;
    }

    public void RequestHidePanels()
    {
        mainForm.Invoke(new PanelVisibilityDelegate(this.HidePanels));
    }

    public void HidePanels()
    {
        mainForm.CopiedLabel.Visible = false;
        mainForm.CopiedCountLabel.Visible = false;
        mainForm.CopiedItemsLabel.Visible = false;
    }

    /// <summary>
    /// Blocks the caller until the UI thread has updated both the node and the counter label.
    /// </summary>
    public void SetProgressText(long value, string folder)
    {
        mainForm.Invoke(new ProgressTextDelegate(this.UpdateProgressText), new object[]
		{
			value,
			folder
		});
    }

    public void UpdateProgressText(long value, string folder)
    {
        // Writes to the node AddChildNodes created last, not to a node looked up by the folder's
        // name.
        FolderNode.Text = folder + StringTable.ls(163106110) + value.ToString() + StringTable.ls(163106262);
        mainForm.CopiedCountLabel.Text = value.ToString();
    }

    public void SetProgress(int progress)
    {
        mainForm.Invoke(new ProgressValueDelegate(this.UpdateProgress), new object[]
		{
			progress
		});
    }

    /// <summary>
    /// ProgressBar.Value throws if the value is outside the bar's Minimum to Maximum range;
    /// RunExport's percentages stay between 0 and 100.
    /// </summary>
    public void UpdateProgress(int progress)
    {
        mainForm.ProgressBar.Value = progress;
    }

    /// <summary>
    /// int.Parse throws on empty or non-numeric text; the caller's catch then ends the run with
    /// the error's message.
    /// </summary>
    public void ReadSplitSizeKb()
    {
        int result = int.Parse(mainForm.WholeFileSizeBox.Text);
        SplitSizeKb = result;
    }

    /// <summary>
    /// Same rule as ReadSplitSizeKb, for the per-folder size box.
    /// </summary>
    public void ReadChunkSizeKb()
    {
        int result = int.Parse(mainForm.EachFolderSizeBox.Text);
        SplitSizeKb = result;
    }

    /// <summary>
    /// Same rule as ReadSplitSizeKb, for the limit box.
    /// </summary>
    public void ReadLimitKb()
    {
        int result = int.Parse(mainForm.LimitBox.Text);
        SplitSizeKb = result;
    }

    public void ClearInfoLabels()
    {
        mainForm.ResultFileLabel.Text = string.Empty;
        mainForm.ResultSizeLabel.Text = string.Empty;
        mainForm.ResultItemsLabel.Text = string.Empty;
    }

    /// <summary>
    /// Undoes DisableControls and also zeroes the bar and re-enables the three options.
    /// FoldersBesideButton is shown again by EnableFolderTree, not here.
    /// </summary>
    public void ResetControls()
    {
        mainForm.ItemSizeLabel.Text = string.Empty;
        mainForm.NextButton.Enabled = true;
        mainForm.SplitButton.Enabled = true;
        mainForm.ProgressBar.Value = 0;
        mainForm.WholeFileSizeBox.Enabled = true;
        mainForm.EachFolderSizeBox.Enabled = true;
        mainForm.LimitBox.Enabled = true;
        mainForm.WholeFileOption.Enabled = true;
        mainForm.EachFolderOption.Enabled = true;
        mainForm.MarkedFoldersOption.Enabled = true;
        mainForm.OpenButton.Enabled = true;
        mainForm.ResultTree.Enabled = true;
    }

    /// <summary>
    /// The three export options are not disabled here; ResetControls enables them afterwards.
    /// </summary>
    public void DisableControls()
    {
        mainForm.FoldersBesideButton.Visible = false;
        mainForm.NextButton.Enabled = false;
        mainForm.SplitButton.Enabled = false;
        mainForm.WholeFileSizeBox.Enabled = false;
        mainForm.EachFolderSizeBox.Enabled = false;
        mainForm.LimitBox.Enabled = false;
        mainForm.OpenButton.Enabled = false;
        mainForm.ResultTree.Enabled = false;
    }

    public void ShowCancelControls()
    {
        mainForm.CancelSplitButton.Visible = true;
        mainForm.SplittingLabel.Visible = true;
    }

    public void HideCancelControls()
    {
        mainForm.CancelSplitButton.Visible = false;
        mainForm.SplittingLabel.Visible = false;
    }

    public void ShowProgressControls()
    {
        mainForm.WorkingLabel.Visible = true;
        mainForm.WaitLabel.Visible = true;
        mainForm.ProgressBar.Visible = true;
    }

    public void HideProgressControls()
    {
        mainForm.WaitLabel.Visible = false;
        mainForm.ProgressBar.Visible = false;
        mainForm.WorkingLabel.Visible = false;
    }

    /// <summary>
    /// Hides what a run shows while it works and gives the folder tree back, for a run that ends
    /// before its last step: cancelled, with nothing marked, or failed.
    /// </summary>
    public void EndRunEarly()
    {
        HideCancelControls();
        HideProgressControls();
        EnableFolderTree();
    }

    /// <summary>
    /// Duplicates are added again without any check.
    /// </summary>
    internal void AddMarkedItem(string id)
    {
        MarkedNames.Add(id);
    }

    /// <summary>
    /// ArrayList.Remove removes only the first matching entry and does nothing when the name is
    /// absent.
    /// </summary>
    internal void RemoveMarkedItem(string id)
    {
        MarkedNames.Remove(id);

    }

    /// <summary>
    /// Also shows the button that DisableControls hid.
    /// </summary>
    internal void EnableFolderTree()
    {
        mainForm.FolderTree.Enabled = true;
        mainForm.FoldersBesideButton.Visible = true;
    }

    internal void DisableFolderTree()
    {
        mainForm.FolderTree.Enabled = false;
    }

    /// <summary>
    /// Clears the earlier result nodes and moves to tab 2 so new results are visible as they
    /// arrive.
    /// </summary>
    internal void ResetSelectedTree()
    {
        mainForm.ResultTree.Nodes.Clear();
        mainForm.Tabs.SelectedIndex = 2;
    }

    internal void ShowFirstTab()
    {
        mainForm.Tabs.SelectedIndex = 1;
    }

    /// <summary>
    /// Has an empty body; RunExport invokes it as a plain round trip to the UI thread.
    /// </summary>
    public void DoNothing()
    {

    }

    /// <summary>
    /// With newFile true a new top node is added to the selected-folders tree; otherwise the folder
    /// goes under every existing top node whose text equals fileNode, so a missing match adds
    /// nothing and duplicates add it more than once.
    /// </summary>
    public void AddRootNode(string folder, bool newFile, ArrayList subfolders, long size, string fileNode)
    {
        if (newFile)
        {
            // The new node is kept in PendingNode after it has been added.
            PendingNode = new TreeNode(folder);
            mainForm.Invoke(new AddNodeDelegate(this.AddTreeNode), new object[]
            {
                PendingNode
            });
        }
        else
        {
            // The top nodes are read on the calling thread, and each match is handed to the UI
            // thread with its own blocking Invoke.
            foreach (TreeNode current in mainForm.ResultTree.Nodes)
            {
                if (current.Text == fileNode)
                {
                    mainForm.Invoke(new AddChildrenDelegate(this.AddChildNodes), new object[]
                        {
                        folder,
                        current,
                        subfolders,
                        size
                        });
                }
            }
        }
    }

    /// <summary>
    /// Top nodes use image 0, the same image as the store node in the folder tree.
    /// </summary>
    public void AddTreeNode(TreeNode oTreeNode)
    {
        Application.DoEvents();
        mainForm.ResultTree.Nodes.Add(oTreeNode);
        oTreeNode.ImageIndex = 0;
        oTreeNode.SelectedImageIndex = 0;
    }

    /// <summary>
    /// Creates one node for the folder with its size in the text, and adds a plain child node for
    /// each subfolder entry, using ToString for the text.
    /// </summary>
    public void AddChildNodes(string folder, TreeNode parent, ArrayList subfolders, long size)
    {
        Application.DoEvents();
	    // FolderNode is replaced here on each call, which redirects any later UpdateProgressText
	    // to this node.
	    FolderNode = new TreeNode(folder + StringTable.ls(163106110) + size + StringTable.ls(163106015));
        parent.Nodes.Add(FolderNode);
        // Expands the parent so the new folder is visible right away.
        parent.Expand();
        if (subfolders.Count > 0)
        {
            foreach (object current in subfolders)
            {
                TreeNode treeNode = new TreeNode(current.ToString());
                FolderNode.Nodes.Add(treeNode);
                treeNode.ImageIndex = 1;
                treeNode.SelectedImageIndex = 1;
            }
        }
        FolderNode.ImageIndex = 1;
        FolderNode.SelectedImageIndex = 1;
    }

    /// <summary>
    /// Builds the path as target, separator, baseName and an extension from the table, then fills
    /// the result labels from that file.
    /// </summary>
    internal void BeginExport(string baseName, string folder, string target, bool labelsOnly)
    {
        string path = string.Empty;
        double size = 0.0;
        int itemCount = 0;
        try
        {
            path = target + StringTable.ls(163106054) + baseName + StringTable.ls(163106006);
            // A non-null progressForm means a window is already open, so the call returns without
            // doing anything.
            if (progressForm == null)
            {
                progressForm = new ProgressForm(this);
                // The tabs stay disabled until CloseProgressForm runs.
                mainForm.Tabs.Enabled = false;
            }
            else
            {
                return;
            }
            mainForm.ResultFileLabel.Text = baseName + StringTable.ls(163106006);
            size = exporter.GetFileSize(path);
            // Converts bytes to megabytes, as ShowLoadedTree does, so a 3145728-byte file shows as
            // 3.
            size /= 1048576.0;
            mainForm.ResultSizeLabel.Text = size.ToString(StringTable.ls(163106089)) + StringTable.ls(163105987);
            itemCount = exporter.CountFileItems(path);
            mainForm.ResultItemsLabel.Text = itemCount.ToString();
            // When labelsOnly is true the window is released at once without being shown, after only
            // the labels are filled.
            if (labelsOnly)
            {
                CloseProgressForm();
            }
            else
            {
                Application.DoEvents();
                // The window is shown without blocking, before its contents are filled, so rows
                // appear as they are added.
                progressForm.Show(mainForm);
                exporter.ShowFileContents(path, folder);

                Application.DoEvents();

		    }
        }
       catch (Exception)
        {
            // A window that failed before it showed is released here; one that shows releases
            // itself when it closes.
            if (progressForm != null && !progressForm.Visible) CloseProgressForm();
        }
    }

    /// <summary>
    /// Only clears the reference and re-enables the tabs; it neither closes nor disposes the
    /// window.
    /// </summary>
    public void CloseProgressForm()
    {
        progressForm = null;
        mainForm.Tabs.Enabled = true;
    }
  
    /// <summary>
    /// Moves the nodes out of both main-form trees into the dialog, because a TreeNode can belong
    /// to only one tree; the dialog gives them back when it closes.
    /// </summary>
    public void ShowTreeDialog()
    {
        try
        {
            treeForm = new TreeForm(mainForm);
            TreeNode[] mainNodes = new TreeNode[mainForm.FolderTree.Nodes.Count];
            // Copying into an array first keeps the node references after Clear empties the
            // collection, and clearing before AddRange frees each node for its new tree.
            mainForm.FolderTree.Nodes.CopyTo(mainNodes, 0);
            mainForm.FolderTree.Nodes.Clear();
            treeForm.LeftTree.Nodes.AddRange(mainNodes);
            TreeNode[] selectedNodes = new TreeNode[mainForm.ResultTree.Nodes.Count];
            mainForm.ResultTree.Nodes.CopyTo(selectedNodes, 0);
            mainForm.ResultTree.Nodes.Clear();
            treeForm.RightTree.Nodes.AddRange(selectedNodes);
            // ShowDialog blocks until the dialog closes, so Dispose runs only after that.
            treeForm.ShowDialog(mainForm);
            treeForm.Dispose();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Each Configure method replaces all columns. AutoSizeMode None keeps their widths from
    /// resizing to fit the content.
    /// </summary>
    public void ConfigureItemGrid()
    {
        progressForm.DataGrid.Columns.Clear();
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106045), StringTable.ls(163106027));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106020), StringTable.ls(163105938));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163105920), StringTable.ls(163105974));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163105959), StringTable.ls(163106645));
        progressForm.DataGrid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
    }

    /// <summary>
    /// Adds a row holding the name, then sets cells 1 to 3 by index, so it needs a grid with four
    /// columns such as ConfigureItemGrid sets up. Position must be the index of the new row, which
    /// means rows are added from 0 on an empty grid; position 0 shows 1 in the footer.
    /// </summary>
    public void AddItemRow(string name, string count, string msgclass, string size, int position)
    {
        int num = position + 1;
        Application.DoEvents();
        progressForm.FooterLabel.Text = num.ToString();
        progressForm.DataGrid.Rows.Add(new object[]
		{
			name
		});
        progressForm.DataGrid.Rows[position].Cells[1].Value = count;
        progressForm.DataGrid.Rows[position].Cells[2].Value = msgclass;
        progressForm.DataGrid.Rows[position].Cells[3].Value = size + StringTable.ls(163106638);
        Application.DoEvents();
    }

    public void ConfigureFolderGrid()
    {
        progressForm.DataGrid.Columns.Clear();
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106680), StringTable.ls(163106669));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106588), StringTable.ls(163106575));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106609), StringTable.ls(163106595));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106771), StringTable.ls(163106754));
        progressForm.DataGrid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
    }

    /// <summary>
    /// Same row rules as AddItemRow. It sets four cells, so it needs a four-column grid.
    /// </summary>
    public void AddSummaryRow(string attachment, string size, string from, string sent, int position)
    {
        int num = position + 1;
        Application.DoEvents();
        progressForm.FooterLabel.Text = num.ToString();
        progressForm.DataGrid.Rows.Add(new object[]
		{
			attachment
		});
        progressForm.DataGrid.Rows[position].Cells[1].Value = size;
        progressForm.DataGrid.Rows[position].Cells[2].Value = from;
        progressForm.DataGrid.Rows[position].Cells[3].Value = sent;
        Application.DoEvents();
    }

    /// <summary>
    /// Sets up three columns, the width AddSizedRow fills.
    /// </summary>
    public void ConfigureThreeColumnGrid()
    {
        progressForm.DataGrid.Columns.Clear();
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106803), StringTable.ls(163106785));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106714), StringTable.ls(163105938));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106701), StringTable.ls(163106751));
        progressForm.DataGrid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
    }

    /// <summary>
    /// Sets cells 1 and 2 by index, so the grid needs at least three columns. Position must match
    /// the index of the new row.
    /// </summary>
    public void AddSizedRow(string name, string count, string size, int position)
    {
        int num = position + 1;
        Application.DoEvents();
        progressForm.FooterLabel.Text = num.ToString();
        progressForm.DataGrid.Rows.Add(new object[]
		{
			name
		});
        progressForm.DataGrid.Rows[position].Cells[1].Value = count;
        progressForm.DataGrid.Rows[position].Cells[2].Value = size;
        Application.DoEvents();
    }

    /// <summary>
    /// Sets up four columns, a width that AddDetailRow and AddSummaryRow can fill.
    /// </summary>
    public void ConfigureSizedGrid()
    {
        progressForm.DataGrid.Columns.Clear();
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106714), StringTable.ls(163105938));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106732), StringTable.ls(163106397));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106380), StringTable.ls(163106429));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106412), StringTable.ls(163106334));
        progressForm.DataGrid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
    }

    /// <summary>
    /// Same row rules as AddItemRow, with four cells.
    /// </summary>
    public void AddDetailRow(string folder, string subject, string from, string infolder, int position)
    {
        int num = position + 1;
        Application.DoEvents();
        progressForm.FooterLabel.Text = num.ToString();
        progressForm.DataGrid.Rows.Add(new object[]
		{
			folder
		});
        progressForm.DataGrid.Rows[position].Cells[1].Value = subject;
        progressForm.DataGrid.Rows[position].Cells[2].Value = from;
        progressForm.DataGrid.Rows[position].Cells[3].Value = infolder;
        Application.DoEvents();
    }

    /// <summary>
    /// Sets up two columns, the width AddShortRow fills.
    /// </summary>
    public void ConfigureTwoColumnGrid()
    {
        progressForm.DataGrid.Columns.Clear();
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106714), StringTable.ls(163105938));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106319), StringTable.ls(163106353));
        progressForm.DataGrid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
    }

    /// <summary>
    /// Only cell 1 is set after the first, so a two-column grid is enough.
    /// </summary>
    public void AddShortRow(string folder, string criteria, int position)
    {
        int num = position + 1;
        Application.DoEvents();
        progressForm.FooterLabel.Text = num.ToString();
        progressForm.DataGrid.Rows.Add(new object[]
		{
			folder
		});
        progressForm.DataGrid.Rows[position].Cells[1].Value = criteria;
        Application.DoEvents();
    }

    /// <summary>
    /// Sets up five columns, the width AddFullRow fills.
    /// </summary>
    public void ConfigureFiveColumnGrid()
    {
        progressForm.DataGrid.Columns.Clear();
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106714), StringTable.ls(163105938));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106341), StringTable.ls(163106517));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106496), StringTable.ls(163106547));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106528), StringTable.ls(163106451));
        progressForm.DataGrid.Columns.Add(StringTable.ls(163106488), StringTable.ls(163106476));
        progressForm.DataGrid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        progressForm.DataGrid.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
    }

    /// <summary>
    /// Sets cells 1 to 4, so the grid needs five columns. Cell 3 gets a suffix from the table.
    /// </summary>
    public void AddFullRow(string folder, string subject, string from, string sent, string when, int position)
    {
        int num = position + 1;
        Application.DoEvents();
        progressForm.FooterLabel.Text = num.ToString();
        progressForm.DataGrid.Rows.Add(new object[]
		{
			folder
		});
        progressForm.DataGrid.Rows[position].Cells[1].Value = subject;
        progressForm.DataGrid.Rows[position].Cells[2].Value = from;
        progressForm.DataGrid.Rows[position].Cells[3].Value = sent + StringTable.ls(163103071);
        progressForm.DataGrid.Rows[position].Cells[4].Value = when;
        Application.DoEvents();
    }
    
    /// <summary>
    /// If the folder is in the list, the list is cleared and the folder added back, leaving only
    /// that name. If it is absent, or the list is empty, nothing changes.
    /// </summary>
    public void ToggleMarkedItem(string folder)
    {
        try
        {
            int num = 0;
            string value = string.Empty;
            foreach (object current in this.MarkedNames)
            {
                value = current.ToString();
                if (folder == value)
                {
                    num = 1;
                    // The break right after Clear is needed, because moving the ArrayList
                    // enumerator on after the list has changed throws.
                    this.MarkedNames.Clear();
                    break;
                }
                else
                {
                    continue;
                }
            }
            if (num == 1)
            {
                this.MarkedNames.Add(folder);
            }
        }
        catch (Exception)
        {
        }
    }
}
