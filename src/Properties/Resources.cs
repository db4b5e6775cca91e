using System.Drawing;

namespace MyStopWatch.Properties
{
    /// <summary>
    /// The program's embedded images.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Icon of the info overlay.
        /// </summary>
        internal static Bitmap logo
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("MyStopWatch.Properties.logo.png")); }
        }
    }
}
