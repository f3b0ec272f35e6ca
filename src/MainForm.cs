/*
 * Main window that hands each user action to a loader built around it. Clicks and tree events each
 * wrap the loader in a command and run it, passing node text or the chosen output folder along.
 * The form itself keeps only that folder and the thread of the running split. The split runs on a
 * background thread so the window keeps responding, and Cancel aborts that thread before the
 * loader resets the view.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// The main window: the source folders on the left, and three pages for the file, the split and
/// the result. Every action goes through the loader's commands.
/// </summary>
public sealed class MainForm : System.Windows.Forms.Form
{
    /// <summary>
    /// These are public so that other classes, such as the loader that is handed this form, can
    /// reach the controls.
    /// </summary>
    public System.Windows.Forms.TreeView FolderTree;
    public System.Windows.Forms.TreeView ResultTree;
    public System.Windows.Forms.ProgressBar ProgressBar;
    public System.Windows.Forms.Label WorkingLabel;
    public System.Windows.Forms.Label WaitLabel;
    public System.Windows.Forms.TabControl Tabs;
    public System.Windows.Forms.Button OpenButton;
    public System.Windows.Forms.OpenFileDialog SourceFileDialog;
    public System.Windows.Forms.FolderBrowserDialog OutputFolderDialog;
    public System.Windows.Forms.TextBox FileNameBox;
    public System.Windows.Forms.Label KindLabel;
    public System.Windows.Forms.Label NameLabel;
    public System.Windows.Forms.Label SizeLabel;
    public System.Windows.Forms.Label ItemsLabel;
    public System.Windows.Forms.Button NextButton;
    public System.Windows.Forms.RadioButton WholeFileOption;
    public System.Windows.Forms.RadioButton EachFolderOption;
    public System.Windows.Forms.RadioButton MarkedFoldersOption;
    public System.Windows.Forms.TextBox WholeFileSizeBox;
    public System.Windows.Forms.TextBox EachFolderSizeBox;
    public System.Windows.Forms.TextBox LimitBox;
    public System.Windows.Forms.Button MarkedButton;
    public System.Windows.Forms.Button SplitButton;
    public System.Windows.Forms.Label ResultFileLabel;
    public System.Windows.Forms.Label ResultSizeLabel;
    public System.Windows.Forms.Label ResultItemsLabel;
    public System.Windows.Forms.Label ItemLabel;
    public System.Windows.Forms.Label ItemSizeLabel;
    public System.Windows.Forms.Label ItemFolderLabel;
    public System.Windows.Forms.Label CopiedLabel;
    public System.Windows.Forms.Label CopiedCountLabel;
    public System.Windows.Forms.Label CopiedItemsLabel;
    public System.Windows.Forms.Label SplittingLabel;
    public System.Windows.Forms.Button FoldersBesideButton;
    public System.Windows.Forms.Button CancelSplitButton;
    private System.Windows.Forms.Panel statusPanel;
    private System.Windows.Forms.TabPage fileTab;
    private System.Windows.Forms.TabPage splitTab;
    private System.Windows.Forms.TabPage resultTab;
    private System.ComponentModel.IContainer components = null;
    private PstLoader loader;
    /// <summary>
    /// Output folder of the last split, with the separator after it; the result tree's files are
    /// read back from there.
    /// </summary>
    private string target = string.Empty;
    /// <summary>
    /// This is the thread of the last split started, and Cancel aborts it.
    /// </summary>
    private Thread splitThread;

    public MainForm()
    {
        InitializeComponent();
        // The loader is built after InitializeComponent, so it gets a form whose controls already
        // exist.
        loader = new PstLoader(this);
    }

    private void OpenButton_Click(object sender, EventArgs e)
    {
        new BasicCommand(loader).Execute();
    }

    private void NextButton_Click(object sender, EventArgs e)
    {
        new AltCommand(loader).Execute();
    }

    private void MarkedButton_Click(object sender, EventArgs e)
    {
        new DefaultCommand(loader).Execute();
    }

    /// <summary>
    /// The store node stands for every folder: it alone stays marked, and RunExport then splits
    /// every folder.
    /// </summary>
    private void FolderTree_AfterCheck(object sender, TreeViewEventArgs e)
    {
        // Only the store node has no parent. Unchecking it clears every mark rather than unmarking
        // one folder.
        if (e.Node.Parent == null)
        {
            if (e.Node.Checked)
            {
                new TextCommand(loader, StringTable.ls(163106179)).Execute();
                loader.ToggleMarkedItem(StringTable.ls(163106179));
            }
            else
            {
                loader.ClearMarked();
            }
        }
        else if (e.Node.Checked)
        {
            // A folder is marked or unmarked by its node text.
            new TextCommand(loader, e.Node.Text).Execute();
        }
        else
        {
            new PostTextCommand(loader, e.Node.Text).Execute();
        }
    }

    private void SplitButton_Click(object sender, EventArgs e)
    {
        // If the folder choice is cancelled, a message is shown, nothing starts and target keeps
        // its old value.
        if (OutputFolderDialog.ShowDialog(this) != DialogResult.OK)
        {
            loader.ShowResultMessage(string.Empty, StringTable.ls(163105861));
            return;
        }
        // The separator is added here, so a chosen "D:\Split" becomes "D:\Split\" and names can be
        // appended to it directly.
        target = OutputFolderDialog.SelectedPath + Path.DirectorySeparatorChar;
        splitThread = new Thread(new ThreadStart(new NamedCommand(loader, target).Execute));
        // As a background thread, it does not keep the process alive once the window closes.
        splitThread.IsBackground = true;
        splitThread.Start();
    }

    private void CancelSplitButton_Click(object sender, EventArgs e)
    {
        // The split stops wherever it is, and then the loader restores the controls and ends the
        // run.
        splitThread.Abort();
        loader.ResetControls();
        loader.EndRunEarly();
    }

    private void FoldersBesideButton_Click(object sender, EventArgs e)
    {
        loader.ShowTreeDialog();
    }

    private void ResultTree_AfterSelect(object sender, TreeViewEventArgs e)
    {
        if (e.Node.Parent == null) new OptionedCommand(loader, e.Node.Text, string.Empty, target, true).Execute();
    }

    private void ResultTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        // Files are top-level nodes and their folders are the next level. A double-click on a file
        // passes an empty folder name, one on a folder passes its file's text and its own, and
        // deeper nodes do nothing.
        if (e.Node.Parent == null) new OptionedCommand(loader, e.Node.Text, string.Empty, target, false).Execute();
        else if (e.Node.Parent.Parent == null) new OptionedCommand(loader, e.Node.Parent.Text, e.Node.Text, target, false).Execute();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null)) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Sets position, width and text, adds the control to parent and returns it, so a control is
    /// made, placed and kept in one statement. Its height stays the control's default.
    /// </summary>
    private static T Place<T>(T control, Control parent, int x, int y, int width, string text) where T : Control
    {
        control.Location = new System.Drawing.Point(x, y);
        control.Width = width;
        control.Text = text;
        parent.Controls.Add(control);
        return control;
    }

    /// <summary>
    /// Tabs is added first and the status panel last. Docking lays out the last added control
    /// first, so the panel spans the full bottom, the tree takes the left of what remains and the
    /// tabs fill the rest.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.FolderTree = new System.Windows.Forms.TreeView();
        this.statusPanel = new System.Windows.Forms.Panel();
        this.Tabs = new System.Windows.Forms.TabControl();
        this.fileTab = new System.Windows.Forms.TabPage("File");
        this.splitTab = new System.Windows.Forms.TabPage("Split");
        this.resultTab = new System.Windows.Forms.TabPage("Result");
        this.SourceFileDialog = new System.Windows.Forms.OpenFileDialog();
        this.OutputFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
        this.SuspendLayout();

        this.FolderTree.CheckBoxes = true;
        this.FolderTree.Dock = System.Windows.Forms.DockStyle.Left;
        this.FolderTree.Width = 280;
        this.FolderTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.FolderTree_AfterCheck);

        this.statusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.statusPanel.Height = 30;
        this.WorkingLabel = Place(new System.Windows.Forms.Label(), this.statusPanel, 5, 8, 80, "Working");
        this.ProgressBar = Place(new System.Windows.Forms.ProgressBar(), this.statusPanel, 90, 5, 500, string.Empty);
        this.WaitLabel = Place(new System.Windows.Forms.Label(), this.statusPanel, 600, 8, 150, "please wait");
        this.WorkingLabel.Visible = false;
        this.ProgressBar.Visible = false;
        this.WaitLabel.Visible = false;

        this.Tabs.Dock = System.Windows.Forms.DockStyle.Fill;
        this.Tabs.TabPages.Add(this.fileTab);
        this.Tabs.TabPages.Add(this.splitTab);
        this.Tabs.TabPages.Add(this.resultTab);

        this.OpenButton = Place(new System.Windows.Forms.Button(), this.fileTab, 10, 10, 80, "Open");
        this.OpenButton.Click += new System.EventHandler(this.OpenButton_Click);
        this.FileNameBox = Place(new System.Windows.Forms.TextBox(), this.fileTab, 100, 12, 360, string.Empty);
        this.FileNameBox.ReadOnly = true;
        Place(new System.Windows.Forms.Label(), this.fileTab, 10, 50, 80, "Kind");
        this.KindLabel = Place(new System.Windows.Forms.Label(), this.fileTab, 100, 50, 360, string.Empty);
        Place(new System.Windows.Forms.Label(), this.fileTab, 10, 75, 80, "Name");
        this.NameLabel = Place(new System.Windows.Forms.Label(), this.fileTab, 100, 75, 360, string.Empty);
        Place(new System.Windows.Forms.Label(), this.fileTab, 10, 100, 80, "Size");
        this.SizeLabel = Place(new System.Windows.Forms.Label(), this.fileTab, 100, 100, 360, string.Empty);
        Place(new System.Windows.Forms.Label(), this.fileTab, 10, 125, 80, "Items");
        this.ItemsLabel = Place(new System.Windows.Forms.Label(), this.fileTab, 100, 125, 360, string.Empty);
        this.NextButton = Place(new System.Windows.Forms.Button(), this.fileTab, 10, 160, 80, "Next");
        this.NextButton.Click += new System.EventHandler(this.NextButton_Click);

        this.WholeFileOption = Place(new System.Windows.Forms.RadioButton(), this.splitTab, 10, 10, 220, "Whole file by size (KB)");
        this.WholeFileSizeBox = Place(new System.Windows.Forms.TextBox(), this.splitTab, 240, 10, 80, "1024");
        this.EachFolderOption = Place(new System.Windows.Forms.RadioButton(), this.splitTab, 10, 40, 220, "Each folder by size (KB)");
        this.EachFolderSizeBox = Place(new System.Windows.Forms.TextBox(), this.splitTab, 240, 40, 80, "1024");
        this.MarkedFoldersOption = Place(new System.Windows.Forms.RadioButton(), this.splitTab, 10, 70, 220, "The marked folders");
        this.WholeFileOption.Enabled = false;
        this.EachFolderOption.Enabled = false;
        this.MarkedFoldersOption.Enabled = false;
        Place(new System.Windows.Forms.Label(), this.splitTab, 10, 103, 220, "Limit (KB)");
        this.LimitBox = Place(new System.Windows.Forms.TextBox(), this.splitTab, 240, 100, 80, "1024");
        this.MarkedButton = Place(new System.Windows.Forms.Button(), this.splitTab, 10, 135, 110, "Marked folders");
        this.MarkedButton.Click += new System.EventHandler(this.MarkedButton_Click);
        this.SplitButton = Place(new System.Windows.Forms.Button(), this.splitTab, 10, 170, 110, "Split");
        this.SplitButton.Click += new System.EventHandler(this.SplitButton_Click);

        this.ResultTree = Place(new System.Windows.Forms.TreeView(), this.resultTab, 5, 5, 220, string.Empty);
        this.ResultTree.Height = 330;
        this.ResultTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ResultTree_AfterSelect);
        this.ResultTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.ResultTree_NodeMouseDoubleClick);
        Place(new System.Windows.Forms.Label(), this.resultTab, 235, 10, 80, "File");
        this.ResultFileLabel = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 10, 150, string.Empty);
        Place(new System.Windows.Forms.Label(), this.resultTab, 235, 35, 80, "Size");
        this.ResultSizeLabel = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 35, 150, string.Empty);
        Place(new System.Windows.Forms.Label(), this.resultTab, 235, 60, 80, "Items");
        this.ResultItemsLabel = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 60, 150, string.Empty);
        Place(new System.Windows.Forms.Label(), this.resultTab, 235, 100, 80, "Item");
        this.ItemLabel = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 100, 150, string.Empty);
        Place(new System.Windows.Forms.Label(), this.resultTab, 235, 125, 80, "Size");
        this.ItemSizeLabel = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 125, 150, string.Empty);
        Place(new System.Windows.Forms.Label(), this.resultTab, 235, 150, 80, "Folder");
        this.ItemFolderLabel = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 150, 150, string.Empty);
        this.CopiedLabel = Place(new System.Windows.Forms.Label(), this.resultTab, 235, 185, 80, "Copied");
        this.CopiedCountLabel = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 185, 50, string.Empty);
        this.CopiedItemsLabel = Place(new System.Windows.Forms.Label(), this.resultTab, 370, 185, 100, "items");
        this.CopiedLabel.Visible = false;
        this.CopiedCountLabel.Visible = false;
        this.CopiedItemsLabel.Visible = false;
        this.SplittingLabel = Place(new System.Windows.Forms.Label(), this.resultTab, 235, 220, 80, "Splitting");
        this.CancelSplitButton = Place(new System.Windows.Forms.Button(), this.resultTab, 320, 215, 80, "Cancel");
        this.CancelSplitButton.Click += new System.EventHandler(this.CancelSplitButton_Click);
        this.FoldersBesideButton = Place(new System.Windows.Forms.Button(), this.resultTab, 235, 255, 165, "Folders beside result");
        this.FoldersBesideButton.Click += new System.EventHandler(this.FoldersBesideButton_Click);
        this.SplittingLabel.Visible = false;
        this.CancelSplitButton.Visible = false;
        this.FoldersBesideButton.Visible = false;

        this.ClientSize = new System.Drawing.Size(780, 420);
        this.Controls.Add(this.Tabs);
        this.Controls.Add(this.FolderTree);
        this.Controls.Add(this.statusPanel);
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Mailbox file splitter";
        this.ResumeLayout(false);
    }
}
