using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the main window as a user would: a timer answers each modal dialog with keys once it is
/// up, and the test pumps messages while it waits for the window to change.
/// </summary>
internal static class Ui
{
    internal const string Sample =
        "<store kind=\"skPstUnicode\" name=\"Personal Folders\">" +
        "<folder name=\"Inbox\">" +
        "<item subject=\"a\" sender=\"Ann\" size=\"1024\" received=\"2026-01-05T10:00:00\" />" +
        "<item subject=\"b\" sender=\"Bob\" size=\"2048\" received=\"2026-01-06T10:00:00\" />" +
        "<item subject=\"c\" sender=\"Ann\" size=\"1024\" received=\"2026-01-07T10:00:00\" />" +
        "<folder name=\"Projects\"><item subject=\"d\" sender=\"Cy\" size=\"4000\" received=\"2026-01-08T10:00:00\" /></folder>" +
        "</folder>" +
        "<folder name=\"Sent\"><item subject=\"e\" sender=\"Ann\" size=\"1024\" received=\"2026-01-09T10:00:00\" /></folder>" +
        "<folder name=\"Empty\" />" +
        "</store>";

    internal static string NewFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "splitter-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>The text that the loader gives a folder node.</summary>
    internal static string Node(string name, int count)
    {
        return name + StringTable.ls(163106110) + count + StringTable.ls(163106262);
    }

    /// <summary>
    /// Answers the next modal dialogs that open over the main window, one key each (an xdotool key
    /// name such as Return): gives the dialog the keyboard focus, types the text into the first
    /// one if there is any, then presses the key.
    /// </summary>
    internal static System.Windows.Forms.Timer Answer(params string[] keys)
    {
        return Type(null, keys);
    }

    internal static System.Windows.Forms.Timer Type(string text, params string[] keys)
    {
        Queue<string> steps = new Queue<string>(keys);
        Form answered = null;
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 200;
        timer.Tick += delegate
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && f != answered && !(f is TreeForm));
            if (dialog == null) return;
            answered = dialog;
            Process.Start("xdotool", "windowfocus --sync " + dialog.Handle).WaitForExit();
            if (text != null) Process.Start("xdotool", "type --delay 5 \"" + text + "\"").WaitForExit();
            text = null;
            Process.Start("xdotool", "key " + steps.Dequeue()).WaitForExit();
            if (steps.Count == 0) timer.Stop();
        };
        timer.Start();
        return timer;
    }

    internal static string[] Texts(TreeNodeCollection nodes)
    {
        return nodes.Cast<TreeNode>().Select(node => node.Text).ToArray();
    }

    internal static void WaitFor(Func<bool> condition)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(watch.ElapsedMilliseconds < 30000, "the window did not get there in time");
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    /// <summary>Shows a main window and opens the mailbox file through its Open button.</summary>
    internal static MainForm Open(string mailbox)
    {
        string path = Path.Combine(NewFolder(), "sample.pst");
        File.WriteAllText(path, mailbox);
        MainForm form = new MainForm();
        form.Show();
        Type(path, "Return");
        form.OpenButton.PerformClick();
        Assert.False(form.OpenButton.Enabled, "Open is off while the file loads");
        WaitFor(() => form.ItemsLabel.Text != string.Empty);
        return form;
    }
}
