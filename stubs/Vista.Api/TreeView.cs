// Stand-in for Vista.Api (Vista-style shell dialogs and controls): TreeView, the WinForms tree view as it is.
namespace Vista.Api
{
    /// <summary>A tree view (the Vista explorer look is not drawn).</summary>
    public class TreeView : System.Windows.Forms.TreeView
    {
    }
}
