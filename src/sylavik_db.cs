/*
 * Declares two form classes and a resource wrapper class. InfoForm and ProgressForm each hold a
 * component container, which they dispose along with the form. ProgressForm also keeps the
 * PstLoader passed to its constructor and exposes its grid and labels as public fields, so other
 * code can fill them in. LocalizedStrings carries static slots for a resource manager and a
 * culture that are shared by all callers.
 */
using System.ComponentModel;
using System.Windows.Forms;

internal sealed partial class InfoForm : System.Windows.Forms.Form
{
    private System.Windows.Forms.Button btnSplit;
    private System.Windows.Forms.Label lblMake;
    private System.Windows.Forms.Label lblDesigner;
    private System.Windows.Forms.Label lblWebSite;
    private System.ComponentModel.IContainer components = null;

    public InfoForm()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null)) components.Dispose();
        base.Dispose(disposing);
    }
}

public sealed partial class ProgressForm : System.Windows.Forms.Form
{
    public System.Windows.Forms.DataGridView DataGrid;
    public System.Windows.Forms.Label HeaderLabel;
    public System.Windows.Forms.Label FooterLabel;
    /// <summary>
    /// Set in the constructor after InitializeComponent runs.
    /// </summary>
    private PstLoader loader;

    private System.ComponentModel.IContainer components = null;

    public ProgressForm(PstLoader loader)
    {
        InitializeComponent();
        this.loader = loader;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null)) components.Dispose();
        base.Dispose(disposing);
    }
}

[global::System.Diagnostics.DebuggerNonUserCode()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
internal sealed class LocalizedStrings
{
    /// <summary>
    /// Static, so one manager is shared by every use of this class.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;

    internal LocalizedStrings()
    {
    }
}
