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
            form.gt.Text = "3";
            string target = Split(form, form.hb);
            Assert.Equal(new[] { "sample_1", "sample_2", "sample_3", "sample_4" }, Ui.Texts(form.MyOptionsFreezer.Nodes));
            Assert.Equal(Ui.Node("Inbox", 2), form.MyOptionsFreezer.Nodes[0].Nodes[0].Text);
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
            form.gq.Text = "3";
            string target = Split(form, form.hd);
            Assert.Equal(new[] { "Inbox", "Inbox_2", "Inbox_3", "Sent", "Empty" }, Ui.Texts(form.MyOptionsFreezer.Nodes));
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
            TreeNode inbox = form.FileSpltr.Nodes[0].Nodes[0];
            inbox.Nodes[0].Checked = true;
            form.FileSpltr.Nodes[0].Nodes[1].Checked = true;
            inbox.Checked = true;
            inbox.Checked = false;
            string target = Split(form, form.hc);
            Assert.Equal(new[] { "Projects", "Sent" }, Ui.Texts(form.MyOptionsFreezer.Nodes));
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
            form.FileSpltr.Nodes[0].Nodes[1].Checked = true;
            form.FileSpltr.Nodes[0].Checked = true;
            string target = Split(form, form.hc);
            Assert.Equal(new[] { "Inbox", "Sent", "Empty" }, Ui.Texts(form.MyOptionsFreezer.Nodes));
            Assert.Equal("Inbox[a b c] Inbox/Projects[d] ", Contents(target, "Inbox"));
        }
    }

    [Fact]
    public void NothingIsWrittenWithoutAnOutputFolderOrAMatchingMarkedFolder()
    {
        using (MainForm form = Ui.Open(Ui.Sample))
        {
            form.gb.PerformClick();
            form.hc.Checked = true;
            string target = Ui.NewFolder();
            form.OutputFolderDialog.SelectedPath = target;

            // The output-folder dialog cancelled, then its warning.
            Timer answers = Ui.Answer("Escape", "Return");
            form.hf.PerformClick();
            Assert.False(answers.Enabled);
            Assert.False(form.ic.Visible);

            // Nothing marked: the folder, then the warning.
            answers = Ui.Answer("Return", "Return");
            form.hf.PerformClick();
            Ui.WaitFor(() => !answers.Enabled && form.hf.Enabled);

            // A marked name that matches no folder.
            TreeNode sent = form.FileSpltr.Nodes[0].Nodes[1];
            sent.Text = Ui.Node("Sent", 7);
            sent.Checked = true;
            Split(form, form.hc);
            Assert.Empty(form.MyOptionsFreezer.Nodes);
            Assert.Empty(Directory.GetFiles(target));

            // A size that is no number: its message, then the window is usable again.
            form.gt.Text = "abc";
            form.hg.SelectedIndex = 1;
            form.hb.Checked = true;
            answers = Ui.Answer("Return", "Return");
            form.hf.PerformClick();
            Ui.WaitFor(() => !answers.Enabled && form.hf.Enabled);
            Assert.True(form.hf.Enabled && form.gt.Enabled && form.hj.Enabled);
            Assert.False(form.ic.Visible || form.he.Visible);
            Assert.Empty(Directory.GetFiles(target));
        }
    }

    [Fact]
    public void CancelDuringALongSplitGivesBackAUsableWindow()
    {
        StringBuilder mailbox = new StringBuilder("<store kind=\"skPstAnsi\" name=\"Big\"><folder name=\"Inbox\">");
        for (int i = 0; i < 400; i++) mailbox.Append("<item subject=\"m" + i + "\" size=\"2000\" />");
        using (MainForm form = Ui.Open(mailbox.Append("</folder></store>").ToString()))
        {
            form.gt.Text = "1";
            form.gb.PerformClick();
            form.hb.Checked = true;
            string target = Ui.NewFolder();
            form.OutputFolderDialog.SelectedPath = target;
            Ui.Answer("Return");
            form.hf.PerformClick();
            Ui.WaitFor(() => form.MyOptionsFreezer.Nodes.Count > 3);
            Assert.True(form.ic.Visible);

            form.ic.PerformClick();
            Assert.False(form.ic.Visible);
            Assert.True(form.hj.Enabled && form.hf.Enabled && form.FileSpltr.Enabled);
            Assert.InRange(Directory.GetFiles(target).Length, 4, 399);
        }
    }

    /// <summary>Runs the split that the option gives into a new folder, through the window.</summary>
    internal static string Split(MainForm form, RadioButton option)
    {
        form.gb.PerformClick();
        option.Checked = true;
        string target = form.OutputFolderDialog.SelectedPath;
        if (!Directory.Exists(target)) form.OutputFolderDialog.SelectedPath = target = Ui.NewFolder();
        Timer answers = Ui.Answer("Return", "Return");
        form.hf.PerformClick();
        Ui.WaitFor(() => !answers.Enabled && form.ie.Visible);
        return target;
    }

    /// <summary>Each folder of a file the split made, at any depth, with its items' subjects.</summary>
    internal static string Contents(string target, string baseName)
    {
        string path = Path.Combine(target, StringTable.ls(163106054) + baseName + StringTable.ls(163106006));
        Assert.True(File.Exists(path), baseName + " was not made");
        StringBuilder text = new StringBuilder();
        Describe(new RDOSessionClass().Stores.AddPSTStore(path, 1, string.Empty).IPMRootFolder, string.Empty, text);
        return text.ToString();
    }

    private static void Describe(RDOFolder parent, string prefix, StringBuilder text)
    {
        foreach (RDOFolder folder in parent.Folders)
        {
            text.Append(prefix + folder.Name + "[" + string.Join(" ", folder.Items.Cast<RDOMail>().Select(item => item.Subject)) + "] ");
            Describe(folder, prefix + folder.Name + "/", text);
        }
    }
}
