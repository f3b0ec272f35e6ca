/// <summary>
/// Base class for commands that carry a PstLoader target and an instance number. The number comes
/// from a static counter shared by all subclasses, so the first instance of any kind gets 1. Each
/// subclass implements Execute as a call to one method on its target.
/// </summary>
internal abstract class RegisteredItem
{
    protected PstLoader Target;
    protected int InstanceId;

    public abstract void Execute();

    public RegisteredItem(PstLoader parent)
    {
        this.Target = parent;

        // The counter is incremented before it is read, so numbering starts at 1.
        RegisteredItem.instanceCount++;
        this.InstanceId = RegisteredItem.instanceCount;
    }

    private static int instanceCount = 0;

}

internal sealed partial class BasicCommand : RegisteredItem
{
    public BasicCommand(PstLoader parent) : base(parent)
    { }

    public override void Execute()
    {
        this.Target.BrowseAndOpenPst();
    }
}

internal sealed partial class AltCommand : RegisteredItem
{
    public AltCommand(PstLoader parent) : base(parent)
    { }

    public override void Execute()
    {
        this.Target.EnableActions();
    }
}

internal sealed partial class TextCommand : RegisteredItem
{
    protected string Text = string.Empty;

    public TextCommand(PstLoader parent, string r_Text) : base(parent)
    {
        this.Text = r_Text;
    }

    public override void Execute()
    {
        this.Target.AddMarkedItem(this.Text);
    }
}
