/*
 * Paints an about screen into an off-screen bitmap and copies it to the control in one draw.
 * OnResize recreates that bitmap at the current size, and OnPaint needs it to exist first, along
 * with the background loaded by ImpostaImmagini. Rows run down from a header whose height comes
 * from Program.Selezione, and Padding sets both the margins and the row height. Each row pairs a
 * localized label from Program.Testo with a value. A drag of more than 50 pixels to the right,
 * measured from press to release, is passed on as OnKeyDown with null arguments.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MyStopWatch
{
    public class InfoPanel : UserControl
    {
        Bitmap bufferI;
        Bitmap Sfondo;
        Graphics buffer;
        byte Altezza;
        byte Padding;
        /// <summary>
        /// x position of the last press, kept so OnMouseUp can measure the drag.
        /// </summary>
        int x;
        // Pens and fonts are made once for the panel, not on every paint.
        Pen pennaGrigia = new Pen(Color.Gray);
        Pen pennaChiara = new Pen(Color.Gainsboro);
        Font fontVersione = new Font("Tahoma", 11, FontStyle.Italic);
        Font fontData = new Font("Tahoma", 10, FontStyle.Italic);
        Font fontInfo1 = new Font("Tahoma", 10, FontStyle.Bold);
        Font fontInfo2 = new Font("Tahoma", 10, FontStyle.Regular);
        Font fontInfo3 = new Font("Tahoma", 8, FontStyle.Bold);
        Font fontInfo4 = new Font("Tahoma", 8, FontStyle.Regular);

        public void ImpostaImmagini(string dir)
        {
            // When GetDeviceCaps reports 192 for index 88, Padding is 20, otherwise 10; each text
            // row below is Padding * 2 tall.
            if (Program.GetDeviceCaps(IntPtr.Zero, 88) == 192)
            {
                Padding = 20;
            }
            else
            {
                Padding = 10;
            }
            // Header height follows the selection image's height, cast to byte.
            Altezza = (byte)Program.Selezione.Height;
            Sfondo = new Bitmap(dir + "3547467C");
        }

        public InfoPanel()
        {   
            // These defaults hold until ImpostaImmagini replaces them.
            Altezza = 100;
            Padding = 20;
            this.Dock = DockStyle.Fill;
            this.Width = Screen.PrimaryScreen.WorkingArea.Width;
        }

        #region override methods
        /// <summary>
        /// Left empty so the background is not erased before OnPaint copies the full buffer.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) { }

        protected override void OnResize(EventArgs e)
        {
            // The previous buffer is released before a new one replaces it.
            if (buffer != null)
                buffer.Dispose();
            if (bufferI != null)
                bufferI.Dispose();
            bufferI = new Bitmap(Width, Height);
            buffer = Graphics.FromImage(bufferI);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Only a rightward drag counts: a press at 30 and a release at 100 gives 70, which is
            // over the threshold; a leftward drag gives a negative difference and is ignored.
            if (e.X - x > 50)
            {
                this.OnKeyDown(null);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            x = e.X;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            buffer.DrawImage(Sfondo, 0, 0);
            buffer.DrawString("My StopWatch",
                    Program.FontPulsanti, Program.BrushMenu1,
                    new RectangleF(0, 0, Width, Altezza),
                    Program.CentraStringa);
            // Two lines one pixel apart, grey above a lighter one, underline the header; they run
            // from Padding to Width - 2*Padding.
            buffer.DrawLine(pennaGrigia, Padding, Altezza + 1, Width - Padding*2, Altezza + 1);
            buffer.DrawLine(pennaChiara, Padding, Altezza + 2, Width - Padding * 2, Altezza + 2);
            
            buffer.DrawString(Program.Testo["Versione"] + " 1.5",
                    fontVersione, Program.BrushMenu1,
                    new RectangleF(0, Altezza + 3, Width, Altezza/2),
                    Program.CentraStringa);
            
            // The block under the header is made of two half-height rows. With Altezza 100 the
            // first spans 103–153 and this one 145–195, so the two overlap slightly.
            buffer.DrawString("20/01/2009",
                    fontData, Program.BrushMenu1,
                    new RectangleF(0, Altezza + Altezza/2-5, Width, Altezza/2),
                    Program.CentraStringa);

            // Rows start below that block. With Altezza 100 and Padding 20 the first row is at 190
            // and each row adds 40. A separator adds 4 before its lines and 7 after, so the next
            // group starts at 190 + 40 + 44 + 7 = 281.
            int offset = Altezza * 2 - 10;
            // A label and its value share one rectangle and differ only in brush, font and the
            // string format passed, Program.Sinistra or Program.Destra.
            buffer.DrawString(Program.Testo["Autore"], fontInfo1,
                Program.BrushMenu1,
                new RectangleF(Padding, offset, Width - Padding-Padding, Padding * 2), Program.Sinistra);

            buffer.DrawString("TordaVo", fontInfo2,
                Program.BrushMenu2,
                new RectangleF(Padding, offset, Width - Padding-Padding, Padding * 2), Program.Destra);
            
            offset += Padding*2;
            buffer.DrawString(Program.Testo["Web"], fontInfo1,
                Program.BrushMenu1,
                new RectangleF(Padding, offset, Width - Padding-Padding, Padding * 2), Program.Sinistra);

            buffer.DrawString("http://tordavo.example", fontInfo2,
                Program.BrushMenu2,
                new RectangleF(Padding, offset, Width - Padding-Padding, Padding * 2), Program.Destra);

            offset += Padding * 2 + 4;
            buffer.DrawLine(pennaGrigia, Padding, offset + 1, Width - Padding - Padding, offset + 1);
            buffer.DrawLine(pennaChiara, Padding, offset + 2, Width - Padding - Padding, offset + 2);
            offset += 7;
            
            buffer.DrawString(Program.Testo["Interfaccia"], fontInfo1,
                Program.BrushMenu1,
                new RectangleF(Padding, offset, Width - Padding - Padding, Padding * 2), Program.Sinistra);
            buffer.DrawString(Program.Skin, fontInfo2,
            Program.BrushMenu2,
            new RectangleF(Padding, offset, Width - Padding - Padding, Padding*2), Program.Destra);

            offset += Padding * 2;
            // Sub-rows are marked by two leading spaces and the 8-point fonts.
            buffer.DrawString("  "+Program.Testo["Versione"], fontInfo3,
                Program.BrushMenu1,
                new RectangleF(Padding, offset, Width - Padding - Padding, Padding * 2), Program.Sinistra);

            buffer.DrawString(Program.SkinVer, fontInfo4,
                Program.BrushMenu2,
                new RectangleF(Padding, offset, Width - Padding - Padding, Padding * 2), Program.Destra);

            offset += Padding * 2;
            buffer.DrawString("  "+Program.Testo["Autore"], fontInfo3,
                Program.BrushMenu1,
                new RectangleF(Padding, offset, Width - Padding - Padding, Padding * 2), Program.Sinistra);

            buffer.DrawString(Program.SkinAut, fontInfo4,
                Program.BrushMenu2,
                new RectangleF(Padding, offset, Width - Padding - Padding, Padding * 2), Program.Destra);

            offset += Padding * 2 + 4;
            buffer.DrawLine(pennaGrigia, Padding, offset + 1, Width - Padding - Padding, offset + 1);
            buffer.DrawLine(pennaChiara, Padding, offset + 2, Width - Padding - Padding, offset + 2);
            offset += 7;
            
            buffer.DrawString(Program.Testo["Lingua"], fontInfo1,
                Program.BrushMenu1,
                new RectangleF(Padding, offset, Width - Padding - Padding, Padding * 2), Program.Sinistra);

            buffer.DrawString(Program.Lingua, fontInfo2,
                Program.BrushMenu2,
                new RectangleF(Padding, offset, Width - Padding - Padding, Padding * 2), Program.Destra);

            offset += Padding * 2;
            buffer.DrawString("  " + Program.Testo["Versione"], fontInfo3,
                Program.BrushMenu1,
                new RectangleF(Padding, offset, Width - Padding - Padding, Padding * 2), Program.Sinistra);

            // Both values in this last group are read from the text table itself rather than from
            // Program fields.
            buffer.DrawString(Program.Testo["Version"], fontInfo4,
                Program.BrushMenu2,
                new RectangleF(Padding, offset, Width - Padding - Padding, Padding * 2), Program.Destra);

            offset += Padding * 2;
            buffer.DrawString("  " + Program.Testo["Autore"], fontInfo3,
                Program.BrushMenu1,
                new RectangleF(Padding, offset, Width - Padding - Padding, Padding * 2), Program.Sinistra);

            buffer.DrawString(Program.Testo["Author"], fontInfo4,
                Program.BrushMenu2,
                new RectangleF(Padding, offset, Width - Padding - Padding, Padding * 2), Program.Destra);
            // The finished frame reaches the screen in a single copy.
            e.Graphics.DrawImage(bufferI, 0, 0);
        }
        #endregion
    }
}
