using System;
using System.Windows.Forms;

internal static class Program
{
    /// <summary>
    /// Shows the start screen; the main window runs only when its button closes it with OK.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        Application.EnableVisualStyles();
        using (InfoForm infoForm = new InfoForm())
        {
            if (infoForm.ShowDialog() != DialogResult.OK) return;
        }
        Application.Run(new MainForm());
    }
}
