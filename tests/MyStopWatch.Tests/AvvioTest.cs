/*
 * Opens a fresh Form1 with no settings.dat or extra.ini and checks its start-up state through
 * reflection: no message box, a 240 by 320 client area at the screen origin, the stopwatch page in
 * view, five timers, English texts and the default switches. It then renders the time label and
 * the start button into bitmaps, to prove that their text is actually painted and not only stored.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace MyStopWatch.Tests
{
    public class AvvioTest : ConIlTelefono
    {
        [Fact]
        public void SiApreConIDatiSpeditiSullaPaginaDelCronometro()
        {
            Form1 f = Apri();

            Assert.Empty(Messaggi);
            Assert.Equal(new Rectangle(0, 0, 240, 320), f.RectangleToScreen(f.ClientRectangle));
            Assert.Equal(0, Campo<Panel>(f, "Scorrimento").Left);
            Assert.Equal(5, Campo<TimerSingolo[]>(f, "Timers").Length);
            Assert.Equal("English", Campo<Label>(f, "Testo5").Text);
            Assert.Equal("Language:", Campo<Label>(f, "T5").Text);
            Assert.Equal("Start", Campo<Dictionary<byte, string>>(f, "DizionarioPerLaLingua")[2]);
            Assert.True(Campo<bool>(f, "VibrazioneSuPressione"));
            Assert.True(Campo<bool>(f, "SommaTempiSplit"));
            Assert.False(Campo<bool>(f, "UsaAnimazioni"));
            Assert.Equal(Color.FromArgb(20, 20, 20), Campo<Panel>(f, "Tab1").BackColor);
            Assert.Equal(new Size(220, 50), Campo<PictureBox>(f, "pulsante1").Image.Size);
            Assert.NotNull(Campo<PictureBox>(f, "IconaCYVERA").Image);

            // Il tempo e il testo del pulsante si vedono
            Label tempo = Campo<Label>(f, "timerCronometro");
            Assert.Equal("00:00:00.000", tempo.Text);
            // A count above zero means the label paints its text in white, not merely that its
            // Text property is set.
            Assert.True(PuntiBianchi(tempo) > 0);
            Assert.True(PuntiBianchi(Campo<PictureBox>(f, "pulsante1")) > 0);
        }

        /// <summary>
        /// Draws the control into a bitmap of its own size and counts the pixels exactly equal to
        /// opaque white; anti-aliased edges do not count, and 0 means nothing white was drawn.
        /// </summary>
        private static int PuntiBianchi(Control c)
        {
            int n = 0;
            using (Bitmap b = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
                for (int x = 0; x < b.Width; x++)
                    for (int y = 0; y < b.Height; y++)
                        if (b.GetPixel(x, y).ToArgb() == Color.White.ToArgb())
                            n++;
            }
            return n;
        }
    }
}
