internal sealed partial class InfoForm
{
    /// <summary>
    /// The start screen: three lines about the program and the button that goes on to the main
    /// window by closing this one with OK.
    /// </summary>
    private void InitializeComponent()
    {
        this.lblMake = new System.Windows.Forms.Label();
        this.lblDesigner = new System.Windows.Forms.Label();
        this.lblWebSite = new System.Windows.Forms.Label();
        this.btnSplit = new System.Windows.Forms.Button();
        this.SuspendLayout();

        this.lblMake.Location = new System.Drawing.Point(12, 15);
        this.lblMake.Size = new System.Drawing.Size(360, 20);
        this.lblMake.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
        this.lblMake.Text = "Mailbox file splitter";

        this.lblDesigner.Location = new System.Drawing.Point(12, 45);
        this.lblDesigner.Size = new System.Drawing.Size(360, 20);
        this.lblDesigner.Text = "Opens a personal folders file and shows its folders.";

        this.lblWebSite.Location = new System.Drawing.Point(12, 70);
        this.lblWebSite.Size = new System.Drawing.Size(360, 35);
        this.lblWebSite.Text = "Splits it into smaller files: by size, each folder by size, or the folders you mark.";

        this.btnSplit.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.btnSplit.Location = new System.Drawing.Point(272, 115);
        this.btnSplit.Size = new System.Drawing.Size(100, 25);
        this.btnSplit.Text = "Start";

        this.AcceptButton = this.btnSplit;
        this.ClientSize = new System.Drawing.Size(384, 152);
        this.Controls.Add(this.lblMake);
        this.Controls.Add(this.lblDesigner);
        this.Controls.Add(this.lblWebSite);
        this.Controls.Add(this.btnSplit);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Mailbox file splitter";
        this.ResumeLayout(false);
    }
}
