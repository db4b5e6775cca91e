/*
 * Draws a bottom-docked strip split into four equal page slices and tracks which slice is
 * selected. A press or a move maps the x position to page 0–3 and repaints. OnPaint draws the
 * plain background, then copies the selected slice from the highlighted image over it.
 * ImpostaImmagini has to run before any resize or paint, because both read the bitmaps it loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MyStopWatch
{
    public class Bar : UserControl
    {
        Bitmap Sfondo;
        Bitmap SfondoSelezionato;
        byte Pagina;
        /// <summary>
        /// Width of one page slice, a quarter of the working area, so a 480-pixel-wide screen gives
        /// 120.
        /// </summary>
        byte LarghezzaPagina = 0;

        public Bar()
        {
            LarghezzaPagina = (byte)(Screen.PrimaryScreen.WorkingArea.Width / 4);
            Pagina = 0;
        }

        public void ImpostaImmagini(string dir)
        {
            Sfondo = new Bitmap(dir + "12545EB6");
            SfondoSelezionato = new Bitmap(dir + "26B09403");
            SistemaDimensioni();
        }

        #region override methods
        /// <summary>
        /// Left empty so the background is not erased before OnPaint covers it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) { }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(Sfondo, 0, 0);
            // Source and destination rectangles match, so only the selected column of the
            // highlighted image replaces the plain one; with 120-pixel slices, page 2 covers x 240
            // to 359.
            e.Graphics.DrawImage(SfondoSelezionato, new Rectangle(Pagina*LarghezzaPagina, 0, LarghezzaPagina, Program.AltezzaBarra),
                new Rectangle(Pagina*LarghezzaPagina, 0, LarghezzaPagina, Program.AltezzaBarra), GraphicsUnit.Pixel);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Vibrate.PlaySync(Program.feddback);
            // With 120-pixel slices, x = 250 fails the first two tests and passes x < 360, giving
            // page 2; any x from 360 on falls through to page 3.
            if (e.X < LarghezzaPagina)
            {
                Pagina = 0;
            }
            else
            {
                if (e.X < LarghezzaPagina * 2)
                {
                    Pagina = 1;
                }
                else
                {
                    if (e.X < LarghezzaPagina * 3)
                    {
                        Pagina = 2;
                    }
                    else
                    {
                        Pagina = 3;
                    }
                }
            }
            Invalidate();
            base.OnMouseDown(e);
        }
        #endregion

        /// <summary>
        /// pag is passed on as the x coordinate of a synthetic move event, so the page picked is
        /// the slice that contains that x value.
        /// </summary>
        public void SelezionaPagina(short pag)
        {
            OnMouseMove(new MouseEventArgs(
                System.Windows.Forms.MouseButtons.Left, 1, pag, 10, 0));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.X < LarghezzaPagina)
            {
                Pagina = 0;
            }
            else
            {
                if (e.X < LarghezzaPagina * 2)
                {
                    Pagina = 1;
                }
                else
                {
                    if (e.X < LarghezzaPagina * 3)
                    {
                        Pagina = 2;
                    }
                    else
                    {
                        Pagina = 3;
                    }
                }
            }
            Invalidate();
            base.OnMouseDown(e);
        }

        public byte PaginaAttuale()
        {
            return Pagina;
        }

        /// <summary>
        /// OnResize calls back here, so the bar's height is re-applied after every layout change.
        /// </summary>
        public void SistemaDimensioni()
        {
            this.Height = Sfondo.Height;
            this.Dock = DockStyle.Bottom;
        }

        protected override void OnResize(EventArgs e)
        {
            SistemaDimensioni();
        }
    }
}
