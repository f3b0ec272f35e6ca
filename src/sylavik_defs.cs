internal sealed class PostTextCommand : RegisteredItem
{
    protected string Text = string.Empty;

    public PostTextCommand(PstLoader parent, string r_Text) : base(parent)
    {
        this.Text = r_Text;
    }

    public override void Execute()
    {
        // Removes the marked item named by the stored text.
        this.Target.RemoveMarkedItem(this.Text);
    }
}

internal sealed class OptionedCommand : RegisteredItem
{
    protected bool Enabled = false;
    protected string FirstValue = string.Empty;
    protected string SecondValue = string.Empty;
    protected string ThirdValue = string.Empty;

    public OptionedCommand(PstLoader parent, string r_FirstValue, string r_SecondValue, string r_ThirdValue, bool r_Enabled) : base(parent)
    {
        this.FirstValue = r_FirstValue;
        this.SecondValue = r_SecondValue;
        this.ThirdValue = r_ThirdValue;
        this.Enabled = r_Enabled;
    }

    public override void Execute()
    {
        // Values go through in the order the constructor took them.
        this.Target.BeginExport(this.FirstValue, this.SecondValue, this.ThirdValue, this.Enabled);
    }
}

internal sealed class DefaultCommand : RegisteredItem
{
    public DefaultCommand(PstLoader parent) : base(parent)
    { }

    public override void Execute()
    {
        // Takes no arguments; it only shows the loader's marked items.
        this.Target.ShowMarkedItems();
    }
}

/// <summary>
/// Plain holder; both fields stay null until a caller sets them.
/// </summary>
internal sealed class LoadArgs
{
    public PstLoader Owner;
    public string Title;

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
        // Runs the export named at construction.
        this.Target.RunExport(this.Name);
    }
}
