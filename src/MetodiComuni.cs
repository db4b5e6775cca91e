/*
 * Formats a TimeSpan as hh:mm:ss with each part below 10 zero-padded; days and fractions are
 * dropped, so 1.02:03:04.5 gives 02:03:04.
 */
using System;
using System.Windows.Forms;

namespace MyStopWatch
{
    static class MetodiComuni
    {
        public static string FormattaTempo(TimeSpan ts)
        {
            string s;
            if (ts.Hours < 10) s = "0" + ts.Hours + ":"; else s = ts.Hours + ":";
            if (ts.Minutes < 10) s += "0" + ts.Minutes + ":"; else s += ts.Minutes + ":";
            if (ts.Seconds < 10) s += "0" + ts.Seconds; else s += ts.Seconds;
            return s;
        }
    }
}
