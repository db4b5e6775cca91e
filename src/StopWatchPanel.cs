/*
 * Runs a stopwatch with two on-screen buttons and a scrollable list of lap times kept in
 * Program.Laps. While running, the buttons stop the watch and record a lap; while stopped, they
 * start and reset it. Elapsed time is split into CurrentTime, the run in progress measured from
 * start by a 70 ms timer, and PauseTime, the sum of finished runs; the display shows their sum.
 * Holding a press on the lap area keeps scrolling on a second timer whose interval shrinks.
 * Drawing goes into an off-screen bitmap that OnResize recreates, after ImpostaImmagini has loaded
 * both backgrounds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MyStopWatch
{
    public class StopWatchPanel : UserControl
    {
        Bitmap bufferI;
        Bitmap SfondoNonAttivo;
        Bitmap SfondoAttivo;
        Graphics buffer;
        /// <summary>
        /// Which button is drawn as pressed: 0 none, 1 the first, 2 the second. OnMouseUp sets it
        /// back to 0.
        /// </summary>
        byte sel=0;
        /// <summary>
        /// numlap is how many lap rows fit, and altezza is the height of each row.
        /// </summary>
        byte numlap;
        byte altezza;
        int start;
        TimeSpan CurrentTime;
        TimeSpan PauseTime;
        Timer Timer;
        Timer t;
        /// <summary>
        /// Index of the first lap row shown; ControlloLap clamps it to the range 0 to Laps.Count -
        /// numlap.
        /// </summary>
        short startlap;
        /// <summary>
        /// Scroll direction while the lap area is held: 1 moves down the list, 2 moves up, 0 does
        /// not move.
        /// </summary>
        byte infolap;
        int x;

        public StopWatchPanel()
        {
            Timer = new Timer();
            t = new Timer();
            startlap = 0;
            infolap = 0;
            t.Tick += new EventHandler(t_Tick);
            // When GetDeviceCaps returns 192 for index 88, an 800-pixel screen height gives six
            // rows of 53 and any other height four rows of 49. Otherwise, a height of 400 gives
            // six rows of 26 and any other four rows of 24.
            if (Program.GetDeviceCaps(IntPtr.Zero, 88) == 192)
            {
                if (Screen.PrimaryScreen.Bounds.Height == 800)
                {
                    numlap = 6;
                    altezza = 53;
                }
                else
                {
                    numlap = 4;
                    altezza = 49;
                }
            }
            else
            {
                if (Screen.PrimaryScreen.Bounds.Height == 400)
                {
                    numlap = 6;
                    altezza = 26;
                }
                else
                {
                    numlap = 4;
                    altezza = 24;
                }
            }
            this.Dock = DockStyle.Fill;
            this.Width = Screen.PrimaryScreen.WorkingArea.Width;
            Timer.Interval = 70;
            Timer.Tick += new EventHandler(Timer_Tick);
        }

        void t_Tick(object sender, EventArgs e)
        {
            // Each repeat comes 10 ms sooner than the last down to a 50 ms floor, so a held press
            // scrolls faster: 100 becomes 90, 80, 70, 60, then stays at 50.
            t.Interval -= 10;
            if (t.Interval < 50)
            {
                t.Interval = 50;
            }
            switch (infolap)
            {
                case 1:
                    startlap++;
                    break;
                case 2:
                    startlap--;
                    break;
            }
            ControlloLap();   
            Invalidate();
        }

        public void ImpostaImmagini(string dir)
        {   
            SfondoAttivo = new Bitmap(dir + "277C2462");
            SfondoNonAttivo = new Bitmap(dir + "46519F6D");
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            // Only the run in progress is measured here; PauseTime is added when painting.
            CurrentTime = TimeSpan.FromMilliseconds(Environment.TickCount - start);
            Invalidate();
        }

        #region override methods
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

        public string FormattaTempo(TimeSpan ts, bool lap)
        {
            // When the watch is stopped and no lap is asked for, the argument is ignored and
            // PauseTime, the stopped total, is formatted instead.
            if (Timer.Enabled || lap)
            {
                string str = "";
                // Hours appear only when non-zero. Minutes, seconds and milliseconds are padded to
                // 2, 2 and 3 digits, so 1 h 2 min 3.045 s gives 01:02:03:045 and 5.007 s gives
                // 00:05:007.
                if (ts.Hours > 0)
                {
                    if (ts.Hours < 10)
                        str = "0" + ts.Hours + ":";
                    else
                        str = ts.Hours + ":";
                }
                if (ts.Minutes < 10)
                {
                    str += "0" + ts.Minutes + ":";
                }
                else
                    str += ts.Minutes + ":";
                if (ts.Seconds < 10)
                {
                    str += "0" + ts.Seconds + ":";
                }
                else
                    str += ts.Seconds + ":";
                if (ts.Milliseconds < 10)
                    str += "00" + ts.Milliseconds;
                else if (ts.Milliseconds < 100)
                    str += "0" + ts.Milliseconds;
                else str += ts.Milliseconds;

                return str;
            }
            else
            {
                return FormattaTempo(PauseTime,true);
            }
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            // Background, highlight colour and labels follow the running state. Running shows stop
            // and lap, with a red highlight on the first button; stopped shows start and reset,
            // with a green one.
            if (Timer.Enabled)
            {
                buffer.DrawImage(SfondoAttivo, 0, 0);
                if (sel == 1)
                {
                    buffer.DrawImage(Program.Rosso, Program.rPuls1s.Left, Program.rPuls1s.Top);
                }
                if (sel == 2)
                {
                    buffer.DrawImage(Program.Blu, Program.rPuls2s.Left, Program.rPuls2s.Top);
                }
                buffer.DrawString(Program.Testo["Arresta"],
                    Program.FontPulsanti, Program.BrushPulsanti,
                    Program.rPuls1s, Program.CentraStringa);
                // With Program.showlap set, the second button's label also shows the lap count.
                if (Program.showlap)
                {
                    buffer.DrawString(Program.Testo["Giro"] + " (" + Program.Laps.Count + ")",
                    Program.FontPulsanti, Program.BrushPulsanti,
                    Program.rPuls2s, Program.CentraStringa);
                }
                else
                {
                    buffer.DrawString(Program.Testo["Giro"],
                    Program.FontPulsanti, Program.BrushPulsanti,
                    Program.rPuls2s, Program.CentraStringa);
                }
            }
            else
            {
                buffer.DrawImage(SfondoNonAttivo, 0, 0);
                if (sel == 1)
                {
                    buffer.DrawImage(Program.Verde, Program.rPuls1s.Left, Program.rPuls1s.Top);
                }
                if (sel == 2)
                {
                    buffer.DrawImage(Program.Blu, Program.rPuls2s.Left, Program.rPuls2s.Top);
                }
                buffer.DrawString(Program.Testo["Avvia"],
                    Program.FontPulsanti, Program.BrushPulsanti,
                    Program.rPuls1s, Program.CentraStringa);
                if (Program.showlap)
                {
                    buffer.DrawString(Program.Testo["Azzera"] + " (" + Program.Laps.Count + ")",
                    Program.FontPulsanti, Program.BrushPulsanti,
                    Program.rPuls2s, Program.CentraStringa);
                }
                else
                {
                    buffer.DrawString(Program.Testo["Azzera"],
                    Program.FontPulsanti, Program.BrushPulsanti,
                    Program.rPuls2s, Program.CentraStringa);
                }
            }

            // Once the total reaches an hour, the longer string is drawn with FontPulsanti instead
            // of FontTimer.
            if (CurrentTime.Add(PauseTime).Hours > 0)
            {
                buffer.DrawString(FormattaTempo(CurrentTime.Add(PauseTime), false),
                    Program.FontPulsanti, Program.BrushTimer,
                    Program.rTimers, Program.CentraStringa);
            }
            else
            {
                buffer.DrawString(FormattaTempo(CurrentTime.Add(PauseTime),false),
                    Program.FontTimer, Program.BrushTimer,
                    Program.rTimers, Program.CentraStringa);
            }

            byte c = 0;
            // Draws at most numlap laps starting at startlap, and c counts the visible rows. Row c
            // sits at rLaps.Top + c * altezza, with the time in one string format and the lap
            // number, counted from 1, in the other.
            for (byte i = (byte)startlap; i < Program.Laps.Count && c < numlap; i++)
            {
                buffer.DrawString(FormattaTempo(Program.Laps[i], true) + "   ",
                Program.FontSplitTime, Program.BrushTimer,
                new RectangleF(Program.rLaps.Left, Program.rLaps.Top + c * altezza,
                Program.rLaps.Width, altezza), Program.Destra);
                
                buffer.DrawString("   " + (i+1).ToString(),
                Program.FontSplitTime, Program.BrushInattivo,
                new RectangleF(Program.rLaps.Left, Program.rLaps.Top + c * altezza,
                Program.rLaps.Width, altezza), Program.Sinistra);
                c++;
            }
            e.Graphics.DrawImage(bufferI, 0, 0);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            x = e.X;
            Point punto = new Point(e.X, e.Y);
            // What a button does depends on the state at the press. Invalidate only queues a
            // repaint, so the frame drawn shows the state after Stop, Start, Lap or Reset has run.
            if (Timer.Enabled)
            {
                if (Program.rPuls1s.Contains(punto))
                {
                    Vibrate.PlaySync(Program.feddback);
                    sel = 1;
                    Invalidate();
                    Stop();
                }
                else if (Program.rPuls2s.Contains(punto))
                {
                    sel = 2;
                    Invalidate(); 
                    Lap();
                    Vibrate.PlaySync(Program.feddback);
                }
                else
                {
                    sel = 0;
                }
            }
            else
            {
                if (Program.rPuls1s.Contains(punto))
                {   
                    sel = 1;
                    Invalidate();
                    Start();
                    Vibrate.PlaySync(Program.feddback);
                }
                else if (Program.rPuls2s.Contains(punto))
                {
                    sel = 2;
                    Invalidate();
                    Vibrate.PlaySync(Program.feddback);
                    Reset();
                }
                else
                {
                    sel = 0;
                }
            }
            // Scrolling happens only when there are more laps than rows. A press in the upper half
            // moves one row back and the lower half one row forward, and enabling t repeats the
            // move while the press is held.
            if (Program.rLaps.Contains(punto))
            {
                if (Program.Laps.Count > numlap)
                {
                    Vibrate.PlaySync(Program.feddback);
                    this.t.Enabled = true;
                    if (e.Y < Program.rLaps.Height / 2 + Program.rLaps.Top)
                    {
                        infolap = 2;
                        startlap--;
                    }
                    else
                    {
                        infolap = 1;
                        startlap++;
                    }
                    ControlloLap();
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Clamps startlap to the range 0 to Laps.Count - numlap: with 10 laps and 6 rows it stays
        /// between 0 and 4, so the visible window runs from laps 1–6 to 5–10.
        /// </summary>
        private void ControlloLap()
        {
            if (startlap < 0)
            {
                startlap = 0;
            }
            else
            {
                if (startlap > Program.Laps.Count - numlap)
                {
                    startlap = (byte)(Program.Laps.Count - numlap);
                }
            }
        }

        private void Reset()
        {
            // Program.SaveLaps is called while Laps still holds the recorded times, and the list
            // is cleared only after it returns.
            PauseTime = TimeSpan.FromSeconds(0);
            Program.SaveLaps();
            Program.Laps.Clear();
            startlap = 0;
            Invalidate();
        }

        private void Lap()
        {
            // A lap stores the total elapsed time at the press, not the time since the previous
            // lap.
            CurrentTime = TimeSpan.FromMilliseconds(Environment.TickCount - start);
            Program.Laps.Add(CurrentTime.Add(PauseTime));
            // Once the list outgrows the rows, the window moves one row forward. With 7 laps, 6
            // rows and startlap 0, it becomes 1 and shows laps 2–7.
            if (Program.Laps.Count > numlap)
            {
                startlap++;
                ControlloLap();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A drag of more than 50 pixels to the left, measured from press to release, is passed
            // on as OnKeyUp with null arguments. Every release also ends a held scroll and clears
            // the button highlight.
            if (e.X - x < -50)
            {
                this.OnKeyUp(null);
            }
            t.Enabled = false;
            infolap = 0;
            sel = 0;
            Invalidate();
        }

        #endregion

        /// <summary>
        /// Adds the run just ended, measured at the press, into PauseTime so a later Start carries
        /// on from the total. CurrentTime then goes back to zero, so the run is not counted twice.
        /// </summary>
        public void Stop()
        {
            // Program.Suspend is turned off here and on in Start, so it follows the running state.
            // A first stop after 5 s sets PauseTime to 5 s, and a second run of 3 s brings it to 8
            // s.
            Program.Suspend.Enabled = false;
            CurrentTime = TimeSpan.FromMilliseconds(Environment.TickCount - start);
            if (PauseTime.TotalSeconds > 0)
            {
                PauseTime += CurrentTime;
            }
            else
            {
                PauseTime = CurrentTime;
            }
            CurrentTime = TimeSpan.FromSeconds(0);
            Timer.Enabled = false;
        }
        private void Start()
        {
            Program.Suspend.Enabled = true;
            // Start zeroes only the current run; PauseTime keeps the earlier total until Reset
            // clears it.
            CurrentTime = TimeSpan.FromSeconds(0);
            start = Environment.TickCount;
            Timer.Enabled = true;
        }
    }
}
