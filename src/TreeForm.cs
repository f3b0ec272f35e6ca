/*
 * Shows two tree views side by side in a fixed-size, always-on-top window, and hands their nodes
 * over to the main form's trees when it closes. Selecting a node in the left tree marks matching
 * nodes in the right tree: a top-level node whose full text equals the caption gets checked, and
 * each second-level node whose caption matches is highlighted and scrolled into view. Captions are
 * compared after cutting the text at its last '#' and trimming it. On closing, the highlight
 * colours are cleared first, and then the nodes of each tree move to FolderTree and ResultTree on
 * the stored MainForm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public sealed class TreeForm : System.Windows.Forms.Form
{
    private MainForm mainForm;
    public System.Windows.Forms.SplitContainer MainSplitter;
    public System.Windows.Forms.TreeView LeftTree;
    public System.Windows.Forms.TreeView RightTree;
    public System.Windows.Forms.Label LeftLabel;
    public System.Windows.Forms.Label RightLabel;
    private System.Windows.Forms.ImageList imageList;
    private System.Windows.Forms.Panel leftPanel;
    private System.Windows.Forms.Panel rightPanel;
    private System.Windows.Forms.Label rightInfoLabel;
    private System.ComponentModel.IContainer components = null;

    public TreeForm(MainForm mainForm)
    {
        InitializeComponent();
        this.mainForm = mainForm;
    }

    private void TreeForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // The colours are cleared while the nodes still sit in this form's trees, so no highlight
        // travels with them into the main form.
        this.ResetNodeColors();

        // A TreeNode can belong to only one TreeView at a time, so the nodes are copied out and
        // this tree is cleared before they are added to the main form's tree.
        TreeNode[] leftNodes = new TreeNode[this.LeftTree.Nodes.Count];
        this.LeftTree.Nodes.CopyTo(leftNodes, 0);
        this.LeftTree.Nodes.Clear();

        this.mainForm.FolderTree.Nodes.AddRange(leftNodes);

        TreeNode[] rightNodes = new TreeNode[this.RightTree.Nodes.Count];
        this.RightTree.Nodes.CopyTo(rightNodes, 0);
        this.RightTree.Nodes.Clear();

        this.mainForm.ResultTree.Nodes.AddRange(rightNodes);
    }

    /// <summary>
    /// Restores only second-level nodes of RightTree to their tree's colours, and leaves top-level
    /// and deeper nodes alone.
    /// </summary>
    public void ResetNodeColors()
    {
        foreach (TreeNode topNode in RightTree.Nodes)
        {
            if (topNode.Nodes.Count > 0)
            {
                foreach (TreeNode childNode in topNode.Nodes)
                {
                    childNode.BackColor = childNode.TreeView.BackColor;
                    childNode.ForeColor = childNode.TreeView.ForeColor;
                }
            }
        }
    }

    /// <summary>
    /// When several children match, each is highlighted, and the last one reached is the one left
    /// scrolled into view.
    /// </summary>
    private void LeftTree_AfterSelect(object sender, TreeViewEventArgs e)
    {
        string caption = this.GetNodeCaption(e.Node.Text);

        string childCaption;

        foreach (TreeNode topNode in RightTree.Nodes)
        {
            // Top-level nodes are compared by their raw Text, not by their caption.
            if (topNode.Text == caption) topNode.Checked = true;

            if (topNode.Nodes.Count > 0)
            {
                foreach (TreeNode childNode in topNode.Nodes)
                {
                    childCaption = this.GetNodeCaption(childNode.Text);

                    if (childCaption == caption)
                    {
                        childNode.BackColor = SystemColors.Highlight;
                        childNode.ForeColor = SystemColors.HighlightText;

                        childNode.EnsureVisible();
                    }
                    else
                    {
                        childNode.BackColor = childNode.TreeView.BackColor;
                        childNode.ForeColor = childNode.TreeView.ForeColor;
                    }
                }
            }
        }
    }

    /// <summary>
    /// For "Inbox # 12", LastIndexOf gives 6, the substring is "Inbox ", and the result is "Inbox";
    /// with no '#' (-1) or a '#' at index 0, the whole string is trimmed, so "#5" stays "#5".
    /// </summary>
    private string GetNodeCaption(string workString)
    {
        int selectedChar = 0;

        string nodeSelectedValue = string.Empty;

        selectedChar = workString.LastIndexOf("#");

        if (selectedChar > 0)
        {
            nodeSelectedValue = workString.Substring(0, selectedChar);
        }
        else
        { nodeSelectedValue = workString; }

        nodeSelectedValue = nodeSelectedValue.Trim();

        return nodeSelectedValue;
    }

    protected override void Dispose(bool disposing)
    {
        // components owns the image list, so disposing it also releases the images.
        if (disposing && (components != null)) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Docks both trees and their label panels into the splitter halves, and shares one image list
    /// between the trees. It also wires LeftTree_AfterSelect and TreeForm_FormClosing, which hold
    /// the form's behaviour.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeForm));
        this.MainSplitter = new System.Windows.Forms.SplitContainer();
        this.leftPanel = new System.Windows.Forms.Panel();
        this.LeftLabel = new System.Windows.Forms.Label();
        this.LeftTree = new System.Windows.Forms.TreeView();
        this.imageList = new System.Windows.Forms.ImageList(this.components);
        this.rightPanel = new System.Windows.Forms.Panel();
        this.rightInfoLabel = new System.Windows.Forms.Label();
        this.RightLabel = new System.Windows.Forms.Label();
        this.RightTree = new System.Windows.Forms.TreeView();
        this.MainSplitter.Panel1.SuspendLayout();
        this.MainSplitter.Panel2.SuspendLayout();
        this.MainSplitter.SuspendLayout();
        this.leftPanel.SuspendLayout();
        this.rightPanel.SuspendLayout();
        this.SuspendLayout();

        this.MainSplitter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.MainSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
        this.MainSplitter.Location = new System.Drawing.Point(0, 0);
        this.MainSplitter.Name = StringTable.ls(163105556);
        this.MainSplitter.Panel1.Controls.Add(this.leftPanel);
        this.MainSplitter.Panel1.Controls.Add(this.LeftTree);
        this.MainSplitter.Panel2.Controls.Add(this.rightPanel);
        this.MainSplitter.Panel2.Controls.Add(this.RightTree);
        this.MainSplitter.Size = new System.Drawing.Size(635, 297);
        this.MainSplitter.SplitterDistance = 305;
        this.MainSplitter.TabIndex = 0;

        this.leftPanel.Controls.Add(this.LeftLabel);
        this.leftPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.leftPanel.Location = new System.Drawing.Point(0, 2);
        this.leftPanel.Name = StringTable.ls(163105596);
        this.leftPanel.Size = new System.Drawing.Size(303, 24);
        this.leftPanel.TabIndex = 2;

        this.LeftLabel.AutoSize = true;
        this.LeftLabel.Font = new System.Drawing.Font(StringTable.ls(163105103), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.LeftLabel.Location = new System.Drawing.Point(0, 8);
        this.LeftLabel.Name = StringTable.ls(163105581);
        this.LeftLabel.Size = new System.Drawing.Size(110, 13);
        this.LeftLabel.TabIndex = 1;
        this.LeftLabel.Text = StringTable.ls(163105744);

        this.LeftTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.LeftTree.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.LeftTree.ImageIndex = 0;
        this.LeftTree.ImageList = this.imageList;
        this.LeftTree.ItemHeight = 20;
        this.LeftTree.Location = new System.Drawing.Point(0, 26);
        this.LeftTree.Name = StringTable.ls(163105785);
        this.LeftTree.SelectedImageIndex = 0;
        this.LeftTree.Size = new System.Drawing.Size(303, 269);
        this.LeftTree.TabIndex = 0;
        this.LeftTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.LeftTree_AfterSelect);

        this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.ls(163105772))));
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList.Images.SetKeyName(0, StringTable.ls(163105676));
        this.imageList.Images.SetKeyName(1, StringTable.ls(163105712));
        this.imageList.Images.SetKeyName(2, StringTable.ls(163105369));

        this.rightPanel.Controls.Add(this.rightInfoLabel);
        this.rightPanel.Controls.Add(this.RightLabel);
        this.rightPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.rightPanel.Location = new System.Drawing.Point(0, 2);
        this.rightPanel.Name = StringTable.ls(163105366);
        this.rightPanel.Size = new System.Drawing.Size(324, 24);
        this.rightPanel.TabIndex = 2;

        this.rightInfoLabel.AutoSize = true;
        this.rightInfoLabel.Font = new System.Drawing.Font(StringTable.ls(163105103), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.rightInfoLabel.Location = new System.Drawing.Point(109, 8);
        this.rightInfoLabel.Name = StringTable.ls(163105350);
        this.rightInfoLabel.Size = new System.Drawing.Size(141, 13);
        this.rightInfoLabel.TabIndex = 2;
        this.rightInfoLabel.Text = StringTable.ls(163105399);

        this.RightLabel.AutoSize = true;
        this.RightLabel.Font = new System.Drawing.Font(StringTable.ls(163105103), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.RightLabel.Location = new System.Drawing.Point(3, 8);
        this.RightLabel.Name = StringTable.ls(163105299);
        this.RightLabel.Size = new System.Drawing.Size(99, 13);
        this.RightLabel.TabIndex = 1;
        this.RightLabel.Text = StringTable.ls(163105284);

        this.RightTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.RightTree.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.RightTree.ImageIndex = 0;
        this.RightTree.ImageList = this.imageList;
        this.RightTree.ItemHeight = 20;
        this.RightTree.Location = new System.Drawing.Point(0, 26);
        this.RightTree.Name = StringTable.ls(163105322);
        this.RightTree.SelectedImageIndex = 0;
        this.RightTree.Size = new System.Drawing.Size(324, 269);
        this.RightTree.TabIndex = 0;

        this.AutoScaleDimensions = new System.Drawing.SizeF(7.0f, 13.0f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.Window;
        this.ClientSize = new System.Drawing.Size(635, 297);
        this.Controls.Add(this.MainSplitter);
        this.Font = new System.Drawing.Font(StringTable.ls(163105103), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ls(163105064))));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringTable.ls(163105502);
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringTable.ls(163105477);
        this.TopMost = true;
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TreeForm_FormClosing);
        this.MainSplitter.Panel1.ResumeLayout(false);
        this.MainSplitter.Panel2.ResumeLayout(false);
        this.MainSplitter.ResumeLayout(false);
        this.leftPanel.ResumeLayout(false);
        this.leftPanel.PerformLayout();
        this.rightPanel.ResumeLayout(false);
        this.rightPanel.PerformLayout();
        this.ResumeLayout(false);
    }
}
