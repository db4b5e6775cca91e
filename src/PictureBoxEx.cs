using System.Windows.Forms;

namespace MyStopWatch
{
    /// <summary>
    /// A row of the settings page (s0 to s6). Form1 uses only PictureBox members on it.
    /// </summary>
    public class PictureBoxEx : PictureBox
    {
    }
}
