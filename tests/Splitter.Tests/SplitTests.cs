/*
 * Runs each split option on a mailbox through the main window. Each written PST is then opened
 * with Redemption and compared, as text, against the folder paths and item subjects it should
 * hold. Split and Contents are shared with the result tests. Split clicks Next, picks the option,
 * reuses or creates the output folder, answers the two dialogs with Return and waits for
 * FoldersBesideButton to show. Contents opens one written file as a PST store, and Describe walks
 * it depth-first into lines such as "Inbox[] Inbox/Projects[d] ".
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Redemption;
using Xunit;

public class SplitTests
{
    [Fact]
    public void WholeFileBySizeStartsAFileWhenTheNextItemWouldPassTheSize()
    {
        using (MainForm form = Ui.Open(Ui.Sample))
        {
            // Worked through: a (1024) plus b (2048) fills 3; c (1024) would pass it and starts
            // sample_2. Then d (4000) would pass it and goes to sample_3 under an empty Inbox.
            // Finally e (1024) and Empty share sample_4.
            form.WholeFileSizeBox.Text = "3";
            string target = Split(form, form.WholeFileOption);
            Assert.Equal(new[] { "sample_1", "sample_2", "sample_3", "sample_4" }, Ui.Texts(form.ResultTree.Nodes));
            // The folder node text carries the count of items the file got, here a and b.
            Assert.Equal(Ui.Node("Inbox", 2), form.ResultTree.Nodes[0].Nodes[0].Text);
            // 1024 + 2048 is the size exactly; the item of 4000 is larger than the size and goes alone.
            Assert.Equal("Inbox[a b] ", Contents(target, "sample_1"));
            Assert.Equal("Inbox[c] ", Contents(target, "sample_2"));
            Assert.Equal("Inbox[] Inbox/Projects[d] ", Contents(target, "sample_3"));
            Assert.Equal("Sent[e] Empty[] ", Contents(target, "sample_4"));
            Assert.Equal(4, Directory.GetFiles(target).Length);
        }
    }

    [Fact]
    public void EachFolderBySizeGivesEveryTopFolderItsOwnFiles()
    {
        using (MainForm form = Ui.Open(Ui.Sample))
        {
            // Inbox is split as before, and its later files get the _2 and _3 suffixes. Sent and
            // Empty each get their own file, even though Empty has no items.
            form.EachFolderSizeBox.Text = "3";
            string target = Split(form, form.EachFolderOption);
            Assert.Equal(new[] { "Inbox", "Inbox_2", "Inbox_3", "Sent", "Empty" }, Ui.Texts(form.ResultTree.Nodes));
            Assert.Equal("Inbox[a b] ", Contents(target, "Inbox"));
            Assert.Equal("Inbox[] Inbox/Projects[d] ", Contents(target, "Inbox_3"));
            Assert.Equal("Empty[] ", Contents(target, "Empty"));
        }
    }

    [Fact]
    public void MarkedFoldersSitAtTheTopOfTheirOwnFiles()
    {
        using (MainForm form = Ui.Open(Ui.Sample))
        {
            // Checking and then unchecking Inbox must leave the marks on Projects and Sent. Each
            // of these then becomes the top of its own file, with no Inbox above it.
            TreeNode inbox = form.FolderTree.Nodes[0].Nodes[0];
            inbox.Nodes[0].Checked = true;
            form.FolderTree.Nodes[0].Nodes[1].Checked = true;
            inbox.Checked = true;
            inbox.Checked = false;
            string target = Split(form, form.MarkedFoldersOption);
            Assert.Equal(new[] { "Projects", "Sent" }, Ui.Texts(form.ResultTree.Nodes));
            Assert.Equal("Projects[d] ", Contents(target, "Projects"));
            Assert.Equal("Sent[e] ", Contents(target, "Sent"));
            Assert.Equal(2, Directory.GetFiles(target).Length);
        }
    }

    [Fact]
    public void MarkingTheStoreSplitsEveryFolder()
    {
        using (MainForm form = Ui.Open(Ui.Sample))
        {
            // Marking the store after Sent splits every top folder, so the Inbox file takes all
            // three of its items and Projects.
            form.FolderTree.Nodes[0].Nodes[1].Checked = true;
            form.FolderTree.Nodes[0].Checked = true;
            string target = Split(form, form.MarkedFoldersOption);
            Assert.Equal(new[] { "Inbox", "Sent", "Empty" }, Ui.Texts(form.ResultTree.Nodes));
            Assert.Equal("Inbox[a b c] Inbox/Projects[d] ", Contents(target, "Inbox"));
        }
    }

    [Fact]
    public void NothingIsWrittenWithoutAnOutputFolderOrAMatchingMarkedFolder()
    {
        using (MainForm form = Ui.Open(Ui.Sample))
        {
            form.NextButton.PerformClick();
            form.MarkedFoldersOption.Checked = true;
            string target = Ui.NewFolder();
            form.OutputFolderDialog.SelectedPath = target;

            // The output-folder dialog cancelled, then its warning.
            Timer answers = Ui.Answer("Escape", "Return");
            form.SplitButton.PerformClick();
            Assert.False(answers.Enabled);
            Assert.False(form.CancelSplitButton.Visible);

            // Nothing marked: the folder, then the warning.
            answers = Ui.Answer("Return", "Return");
            form.SplitButton.PerformClick();
            Ui.WaitFor(() => !answers.Enabled && form.SplitButton.Enabled);

            // A marked name that matches no folder.
            TreeNode sent = form.FolderTree.Nodes[0].Nodes[1];
            // After the rename the marked node's text names no real folder, so the split writes
            // nothing.
            sent.Text = Ui.Node("Sent", 7);
            sent.Checked = true;
            Split(form, form.MarkedFoldersOption);
            Assert.Empty(form.ResultTree.Nodes);
            Assert.Empty(Directory.GetFiles(target));

            // A size that is no number: its message, then the window is usable again.
            form.WholeFileSizeBox.Text = "abc";
            form.Tabs.SelectedIndex = 1;
            form.WholeFileOption.Checked = true;
            answers = Ui.Answer("Return", "Return");
            form.SplitButton.PerformClick();
            Ui.WaitFor(() => !answers.Enabled && form.SplitButton.Enabled);
            Assert.True(form.SplitButton.Enabled && form.WholeFileSizeBox.Enabled && form.OpenButton.Enabled);
            Assert.False(form.CancelSplitButton.Visible || form.ProgressBar.Visible);
            Assert.Empty(Directory.GetFiles(target));
        }
    }

    [Fact]
    public void CancelDuringALongSplitGivesBackAUsableWindow()
    {
        // Builds 400 items of 2000 each in one folder. At size 1 each item is larger than the size
        // and goes alone, so the full split would write 400 files.
        StringBuilder mailbox = new StringBuilder("<store kind=\"skPstAnsi\" name=\"Big\"><folder name=\"Inbox\">");
        for (int i = 0; i < 400; i++) mailbox.Append("<item subject=\"m" + i + "\" size=\"2000\" />");
        using (MainForm form = Ui.Open(mailbox.Append("</folder></store>").ToString()))
        {
            form.WholeFileSizeBox.Text = "1";
            form.NextButton.PerformClick();
            form.WholeFileOption.Checked = true;
            string target = Ui.NewFolder();
            form.OutputFolderDialog.SelectedPath = target;
            Ui.Answer("Return");
            form.SplitButton.PerformClick();
            Ui.WaitFor(() => form.ResultTree.Nodes.Count > 3);
            Assert.True(form.CancelSplitButton.Visible);

            form.CancelSplitButton.PerformClick();
            Assert.False(form.CancelSplitButton.Visible);
            Assert.True(form.OpenButton.Enabled && form.SplitButton.Enabled && form.FolderTree.Enabled);
            // The four results seen before the cancel are already written, and the cancel must
            // stop the split before all 400 are.
            Assert.InRange(Directory.GetFiles(target).Length, 4, 399);
        }
    }

    /// <summary>Runs the split that the option gives into a new folder, through the window.</summary>
    internal static string Split(MainForm form, RadioButton option)
    {
        form.NextButton.PerformClick();
        option.Checked = true;
        string target = form.OutputFolderDialog.SelectedPath;
        // An existing folder is reused, so a second split in the same test writes into the same
        // target.
        if (!Directory.Exists(target)) form.OutputFolderDialog.SelectedPath = target = Ui.NewFolder();
        Timer answers = Ui.Answer("Return", "Return");
        form.SplitButton.PerformClick();
        // Waits until both answers are given and the split has finished far enough to show
        // FoldersBesideButton.
        Ui.WaitFor(() => !answers.Enabled && form.FoldersBesideButton.Visible);
        return target;
    }

    /// <summary>Each folder of a file the split made, at any depth, with its items' subjects.</summary>
    internal static string Contents(string target, string baseName)
    {
        string path = Path.Combine(target, StringTable.ls(163106054) + baseName + StringTable.ls(163106006));
        Assert.True(File.Exists(path), baseName + " was not made");
        StringBuilder text = new StringBuilder();
        // Reads the file back as a PST store and describes the folders under its IPM root,
        // starting with an empty path prefix.
        Describe(new RDOSessionClass().Stores.AddPSTStore(path, 1, string.Empty).IPMRootFolder, string.Empty, text);
        return text.ToString();
    }

    private static void Describe(RDOFolder parent, string prefix, StringBuilder text)
    {
        // A folder's line comes before those of its subfolders, whose names carry the parent path
        // and a slash.
        foreach (RDOFolder folder in parent.Folders)
        {
            text.Append(prefix + folder.Name + "[" + string.Join(" ", folder.Items.Cast<RDOMail>().Select(item => item.Subject)) + "] ");
            Describe(folder, prefix + folder.Name + "/", text);
        }
    }
}
