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
    public System.Windows.Forms.TreeView FileSpltr;
    public System.Windows.Forms.TreeView MyOptionsFreezer;
    public System.Windows.Forms.ProgressBar he;
    public System.Windows.Forms.Label gu;
    public System.Windows.Forms.Label ib;
    public System.Windows.Forms.TabControl hg;
    public System.Windows.Forms.Button hj;
    public System.Windows.Forms.OpenFileDialog fz;
    public System.Windows.Forms.FolderBrowserDialog OutputFolderDialog;
    public System.Windows.Forms.TextBox ga;
    public System.Windows.Forms.Label ht;
    public System.Windows.Forms.Label hv;
    public System.Windows.Forms.Label hr;
    public System.Windows.Forms.Label hw;
    public System.Windows.Forms.Button gb;
    public System.Windows.Forms.RadioButton hb;
    public System.Windows.Forms.RadioButton hd;
    public System.Windows.Forms.RadioButton hc;
    public System.Windows.Forms.TextBox gt;
    public System.Windows.Forms.TextBox gq;
    public System.Windows.Forms.TextBox gm;
    public System.Windows.Forms.Button MarkedButton;
    public System.Windows.Forms.Button hf;
    public System.Windows.Forms.Label ih;
    public System.Windows.Forms.Label ij;
    public System.Windows.Forms.Label il;
    public System.Windows.Forms.Label gv;
    public System.Windows.Forms.Label gx;
    public System.Windows.Forms.Label ha;
    public System.Windows.Forms.Label hy;
    public System.Windows.Forms.Label hz;
    public System.Windows.Forms.Label ip;
    public System.Windows.Forms.Label ia;
    public System.Windows.Forms.Button ie;
    public System.Windows.Forms.Button ic;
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
    private Thread splitThread;

    public MainForm()
    {
        InitializeComponent();
        loader = new PstLoader(this);
    }

    private void hj_Click(object sender, EventArgs e)
    {
        new BasicCommand(loader).Execute();
    }

    private void gb_Click(object sender, EventArgs e)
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
    private void FileSpltr_AfterCheck(object sender, TreeViewEventArgs e)
    {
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
            new TextCommand(loader, e.Node.Text).Execute();
        }
        else
        {
            new PostTextCommand(loader, e.Node.Text).Execute();
        }
    }

    private void hf_Click(object sender, EventArgs e)
    {
        if (OutputFolderDialog.ShowDialog(this) != DialogResult.OK)
        {
            loader.ShowResultMessage(string.Empty, StringTable.ls(163105861));
            return;
        }
        target = OutputFolderDialog.SelectedPath + Path.DirectorySeparatorChar;
        splitThread = new Thread(new ThreadStart(new NamedCommand(loader, target).Execute));
        splitThread.IsBackground = true;
        splitThread.Start();
    }

    private void ic_Click(object sender, EventArgs e)
    {
        splitThread.Abort();
        loader.ResetControls();
        loader.EndRunEarly();
    }

    private void ie_Click(object sender, EventArgs e)
    {
        loader.ShowTreeDialog();
    }

    private void MyOptionsFreezer_AfterSelect(object sender, TreeViewEventArgs e)
    {
        if (e.Node.Parent == null) new OptionedCommand(loader, e.Node.Text, string.Empty, target, true).Execute();
    }

    private void MyOptionsFreezer_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        if (e.Node.Parent == null) new OptionedCommand(loader, e.Node.Text, string.Empty, target, false).Execute();
        else if (e.Node.Parent.Parent == null) new OptionedCommand(loader, e.Node.Parent.Text, e.Node.Text, target, false).Execute();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null)) components.Dispose();
        base.Dispose(disposing);
    }

    private static T Place<T>(T control, Control parent, int x, int y, int width, string text) where T : Control
    {
        control.Location = new System.Drawing.Point(x, y);
        control.Width = width;
        control.Text = text;
        parent.Controls.Add(control);
        return control;
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.FileSpltr = new System.Windows.Forms.TreeView();
        this.statusPanel = new System.Windows.Forms.Panel();
        this.hg = new System.Windows.Forms.TabControl();
        this.fileTab = new System.Windows.Forms.TabPage("File");
        this.splitTab = new System.Windows.Forms.TabPage("Split");
        this.resultTab = new System.Windows.Forms.TabPage("Result");
        this.fz = new System.Windows.Forms.OpenFileDialog();
        this.OutputFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
        this.SuspendLayout();

        this.FileSpltr.CheckBoxes = true;
        this.FileSpltr.Dock = System.Windows.Forms.DockStyle.Left;
        this.FileSpltr.Width = 280;
        this.FileSpltr.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.FileSpltr_AfterCheck);

        this.statusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.statusPanel.Height = 30;
        this.gu = Place(new System.Windows.Forms.Label(), this.statusPanel, 5, 8, 80, "Working");
        this.he = Place(new System.Windows.Forms.ProgressBar(), this.statusPanel, 90, 5, 500, string.Empty);
        this.ib = Place(new System.Windows.Forms.Label(), this.statusPanel, 600, 8, 150, "please wait");
        this.gu.Visible = false;
        this.he.Visible = false;
        this.ib.Visible = false;

        this.hg.Dock = System.Windows.Forms.DockStyle.Fill;
        this.hg.TabPages.Add(this.fileTab);
        this.hg.TabPages.Add(this.splitTab);
        this.hg.TabPages.Add(this.resultTab);

        this.hj = Place(new System.Windows.Forms.Button(), this.fileTab, 10, 10, 80, "Open");
        this.hj.Click += new System.EventHandler(this.hj_Click);
        this.ga = Place(new System.Windows.Forms.TextBox(), this.fileTab, 100, 12, 360, string.Empty);
        this.ga.ReadOnly = true;
        Place(new System.Windows.Forms.Label(), this.fileTab, 10, 50, 80, "Kind");
        this.ht = Place(new System.Windows.Forms.Label(), this.fileTab, 100, 50, 360, string.Empty);
        Place(new System.Windows.Forms.Label(), this.fileTab, 10, 75, 80, "Name");
        this.hv = Place(new System.Windows.Forms.Label(), this.fileTab, 100, 75, 360, string.Empty);
        Place(new System.Windows.Forms.Label(), this.fileTab, 10, 100, 80, "Size");
        this.hr = Place(new System.Windows.Forms.Label(), this.fileTab, 100, 100, 360, string.Empty);
        Place(new System.Windows.Forms.Label(), this.fileTab, 10, 125, 80, "Items");
        this.hw = Place(new System.Windows.Forms.Label(), this.fileTab, 100, 125, 360, string.Empty);
        this.gb = Place(new System.Windows.Forms.Button(), this.fileTab, 10, 160, 80, "Next");
        this.gb.Click += new System.EventHandler(this.gb_Click);

        this.hb = Place(new System.Windows.Forms.RadioButton(), this.splitTab, 10, 10, 220, "Whole file by size (KB)");
        this.gt = Place(new System.Windows.Forms.TextBox(), this.splitTab, 240, 10, 80, "1024");
        this.hd = Place(new System.Windows.Forms.RadioButton(), this.splitTab, 10, 40, 220, "Each folder by size (KB)");
        this.gq = Place(new System.Windows.Forms.TextBox(), this.splitTab, 240, 40, 80, "1024");
        this.hc = Place(new System.Windows.Forms.RadioButton(), this.splitTab, 10, 70, 220, "The marked folders");
        this.hb.Enabled = false;
        this.hd.Enabled = false;
        this.hc.Enabled = false;
        Place(new System.Windows.Forms.Label(), this.splitTab, 10, 103, 220, "Limit (KB)");
        this.gm = Place(new System.Windows.Forms.TextBox(), this.splitTab, 240, 100, 80, "1024");
        this.MarkedButton = Place(new System.Windows.Forms.Button(), this.splitTab, 10, 135, 110, "Marked folders");
        this.MarkedButton.Click += new System.EventHandler(this.MarkedButton_Click);
        this.hf = Place(new System.Windows.Forms.Button(), this.splitTab, 10, 170, 110, "Split");
        this.hf.Click += new System.EventHandler(this.hf_Click);

        this.MyOptionsFreezer = Place(new System.Windows.Forms.TreeView(), this.resultTab, 5, 5, 220, string.Empty);
        this.MyOptionsFreezer.Height = 330;
        this.MyOptionsFreezer.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.MyOptionsFreezer_AfterSelect);
        this.MyOptionsFreezer.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.MyOptionsFreezer_NodeMouseDoubleClick);
        Place(new System.Windows.Forms.Label(), this.resultTab, 235, 10, 80, "File");
        this.ih = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 10, 150, string.Empty);
        Place(new System.Windows.Forms.Label(), this.resultTab, 235, 35, 80, "Size");
        this.ij = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 35, 150, string.Empty);
        Place(new System.Windows.Forms.Label(), this.resultTab, 235, 60, 80, "Items");
        this.il = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 60, 150, string.Empty);
        Place(new System.Windows.Forms.Label(), this.resultTab, 235, 100, 80, "Item");
        this.gv = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 100, 150, string.Empty);
        Place(new System.Windows.Forms.Label(), this.resultTab, 235, 125, 80, "Size");
        this.gx = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 125, 150, string.Empty);
        Place(new System.Windows.Forms.Label(), this.resultTab, 235, 150, 80, "Folder");
        this.ha = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 150, 150, string.Empty);
        this.hy = Place(new System.Windows.Forms.Label(), this.resultTab, 235, 185, 80, "Copied");
        this.hz = Place(new System.Windows.Forms.Label(), this.resultTab, 320, 185, 50, string.Empty);
        this.ip = Place(new System.Windows.Forms.Label(), this.resultTab, 370, 185, 100, "items");
        this.hy.Visible = false;
        this.hz.Visible = false;
        this.ip.Visible = false;
        this.ia = Place(new System.Windows.Forms.Label(), this.resultTab, 235, 220, 80, "Splitting");
        this.ic = Place(new System.Windows.Forms.Button(), this.resultTab, 320, 215, 80, "Cancel");
        this.ic.Click += new System.EventHandler(this.ic_Click);
        this.ie = Place(new System.Windows.Forms.Button(), this.resultTab, 235, 255, 165, "Folders beside result");
        this.ie.Click += new System.EventHandler(this.ie_Click);
        this.ia.Visible = false;
        this.ic.Visible = false;
        this.ie.Visible = false;

        this.ClientSize = new System.Drawing.Size(780, 420);
        this.Controls.Add(this.hg);
        this.Controls.Add(this.FileSpltr);
        this.Controls.Add(this.statusPanel);
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Mailbox file splitter";
        this.ResumeLayout(false);
    }
}
