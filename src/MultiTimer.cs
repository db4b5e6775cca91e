/*
 * Runs a column of countdown timers that share one clock. Each row is AltezzaTimer pixels tall; a
 * press toggles that row's countdown or clears its alarm, and starts the clock if it is stopped.
 * On every tick, the milliseconds since the previous tick are taken off each running countdown. A
 * countdown that reaches zero becomes an alarm, and the clock stops once none is running. Painting
 * draws into a screen-sized bitmap over ImmagineSfondo, which the caller must assign first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MyStopWatch
{
    public class MultiTimer : UserControl
    {
        public Bitmap ImmagineSfondo;
        public byte NumeroTimer;
        public byte AltezzaTimer;
        Bitmap Sfondo;
        Graphics buffer;
        List<MTimer> Timers;
        Timer Clock;
        int start;
        /// <summary>
        /// Set during a tick when any countdown is running; if it is still false at the end of the
        /// tick, the clock is disabled.
        /// </summary>
        bool staiattivo;

        public MultiTimer()
        {
            NumeroTimer = 7;
            AltezzaTimer = 100;
            Clock = new Timer();
            staiattivo = false;
            Timers = new List<MTimer>(NumeroTimer);
            for (byte i = 0; i < NumeroTimer; i++)
            {
                Timers.Add(new MTimer());
            }
            Clock.Interval = 80;
            Clock.Tick += new EventHandler(t_Tick);
            this.Dock = DockStyle.Fill;
            this.Height = Screen.PrimaryScreen.Bounds.Height;
            this.Width = Screen.PrimaryScreen.WorkingArea.Width;
            Sfondo = new Bitmap(Width, Height);
            buffer = Graphics.FromImage(Sfondo);
        }

        void t_Tick(object sender, EventArgs e)
        {
            staiattivo = false;
            for (byte i = 0; i < NumeroTimer; i++)
            {
                if (Timers[i].Attivo)
                {
                    staiattivo = true;
                    // Elapsed time is measured from the tick count saved at the previous tick, or
                    // at the press that started the clock: start 1000 and now 1082 takes 82 ms off
                    // each running row.
                    Timers[i].TempoRestante = Timers[i].TempoRestante.Subtract(TimeSpan.FromMilliseconds(Environment.TickCount - start));
                    if (Timers[i].TempoRestante.TotalSeconds <= 0)
                    {
                        Timers[i].TempoRestante = TimeSpan.FromSeconds(0);
                        Timers[i].Attivo = false;
                        Timers[i].Allarme = true;
                    }
                }
            }
            // Reset after the loop so every row is charged the same interval and the next tick
            // measures from here.
            start = Environment.TickCount;
            Invalidate();
            if(!staiattivo){
                Clock.Enabled = false;
            }
        }
        public class MTimer
        {
            public TimeSpan TempoRestante;
            public bool Attivo;
            public bool Allarme;
            public MTimer()
            {
                // New countdowns start at ten seconds, stopped, with no alarm.
                TempoRestante = new TimeSpan(0, 0, 10);
                Attivo = false;
                Allarme = false;
            }
        }

        #region override methods
        protected override void OnPaintBackground(PaintEventArgs e) { }
        protected override void OnPaint(PaintEventArgs e)
        {
            buffer.DrawImage(ImmagineSfondo, 0, 0);
            for (byte i = 0; i < NumeroTimer; i++)
            {
                // An alarm row gets a red band under its text, and the text brush shows whether
                // the row is running.
                if (Timers[i].Allarme)
                {
                    using (SolidBrush rosso = new SolidBrush(Color.Red))
                        buffer.FillRectangle(rosso,
                            new Rectangle(0, i * AltezzaTimer, Width, AltezzaTimer));
                }
                if (Timers[i].Attivo)
                {
                    buffer.DrawString(MetodiComuni.FormattaTempo(Timers[i].TempoRestante),
                    Program.FontPulsanti, Program.BrushTimer,
                    new RectangleF(20, i * AltezzaTimer, Width, AltezzaTimer),
                    Program.Sinistra);
                }
                else
                {
                    buffer.DrawString(MetodiComuni.FormattaTempo(Timers[i].TempoRestante),
                    Program.FontPulsanti, Program.BrushInattivo,
                    new RectangleF(20, i * AltezzaTimer, Width, AltezzaTimer),
                    Program.Sinistra);
                }
            }
            e.Graphics.DrawImage(Sfondo, 0, 0);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The row comes from y: with rows of 100, y = 250 gives row 2. Presses below the last
            // row change no timer but still start the clock.
            int i = e.Y / AltezzaTimer;
            if (i < NumeroTimer)
            {
                if (!Timers[i].Allarme)
                {
                    Timers[i].Attivo = !Timers[i].Attivo;
                }
                else
                {
                    Timers[i].Allarme = false;
                }
            }
            if (!Clock.Enabled)
            {   
                start = Environment.TickCount;
                Clock.Enabled = true;
            }
            base.OnMouseDown(e);
        }
        #endregion
    }
}
