/// <summary>
/// Command objects that each hold the arguments given to their constructor and pass them on Execute
/// to a single method of the PstLoader they were built with. PostTextCommand removes a marked item
/// by its text, DefaultCommand shows the marked items, NamedCommand runs an export by name, and
/// OptionedCommand starts an export with a base name, a source folder, an output folder and a
/// labels-only flag. LoadArgs pairs a loader with a file name.
/// </summary>
internal sealed class PostTextCommand : RegisteredItem
{
    protected string Text = string.Empty;

    public PostTextCommand(PstLoader parent, string r_Text) : base(parent)
    {
        this.Text = r_Text;
    }

    public override void Execute()
    {
        this.Target.RemoveMarkedItem(this.Text);
    }
}

internal sealed class OptionedCommand : RegisteredItem
{
    protected bool LabelsOnly = false;
    protected string BaseName = string.Empty;
    protected string Folder = string.Empty;
    protected string OutputFolder = string.Empty;

    public OptionedCommand(PstLoader parent, string r_BaseName, string r_Folder, string r_OutputFolder, bool r_LabelsOnly) : base(parent)
    {
        this.BaseName = r_BaseName;
        this.Folder = r_Folder;
        this.OutputFolder = r_OutputFolder;
        this.LabelsOnly = r_LabelsOnly;
    }

    public override void Execute()
    {
        this.Target.BeginExport(this.BaseName, this.Folder, this.OutputFolder, this.LabelsOnly);
    }
}

internal sealed class DefaultCommand : RegisteredItem
{
    public DefaultCommand(PstLoader parent) : base(parent)
    { }

    public override void Execute()
    {
        this.Target.ShowMarkedItems();
    }
}

internal sealed class LoadArgs
{
    public PstLoader Owner;
    public string FileName;

    public LoadArgs()
    { }
}

internal sealed class NamedCommand : RegisteredItem
{
    protected string Name;

    public NamedCommand(PstLoader parent, string r_Name) : base(parent)
    {
        this.Name = r_Name;
    }

    public override void Execute()
    {
        this.Target.RunExport(this.Name);
    }
}
