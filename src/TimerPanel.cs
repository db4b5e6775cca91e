/*
 * Countdown timer panel with two states, chosen by whether the timer field is enabled. While
 * stopped, a press on one of the three boxes of rBoxct changes hours, minutes or seconds by one,
 * upward in the top half and downward in the bottom half, and holding the press repeats the step
 * through t with a shrinking interval. A press on rPuls1t starts or stops the countdown; while
 * running, each 70 ms tick recomputes the remaining time from Environment.TickCount, and at zero
 * the panel stops, raises KeyPress and plays the alarm chosen by Program.AlarmTipe. The digit
 * fields hold the set time and feed both Add and Start. Painting is buffered; ImpostaImmagini and
 * OnResize must run before the first paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MyStopWatch
{
    public class TimerPanel : UserControl
    {
        #region variabli

        private Bitmap bufferI;
        private Bitmap SfondoNonAttivo;
        private Bitmap SfondoAttivo;
        private Graphics buffer;

        /// <summary>
        /// Total to count down: rebuilt from the digit fields while stopped, fixed by Start while
        /// running.
        /// </summary>
        private TimeSpan DaContare;
        /// <summary>
        /// Remaining time, recomputed on each tick and drawn in rTimert in both states.
        /// </summary>
        private TimeSpan Rimanente;
        /// <summary>
        /// Environment.TickCount in milliseconds at the moment Start ran.
        /// </summary>
        private int start;

        /// <summary>
        /// Digits shown in the three boxes; Start and Add read these, not DaContare, so they are
        /// the set time.
        /// </summary>
        byte ore = 0;
        byte minuti = 0;
        byte secondi = 0;

        bool disegnaSelezione = false;

        /// <summary>
        /// timer drives the countdown and its Enabled flag is the running state read by paint and
        /// input; t repeats a held step.
        /// </summary>
        Timer timer = new Timer();
        Timer t = new Timer();
        /// <summary>
        /// Handle from SndOpen, kept so the next alarm can close it first.
        /// </summary>
        IntPtr mySound = System.IntPtr.Zero;
        #endregion

        #region Punta al file wav da caricare (usa @ prima della stringa per evitare errori)
        [DllImport("coredll.dll", EntryPoint = "PlaySound")]
        public static extern int PlaySound(string szSound, IntPtr hModule, int flags);
        #endregion

        #region SndOpen e Play
        [DllImport("aygshell.dll")]
        static extern UInt32 SndOpen(
        string pszSoundFile,
        ref IntPtr phSound);

        [DllImport("aygshell.dll")]
        static extern UInt32 SndPlayAsync(
        IntPtr hSound,
        UInt32 dwFlags);

        [DllImport("aygshell.dll")]
        static extern UInt32 SndClose(
        IntPtr hSound);
        #endregion

        public void ImpostaImmagini(string dir)
        {
            SfondoAttivo=new Bitmap(dir+"3DB51326");
            SfondoNonAttivo = new Bitmap(dir + "547747B1");
        }
        
        #region costruttore

        public TimerPanel()
        {
            this.Dock = DockStyle.Fill;
            this.Width = Screen.PrimaryScreen.WorkingArea.Width;

            // 70 ms keeps the seconds display close to real time without repainting too often.
            timer.Interval = 70;

            t.Tick += new EventHandler(t_Tick);

            timer.Tick += new EventHandler(ScattoTimer);
        }
        #endregion

        #region gestione timer

        byte sel=0;
        /// <summary>
        /// Each repeat shortens the interval by 10 ms down to 50, so a hold starting at 200 reaches
        /// full speed after 15 repeats; sel 0 makes the step do nothing.
        /// </summary>
        void t_Tick(object sender, EventArgs e)
        {
            t.Interval -= 10;
            if (t.Interval < 50)
                t.Interval = 50;

            if (add)
            {
                switch (sel)
                {
                    case 1:
                        Add(new TimeSpan(1, 0, 0));
                        break;
                    case 2:
                        Add(new TimeSpan(0, 1, 0));
                        break;
                    case 3:
                        Add(new TimeSpan(0, 0, 1));
                        break;
                }
            }
            else
            {
                switch (sel)
                {
                    case 1:
                        Add(new TimeSpan(-1, 0, 0));
                        break;
                    case 2:
                        Add(new TimeSpan(0, -1, 0));
                        break;
                    case 3:
                        Add(new TimeSpan(0, 0, -1));
                        break;
                }
            }

            // Only the hours part of the TimeSpan is kept, so a day is dropped: 23:00:00 plus one
            // hour becomes 1.00:00:00, which shows as 00.
            secondi = (byte)DaContare.Seconds;
            minuti = (byte)DaContare.Minutes;
            ore = (byte)DaContare.Hours;

            Invalidate();
        }

        private void ScattoTimer(object sender, EventArgs e)
        {
            // Elapsed milliseconds are taken off the fixed total: with 10 s set and 3500 ms gone,
            // 6.5 s remain and 00:00:06 is shown.
            Rimanente = DaContare.Subtract(TimeSpan.FromMilliseconds(Environment.TickCount - start));
            if (Rimanente.TotalSeconds <= 0) // Controlla se il conto alla rovescia è concluso
            {
                // KeyPress is raised with null arguments before the alarm plays, and the countdown
                // is then turned off so the alarm fires once.
                OnKeyPress(null);
                timer.Enabled = false;
                // The index matches the alarm list of the options panel: 0 plays nothing, 1 a
                // system sound, 2 a vibration pattern, and anything higher the file in
                // Program.Alarm.
                switch (Program.AlarmTipe)
                {
                    case 0: break;
                    case 1:
                        PlaySound("\\Windows\\Voicbeep", IntPtr.Zero, 131072); 
                        break;
                    case 2:
                        Vibrate.PlaySync(Program.pattern);
                        break;
                    default:
                        // The handle of the previous alarm is closed before a new one replaces it.
                        if (mySound != IntPtr.Zero) SndClose(mySound);
                        SndOpen(Program.Alarm, ref mySound);
                        SndPlayAsync(mySound, 0);
                        break;
                }
                // Suspend goes off at the end of a countdown, the same as in Stop.
                Program.Suspend.Enabled = false;
            }
            Invalidate();
        }
        #endregion

        #region Impostazioni indispensabili per la trasparenza

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        #endregion

        // Reinizializza il buffer
        protected override void OnResize(EventArgs e)
        {
            // The back buffer is rebuilt at the new size, since OnPaint copies it over the whole
            // control.
            this.bufferI = new Bitmap(this.Width, this.Height);
            this.buffer = Graphics.FromImage(this.bufferI);
        }

        /// <summary>
        /// Returns 00:00:00 when stopped unless lap is true; OnPaint passes true, so the remaining
        /// time is always formatted.
        /// </summary>
        public string FormattaTempo(TimeSpan ts,bool lap)
        {
            if (timer.Enabled || lap)
            {
                string s;
                if (ts.Hours < 10) s = "0" + ts.Hours + ":"; else s = ts.Hours + ":";
                if (ts.Minutes < 10) s += "0" + ts.Minutes + ":"; else s += ts.Minutes + ":";
                if (ts.Seconds < 10) s += "0" + ts.Seconds; else s += ts.Seconds;
                return s;
            }
            else
            {
                return "00:00:00";
            }
        }

        /// <summary>
        /// Pads to two digits, so 7 gives 07.
        /// </summary>
        public string sistema(byte b)
        {
            if (b < 10) return "0" + b;
            else return b.ToString();
        }
        

        
        // Disegna il pannello
        protected override void OnPaint(PaintEventArgs e)
        {
            // Running shows the red highlight, the Arresta label and BrushInattivo digits; stopped
            // shows the green highlight, Avvia and BrushLap digits.
            if (timer.Enabled)
            {
                buffer.DrawImage(SfondoAttivo, 0, 0);

                if (disegnaSelezione) buffer.DrawImage(Program.Rosso, Program.rPuls1t.Left, Program.rPuls1t.Top);

                buffer.DrawString(Program.Testo["Arresta"], Program.FontPulsanti, Program.BrushPulsanti, Program.rPuls1t, Program.CentraStringa);

                buffer.DrawString(sistema(ore), Program.FontTimer, Program.BrushInattivo, new Rectangle(Program.rBoxct.Left, Program.rBoxct.Top, Program.rBoxct.Width /3, Program.rBoxct.Height), Program.CentraStringa);
                buffer.DrawString(sistema(minuti), Program.FontTimer, Program.BrushInattivo, new Rectangle(Program.rBoxct.Left + Program.rBoxct.Width / 3, Program.rBoxct.Top, Program.rBoxct.Width /3, Program.rBoxct.Height), Program.CentraStringa);
                buffer.DrawString(sistema(secondi), Program.FontTimer, Program.BrushInattivo, new Rectangle(Program.rBoxct.Left + Program.rBoxct.Width / 3 * 2, Program.rBoxct.Top, Program.rBoxct.Width /3, Program.rBoxct.Height ),Program.CentraStringa);

            }
            else
            {
                buffer.DrawImage(SfondoNonAttivo, 0, 0);
                
                if (disegnaSelezione) buffer.DrawImage(Program.Verde, Program.rPuls1t.Left, Program.rPuls1t.Top);
                
                buffer.DrawString(Program.Testo["Avvia"], Program.FontPulsanti, Program.BrushPulsanti, Program.rPuls1t, Program.CentraStringa);
                
                buffer.DrawString(sistema(ore), Program.FontTimer, Program.BrushLap, new Rectangle(Program.rBoxct.Left, Program.rBoxct.Top, Program.rBoxct.Width / 3, Program.rBoxct.Height), Program.CentraStringa);
                buffer.DrawString(sistema(minuti), Program.FontTimer, Program.BrushLap, new Rectangle(Program.rBoxct.Left + Program.rBoxct.Width / 3, Program.rBoxct.Top, Program.rBoxct.Width / 3, Program.rBoxct.Height), Program.CentraStringa);
                buffer.DrawString(sistema(secondi), Program.FontTimer, Program.BrushLap, new Rectangle(Program.rBoxct.Left + Program.rBoxct.Width / 3 * 2, Program.rBoxct.Top, Program.rBoxct.Width / 3, Program.rBoxct.Height), Program.CentraStringa);

            }

            buffer.DrawString(FormattaTempo(Rimanente,true), Program.FontTimer, Program.BrushTimer, Program.rTimert, Program.CentraStringa);
            e.Graphics.DrawImage(bufferI, 0, 0);
        }

        /// <summary>
        /// Press position, used for swipe and drag checks; add is true for a press in the top half
        /// of the boxes.
        /// </summary>
        int x, y;
        bool add = true;
        /// <summary>
        /// Swipes over 50 pixels raise KeyDown or KeyUp as in the options panel; releasing also
        /// ends any repeat.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.X - x > 50) OnKeyDown(null);
            if (e.X - x < -50) OnKeyUp(null);
            t.Enabled = false;
            disegnaSelezione = false;
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Repeat stops only when the press moves over 10 pixels on both axes; a move of 30
            // right and 5 down keeps repeating.
            if (Math.Abs(x - e.X) > 10 && Math.Abs(y - e.Y) > 10)
                t.Enabled = false;
        }

        /// <summary>
        /// Applies the step when the result is not negative; otherwise the whole total is replaced:
        /// 00:00:30 minus a minute becomes 00:59:00, minus a second from 00:00:00 becomes 00:00:59,
        /// and minus an hour becomes 00:00:00.
        /// </summary>
        private void Add (TimeSpan ts)
        {
            DaContare = TimeSpan.FromSeconds(secondi + ore * 3600 + minuti * 60);
            if (DaContare + ts >= TimeSpan.FromSeconds(0)) DaContare = DaContare + ts;
            else
            {
                if (ts.Minutes == -1) DaContare = TimeSpan.FromMinutes(59);
                else
                {
                    if (ts.Seconds == -1)
                        DaContare = TimeSpan.FromSeconds(59);
                    else
                    {
                        DaContare = TimeSpan.FromSeconds(0);
                    }
                }
            }
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            x = e.X;
            y = e.Y;
            Point p = new Point(e.X, e.Y);
            if (!timer.Enabled)
            {
                t.Enabled = true;
                t.Interval = 200;
                // Only a press on a box below chooses a unit to repeat; any other press repeats
                // nothing.
                sel = 0;
                // The total is rebuilt from the digits so a step starts from what is on screen.
                DaContare = TimeSpan.FromSeconds(secondi + ore * 3600 + minuti * 60);

                // The half is decided for every press, even outside the boxes, but only a box
                // press sets sel.
                if (e.Y < Program.rBoxct.Height / 2 + Program.rBoxct.Top) add = true; else add = false;

                if (Program.rBoxct.Contains(p))
                {
                    Vibrate.PlaySync(Program.feddback);

                    // The box is split into thirds: with Left 0 and Width 300, X 150 falls in the
                    // middle, so minutes.
                    if (e.X < Program.rBoxct.Width / 3 + Program.rBoxct.Left)
                    {
                        sel = 1;
                        // The first step is applied at once on press; t repeats it after 200 ms if
                        // the press is held.
                        if (add) Add(new TimeSpan(1, 0, 0));
                        else Add(new TimeSpan(-1, 0, 0));
                    }
                    else if (e.X < Program.rBoxct.Width / 3 * 2 + Program.rBoxct.Left)
                    {
                        sel = 2;
                        if (add) Add(new TimeSpan(0, 1, 0));
                        else Add(new TimeSpan(0, -1, 0));
                    }
                    else if (e.X < Program.rBoxct.Width + Program.rBoxct.Left)
                    {
                        sel = 3;
                        if (add) Add(new TimeSpan(0, 0, 1));
                        else Add(new TimeSpan(0, 0, -1));
                    }

                }

                secondi = (byte)DaContare.Seconds;
                minuti = (byte)DaContare.Minutes;
                ore = (byte)DaContare.Hours;
            }

            if (Program.rPuls1t.Contains(p))
            {
                disegnaSelezione = true;
                // The same button toggles: it stops a running countdown or starts a stopped one.
                if (timer.Enabled)
                {
                    Vibrate.PlaySync(Program.feddback);
                    Stop();
                }
                else
                {
                    // Start returns without running, and leaves Suspend off, when the total is
                    // zero.
                    Start();
                    Vibrate.PlaySync(Program.feddback);
                }
            }
            Invalidate();
        }

        public void Stop()
        {
            // Digits and remaining time are left as they are, so a later Start counts again from
            // the digits.
            Program.Suspend.Enabled = false;
            timer.Enabled = false;
        }

        private void Start()
        {
            // Hours, minutes and seconds in seconds: 1, 2 and 3 give 3600 + 120 + 3 = 3723.
            double totalSecond = secondi + (minuti * 60) + (ore * 3600);
            if (totalSecond > 0)
            {
                Program.Suspend.Enabled = true;
                start = Environment.TickCount;
                DaContare = TimeSpan.FromSeconds(totalSecond);
                timer.Enabled = true;
            }
        }

    }
}
