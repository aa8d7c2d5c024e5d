using System.Windows.Forms;

namespace Zenrator
{
    /// <summary>
    /// Empty form; a Toast takes it as the window to restore when clicked.
    /// </summary>
    public class Form1 : Form
    {
    }
}
