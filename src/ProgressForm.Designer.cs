using System.Windows.Forms;

public sealed partial class ProgressForm
{
    /// <summary>
    /// A header, the read-only grid that PstLoader fills, and the row counter at the bottom.
    /// </summary>
    private void InitializeComponent()
    {
        this.HeaderLabel = new System.Windows.Forms.Label();
        this.DataGrid = new System.Windows.Forms.DataGridView();
        this.FooterLabel = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.DataGrid)).BeginInit();
        this.SuspendLayout();

        this.HeaderLabel.Dock = System.Windows.Forms.DockStyle.Top;
        this.HeaderLabel.Size = new System.Drawing.Size(600, 22);
        this.HeaderLabel.Text = "Contents of the file";
        this.HeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.DataGrid.AllowUserToAddRows = false;
        this.DataGrid.AllowUserToDeleteRows = false;
        this.DataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
        this.DataGrid.ReadOnly = true;

        this.FooterLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.FooterLabel.Size = new System.Drawing.Size(600, 22);
        this.FooterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.ClientSize = new System.Drawing.Size(600, 360);
        this.Controls.Add(this.DataGrid);
        this.Controls.Add(this.FooterLabel);
        this.Controls.Add(this.HeaderLabel);
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Details";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProgressForm_FormClosed);
        ((System.ComponentModel.ISupportInitialize)(this.DataGrid)).EndInit();
        this.ResumeLayout(false);
    }

    private void ProgressForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        loader.CloseProgressForm();
    }
}
