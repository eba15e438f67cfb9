using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// A list view that does not flicker (NF) while its items change: it paints through a back buffer.
    /// </summary>
    public class ListViewNF : ListView
    {
        public ListViewNF()
        {
            DoubleBuffered = true;
        }
    }
}
