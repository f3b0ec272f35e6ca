/*
 * Checks what the result view shows after a whole-file split of the sample mailbox at size 3,
 * which leaves four result files. Selecting a result node fills the labels under the tree, and
 * double-clicking a file node or one of its folder nodes opens a details ProgressForm whose grid
 * is read back row by row. The folders-beside window is checked for the highlight it puts in its
 * right tree when a folder is selected in its left tree. DoubleClick moves the real mouse and
 * waits for the details window, and Cells flattens that window's grid.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class ResultTests
{
    [Fact]
    public void AFileNodeShowsItsDetailsAndItsFoldersAndAFolderNodeItsItems()
    {
        using (MainForm form = Ui.Open(Ui.Sample))
        {
            form.WholeFileSizeBox.Text = "3";
            // With size 3 the result nodes are sample_1 to sample_4, so Nodes[3] is sample_4,
            // which holds Sent[e] and Empty[].
            string target = SplitTests.Split(form, form.WholeFileOption);
            TreeNode file = form.ResultTree.Nodes[3];

            // sample_1 holds the items a and b, hence the count of 2.
            form.ResultTree.SelectedNode = form.ResultTree.Nodes[0];
            Assert.Equal("sample_1" + StringTable.ls(163106006), form.ResultFileLabel.Text);
            Assert.Equal("2", form.ResultItemsLabel.Text);
            Assert.NotEqual(string.Empty, form.ResultSizeLabel.Text);

            ProgressForm details = DoubleClick(form, file);
            Assert.Equal("2", details.FooterLabel.Text);
            // Cells takes three cells from each row, so the Sent row and the Empty row flatten
            // into these six values in row order.
            Assert.Equal(new object[] { "Sent", "1", "1", "Empty", "0", "0" }, Cells(details, 3));
            details.Close();

            details = DoubleClick(form, file.Nodes[0]);
            Assert.Equal("1", details.FooterLabel.Text);
            Assert.Equal(new object[] { "Sent", "e", "Ann", "1" + StringTable.ls(163103071) }, Cells(details, 4));
            details.Close();

            // A file that is gone: the tabs stay usable.
            File.Delete(Path.Combine(target, StringTable.ls(163106054) + "sample_1" + StringTable.ls(163106006)));
            // Re-selecting the node after its file was deleted must leave the tabs enabled.
            form.ResultTree.SelectedNode = form.ResultTree.Nodes[0];
            Assert.True(form.Tabs.Enabled);
        }
    }

    [Fact]
    public void TheFoldersBesideTheResultWindowHighlightsWhereAFolderWentAndGivesTheTreesBack()
    {
        using (MainForm form = Ui.Open(Ui.Sample))
        {
            form.WholeFileSizeBox.Text = "3";
            SplitTests.Split(form, form.WholeFileOption);
            int left = 0, right = 0;
            Color sent = Color.Empty, inbox = Color.Empty;
            // The click below only returns once the window closes, so this timer reads the window
            // while it is open and then closes it.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                TreeForm window = Application.OpenForms.OfType<TreeForm>().FirstOrDefault(f => f.Visible);
                if (window == null) return;
                timer.Stop();
                left = window.LeftTree.Nodes.Count;
                right = window.RightTree.Nodes.Count;
                // The left tree has one root, the store, and its child 1 is Sent, which the split
                // put into sample_4, the right tree's node 3.
                window.LeftTree.SelectedNode = window.LeftTree.Nodes[0].Nodes[1];
                sent = window.RightTree.Nodes[3].Nodes[0].BackColor;
                window.LeftTree.SelectedNode = window.LeftTree.Nodes[0].Nodes[0];
                inbox = window.RightTree.Nodes[0].Nodes[0].BackColor;
                window.Close();
            };
            timer.Start();
            form.FoldersBesideButton.PerformClick();

            Assert.Equal(1, left);
            Assert.Equal(4, right);
            Assert.Equal(SystemColors.Highlight, sent);
            Assert.NotEqual(SystemColors.Highlight, inbox);
            // Closing the window must hand the trees back with their nodes: the single store root
            // and the four results.
            Assert.Single(form.FolderTree.Nodes);
            Assert.Equal(4, form.ResultTree.Nodes.Count);
        }
    }

    /// <summary>Double-clicks the node with the mouse and waits for the details window.</summary>
    private static ProgressForm DoubleClick(MainForm form, TreeNode node)
    {
        // Scrolling the node into view and pumping messages keeps Bounds current before they are
        // turned into a screen point.
        node.EnsureVisible();
        Application.DoEvents();
        // Aims 5 pixels in from the node's left edge at its vertical middle; for example, bounds
        // at Y 40 with height 16 give Y 48 in tree coordinates.
        Point point = form.ResultTree.PointToScreen(new Point(node.Bounds.X + 5, node.Bounds.Y + node.Bounds.Height / 2));
        // Two clicks of button 1, 80 ms apart. Waiting for xdotool to exit lets the clicks happen
        // before the wait for the window starts.
        Process.Start("xdotool", "mousemove " + point.X + " " + point.Y + " click --repeat 2 --delay 80 1").WaitForExit();
        ProgressForm details = null;
        Ui.WaitFor(() => (details = Application.OpenForms.OfType<ProgressForm>().FirstOrDefault(f => f.Visible)) != null);
        return details;
    }

    private static object[] Cells(ProgressForm details, int columns)
    {
        // Takes only the first columns of each row and flattens them row by row.
        return details.DataGrid.Rows.Cast<DataGridViewRow>().SelectMany(row => row.Cells.Cast<DataGridViewCell>().Take(columns).Select(cell => cell.Value)).ToArray();
    }
}
