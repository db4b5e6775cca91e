/*
 * Declares a user control with bitmap and graphics fields and an empty constructor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MyStopWatch
{
    public class MultiTimerSet : UserControl
    {   
        Bitmap Sfondo;
        Bitmap ImmagineSfondo;
        Graphics buffer;
        public MultiTimerSet()
        { 
        }
    }
}
