using System.Windows.Forms;

namespace Zenrator
{
    /// <summary>
    /// First receives it and shows it again once the choices are saved.
    /// </summary>
    public class Login : Form
    {
    }
}
