/*
 * Full-screen options panel drawn as five rows of equal height: alarm, skin, language, and two
 * rows that only raise events. The constructor builds the skin, language and alarm lists and finds
 * the saved choices in them. A press on one of the first three rows advances that choice in a loop
 * and writes it back to Program at once. ImpostaImmagini and OnResize must both run before the
 * first paint, since OnPaint draws their background into their back buffer using their row height.
 */
#region Using Directives

using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace MyStopWatch
{
    public class OptionPanel : UserControl
    {
        private Bitmap bufferI;
        private Bitmap Sfondo;
        private Graphics buffer;

        byte skin;
        byte lang;
        byte alarm;

        /// <summary>
        /// Row height in pixels: it places each row in OnPaint and maps a press to a row in
        /// OnMouseDown.
        /// </summary>
        byte Altezza = 100;
        /// <summary>
        /// Left and right inset for row text; this field hides the inherited Padding property
        /// inside this class.
        /// </summary>
        byte Padding = 20;

        string[] ElencoSkin;
        string[] ElencoLingue;
        string[] ElencoAllarmi;


        sbyte sel = -1;
        int x;

        /// <summary>
        /// Padding is 20 when the auto-scale height is 192 and 10 otherwise; the row height follows
        /// the selection image so a highlight fills exactly one row.
        /// </summary>
        public void ImpostaImmagini(string dir)
        {
            if (this.CurrentAutoScaleDimensions.Height == 192)
            {
                Padding = 20;
            }
            else
            {
                Padding = 10;
            }
            
            Altezza = (byte)Program.Selezione.Height;
            
            Sfondo = new Bitmap(dir + "3547467D");
        }

        /// <summary>
        /// Returns the index of the first path whose last segment equals valore, or 0 when none
        /// matches; for paths ending in Blue VGA and Red VGA, valore Red VGA gives 1.
        /// </summary>
        public byte Posizione(string[] lista,string valore)
        {
            for (byte i = 0; i < lista.Length; i++)
                if (Path.GetFileName(lista[i]) == valore) return i;
            return 0;
        }
        
        public OptionPanel()
        {
            #region caricamento liste

            alarm = Program.AlarmTipe;

            // Picks the skin folder suffix from screen DPI and height; the space in each pattern
            // keeps VGA from also matching WVGA folders, and QVGA from matching WQVGA.
            if (Program.GetDeviceCaps(IntPtr.Zero, 88) == 192)
            {
                if (Screen.PrimaryScreen.Bounds.Height == 800)
                {
                    ElencoSkin = Directory.GetDirectories(Program.Dir + "Skins\\", "* WVGA");
                }
                else
                {
                    ElencoSkin = Directory.GetDirectories(Program.Dir + "Skins\\", "* VGA");
                }
            }
            else
            {
                if (Screen.PrimaryScreen.Bounds.Height == 400)
                {
                    ElencoSkin = Directory.GetDirectories(Program.Dir + "Skins\\", "* WQVGA");
                }
                else
                {
                    ElencoSkin = Directory.GetDirectories(Program.Dir + "Skins\\", "* QVGA");
                }
            } 
            
            #region Lang

            ElencoLingue = Directory.GetDirectories(Program.Dir + "Lang\\");

            #endregion

            #region Allarmi

            // Indexes 0 to 2 are fixed labels matching cases 0, 1 and 2 of TimerPanel's alarm
            // switch; from index 3 on, entries are sound file paths played by its default case.
            ElencoAllarmi = new string[3];

            ElencoAllarmi[0] =  Program.Testo["Silenzioso"];
            ElencoAllarmi[1] = Program.Testo["Standard"];
            ElencoAllarmi[2] = Program.Testo["Vibrazione"];

            ElencoAllarmi = ElencoAllarmi.Concat(Directory.GetFiles(Program.Dir + "Sound\\")).ToArray();

            #endregion

            // Stored skin and language are folder names, so matching uses the last path segment;
            // an unknown name falls back to entry 0.
            skin = Posizione(ElencoSkin, Program.Skin);
            lang = Posizione(ElencoLingue, Program.Lingua);
            
            #endregion

            this.Dock = DockStyle.Fill;
            this.Width = Screen.PrimaryScreen.WorkingArea.Width;
        }
        #region Impostazioni indispensabili per la trasparenza

        /// <summary>
        /// Left empty so nothing is erased; OnPaint covers the whole control from the buffer, so
        /// erasing would only add flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        #endregion

        // Reinizializza il buffer
        protected override void OnResize(EventArgs e)
        {
            // The back buffer must match the control size. OnPaint draws into it and assumes it
            // already exists. The previous buffer is released before a new one replaces it.
            if (this.buffer != null)
                this.buffer.Dispose();
            if (this.bufferI != null)
                this.bufferI.Dispose();
            this.bufferI = new Bitmap(this.Width, this.Height);
            this.buffer = Graphics.FromImage(this.bufferI);
        }

        // Disegna il pannello
        protected override void OnPaint(PaintEventArgs e)
        {
            Font f1 = new Font("Tahoma", 12, FontStyle.Bold);

            buffer.DrawImage(Sfondo, 0, 0);

            if (sel > -1)
                buffer.DrawImage(Program.Selezione, 0, sel * Altezza);

            buffer.DrawString(Program.Testo["Usa Suoni"], f1, Program.BrushMenu1, new RectangleF(Padding, 0, this.Width - Padding - Padding, Altezza), Program.Sinistra);
            buffer.DrawString(Path.GetFileNameWithoutExtension(ElencoAllarmi[alarm]), Program.FontSplitTime, Program.BrushMenu2, new RectangleF(Padding, 0, this.Width - Padding - Padding, Altezza), Program.Destra);

            buffer.DrawString(Program.Testo["Interfaccia"], f1, Program.BrushMenu1, new RectangleF(Padding, Altezza, this.Width - Padding - Padding, Altezza), Program.Sinistra);
            buffer.DrawString(Path.GetFileName(ElencoSkin[skin]), Program.FontSplitTime, Program.BrushMenu2, new RectangleF(Padding, Altezza, this.Width - Padding - Padding, Altezza), Program.Destra);

            buffer.DrawString(Program.Testo["Lingua"], f1, Program.BrushMenu1, new RectangleF(Padding, Altezza*2, this.Width - Padding - Padding, Altezza), Program.Sinistra);
            buffer.DrawString(Path.GetFileName(ElencoLingue[lang]), Program.FontSplitTime, Program.BrushMenu2, new RectangleF(Padding, Altezza*2, this.Width - Padding - Padding, Altezza), Program.Destra);

            buffer.DrawString(Program.Testo["Minimizza"], f1, Program.BrushMenu1, new RectangleF(Padding, Altezza*3, this.Width - Padding - Padding, Altezza), Program.Sinistra);

            buffer.DrawString(Program.Testo["Esci"], f1, Program.BrushMenu1, new RectangleF(Padding, Altezza*4, this.Width - Padding - Padding, Altezza), Program.Sinistra);
            f1.Dispose();
            
            e.Graphics.DrawImage(bufferI, 0, 0);
        }

        /// <summary>
        /// A release more than 50 pixels right of the press raises KeyDown with null arguments,
        /// more than 50 left raises KeyUp; press at 100 and release at 170 gives 70, so KeyDown.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.X - x > 50) OnKeyDown(null);
            if (e.X - x < -50) OnKeyUp(null);
            sel = -1;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            x = e.X;
            
            // Integer division maps Y to a row: with Altezza 100, Y 250 gives row 2; Y past the
            // fifth row matches no case.
            switch (e.Y / Altezza)
            {
                case (0):
                    Vibrate.PlaySync(Program.feddback);
                    sel = 0;
                    alarm++;
                    // Wraps around: with three labels and two sound files the length is 5, so
                    // index 4 steps to 5, then back to 0.
                    if (alarm > ElencoAllarmi.Length - 1) alarm = 0;
                    // Both the entry and its index are stored, since TimerPanel switches on
                    // AlarmTipe and plays Alarm only in its default case.
                    Program.Alarm = ElencoAllarmi[alarm];
                    Program.AlarmTipe = alarm;
                    Invalidate();
                    break;
                case (1):
                    Vibrate.PlaySync(Program.feddback);
                    sel = 1;
                    skin++;
                    if (skin > ElencoSkin.Length - 1) skin = 0;
                    Program.Skin = Path.GetFileName(ElencoSkin[skin]);
                    Invalidate();
                    break;
                case (2):
                    Vibrate.PlaySync(Program.feddback);
                    sel = 2;
                    lang++;
                    if (lang > ElencoLingue.Length - 1) lang = 0;
                    Program.Lingua = Path.GetFileName(ElencoLingue[lang]);
                    Invalidate();
                    break;
                case (3):
                    Vibrate.PlaySync(Program.feddback);
                    sel = 3;
                    Invalidate();
                    // Row 3 raises MouseUp and row 4 raises MouseDown at press time; these
                    // overrides call base nowhere else, so listeners can tell the two rows apart
                    // by event.
                    base.OnMouseUp(e);
                    break;
                case (4):
                    Vibrate.PlaySync(Program.feddback);
                    sel = 4;
                    Invalidate();
                    base.OnMouseDown(e);
                    break;
            }
        }
    }

}
