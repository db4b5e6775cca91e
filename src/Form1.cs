/*
 * Runs a Windows Forms stopwatch with lap times, a set of countdown timers with looping sound
 * alarms, and a settings page. The three pages sit side by side in one strip that slides
 * horizontally between a fixed title bar and a page bar. The constructor sizes the strip to three
 * screen widths and picks five or six timers from the screen height. It loads the language and
 * alarm file lists before settings.dat so that stored names can be mapped back to indexes, then
 * loads language text, skin colors and images, and text metrics. The stopwatch keeps the current
 * run and the sum of earlier runs in two TimeSpans refreshed from Environment.TickCount, while one
 * 1 s ticker counts down every active timer. The edit and info subpanels are hidden by placing
 * them at screen height and shown by setting Top to zero, and the title bar reads those positions
 * to pick its caption.
 */
#region Using

using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#endregion

namespace MyStopWatch
{
    public class Form1 : Form
    {
        #region Control

        // Import

        [DllImport("coredll.dll")]
        public static extern bool PowerPolicyNotify(int dwMessage, int dwData);

        /// <summary>
        /// Called in TimerSec_Tick with a file path to loop the chosen alarm, and with a null name
        /// in Form1_Closing and AzioneTimers to stop whatever is playing.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int PlaySound(string pszSound, IntPtr hMod, Int32 fdwSound);

        /// <summary>
        /// Only called when a countdown expires, just before this.Show(), so the form is brought
        /// forward on a lit screen.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int SetSystemPowerState(string psState, int StateFlags, int Options);

        /// <summary>
        /// Read once in the constructor into VolumeLivelloPrecedente, so the volume raised for an
        /// alarm can be put back later.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int waveOutGetVolume(IntPtr hwo, out int dwVolume);

        /// <summary>
        /// Set to -1 when an alarm starts, and back to VolumeLivelloPrecedente when the last alarm
        /// is dismissed or the form closes.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int waveOutSetVolume(IntPtr hwo, int dwVolume);

        // Settings And Variables

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Maps the numeric keys of the loaded .lng file to UI text. Paint handlers index it
        /// directly (2, 3, 15, 16, 17 and others), so every key they use must exist in the first
        /// language loaded; later loads only overwrite or add keys and never remove them.
        /// </summary>
        private Dictionary<byte, string> DizionarioPerLaLingua = new Dictionary<byte, string>();

        /// <summary>
        /// Stopwatch refresh timer at 80 ms. Its Enabled flag is also the running state: the Tab1
        /// buttons read it to choose both their captions and their actions.
        /// </summary>
        private System.Windows.Forms.Timer Timer;

        /// <summary>
        /// FontOpzioni1 draws setting labels and FontOpzioni2 setting values and timer titles;
        /// FontUpDown serves button captions and the editor digits, FontLap the lap rows,
        /// FontTopBar the title and remaining times. Their measured sizes drive the layout in
        /// OttieniDimensioniDelleScritte.
        /// </summary>
        private Font FontOpzioni1 = new System.Drawing.Font("HelveticaNeue LT 35 Thin", 10F, FontStyle.Bold);

        private Font FontOpzioni2 = new System.Drawing.Font("HelveticaNeue LT 35 Thin", 10F, FontStyle.Regular);

        private Font FontUpDown = new System.Drawing.Font("HelveticaNeue LT 35 Thin", 20F, FontStyle.Regular);

        private Font FontLap = new System.Drawing.Font("HelveticaNeue LT 35 Thin", 12F, FontStyle.Regular);

        private Font FontTopBar = new System.Drawing.Font("HelveticaNeue LT 35 Thin", 16F, FontStyle.Bold);

        /// <summary>
        /// The three StringFormats are configured in OttieniDimensioniDelleScritte: all are
        /// vertically centered, and horizontally they are centered, left or right.
        /// </summary>
        private StringFormat AllineamentoCentra = new StringFormat();

        private StringFormat AllineamentoSinistra = new StringFormat();

        private StringFormat AllineamentoDestra = new StringFormat();

        /// <summary>
        /// The true initializer never survives the constructor: it is replaced either by the stored
        /// value or by the default false.
        /// </summary>
        private bool UsaAnimazioni = true;

        /// <summary>
        /// Set when the looping sound starts, so a second timer expiring while one is already
        /// ringing does not restart it; cleared only when the last ringing timer is dismissed in
        /// AzioneTimers.
        /// </summary>
        private bool StaSuonandoUnAllarme = false;

        /// <summary>
        /// Passed to Vibrate.PlaySync on presses of the stopwatch and editor buttons, the page bar
        /// and the icon zones of the timer rows.
        /// </summary>
        private bool VibrazioneSuPressione;

        /// <summary>
        /// Chooses how Split records laps: true stores the total elapsed time at each tap, false
        /// stores the time since the previous lap, derived from the stored strings.
        /// </summary>
        private bool SommaTempiSplit;

        // Contenitori Pannelli

        private System.Windows.Forms.Panel Scorrimento;

        /// <summary>
        /// Third page: the seven setting rows s0 to s6 stacked with Dock Top, plus the info
        /// subpanel Tab3B.
        /// </summary>
        private System.Windows.Forms.Panel Tab3;

        /// <summary>
        /// First page: the stopwatch readout, the start/stop and split/reset buttons, and the lap
        /// list.
        /// </summary>
        private System.Windows.Forms.Panel Tab1;

        // Pulsanti Pagina 1

        private System.Windows.Forms.Label timerCronometro;

        /// <summary>
        /// Drives the horizontal slide of Scorrimento toward PosizioneFinaleX; its interval comes
        /// from extra.ini or falls back to 30 ms.
        /// </summary>
        private System.Windows.Forms.Timer T_ScorrimentoX;

        private System.Windows.Forms.PictureBox pulsante1;

        private System.Windows.Forms.PictureBox pulsante2;

        /// <summary>
        /// One-second ticker shared by all countdown timers. It disables itself when no timer is
        /// active and is re-enabled only by AzioneTimers.
        /// </summary>
        private System.Windows.Forms.Timer TimerSec;

        private System.Windows.Forms.PictureBox topBar;

        /// <summary>
        /// Owner-drawn lap list: rows come from ElencoGiri starting at ElencoGiriElementiInShift,
        /// and taps in its top or bottom half scroll it.
        /// </summary>
        private System.Windows.Forms.PictureBox BoxElencoGiri;

        /// <summary>
        /// Auto-repeat for lap scrolling: enabled on MouseDown in the list, disabled on MouseUp,
        /// stepping in the direction held in stato.
        /// </summary>
        private System.Windows.Forms.Timer timerRipetizioni;

        /// <summary>
        /// Page bar split into four equal zones: the first three select a page and the fourth
        /// closes the form.
        /// </summary>
        private System.Windows.Forms.PictureBox BarraInf;

        /// <summary>
        /// Second page: one row per countdown timer plus the edit subpanel Tab2B, which starts
        /// below the visible area.
        /// </summary>
        private System.Windows.Forms.Panel Tab2;

        private PictureBoxEx s0;

        private PictureBoxEx s1;

        private PictureBoxEx s3;

        private PictureBoxEx s2;

        // Pannello Pagina 2

        private System.Windows.Forms.PictureBox nt0;

        /// <summary>
        /// Sixth timer row; the constructor disposes it on screens that get only five timers. Row
        /// names must end in the timer index, since DisegnaTimers and AzioneTimers parse
        /// Name.Substring(2).
        /// </summary>
        private System.Windows.Forms.PictureBox nt5;

        private System.Windows.Forms.PictureBox nt4;

        private System.Windows.Forms.PictureBox nt3;

        private System.Windows.Forms.PictureBox nt2;

        private System.Windows.Forms.PictureBox nt1;

        // Pannello Privato Per La Direzione

        private System.Windows.Forms.Panel Tab2B;

        /// <summary>
        /// Cancel button of the edit subpanel: it closes the editor without copying the edited time
        /// to the timer.
        /// </summary>
        private System.Windows.Forms.PictureBox pulsantetimer2;

        /// <summary>
        /// Confirm button: on release it copies TempoFinestraImpostazioneTimer into both the
        /// remaining and the base time of the selected timer.
        /// </summary>
        private System.Windows.Forms.PictureBox pulsantetimer1;

        /// <summary>
        /// Seconds field; ud2 and ud1 are minutes and hours. Each is one control whose top half
        /// adds one unit and whose bottom half subtracts one.
        /// </summary>
        private System.Windows.Forms.PictureBox ud3;

        private System.Windows.Forms.PictureBox ud2;

        private System.Windows.Forms.PictureBox ud1;

        // Tab3

        private PictureBoxEx s5;

        private PictureBoxEx s6;

        // Tab3 Privato

        private System.Windows.Forms.Panel Tab3B;

        /// <summary>
        /// Info rows pair a caption label T1 to T6, filled from language keys in CaricaLingua, with
        /// a right-aligned value label Testo1 to Testo6; Testo3 and Testo4 take the skin's Name and
        /// Author, Testo5 the language name.
        /// </summary>
        private System.Windows.Forms.Label Testo6;

        private System.Windows.Forms.Label T6;

        private System.Windows.Forms.Label Testo5;

        private System.Windows.Forms.Label T5;

        private System.Windows.Forms.Label Testo4;

        private System.Windows.Forms.Label T4;

        private System.Windows.Forms.Label Testo3;

        private System.Windows.Forms.Label T3;

        private System.Windows.Forms.Label Testo2;

        private System.Windows.Forms.Label T2;

        private System.Windows.Forms.Label Testo1;

        private System.Windows.Forms.Label T1;

        /// <summary>
        /// Hides Tab3B by moving it to screen height, with no slide animation.
        /// </summary>
        private System.Windows.Forms.PictureBox PulsanteChiudiInfo;

        private System.Windows.Forms.Label InfoVersione;

        private System.Windows.Forms.Label InfoTitolo1;

        private System.Windows.Forms.PictureBox IconaCYVERA;

        /// <summary>
        /// Vertical slide of Tab2B only; Tab3B always appears and disappears instantly.
        /// </summary>
        private System.Windows.Forms.Timer T_ScorrimentoY;

        private PictureBoxEx s4;

        // Colors

        private Color ColoreSfondo;

        /// <summary>
        /// Brush from the skin's Text3 entry, used only for button captions.
        /// </summary>
        private SolidBrush ColoreTestoPulsanti;

        /// <summary>
        /// Text2 brush: lap numbers and the lap-list scroll thumb.
        /// </summary>
        private SolidBrush ColoreScritte2;

        /// <summary>
        /// Text1 brush: most other text, including the stopwatch readout and the timer rows.
        /// </summary>
        private SolidBrush ColoreScritte;

        // Misc

        private TimeSpan TempoAttuale = TimeSpan.FromSeconds(0);

        /// <summary>
        /// Sum of all finished runs since the last Reset. The readout and laps use TempoAttuale +
        /// TempoPausa, so stopping and restarting continues from the total.
        /// </summary>
        private TimeSpan TempoPausa = TimeSpan.FromSeconds(0);

        /// <summary>
        /// Working copy edited by the up/down fields; loaded from the timer's TimerBase when the
        /// editor opens and written back only by pulsantetimer1.
        /// </summary>
        private TimeSpan TempoFinestraImpostazioneTimer;

        /// <summary>
        /// Environment.TickCount at the last Start; Timer_Tick derives TempoAttuale from it.
        /// </summary>
        private int TempoDiInizio;

        /// <summary>
        /// TickCount of the last countdown tick, or of the tap that started the stopped ticker.
        /// TimerSec_Tick subtracts the time since this value.
        /// </summary>
        private int TempoDiInizioTimers;

        /// <summary>
        /// Five or six entries, chosen from screen height in the constructor; index i belongs to
        /// the row whose name ends in i. Timer is the remaining time and TimerBase the configured
        /// length in seconds.
        /// </summary>
        private TimerSingolo[] Timers;

        /// <summary>
        /// Target Left of Scorrimento for the current page: minus page times screen width, e.g.
        /// -480 for page 2 on a 240-wide screen.
        /// </summary>
        private short PosizioneFinaleX = 0;

        /// <summary>
        /// Target Top of Tab2B: 0 while the editor is open or opening, screen height once closed,
        /// and -1 until first set. In animated mode ScriviSullaTopBar reads it to choose the
        /// caption.
        /// </summary>
        private short PosizioneFinaleY = -1;

        /// <summary>
        /// Remaining slide step in pixels; each tick halves it, and the slide snaps to the target
        /// once it falls below 30.
        /// </summary>
        private short VelocitaX = 0;

        /// <summary>
        /// Vertical counterpart of VelocitaX, snapping below 33 instead.
        /// </summary>
        private short VelocitaY = 0;

        /// <summary>
        /// Quarter of the screen width, the width of each page bar zone; 60 on a 240-wide screen.
        /// </summary>
        private byte LarghezzaPulsantePagina;

        /// <summary>
        /// Index of the last timer row tapped; it selects the timer the editor reads, writes and
        /// names in the title.
        /// </summary>
        private byte TimerSelezionatoPerImpostazioni = 0;

        /// <summary>
        /// Margin that centers the timer icons vertically in a row; also used as their horizontal
        /// inset.
        /// </summary>
        private byte SpaziaturaIconeTimer = 0;

        /// <summary>
        /// Index of the first visible lap, kept between 0 and ElencoGiri.Count -
        /// ElencoGiriNumeroMassimoElementi by the scroll handlers; Split sets it so the newest lap
        /// lands on the last visible row.
        /// </summary>
        private short ElencoGiriElementiInShift = 0;

        /// <summary>
        /// Number of lap rows that fit in BoxElencoGiri, computed once from the measured lap font.
        /// </summary>
        private short ElencoGiriNumeroMassimoElementi;

        /// <summary>
        /// Lap row height, stretched so the rows fill the box.
        /// </summary>
        private byte ElencoGiriAltezzaElemento;

        /// <summary>
        /// x at which each lap time is drawn, leaving a 10-pixel right margin after the widest time
        /// string.
        /// </summary>
        private short ElencoGiriLarghezzaTempo;

        /// <summary>
        /// Measured height of a timer row's title line.
        /// </summary>
        private byte TimerAltezzaTitolo;

        /// <summary>
        /// Vertical gap used three times in a timer row: above the title, between title and time,
        /// and below the time.
        /// </summary>
        private byte TimerSpacer;

        /// <summary>
        /// Scroll repeat direction: 0 none, 1 toward earlier laps, 2 toward later laps.
        /// </summary>
        private byte stato;

        /// <summary>
        /// Visible page 0 to 2, derived from the page bar x position; the value 3 makes
        /// PulsantiBarra_MouseMove close the form.
        /// </summary>
        private byte Pagina = 0;

        /// <summary>
        /// Left icon of a running timer row.
        /// </summary>
        private Bitmap IT1;

        /// <summary>
        /// Left icon of a timer row whose alarm is ringing.
        /// </summary>
        private Bitmap IT3;

        /// <summary>
        /// Right icon drawn on both running and ringing rows.
        /// </summary>
        private Bitmap IT4;

        // Rettangoli

        private Rectangle RettangoloDimensioneImpostazioni;

        // Lingua E Allarmi

        private string[] ElencoLingueDisponibili;

        /// <summary>
        /// Alarm names without extension, with slot 0 left empty to mean no alarm; a selection of 0
        /// therefore never plays a sound.
        /// </summary>
        private string[] ElencoAllarmiDisponibili;

        /// <summary>
        /// Index into ElencoLingueDisponibili; persisted by name, not by index.
        /// </summary>
        private byte linguaSelezionata;

        /// <summary>
        /// Index into ElencoAllarmiDisponibili; 0 means no alarm.
        /// </summary>
        private byte allarmeSelezionato;

        /// <summary>
        /// Wave output volume read at startup, restored when the last alarm stops and on closing.
        /// </summary>
        private int VolumeLivelloPrecedente = 0;

        #endregion

        #region StopWatch

        /// <summary>
        /// Lap times as formatted hh:mm:ss.fff strings. In difference mode Split parses them back
        /// with TimeSpan.Parse, so the format must stay parseable.
        /// </summary>
        public List<string> ElencoGiri = new List<string>();

        #endregion

        // Initialize

        #region Inizialize

        private void InitializeComponent()
        {
            this.Timer = new System.Windows.Forms.Timer();
            this.Scorrimento = new System.Windows.Forms.Panel();
            this.Tab3 = new System.Windows.Forms.Panel();
            this.Tab3B = new System.Windows.Forms.Panel();
            this.Testo6 = new System.Windows.Forms.Label();
            this.T6 = new System.Windows.Forms.Label();
            this.Testo5 = new System.Windows.Forms.Label();
            this.T5 = new System.Windows.Forms.Label();
            this.Testo4 = new System.Windows.Forms.Label();
            this.T4 = new System.Windows.Forms.Label();
            this.Testo3 = new System.Windows.Forms.Label();
            this.T3 = new System.Windows.Forms.Label();
            this.Testo2 = new System.Windows.Forms.Label();
            this.T2 = new System.Windows.Forms.Label();
            this.Testo1 = new System.Windows.Forms.Label();
            this.T1 = new System.Windows.Forms.Label();
            this.PulsanteChiudiInfo = new System.Windows.Forms.PictureBox();
            this.InfoVersione = new System.Windows.Forms.Label();
            this.InfoTitolo1 = new System.Windows.Forms.Label();
            this.IconaCYVERA = new System.Windows.Forms.PictureBox();
            this.s4 = new PictureBoxEx();
            this.s5 = new PictureBoxEx();
            this.s6 = new PictureBoxEx();
            this.s3 = new PictureBoxEx();
            this.s2 = new PictureBoxEx();
            this.s1 = new PictureBoxEx();
            this.s0 = new PictureBoxEx();
            this.Tab2 = new System.Windows.Forms.Panel();
            this.Tab2B = new System.Windows.Forms.Panel();
            this.ud3 = new System.Windows.Forms.PictureBox();
            this.ud2 = new System.Windows.Forms.PictureBox();
            this.ud1 = new System.Windows.Forms.PictureBox();
            this.pulsantetimer2 = new System.Windows.Forms.PictureBox();
            this.pulsantetimer1 = new System.Windows.Forms.PictureBox();
            this.nt5 = new System.Windows.Forms.PictureBox();
            this.nt4 = new System.Windows.Forms.PictureBox();
            this.nt3 = new System.Windows.Forms.PictureBox();
            this.nt2 = new System.Windows.Forms.PictureBox();
            this.nt1 = new System.Windows.Forms.PictureBox();
            this.nt0 = new System.Windows.Forms.PictureBox();
            this.Tab1 = new System.Windows.Forms.Panel();
            this.BoxElencoGiri = new System.Windows.Forms.PictureBox();
            this.pulsante2 = new System.Windows.Forms.PictureBox();
            this.pulsante1 = new System.Windows.Forms.PictureBox();
            this.timerCronometro = new System.Windows.Forms.Label();
            this.T_ScorrimentoX = new System.Windows.Forms.Timer();
            this.TimerSec = new System.Windows.Forms.Timer();
            this.timerRipetizioni = new System.Windows.Forms.Timer();
            this.BarraInf = new System.Windows.Forms.PictureBox();
            this.topBar = new System.Windows.Forms.PictureBox();
            this.T_ScorrimentoY = new System.Windows.Forms.Timer();
            this.Scorrimento.SuspendLayout();
            this.Tab3.SuspendLayout();
            this.Tab3B.SuspendLayout();
            this.Tab2.SuspendLayout();
            this.Tab2B.SuspendLayout();
            this.Tab1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Scorrimento
            // 
            this.Scorrimento.Controls.Add(this.Tab3);
            this.Scorrimento.Controls.Add(this.Tab2);
            this.Scorrimento.Controls.Add(this.Tab1);
            this.Scorrimento.Location = new System.Drawing.Point(-480, 30);
            this.Scorrimento.Name = "Scorrimento";
            this.Scorrimento.Size = new System.Drawing.Size(720, 255);
            //
            // Tab3
            //
            this.Tab3.Controls.Add(this.Tab3B);
            this.Tab3.Controls.Add(this.s4);
            this.Tab3.Controls.Add(this.s5);
            this.Tab3.Controls.Add(this.s6);
            this.Tab3.Controls.Add(this.s3);
            this.Tab3.Controls.Add(this.s2);
            this.Tab3.Controls.Add(this.s1);
            this.Tab3.Controls.Add(this.s0);
            this.Tab3.Dock = System.Windows.Forms.DockStyle.Left;
            this.Tab3.Location = new System.Drawing.Point(480, 0);
            this.Tab3.Name = "Tab3";
            this.Tab3.Size = new System.Drawing.Size(240, 255);
            //
            // Tab3b
            //
            this.Tab3B.Location = new System.Drawing.Point(0, 0);
            this.Tab3B.Name = "Tab3B";
            this.Tab3B.Size = new System.Drawing.Size(240, 255);
            this.Tab3B.Controls.Add(this.Testo6);
            this.Tab3B.Controls.Add(this.T6);
            this.Tab3B.Controls.Add(this.Testo5);
            this.Tab3B.Controls.Add(this.T5);
            this.Tab3B.Controls.Add(this.Testo4);
            this.Tab3B.Controls.Add(this.T4);
            this.Tab3B.Controls.Add(this.Testo3);
            this.Tab3B.Controls.Add(this.T3);
            this.Tab3B.Controls.Add(this.Testo2);
            this.Tab3B.Controls.Add(this.T2);
            this.Tab3B.Controls.Add(this.Testo1);
            this.Tab3B.Controls.Add(this.T1);
            this.Tab3B.Controls.Add(this.PulsanteChiudiInfo);
            this.Tab3B.Controls.Add(this.InfoVersione);
            this.Tab3B.Controls.Add(this.InfoTitolo1);
            this.Tab3B.Controls.Add(this.IconaCYVERA);
            //
            // Testo6
            //
            this.Testo6.Location = new System.Drawing.Point(97, 171);
            this.Testo6.Name = "Testo6";
            this.Testo6.Size = new System.Drawing.Size(131, 20);
            this.Testo6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // T6
            //
            this.T6.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.T6.Location = new System.Drawing.Point(10, 171);
            this.T6.Name = "T6";
            this.T6.Size = new System.Drawing.Size(82, 20);
            //
            // Testo5
            //
            this.Testo5.Location = new System.Drawing.Point(97, 151);
            this.Testo5.Name = "Testo5";
            this.Testo5.Size = new System.Drawing.Size(131, 20);
            this.Testo5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // T5
            //
            this.T5.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.T5.Location = new System.Drawing.Point(10, 151);
            this.T5.Name = "T5";
            this.T5.Size = new System.Drawing.Size(82, 20);
            //
            // Testo4
            //
            this.Testo4.Location = new System.Drawing.Point(97, 128);
            this.Testo4.Name = "Testo4";
            this.Testo4.Size = new System.Drawing.Size(131, 20);
            this.Testo4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // t4
            //
            this.T4.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.T4.Location = new System.Drawing.Point(10, 128);
            this.T4.Name = "T4";
            this.T4.Size = new System.Drawing.Size(82, 20);
            //
            // Testo3
            //
            this.Testo3.Location = new System.Drawing.Point(97, 108);
            this.Testo3.Name = "Testo3";
            this.Testo3.Size = new System.Drawing.Size(131, 20);
            this.Testo3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // T3
            //
            this.T3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.T3.Location = new System.Drawing.Point(10, 108);
            this.T3.Name = "T3";
            this.T3.Size = new System.Drawing.Size(82, 20);
            //
            // Testo2
            //
            this.Testo2.Location = new System.Drawing.Point(97, 84);
            this.Testo2.Name = "Testo2";
            this.Testo2.Size = new System.Drawing.Size(131, 20);
            this.Testo2.Text = "www.brightfern.example";
            this.Testo2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // T2
            //
            this.T2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.T2.Location = new System.Drawing.Point(10, 85);
            this.T2.Name = "T2";
            this.T2.Size = new System.Drawing.Size(82, 20);
            //
            // Testo1
            //
            this.Testo1.Location = new System.Drawing.Point(97, 64);
            this.Testo1.Name = "Testo1";
            this.Testo1.Size = new System.Drawing.Size(131, 20);
            this.Testo1.Text = "Brightfern Labs";
            this.Testo1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // T1
            //
            this.T1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.T1.Location = new System.Drawing.Point(10, 65);
            this.T1.Name = "T1";
            this.T1.Size = new System.Drawing.Size(82, 20);
            //
            // PulsanteChiudiInfo
            //
            this.PulsanteChiudiInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.PulsanteChiudiInfo.Location = new System.Drawing.Point(10, 197);
            this.PulsanteChiudiInfo.Name = "PulsanteChiudiInfo";
            this.PulsanteChiudiInfo.Size = new System.Drawing.Size(220, 50);
            this.PulsanteChiudiInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PulsanteChiudiInfo_MouseDown);
            this.PulsanteChiudiInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.PulsanteChiudiInfo_Paint);
            //
            // InfoVersione
            //
            this.InfoVersione.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.InfoVersione.Location = new System.Drawing.Point(62, 36);
            this.InfoVersione.Name = "InfoVersione";
            this.InfoVersione.Size = new System.Drawing.Size(166, 20);
            this.InfoVersione.Text = "2.0.0.0";
            this.InfoVersione.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            //
            // InfoTitolo1
            //
            this.InfoTitolo1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.InfoTitolo1.Location = new System.Drawing.Point(62, 11);
            this.InfoTitolo1.Name = "InfoTitolo1";
            this.InfoTitolo1.Size = new System.Drawing.Size(166, 25);
            this.InfoTitolo1.Text = "MyStopWatch";
            this.InfoTitolo1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            //
            // IconaCYVERA
            //
            this.IconaCYVERA.Location = new System.Drawing.Point(11, 11);
            this.IconaCYVERA.Name = "IconaCYVERA";
            this.IconaCYVERA.Size = new System.Drawing.Size(45, 45);
            this.IconaCYVERA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            //
            // s4
            //
            this.s4.Dock = System.Windows.Forms.DockStyle.Top;
            this.s4.Location = new System.Drawing.Point(0, 216);
            this.s4.Name = "s4";
            this.s4.Size = new System.Drawing.Size(240, 36);
            this.s4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneSetting4);
            this.s4.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaSetting4);
            //
            // s5
            //
            this.s5.Dock = System.Windows.Forms.DockStyle.Top;
            this.s5.Location = new System.Drawing.Point(0, 180);
            this.s5.Name = "s5";
            this.s5.Size = new System.Drawing.Size(240, 36);
            this.s5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneSetting5);
            this.s5.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaSetting5);
            //
            // s6
            //
            this.s6.Dock = System.Windows.Forms.DockStyle.Top;
            this.s6.Location = new System.Drawing.Point(0, 144);
            this.s6.Name = "s6";
            this.s6.Size = new System.Drawing.Size(240, 36);
            this.s6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneSetting6);
            this.s6.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaSetting6);
            //
            // s3
            //
            this.s3.Dock = System.Windows.Forms.DockStyle.Top;
            this.s3.Location = new System.Drawing.Point(0, 108);
            this.s3.Name = "s3";
            this.s3.Size = new System.Drawing.Size(240, 36);
            this.s3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneSetting3);
            this.s3.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaSetting3);
            //
            // s2
            //
            this.s2.Dock = System.Windows.Forms.DockStyle.Top;
            this.s2.Location = new System.Drawing.Point(0, 72);
            this.s2.Name = "s2";
            this.s2.Size = new System.Drawing.Size(240, 36);
            this.s2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneSetting2);
            this.s2.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaSetting2);
            //
            // s1
            //
            this.s1.Dock = System.Windows.Forms.DockStyle.Top;
            this.s1.Location = new System.Drawing.Point(0, 36);
            this.s1.Name = "s1";
            this.s1.Size = new System.Drawing.Size(240, 36);
            this.s1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneSetting1);
            this.s1.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaSetting1);
            //
            // s0
            //
            this.s0.Dock = System.Windows.Forms.DockStyle.Top;
            this.s0.Location = new System.Drawing.Point(0, 0);
            this.s0.Name = "s0";
            this.s0.Size = new System.Drawing.Size(240, 36);
            this.s0.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneSetting0);
            this.s0.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaSetting0);
            //
            // Tab2
            //
            this.Tab2.Controls.Add(this.Tab2B);
            this.Tab2.Controls.Add(this.nt5);
            this.Tab2.Controls.Add(this.nt4);
            this.Tab2.Controls.Add(this.nt3);
            this.Tab2.Controls.Add(this.nt2);
            this.Tab2.Controls.Add(this.nt1);
            this.Tab2.Controls.Add(this.nt0);
            this.Tab2.Dock = System.Windows.Forms.DockStyle.Left;
            this.Tab2.Location = new System.Drawing.Point(240, 0);
            this.Tab2.Name = "Tab2";
            this.Tab2.Size = new System.Drawing.Size(240, 255);
            //
            // Tab2B
            //
            this.Tab2B.Controls.Add(this.ud3);
            this.Tab2B.Controls.Add(this.ud2);
            this.Tab2B.Controls.Add(this.ud1);
            this.Tab2B.Controls.Add(this.pulsantetimer2);
            this.Tab2B.Controls.Add(this.pulsantetimer1);
            this.Tab2B.Location = new System.Drawing.Point(0, 400);
            this.Tab2B.Name = "Tab2B";
            this.Tab2B.Size = new System.Drawing.Size(240, 364);
            //
            // ud3
            //
            this.ud3.Location = new System.Drawing.Point(155, 3);
            this.ud3.Name = "ud3";
            this.ud3.Size = new System.Drawing.Size(58, 134);
            this.ud3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneUDSecondi);
            this.ud3.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaUDSecondi);
            //
            // ud2
            //
            this.ud2.Location = new System.Drawing.Point(91, 3);
            this.ud2.Name = "ud2";
            this.ud2.Size = new System.Drawing.Size(58, 134);
            this.ud2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneUDMinuti);
            this.ud2.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaUDMinuti);
            //
            // ud1
            //
            this.ud1.Location = new System.Drawing.Point(27, 3);
            this.ud1.Name = "ud1";
            this.ud1.Size = new System.Drawing.Size(58, 134);
            this.ud1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneUDOre);
            this.ud1.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaUDOre);
            //
            // pulsantetimer2
            //
            this.pulsantetimer2.Location = new System.Drawing.Point(10, 197);
            this.pulsantetimer2.Name = "pulsantetimer2";
            this.pulsantetimer2.Size = new System.Drawing.Size(220, 50);
            this.pulsantetimer2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pulsantetimer1_MouseDown);
            this.pulsantetimer2.Paint += new System.Windows.Forms.PaintEventHandler(this.pulsantetimer2_Paint);
            this.pulsantetimer2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pulsantetimer1_MouseUp);
            //
            // pulsantetimer1
            //
            this.pulsantetimer1.Location = new System.Drawing.Point(10, 142);
            this.pulsantetimer1.Name = "pulsantetimer1";
            this.pulsantetimer1.Size = new System.Drawing.Size(220, 50);
            this.pulsantetimer1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pulsantetimer1_MouseDown);
            this.pulsantetimer1.Paint += new System.Windows.Forms.PaintEventHandler(this.pulsantetimer1_Paint);
            this.pulsantetimer1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pulsantetimer1_MouseUp);
            //
            // nt5
            //
            this.nt5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nt5.Location = new System.Drawing.Point(0, 180);
            this.nt5.Name = "nt5";
            this.nt5.Size = new System.Drawing.Size(240, 75);
            this.nt5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneTimers);
            this.nt5.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaTimers);
            //
            // nt4
            //
            this.nt4.Dock = System.Windows.Forms.DockStyle.Top;
            this.nt4.Location = new System.Drawing.Point(0, 144);
            this.nt4.Name = "nt4";
            this.nt4.Size = new System.Drawing.Size(240, 36);
            this.nt4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneTimers);
            this.nt4.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaTimers);
            //
            // nt3
            //
            this.nt3.Dock = System.Windows.Forms.DockStyle.Top;
            this.nt3.Location = new System.Drawing.Point(0, 108);
            this.nt3.Name = "nt3";
            this.nt3.Size = new System.Drawing.Size(240, 36);
            this.nt3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneTimers);
            this.nt3.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaTimers);
            //
            // nt2
            //
            this.nt2.Dock = System.Windows.Forms.DockStyle.Top;
            this.nt2.Location = new System.Drawing.Point(0, 72);
            this.nt2.Name = "nt2";
            this.nt2.Size = new System.Drawing.Size(240, 36);
            this.nt2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneTimers);
            this.nt2.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaTimers);
            //
            // nt1
            //
            this.nt1.Dock = System.Windows.Forms.DockStyle.Top;
            this.nt1.Location = new System.Drawing.Point(0, 36);
            this.nt1.Name = "nt1";
            this.nt1.Size = new System.Drawing.Size(240, 36);
            this.nt1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneTimers);
            this.nt1.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaTimers);
            //
            // nt0
            //
            this.nt0.Dock = System.Windows.Forms.DockStyle.Top;
            this.nt0.Location = new System.Drawing.Point(0, 0);
            this.nt0.Name = "nt0";
            this.nt0.Size = new System.Drawing.Size(240, 36);
            this.nt0.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AzioneTimers);
            this.nt0.Paint += new System.Windows.Forms.PaintEventHandler(this.DisegnaTimers);
            //
            // Tab1
            //
            this.Tab1.Controls.Add(this.BoxElencoGiri);
            this.Tab1.Controls.Add(this.pulsante2);
            this.Tab1.Controls.Add(this.pulsante1);
            this.Tab1.Controls.Add(this.timerCronometro);
            this.Tab1.Dock = System.Windows.Forms.DockStyle.Left;
            this.Tab1.Location = new System.Drawing.Point(0, 0);
            this.Tab1.Name = "Tab1";
            this.Tab1.Size = new System.Drawing.Size(240, 255);
            //
            // BoxElencoGiri
            //
            this.BoxElencoGiri.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BoxElencoGiri.Location = new System.Drawing.Point(10, 158);
            this.BoxElencoGiri.Name = "BoxElencoGiri";
            this.BoxElencoGiri.Size = new System.Drawing.Size(220, 89);
            this.BoxElencoGiri.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BoxElencoGiriAzioneDown);
            this.BoxElencoGiri.Paint += new System.Windows.Forms.PaintEventHandler(this.BoxElencoGiriDisegna);
            this.BoxElencoGiri.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BoxElencoGiriAzioneUp);
            //
            // pulsante2
            //
            this.pulsante2.Location = new System.Drawing.Point(10, 102);
            this.pulsante2.Name = "pulsante2";
            this.pulsante2.Size = new System.Drawing.Size(220, 50);
            this.pulsante2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pulsante1_MouseDown);
            this.pulsante2.Paint += new System.Windows.Forms.PaintEventHandler(this.pulsante2_Paint);
            this.pulsante2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pulsante1_MouseUp);
            //
            // pulsante1
            //
            this.pulsante1.Location = new System.Drawing.Point(10, 47);
            this.pulsante1.Name = "pulsante1";
            this.pulsante1.Size = new System.Drawing.Size(220, 50);
            this.pulsante1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pulsante1_MouseDown);
            this.pulsante1.Paint += new System.Windows.Forms.PaintEventHandler(this.pulsante1_Paint);
            this.pulsante1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pulsante1_MouseUp);
            //
            // timerCronometro
            //
            this.timerCronometro.Font = new System.Drawing.Font("HelveticaNeue LT 35 Thin", 24F, System.Drawing.FontStyle.Bold);
            this.timerCronometro.Location = new System.Drawing.Point(0, 5);
            this.timerCronometro.Name = "timerCronometro";
            this.timerCronometro.Size = new System.Drawing.Size(240, 37);
            this.timerCronometro.Text = "00:00:00.000";
            this.timerCronometro.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            //
            // Timer
            //
            this.Timer.Interval = 80;
            this.Timer.Tick += new System.EventHandler(this.Timer_Tick);
            //
            // Timer scorrimento
            //
            this.T_ScorrimentoX.Tick += new System.EventHandler(this.t_scorri_Tick);
            //
            // Timer del secondo
            //
            this.TimerSec.Interval = 1000;
            this.TimerSec.Tick += new System.EventHandler(this.TimerSec_Tick);
            //
            // Timer ripetizioni scorrimento giri
            //
            this.timerRipetizioni.Tick += new System.EventHandler(this.timerRipetizioni_Tick);
            //
            // BarraInf
            //
            this.BarraInf.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BarraInf.Location = new System.Drawing.Point(0, 280);
            this.BarraInf.Name = "BarraInf";
            this.BarraInf.Size = new System.Drawing.Size(240, 40);
            this.BarraInf.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PulsantiBarra_MouseMove);
            this.BarraInf.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BarraInf_MouseDown);
            //
            // topBar
            //
            this.topBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.topBar.Location = new System.Drawing.Point(0, 0);
            this.topBar.Name = "topBar";
            this.topBar.Size = new System.Drawing.Size(240, 30);
            this.topBar.Paint += new System.Windows.Forms.PaintEventHandler(this.ScriviSullaTopBar);
            //
            // T_ScorrimentoY
            //
            this.T_ScorrimentoY.Tick += new System.EventHandler(this.T_ScorrimentoY_Tick);
            //
            // Impostazioni Finestra
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.BarraInf);
            this.Controls.Add(this.topBar);
            this.Controls.Add(this.Scorrimento);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Form1";
            this.Text = "MyStopWatch";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);

            this.Scorrimento.ResumeLayout(false);
            this.Tab3.ResumeLayout(false);
            this.Tab3B.ResumeLayout(false);
            this.Tab2.ResumeLayout(false);
            this.Tab2B.ResumeLayout(false);
            this.Tab1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        // Constructor

        #region Form1

        public Form1()
        {

            // Constructor
            PowerPolicyNotify(3, -1);

            // The PowerPolicyNotify call above has its counterpart with 0 in Form1_Closing.
            // InitializeComponent builds a fixed 240x320 layout; the steps below resize it to the
            // real screen.
            InitializeComponent();

            // Setto le dimensioni dello scorrimento
            this.Scorrimento.Bounds = new Rectangle(
                0,
                this.topBar.Height,
                (Screen.PrimaryScreen.Bounds.Width) * 3,
                Screen.PrimaryScreen.Bounds.Height - this.BarraInf.Height - this.topBar.Height);

            // Se siamo su HiRes
            if (Screen.PrimaryScreen.Bounds.Height == 400 || Screen.PrimaryScreen.Bounds.Height == 800)
            {
                // Assegna Elementi All'Array - Timers Con 6 Timers
                Timers = new TimerSingolo[6];

                // Setto La Dimensione Dentro Al Pannello
                this.nt0.Height = this.nt1.Height = this.nt2.Height = this.nt3.Height = this.nt4.Height = this.nt5.Height = this.Tab2.Height / 6;
            }
            else
            {
                // Assegna Elementi All'Array - Timers Con 5 Timers
                Timers = new TimerSingolo[5];

                // L'Ultimo Si Può Cancellare
                this.nt5.Dispose();

                // Setto La Dimensione Dentro Al Pannello
                this.nt0.Height = this.nt1.Height = this.nt2.Height = this.nt3.Height = this.nt4.Height = this.Tab2.Height / 5;
            }

            // Cerco Le Lingue Disponibili
            CaricaLingueDisp();

            // Cerco Gli Allarmi Disponibili
            CaricaAllarmiDisp();

            // Se Non Ci Sono Impostazioni
            if (CaricaImpostazioni() == false)
            {
                // Setto Le Impostazioni Di Default
                this.VibrazioneSuPressione = true;
                this.SommaTempiSplit = true;
                // The default is no animation, overriding the field initializer.
                this.UsaAnimazioni = false;

                // Carico La Lingua Inglese Di Default
                for (byte i = 0; i < this.ElencoLingueDisponibili.Length; i++)
                {
                    // Cerco L'Inglese
                    if (this.ElencoLingueDisponibili[i] == "English")
                    {
                        // The loop ends by pushing i past the end. With no English file,
                        // linguaSelezionata stays 0, the first language found.
                        this.linguaSelezionata = i;
                        i = (byte)this.ElencoLingueDisponibili.Length;
                    }
                }

                // Timer 
                for (byte i = 0; i < this.Timers.Length; i++)
                {
                    // Defaults every timer to zero remaining and zero base time, overwriting
                    // anything a partial read of settings.dat left behind.
                    this.Timers[i].Timer = new TimeSpan(0);
                    this.Timers[i].TimerBase = 0;
                }
            }

            // Carico La Lingua
            CaricaLingua(this.linguaSelezionata);

            // Carico La Skin
            CaricoLaSkin();

            // Setto Le Grandezze Dei Pannelli
            this.Tab1.Width = this.Tab2.Width = this.Tab2B.Width = this.Tab3.Width = this.Tab3B.Width = Screen.PrimaryScreen.Bounds.Width;
            // Moving Tab2B and Tab3B to screen height hides them below the visible area; showing
            // them means setting Top to 0.
            this.Tab2B.Top = this.Tab3B.Top = Screen.PrimaryScreen.Bounds.Height;
            // The byte cast holds for screens up to 1023 pixels wide.
            this.LarghezzaPulsantePagina = (byte)(Screen.PrimaryScreen.Bounds.Width / 4);

            // Calcolo Le Dimensioni Delle Scritte
            OttieniDimensioniDelleScritte();

            // Là Dove Clicco Per.. Vengono Fatte Le Azioni
            this.RettangoloDimensioneImpostazioni = new Rectangle(this.s1.Height, 0, this.s1.Width - this.s1.Height, this.s1.Height);

            // Carica Il Volume
            waveOutGetVolume(IntPtr.Zero, out VolumeLivelloPrecedente);

            // Carico Le Impostazioni Extra
            CaricaGliExtra();

            // Libero La RAM
            GC.Collect();
        }

        /// <summary>
        /// Reads optional tuning from extra.ini beside the executable, one key=value per line.
        /// vibration sets Vibrate.TempoVibrazione, and animationX and animationY set the slide tick
        /// intervals in milliseconds; other keys are ignored. Any failure, such as a missing file
        /// or a non-numeric value, sets all three to 30, replacing values already read.
        /// </summary>
        private void CaricaGliExtra()
        {
            TextReader tr = null;
            try
            {
                tr = new StreamReader(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "extra.ini"));
                string riga = tr.ReadLine();
                while (riga != null)
                {
                    string[] col = riga.Split('=');
                    // Only the text before the first '=' is the key; a known key with no '='
                    // throws and lands in the catch.
                    switch (col[0])
                    {
                        case "vibration":
                            // Values above 255 throw an OverflowException, which also sends every
                            // value back to 30.
                            Vibrate.TempoVibrazione = Convert.ToByte(col[1]);
                            break;
                        case "animationX":
                            this.T_ScorrimentoX.Interval = Convert.ToInt32(col[1]);
                            break;
                        case "animationY":
                            this.T_ScorrimentoY.Interval = Convert.ToInt32(col[1]);
                            break;
                    }
                    riga = tr.ReadLine();
                }
                tr.Close();
            }
            catch
            {
                if (tr != null)
                    tr.Close();
                Vibrate.TempoVibrazione = 30;
                this.T_ScorrimentoY.Interval = 30;
                this.T_ScorrimentoX.Interval = 30;
            }
        }

        #endregion

        // Settings

        #region Settings

        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stoppo L'Allarme Eventualmente In Corso
            PlaySound(null, IntPtr.Zero, 0);

            // Salvo Le Impostazioni
            SalvaImpostazioni();

            // riporta i livelli audio del cellulare a come erano
            // altrimenti vanno al massimo
            waveOutSetVolume(IntPtr.Zero, VolumeLivelloPrecedente);

            // the order here is important
            // the power down command should happen after application closes
            // because of a bug in the wm5 method
            PowerPolicyNotify(3, 0);
        }

        /// <summary>
        /// Shows a warning box with only an OK button; the constructor's load errors use it and
        /// then carry on.
        /// </summary>
        private void MessaggioErrore(string messaggio)
        {
            MessageBox.Show(messaggio, "MyStopWatch", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Writes settings.dat in the exact order CaricaImpostazioni reads it: the remaining and
        /// base time of each timer as doubles, three flags, an alarm flag followed by the name only
        /// when one is chosen, then the language name. Running and ringing states are not stored.
        /// Errors are ignored.
        /// </summary>
        private void SalvaImpostazioni()
        {
            try
            {
                FileStream fs = File.Create(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "settings.dat"));
                BinaryWriter bw = new BinaryWriter(fs);

                // Scrivo I Tempi
                for (int i = 0; i < this.Timers.Length; i++)
                {
                    // Stored in seconds as a double; CaricaImpostazioni rebuilds the TimeSpan with
                    // FromSeconds.
                    bw.Write(this.Timers[i].Timer.TotalSeconds);
                    bw.Write(this.Timers[i].TimerBase);
                }

                // Scrivo Le Impostazioni

                bw.Write(this.VibrazioneSuPressione);
                bw.Write(this.SommaTempiSplit);
                bw.Write(this.UsaAnimazioni);

                // Slot 0 is the empty no-alarm entry, so only a real selection writes a name.
                if (this.allarmeSelezionato == 0)
                {
                    bw.Write(false);
                }
                else
                {
                    bw.Write(true);
                    bw.Write(this.ElencoAllarmiDisponibili[this.allarmeSelezionato]);
                }

                bw.Write(this.ElencoLingueDisponibili[this.linguaSelezionata]);

                bw.Close();
                fs.Close();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reads settings.dat and returns false on any error, including a missing file; the
        /// constructor then applies defaults. The number of timer pairs read equals Timers.Length,
        /// which depends on the screen, so the file layout does too. Alarm and language are looked
        /// up by name in lists loaded beforehand; a name with no match leaves the current index
        /// unchanged.
        /// </summary>
        private bool CaricaImpostazioni()
        {
            FileStream fs = null;
            try
            {
                fs = File.OpenRead(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "settings.dat"));
                BinaryReader br = new BinaryReader(fs);

                // Leggo I Tempi
                for (int i = 0; i < this.Timers.Length; i++)
                {
                    this.Timers[i].Timer = TimeSpan.FromSeconds(br.ReadDouble());
                    this.Timers[i].TimerBase = br.ReadDouble();
                }

                // Leggo Le Impostazioni
                this.VibrazioneSuPressione = br.ReadBoolean();
                this.SommaTempiSplit = br.ReadBoolean();
                this.UsaAnimazioni = br.ReadBoolean();

                string nome;

                // Mirrors SalvaImpostazioni: a name follows only when this flag is true.
                if (br.ReadBoolean() == true)
                {
                    nome = br.ReadString();

                    for (byte i = 0; i < this.ElencoAllarmiDisponibili.Length; i++)
                    {
                        if (this.ElencoAllarmiDisponibili[i] == nome)
                        {
                            this.allarmeSelezionato = i;
                            i = (byte)this.ElencoAllarmiDisponibili.Length;
                        }
                    }
                }
                else
                {
                    this.allarmeSelezionato = 0;
                }

                nome = br.ReadString();

                for (byte i = 0; i < this.ElencoLingueDisponibili.Length; i++)
                {
                    if (this.ElencoLingueDisponibili[i] == nome)
                    {
                        this.linguaSelezionata = i;
                        i = (byte)this.ElencoLingueDisponibili.Length;
                    }
                }

                br.Close();
                fs.Close();
            }
            catch
            {
                if (fs != null)
                    fs.Close();
                return false;
            }

            return true;
        }

        #endregion

        // Grafica

        // Pulsante

        #region Disegna_Pulsanti

        private void ScriviTestoSuPulsante(string TestoDaScrivere, Rectangle RettangoloDimensioni, Graphics grx)
        {
            // Shared caption drawing for the image buttons: the text is centered both ways inside
            // the control's rectangle, over the skin image the PictureBox paints first.
            grx.DrawString(TestoDaScrivere, this.FontUpDown, ColoreTestoPulsanti, RettangoloDimensioni, this.AllineamentoCentra);
        }

        private void pulsante1_Paint(object sender, PaintEventArgs e)
        {
            // The caption follows the stopwatch state: key 3 while running and key 2 while
            // stopped, matching what pulsante1_MouseDown will do on the next tap.
            if (this.Timer.Enabled == true)
            {
                ScriviTestoSuPulsante(DizionarioPerLaLingua[3], this.pulsante1.ClientRectangle, e.Graphics);
            }
            else
            {
                ScriviTestoSuPulsante(DizionarioPerLaLingua[2], this.pulsante1.ClientRectangle, e.Graphics);
            }
        }

        private void pulsante2_Paint(object sender, PaintEventArgs e)
        {
            // Key 15 while running, when a tap adds a lap, and key 16 while stopped, when a tap
            // resets.
            if (this.Timer.Enabled == true)
            {
                ScriviTestoSuPulsante(DizionarioPerLaLingua[15], this.pulsante2.ClientRectangle, e.Graphics);
            }
            else
            {
                ScriviTestoSuPulsante(DizionarioPerLaLingua[16], this.pulsante2.ClientRectangle, e.Graphics);
            }
        }

        private void pulsantetimer1_Paint(object sender, PaintEventArgs e)
        {
            // The editor button captions do not depend on any state.
            ScriviTestoSuPulsante(DizionarioPerLaLingua[12], this.pulsantetimer1.ClientRectangle, e.Graphics);
        }

        private void pulsantetimer2_Paint(object sender, PaintEventArgs e)
        {
            ScriviTestoSuPulsante(DizionarioPerLaLingua[13], this.pulsantetimer2.ClientRectangle, e.Graphics);
        }

        #endregion

        // SKIN

        #region Skin

        private void CaricoLaSkin()
        {

            // Loads the skin in two stages. First Skin/color.ini supplies Background, Text1, Text2
            // and Text3 as r,g,b, plus the Name and Author shown on the info panel, and the colors
            // are pushed to panels and labels. Then images come from the Hi or Low subfolder. Each
            // stage has its own try, so a color failure still lets the images load, and each
            // failure shows a message without stopping startup.
            string TempPercorso = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Skin") + Path.DirectorySeparatorChar;

            // Carico I Colori

            try
            {
                TextReader tr = new StreamReader(TempPercorso + "color.ini");
                string riga = tr.ReadLine();
                while (riga != null)
                {
                    string[] col = riga.Split('=');
                    switch (col[0])
                    {
                        case "Background":
                            string[] a = col[1].Split(',');
                            // Each component goes through Convert.ToByte, so a value outside 0 to
                            // 255, or fewer than three parts, throws and ends the color stage with
                            // the remaining lines unread.
                            this.ColoreSfondo = Color.FromArgb(Convert.ToByte(a[0]), Convert.ToByte(a[1]), Convert.ToByte(a[2]));
                            break;
                        case "Text1":
                            string[] b = col[1].Split(',');
                            this.ColoreScritte = new SolidBrush(Color.FromArgb(Convert.ToByte(b[0]), Convert.ToByte(b[1]), Convert.ToByte(b[2])));
                            break;
                        case "Text2":
                            string[] c = col[1].Split(',');
                            this.ColoreScritte2 = new SolidBrush(Color.FromArgb(Convert.ToByte(c[0]), Convert.ToByte(c[1]), Convert.ToByte(c[2])));
                            break;
                        case "Text3":
                            string[] d = col[1].Split(',');
                            this.ColoreTestoPulsanti = new SolidBrush(Color.FromArgb(Convert.ToByte(d[0]), Convert.ToByte(d[1]), Convert.ToByte(d[2])));
                            break;
                        case "Name":
                            this.Testo3.Text = col[1];
                            break;
                        case "Author":
                            this.Testo4.Text = col[1];
                            break;
                    }
                    riga = tr.ReadLine();
                }
                tr.Close();

                // Setto I Colori
                this.InfoVersione.BackColor = this.InfoTitolo1.BackColor = this.Tab3B.BackColor = this.Tab3.BackColor = this.Tab2B.BackColor = this.timerCronometro.BackColor = this.Tab1.BackColor = this.ColoreSfondo;
                this.InfoTitolo1.ForeColor = this.InfoVersione.ForeColor = this.timerCronometro.ForeColor = this.ColoreScritte.Color;
                this.T1.ForeColor = this.T2.ForeColor = this.T3.ForeColor = this.T4.ForeColor = this.T5.ForeColor = this.T6.ForeColor = this.Testo1.ForeColor = this.Testo2.ForeColor = this.Testo3.ForeColor = this.Testo4.ForeColor = this.Testo5.ForeColor = this.Testo6.ForeColor = this.ColoreScritte.Color;
                this.T1.BackColor = this.T2.BackColor = this.T3.BackColor = this.T4.BackColor = this.T5.BackColor = this.T6.BackColor = this.Testo1.BackColor = this.Testo2.BackColor = this.Testo3.BackColor = this.Testo4.BackColor = this.Testo5.BackColor = this.Testo6.BackColor = this.ColoreSfondo;
            }
            catch (Exception errore)
            {
                MessaggioErrore("Error 0x0003" + Environment.NewLine + "Color Error" + Environment.NewLine + errore.Message);
            }

            // Carico Le Cartelle
            if (this.CurrentAutoScaleDimensions.Height == 192)
            {
                TempPercorso += "Hi" + Path.DirectorySeparatorChar;
            }
            else
            {
                TempPercorso += "Low" + Path.DirectorySeparatorChar;
            }

            // Se La Cartella Esiste
            if (Directory.Exists(TempPercorso))
            {

                // Se Riesco A Caricare Le Skin
                try
                {

                    // Setto Le Skin

                    // Pulsanti
                    this.pulsante1.Image = this.pulsantetimer1.Image = this.pulsante2.Image = this.pulsantetimer2.Image = this.PulsanteChiudiInfo.Image = new Bitmap(TempPercorso + "p.png");

                    this.ud1.Image = this.ud2.Image = this.ud3.Image = new Bitmap(TempPercorso + "ud2.png");

                    // Bottoni Inferiori e Superiori
                    this.BarraInf.Image = new Bitmap(TempPercorso + "b.png");
                    this.topBar.Image = new Bitmap(TempPercorso + "top.png");

                    // Icona Giro

                    IT1 = new Bitmap(TempPercorso + "ti1.png");
                    IT3 = new Bitmap(TempPercorso + "ti3.png");
                    IT4 = new Bitmap(TempPercorso + "ti4.png");

                    // Icona
                    this.s0.Image = new Bitmap(TempPercorso + "s.png");
                    this.s1.Image = new Bitmap(TempPercorso + "s.png");
                    this.s2.Image = new Bitmap(TempPercorso + "s.png");
                    this.s3.Image = new Bitmap(TempPercorso + "s.png");
                    this.s5.Image = new Bitmap(TempPercorso + "s.png");
                    this.s6.Image = new Bitmap(TempPercorso + "s.png");
                    this.s4.Image = new Bitmap(TempPercorso + "s.png");

                    // Each setting row has its own copy of s.png because a different icon is drawn
                    // into each. The margin comes from si0 alone and is applied to every icon as
                    // both top and left inset, e.g. a 36-pixel row with a 24-pixel icon gives 6.
                    Bitmap icona = new Bitmap(TempPercorso + "si0.png");
                    byte margine = (byte)((this.s0.Height - icona.Height) / 2);

                    Graphics grx = Graphics.FromImage(s0.Image);
                    grx.DrawImage(icona, margine, margine);

                    grx = Graphics.FromImage(s1.Image);
                    grx.DrawImage(new Bitmap(TempPercorso + "si1.png"), margine, margine);

                    grx = Graphics.FromImage(s2.Image);
                    grx.DrawImage(new Bitmap(TempPercorso + "si2.png"), margine, margine);

                    grx = Graphics.FromImage(s3.Image);
                    grx.DrawImage(new Bitmap(TempPercorso + "si3.png"), margine, margine);

                    grx = Graphics.FromImage(s4.Image);
                    grx.DrawImage(new Bitmap(TempPercorso + "si4.png"), margine, margine);

                    grx = Graphics.FromImage(s5.Image);
                    grx.DrawImage(new Bitmap(TempPercorso + "si5.png"), margine, margine);

                    grx = Graphics.FromImage(s6.Image);
                    grx.DrawImage(new Bitmap(TempPercorso + "si6.png"), margine, margine);

                    this.IconaCYVERA.Image = MyStopWatch.Properties.Resources.logo;

                    // SpaziaturaIconeTimer
                    icona = new Bitmap(TempPercorso + "ti0.png");
                    // Same centering for the timer rows, from ti0's height and the row height set
                    // in the constructor.
                    this.SpaziaturaIconeTimer = (byte)((this.nt0.Height - icona.Height) / 2);

                    // Vado A Guardare Quanti Ne Devo Disegnare
                    if (this.Timers.Length == 6)
                    {
                        // Six-timer layouts use the w variants of the lap box and timer row
                        // images.
                        this.BoxElencoGiri.Image = new Bitmap(TempPercorso + "sfw.png");

                        // Setto A Quello Giusto
                        this.nt0.Image = this.nt1.Image = this.nt2.Image = this.nt3.Image = this.nt4.Image = this.nt5.Image = new Bitmap(TempPercorso + "ntw.png");

                        // All timer rows share the Bitmap assigned above, so ti0 drawn here at the
                        // left and ti2 at the right appear on every row; DisegnaTimers paints the
                        // state icons over them.
                        grx = Graphics.FromImage(this.nt0.Image);
                        grx.DrawImage(icona, this.SpaziaturaIconeTimer, this.SpaziaturaIconeTimer);

                        // Icona A Destra
                        grx.DrawImage(new Bitmap(TempPercorso + "ti2.png"), this.nt0.Width - this.SpaziaturaIconeTimer - icona.Width, this.SpaziaturaIconeTimer);
                        grx.Dispose();

                        icona.Dispose();
                    }
                    else
                    {
                        this.BoxElencoGiri.Image = new Bitmap(TempPercorso + "sf.png");

                        // Setto A Quello Giusto
                        this.nt0.Image = this.nt1.Image = this.nt2.Image = this.nt3.Image = this.nt4.Image = this.nt5.Image = new Bitmap(TempPercorso + "nt.png");

                        grx = Graphics.FromImage(this.nt0.Image);
                        grx.DrawImage(icona, this.SpaziaturaIconeTimer, this.SpaziaturaIconeTimer);

                        // Icona A Destra
                        grx.DrawImage(new Bitmap(TempPercorso + "ti2.png"), this.nt0.Width - this.SpaziaturaIconeTimer - icona.Width, this.SpaziaturaIconeTimer);
                        grx.Dispose();

                        icona.Dispose();
                    }
                }
                catch (Exception errore)
                {
                    MessaggioErrore("Error 0x0002" + Environment.NewLine + "Skin Loading Error" + Environment.NewLine + errore.Message);
                }
            }
            else
            {
                MessaggioErrore("Error 0x0001" + Environment.NewLine + "Unsupported Resolution" + Environment.NewLine + Screen.PrimaryScreen.Bounds.Height + "x" + Screen.PrimaryScreen.Bounds.Width);
            }
        }
        #endregion

        // Altro

        #region Lingue Skin

        public void CaricaAllarmiDisp()
        {
            try
            {
                // Lists the .wav files in the Alarms folder beside the executable. The array has
                // one extra slot at index 0 that stays null and stands for no alarm, so names
                // start at index 1. If the folder is missing, a message is shown and the list
                // stays unset.
                string[] a = Directory.GetFiles(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Alarms"), "*.wav");

                // Elenco Degli Allarmi
                this.ElencoAllarmiDisponibili = new string[a.Length + 1];

                for (int i = 0; i < a.Length; i++)
                {
                    this.ElencoAllarmiDisponibili[i + 1] = Path.GetFileNameWithoutExtension(a[i]);
                }
            }
            catch (Exception errore)
            {
                MessaggioErrore("Error 0x0004" + Environment.NewLine + "Alarm Error" + Environment.NewLine + errore.Message);
            }
        }

        public void CaricaLingueDisp()
        {
            try
            {
                // Language names are the .lng file names without extension, in the order the file
                // system returns them; linguaSelezionata indexes this array.
                this.ElencoLingueDisponibili = Directory.GetFiles(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Lang"), "*.lng");

                for (int i = 0; i < this.ElencoLingueDisponibili.Length; i++)
                {
                    this.ElencoLingueDisponibili[i] = Path.GetFileNameWithoutExtension(this.ElencoLingueDisponibili[i]);
                }
            }
            catch (Exception errore)
            {
                MessaggioErrore("Error 0x0005" + Environment.NewLine + "Language Error" + Environment.NewLine + errore.Message);
            }
        }

        public void CaricaLingua(byte l)    // Lingue Disp - I = Lingua Da Caricare
        {
            // Reads Lang/<name>.lng, one number=text pair per line with numbers from 0 to 255.
            // Only the part after the first '=' is kept, so text containing '=' is cut there.
            // Existing keys are overwritten and new ones added, so a key missing from the new
            // language keeps the previous language's text. A missing file or malformed line throws
            // to the caller.
            StreamReader sr = new StreamReader(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Lang", this.ElencoLingueDisponibili[l] + ".lng"));

            string riga = sr.ReadLine();

            while (riga != null)
            {
                string[] parti = riga.Split('=');

                if (DizionarioPerLaLingua.ContainsKey(Convert.ToByte(parti[0])) == true)
                {
                    DizionarioPerLaLingua[Convert.ToByte(parti[0])] = parti[1];
                }
                else
                {

                    this.DizionarioPerLaLingua.Add(Convert.ToByte(parti[0]), parti[1]);
                }
                riga = sr.ReadLine();
            }
            sr.Close();

            // Scrivo
            this.T1.Text = this.T4.Text = this.T6.Text = DizionarioPerLaLingua[25] + ":";
            this.T2.Text = DizionarioPerLaLingua[26] + ":";
            this.T3.Text = DizionarioPerLaLingua[27] + ":";
            this.T5.Text = DizionarioPerLaLingua[4] + ":";
            this.Testo5.Text = this.ElencoLingueDisponibili[this.linguaSelezionata];
            this.Testo6.Text = DizionarioPerLaLingua[0];
        }

        /// <summary>
        /// Sets up the three StringFormats and derives layout numbers from text measured on a 1x1
        /// bitmap. It reads the current sizes of BoxElencoGiri and nt0, so it must run after the
        /// constructor has sized the panels and rows.
        /// </summary>
        public void OttieniDimensioniDelleScritte()
        {
            AllineamentoDestra.LineAlignment = AllineamentoSinistra.LineAlignment = AllineamentoCentra.Alignment = StringAlignment.Center;
            AllineamentoCentra.LineAlignment = StringAlignment.Center;
            AllineamentoDestra.Alignment = StringAlignment.Far;
            AllineamentoSinistra.Alignment = StringAlignment.Near;

            using (Graphics grx = Graphics.FromImage(new Bitmap(1, 1)))
            {
                SizeF dimensione = grx.MeasureString("00:00:00.000", this.FontLap);

                // Example: a measured height of 19 in an 89-pixel box gives 4 rows; the 13 spare
                // pixels shared among four rows add 3, so each row becomes 22 pixels.
                this.ElencoGiriAltezzaElemento = (byte)dimensione.Height;
                this.ElencoGiriLarghezzaTempo = (short)(this.BoxElencoGiri.Width - dimensione.Width - 10);
                this.ElencoGiriNumeroMassimoElementi = (short)(this.BoxElencoGiri.Height / this.ElencoGiriAltezzaElemento);
                this.ElencoGiriAltezzaElemento += (byte)((this.BoxElencoGiri.Height - this.ElencoGiriAltezzaElemento * this.ElencoGiriNumeroMassimoElementi) / ElencoGiriNumeroMassimoElementi);

                dimensione = grx.MeasureString("Timer 1: 00.00.00", this.FontOpzioni2);
                this.TimerAltezzaTitolo = (byte)dimensione.Height;

                dimensione = grx.MeasureString("00.00.00", this.FontTopBar);
                // The row height minus title and time heights is split into three equal gaps: a
                // 50-pixel row with a 13-pixel title and a 20-pixel time gives 5, so the title
                // sits at y 5 and the time at y 23.
                this.TimerSpacer = (byte)((this.nt0.Height - this.TimerAltezzaTitolo - dimensione.Height) / 3);
            }
        }
        #endregion

        // Start - Stop - Split

        #region ControlloTimerStart/Stop/Split

        public void Start()
        {
            // The current run is measured from here and starts at zero. Earlier runs are already in
            // TempoPausa.
            this.TempoAttuale = TimeSpan.FromSeconds(0);
            this.TempoDiInizio = Environment.TickCount;
            // Enabling Timer also swaps the button captions, since the paint handlers read
            // Timer.Enabled.
            this.Timer.Enabled = true;
        }

        public void Stop()
        {
            // Folding the current run into TempoPausa keeps the total: run 3 s, stop, run 2 s
            // more, and the readout shows 5 s.
            this.TempoPausa += this.TempoAttuale;
            this.Timer.Enabled = false;
        }

        public void Reset()
        {
            // Clears times and laps but leaves Timer untouched; pulsante1_MouseDown calls it only
            // while stopped.
            this.TempoPausa = this.TempoAttuale = TimeSpan.FromSeconds(0);
            this.timerCronometro.Text = "00:00:00.000";

            this.ElencoGiri.Clear();
            this.BoxElencoGiri.Invalidate();
        }
        /// <summary>
        /// Adds one lap string. The shift is set first from the count after the add, so with 4
        /// visible rows and 4 laps the fifth lap sets it to 1 and the list shows laps 2 to 5.
        /// </summary>
        public void Split()
        {
            // Scorro La Lista Dall'Inizio
            if (ElencoGiri.Count + 1 > ElencoGiriNumeroMassimoElementi)
            {
                this.ElencoGiriElementiInShift = (short)((ElencoGiri.Count + 1) - ElencoGiriNumeroMassimoElementi);
            }
            else
            {
                this.ElencoGiriElementiInShift = 0;
            }

            // Se è attiva l'opzione della somma dei tempi -- SOMMA
            if (this.SommaTempiSplit == true)
            {
                // Se Non Ci Sono Tempi
                if (ElencoGiri.Count == 0)
                {
                    // In sum mode a tap whose formatted total equals the previous lap is dropped.
                    this.ElencoGiri.Add(FormatTimeSpan(this.TempoAttuale + this.TempoPausa));
                    this.BoxElencoGiri.Invalidate();
                }
                else if (ElencoGiri[ElencoGiri.Count - 1] != FormatTimeSpan(this.TempoAttuale + this.TempoPausa))
                {
                    this.ElencoGiri.Add(FormatTimeSpan(this.TempoAttuale + this.TempoPausa));
                    this.BoxElencoGiri.Invalidate();
                }
            }
            else
            {
                // Se Non Ci Sono Tempi
                if (ElencoGiri.Count == 0)
                {
                    // The first lap is the whole elapsed time in both modes.
                    this.ElencoGiri.Add(FormatTimeSpan(this.TempoAttuale + this.TempoPausa));
                    this.BoxElencoGiri.Invalidate();
                }
                else
                {
                    // In difference mode the new lap is the total minus every stored lap: with
                    // laps of 10 s and 5 s and a total of 20 s, the new lap is 5 s. A result of
                    // zero or less is dropped.
                    TimeSpan giro = this.TempoAttuale + this.TempoPausa;

                    for (int i = 0; i < ElencoGiri.Count; i++)
                    {
                        giro = giro.Subtract(TimeSpan.Parse(ElencoGiri[i]));
                    }

                    if (giro.TotalMilliseconds > 0)
                    {
                        this.ElencoGiri.Add(FormatTimeSpan(giro));
                        this.BoxElencoGiri.Invalidate();
                    }
                }
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // TempoAttuale is recomputed from the tick count on each tick rather than accumulated,
            // so late or missed 80 ms ticks cost no accuracy. The int subtraction stays correct
            // across a TickCount wrap because C# arithmetic is unchecked by default.
            this.TempoAttuale = TimeSpan.FromMilliseconds(Environment.TickCount - this.TempoDiInizio);
            this.timerCronometro.Text = FormatTimeSpan(this.TempoAttuale + this.TempoPausa);
        }
        #endregion

        // Matematica

        #region Matematica

        private static string FormatTimeSpan(TimeSpan span)
        {
            // Hours, minutes and seconds are padded to two digits and milliseconds to three, the
            // form TimeSpan.Parse reads back in Split.
            return span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00") + "." + span.Milliseconds.ToString("000");
        }

        private static string FormatTimerSpan(TimeSpan span)
        {
            // Same without milliseconds, for the countdown rows and their configured length.
            return span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
        }

        #endregion

        // Movimenti/Scorrimenti

        #region Scorrimento

        private void sposta()
        {
            // Starts an animated slide to Pagina: the target is minus page times working-area
            // width, and the first step is the full distance, which t_scorri_Tick halves before
            // moving.
            this.PosizioneFinaleX = (short)(-(this.Pagina * Screen.PrimaryScreen.WorkingArea.Width));
            this.VelocitaX = (short)Math.Abs(this.Scorrimento.Left - PosizioneFinaleX);

            this.T_ScorrimentoX.Enabled = true;
        }

        private void t_scorri_Tick(object sender, EventArgs e)
        {
            // Each tick halves the step and moves by it, snapping once the step is under 30. From
            // Left 0 to -240 the steps are 120, 60, 30 and 15, then a snap to -240.
            if (this.VelocitaX < 30)
            {
                this.VelocitaX = 0;
                this.Scorrimento.Left = PosizioneFinaleX;
                this.T_ScorrimentoX.Enabled = false;
            }
            else if (this.Scorrimento.Left > PosizioneFinaleX)
            {
                this.Scorrimento.Left -= (VelocitaX = (short)(this.VelocitaX / 2));
            }
            else
            {
                this.Scorrimento.Left += (VelocitaX = (short)(this.VelocitaX / 2));
            }
        }

        #endregion

        // Azioni

        // Barre Inferiori

        #region BarreInferiori

        private void PulsantiBarra_MouseMove(object sender, MouseEventArgs e)
        {
            byte PaginaPrecedente = this.Pagina;
            // Zone index from the x position: on a 240-wide screen, 0-59 is page 0, 60-119 page 1,
            // 120-179 page 2, and 180 or more closes. Handled on MouseMove, so dragging along the
            // bar changes page as the pointer crosses zones.
            this.Pagina = (byte)(e.X / this.LarghezzaPulsantePagina);

            if (this.Pagina == 3)
            {
                this.Close();
                return;
            }

            // Se ho cambiato pagina
            if (PaginaPrecedente != this.Pagina)
            {
                this.topBar.Invalidate();

                // Nascondo I Pannelli, fermando lo scorrimento dell'editor
                Tab3B.Top = Tab2B.Top = this.PosizioneFinaleY = (short)Screen.PrimaryScreen.Bounds.Height;
                this.T_ScorrimentoY.Enabled = false;

                if (this.UsaAnimazioni == true)
                {
                    this.sposta();
                }
                else
                {
                    this.Scorrimento.Left = -(this.Pagina * Screen.PrimaryScreen.WorkingArea.Width);
                }
            }
        }

        #endregion

        // Pagina 1

        #region Pagina1

        private void pulsante1_MouseDown(object sender, MouseEventArgs e)
        {
            // Both Tab1 buttons share this handler; sender tells which one was pressed.
            if (sender == this.pulsante1)
            {
                // Invalidate only queues a repaint, so the captions drawn later already see the
                // new Timer state set just below.
                this.pulsante1.Invalidate();
                this.pulsante2.Invalidate();

                if (this.Timer.Enabled)
                {
                    this.Stop();
                }
                else
                {
                    this.Start();
                }
            }
            else
            {
                // The second button adds a lap while running and resets while stopped.
                if (this.Timer.Enabled)
                {
                    this.Split();
                }
                else
                {
                    this.Reset();
                }
            }

            Vibrate.PlaySync(this.VibrazioneSuPressione);
        }

        private void pulsante1_MouseUp(object sender, MouseEventArgs e)
        {

        }

        #endregion

        // Pagina 2

        #region Pagina2

        private void pulsantetimer1_MouseDown(object sender, MouseEventArgs e)
        {
            // Both editor buttons vibrate on press and act on release in pulsantetimer1_MouseUp.
            Vibrate.PlaySync(this.VibrazioneSuPressione);
        }

        private void pulsantetimer1_MouseUp(object sender, MouseEventArgs e)
        {
            // Only the confirm button copies the edited time. Base and remaining time both take
            // it, so the row shows a full countdown ready to start.
            if (sender == this.pulsantetimer1)
            {
                this.Timers[this.TimerSelezionatoPerImpostazioni].Timer = this.TempoFinestraImpostazioneTimer;
                this.Timers[this.TimerSelezionatoPerImpostazioni].TimerBase = this.TempoFinestraImpostazioneTimer.TotalSeconds;
            }

            // Scorrimento o Apparizione
            if (this.UsaAnimazioni == true)
            {
                // Animated close: the target and the first step are both the screen height, so
                // T_ScorrimentoY slides Tab2B from 0 down out of view.
                this.PosizioneFinaleY = (short)Screen.PrimaryScreen.Bounds.Height;
                this.VelocitaY = (short)Screen.PrimaryScreen.Bounds.Height;
                this.T_ScorrimentoY.Enabled = true;
            }
            else
            {
                this.Tab2B.Top = Screen.PrimaryScreen.Bounds.Height;
            }
            this.topBar.Invalidate();
        }
        #endregion

        // Secondo

        #region NuovoSecondo

        private void TimerSec_Tick(object sender, EventArgs e)
        {
            bool timerInCorso = false;

            // Calcolo Il Tempo
            TimeSpan trascorso = TimeSpan.FromMilliseconds(Environment.TickCount - this.TempoDiInizioTimers);
            // Resetting the reference right after measuring makes each tick subtract only the time
            // since the previous one, whatever the real spacing of ticks.
            this.TempoDiInizioTimers = Environment.TickCount;

            for (int i = 0; i < this.Timers.Length; i++)
            {
                if (this.Timers[i].TimerAttivo == true)
                {
                    timerInCorso = true;
                    // Only active timers count down; a stopped timer keeps its remaining time for
                    // the next start.
                    this.Timers[i].Timer -= trascorso;

                    // The subtraction is not capped, so at expiry the remaining time can end
                    // slightly below zero.
                    if (this.Timers[i].Timer.TotalSeconds <= 0)
                    {
                        // Acendi Lo Schermo
                        SetSystemPowerState(null, 0x00010000, 0x00001000);
                        this.Show();

                        // The timer stops and enters the ringing state, which AzioneTimers clears
                        // on the next tap of its left zone.
                        this.Timers[i].TimerAttivo = false;
                        this.Timers[i].AllarmeAttivo = true;

                        // The sound loops until stopped, so it starts only if nothing is playing
                        // and a real alarm is chosen; with slot 0 the timer still rings on screen.
                        if (this.StaSuonandoUnAllarme == false)
                        {
                            if (this.allarmeSelezionato != 0)
                            {
                                // Setta Al Massimo l'Audio
                                waveOutSetVolume(IntPtr.Zero, -1);

                                // Carica Il File Audio E Riproducilo In Loop
                                PlaySound(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Alarms", this.ElencoAllarmiDisponibili[this.allarmeSelezionato] + ".wav"), IntPtr.Zero, (0x00020001 | 0x00000008));
                                this.StaSuonandoUnAllarme = true;

                            }
                        }

                        // Brings the timers page into view with the editor closed; this slide runs
                        // through sposta even when animations are off.
                        this.Pagina = 1;
                        this.Tab2B.Top = Screen.PrimaryScreen.Bounds.Height;

                        this.topBar.Invalidate();
                        this.sposta();
                    }

                    // Repaints the row of each active timer, including one that has just expired;
                    // the nt5 case is reachable only with six timers.
                    switch (i)
                    {
                        case 0:
                            this.nt0.Invalidate();
                            break;
                        case 1:
                            this.nt1.Invalidate();
                            break;
                        case 2:
                            this.nt2.Invalidate();
                            break;
                        case 3:
                            this.nt3.Invalidate();
                            break;
                        case 4:
                            this.nt4.Invalidate();
                            break;
                        case 5:
                            this.nt5.Invalidate();
                            break;
                    }
                }
            }

            // The ticker stops once no timer is active; ringing timers do not keep it running.
            if (timerInCorso == false)
            {
                this.TimerSec.Enabled = false;
            }
        }
        #endregion

        // Giri

        #region Giri

        private void timerRipetizioni_Tick(object sender, EventArgs e)
        {
            // Repeats the step started in BoxElencoGiriAzioneDown at this timer's interval, with
            // the same clamping to 0 and to ElencoGiri.Count - ElencoGiriNumeroMassimoElementi.
            switch (stato)
            {
                case 1:
                    ElencoGiriElementiInShift--;

                    if (ElencoGiriElementiInShift < 0)
                        ElencoGiriElementiInShift = 0;

                    break;
                case 2:
                    ElencoGiriElementiInShift++;

                    if (ElencoGiriElementiInShift > this.ElencoGiri.Count - ElencoGiriNumeroMassimoElementi)
                        ElencoGiriElementiInShift = (short)(this.ElencoGiri.Count - ElencoGiriNumeroMassimoElementi);

                    break;
            }
            this.BoxElencoGiri.Invalidate();
        }
        #endregion

        // Altro

        #region Altro
        private void BarraInf_MouseDown(object sender, MouseEventArgs e)
        {
            // Only vibrates; page switching is handled in PulsantiBarra_MouseMove.
            Vibrate.PlaySync(this.VibrazioneSuPressione);
        }

        private void ScriviSullaTopBar(object sender, PaintEventArgs e)
        {
            // The caption depends on page and subpanel: key 6 on page 0; on page 1, key 7 plus the
            // one-based timer number while the editor is open, otherwise key 17; on page 2, key 8
            // while the info panel is shown, otherwise key 9.
            switch (this.Pagina)
            {
                case 0:
                    e.Graphics.DrawString(DizionarioPerLaLingua[6], this.FontTopBar, this.ColoreScritte, this.topBar.ClientRectangle, this.AllineamentoCentra);
                    break;
                case 1:
                    // With animations the editor's target position is tested instead of its
                    // current Top, so the caption changes when a slide starts rather than when it
                    // ends.
                    if (this.UsaAnimazioni == true)
                    {
                        if (this.PosizioneFinaleY == 0)
                        {
                            e.Graphics.DrawString(DizionarioPerLaLingua[7] + " " + (this.TimerSelezionatoPerImpostazioni + 1), this.FontTopBar, this.ColoreScritte, this.topBar.ClientRectangle, this.AllineamentoCentra);
                        }
                        else
                        {
                            e.Graphics.DrawString(DizionarioPerLaLingua[17], this.FontTopBar, this.ColoreScritte, this.topBar.ClientRectangle, this.AllineamentoCentra);
                        }
                    }
                    else
                    {
                        if (this.Tab2B.Top == 0)
                        {
                            e.Graphics.DrawString(DizionarioPerLaLingua[7] + " " + (this.TimerSelezionatoPerImpostazioni + 1), this.FontTopBar, this.ColoreScritte, this.topBar.ClientRectangle, this.AllineamentoCentra);
                        }
                        else
                        {
                            e.Graphics.DrawString(DizionarioPerLaLingua[17], this.FontTopBar, this.ColoreScritte, this.topBar.ClientRectangle, this.AllineamentoCentra);
                        }
                    }
                    break;
                case 2:
                    if (this.Tab3B.Top == 0)
                    {
                        e.Graphics.DrawString(DizionarioPerLaLingua[8], this.FontTopBar, this.ColoreScritte, this.topBar.ClientRectangle, this.AllineamentoCentra);
                    }
                    else
                    {
                        e.Graphics.DrawString(DizionarioPerLaLingua[9], this.FontTopBar, this.ColoreScritte, this.topBar.ClientRectangle, this.AllineamentoCentra);
                    }
                    break;
            }
        }
        #endregion

        // Chiudi Info

        #region Chiudi_Info

        private void PulsanteChiudiInfo_Paint(object sender, PaintEventArgs e)
        {
            ScriviTestoSuPulsante(DizionarioPerLaLingua[19], this.PulsanteChiudiInfo.ClientRectangle, e.Graphics);
        }

        // Chiudi Info

        private void PulsanteChiudiInfo_MouseDown(object sender, MouseEventArgs e)
        {
            // Closes the info panel instantly, the same way AzioneSetting4 opened it.
            this.Tab3B.Top = Screen.PrimaryScreen.Bounds.Height;
            this.topBar.Invalidate();
        }

        #endregion

        // Pagina Giri

        #region PaginaGiri

        private void BoxElencoGiriDisegna(object sender, PaintEventArgs e)
        {
            short i;

            // Draws at most ElencoGiriNumeroMassimoElementi rows starting at the shift, stopping
            // early when laps run out. Each row shows a two-digit one-based lap number at x 10 and
            // the time at ElencoGiriLarghezzaTempo.
            for (i = 0; (i + ElencoGiriElementiInShift) < this.ElencoGiri.Count && i < ElencoGiriNumeroMassimoElementi; i++)
            {
                e.Graphics.DrawString((i + ElencoGiriElementiInShift + 1).ToString("00") + ".", this.FontLap, this.ColoreScritte2, 10, i * this.ElencoGiriAltezzaElemento);
                e.Graphics.DrawString(this.ElencoGiri[i + ElencoGiriElementiInShift], this.FontLap, this.ColoreScritte, this.ElencoGiriLarghezzaTempo, i * this.ElencoGiriAltezzaElemento);
            }

            // Se Ci Sono Tanti Giri Da Dover Scorrere
            if (this.ElencoGiri.Count > this.ElencoGiriNumeroMassimoElementi)
            {
                // Thumb length is the box height scaled by visible rows over total laps, and its
                // top is the length per row times the shift. With an 88-pixel box, 4 rows and 8
                // laps, the thumb is 44 long, and at shift 2 it starts at y 22.
                short lunghezzaCursore = (short)((this.ElencoGiriNumeroMassimoElementi * this.ElencoGiriAltezzaElemento * ((PictureBox)sender).Height) / (this.ElencoGiri.Count * this.ElencoGiriAltezzaElemento));
                e.Graphics.FillRectangle(this.ColoreScritte2, ((PictureBox)sender).Width - 5, lunghezzaCursore / this.ElencoGiriNumeroMassimoElementi * this.ElencoGiriElementiInShift, 5, lunghezzaCursore);
            }
        }

        private void BoxElencoGiriAzioneDown(object sender, MouseEventArgs e)
        {
            // Scrolling applies only when more laps exist than fit. The top half moves one row
            // toward earlier laps and the bottom half toward later ones, and the repeat timer
            // continues that step until release.
            if (this.ElencoGiri.Count > this.ElencoGiriNumeroMassimoElementi)
            {
                if (e.Y < this.BoxElencoGiri.Height / 2)
                {
                    this.ElencoGiriElementiInShift--;

                    if (ElencoGiriElementiInShift < 0)
                        ElencoGiriElementiInShift = 0;

                    this.stato = 1;
                }
                else
                {
                    this.ElencoGiriElementiInShift++;

                    if (ElencoGiriElementiInShift > this.ElencoGiri.Count - ElencoGiriNumeroMassimoElementi)
                        ElencoGiriElementiInShift = (short)(this.ElencoGiri.Count - ElencoGiriNumeroMassimoElementi);

                    this.stato = 2;
                }

                this.BoxElencoGiri.Invalidate();
                this.timerRipetizioni.Enabled = true;
            }
        }

        private void BoxElencoGiriAzioneUp(object sender, MouseEventArgs e)
        {
            // Release always stops the repeat, even if no scroll had started.
            this.timerRipetizioni.Enabled = false;
            this.stato = 0;
        }
        #endregion

        // Pagina Settings TimeSpan Timer

        #region Pagina_TimeSpan

        private void DisegnaUDOre(object sender, PaintEventArgs e)
        {
            // The three fields show the Hours, Minutes and Seconds components of
            // TempoFinestraImpostazioneTimer, centered in each control.
            e.Graphics.DrawString(this.TempoFinestraImpostazioneTimer.Hours.ToString("00"), this.FontUpDown, this.ColoreScritte, this.ud1.ClientRectangle, this.AllineamentoCentra);
        }

        private void DisegnaUDMinuti(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawString(this.TempoFinestraImpostazioneTimer.Minutes.ToString("00"), this.FontUpDown, this.ColoreScritte, this.ud2.ClientRectangle, this.AllineamentoCentra);
        }

        private void DisegnaUDSecondi(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawString(this.TempoFinestraImpostazioneTimer.Seconds.ToString("00"), this.FontUpDown, this.ColoreScritte, this.ud3.ClientRectangle, this.AllineamentoCentra);
        }

        private void AzioneUDOre(object sender, MouseEventArgs e)
        {
            // Top half adds one hour and bottom half subtracts one; the sum goes through TimeSpan,
            // and ControllaAggionaUD handles going below zero.
            if (e.Y < ((PictureBox)sender).Height / 2)
            {
                this.TempoFinestraImpostazioneTimer = this.TempoFinestraImpostazioneTimer.Add(new TimeSpan(1, 0, 0));
            }
            else
            {
                this.TempoFinestraImpostazioneTimer = this.TempoFinestraImpostazioneTimer.Add(new TimeSpan(-1, 0, 0));
            }

            ControllaAggionaUD();
        }

        private void AzioneUDMinuti(object sender, MouseEventArgs e)
        {
            // Minutes carry into hours: 0:59:00 plus one minute shows 1:00:00.
            if (e.Y < ((PictureBox)sender).Height / 2)
            {
                this.TempoFinestraImpostazioneTimer = this.TempoFinestraImpostazioneTimer.Add(new TimeSpan(0, 1, 0));
            }
            else
            {
                this.TempoFinestraImpostazioneTimer = this.TempoFinestraImpostazioneTimer.Add(new TimeSpan(0, -1, 0));
            }

            ControllaAggionaUD();

        }
        private void AzioneUDSecondi(object sender, MouseEventArgs e)
        {
            // Seconds carry the same way; from 0:00:00 a decrement gives -1 s, which
            // ControllaAggionaUD turns back into 0.
            if (e.Y < ((PictureBox)sender).Height / 2)
            {
                this.TempoFinestraImpostazioneTimer = this.TempoFinestraImpostazioneTimer.Add(new TimeSpan(0, 0, 1));
            }
            else
            {
                this.TempoFinestraImpostazioneTimer = this.TempoFinestraImpostazioneTimer.Add(new TimeSpan(0, 0, -1));
            }

            ControllaAggionaUD();
        }

        private void ControllaAggionaUD()
        {
            // Negative totals are clamped to zero, e.g. 0:00:30 minus one minute becomes 0:00:00.
            // All three fields repaint, since one change can alter every component.
            if (this.TempoFinestraImpostazioneTimer.TotalSeconds < 0)
            {
                this.TempoFinestraImpostazioneTimer = TimeSpan.FromSeconds(0);
            }

            this.ud1.Invalidate();
            this.ud2.Invalidate();
            this.ud3.Invalidate();
        }

        private void DisegnaTimers(object sender, PaintEventArgs e)
        {
            // The timer index is the digits after the first two characters of the row name, so the
            // row named nt3 draws Timers[3].
            byte indice = Convert.ToByte(((PictureBox)sender).Name.Substring(2));

            // Running rows get IT1 at the left and ringing rows IT3, and both get IT4 at the
            // right; idle rows draw no icon here and show the icons already in the shared
            // background.
            if (this.Timers[indice].TimerAttivo == true)
            {
                e.Graphics.DrawImage(IT1, this.SpaziaturaIconeTimer, this.SpaziaturaIconeTimer);
                e.Graphics.DrawImage(IT4, (this.nt0.Width - SpaziaturaIconeTimer - IT1.Width), this.SpaziaturaIconeTimer);
            }
            else if (this.Timers[indice].AllarmeAttivo == true)
            {
                e.Graphics.DrawImage(IT3, this.SpaziaturaIconeTimer, this.SpaziaturaIconeTimer);
                e.Graphics.DrawImage(IT4, (this.nt0.Width - SpaziaturaIconeTimer - IT1.Width), this.SpaziaturaIconeTimer);
            }

            // Disegnami Il Titolo e Il Timer
            e.Graphics.DrawString(DizionarioPerLaLingua[17] + " " + (indice + 1) + ": " + FormatTimerSpan(TimeSpan.FromSeconds(Timers[indice].TimerBase)), FontOpzioni2, ColoreScritte, this.nt0.Height, TimerSpacer);
            // Text starts at an x equal to the row height, right of the square icon zone. The line
            // above shows the configured length from TimerBase; this larger line shows the
            // remaining time.
            e.Graphics.DrawString(FormatTimerSpan(this.Timers[indice].Timer), this.FontTopBar, ColoreScritte, this.nt0.Height, TimerSpacer * 2 + TimerAltezzaTitolo);
        }

        private void AzioneTimers(object sender, MouseEventArgs e)
        {
            // The row is split into zones by its height h: x < h toggles the timer and silences
            // its alarm, x > width - h opens the editor when the timer is idle and not ringing,
            // and taps in between only select the row. On a 240x50 row the zones are 0-49 and
            // 191-239.
            this.TimerSelezionatoPerImpostazioni = Convert.ToByte(((PictureBox)sender).Name.Substring(2));

            // Click All'Avvio Non Cambia Pagina
            if (e.X < this.nt0.Height)
            {
                // Se E' In Allarme
                if (this.Timers[this.TimerSelezionatoPerImpostazioni].AllarmeAttivo == true)
                {
                    // Lo Metto A False
                    this.Timers[this.TimerSelezionatoPerImpostazioni].AllarmeAttivo = false;

                    // Vado A Vedere Se Posso Fermare La Canzone
                    bool allarmeInCorso = false;

                    // Vado A Leggere L'Array
                    for (int i = 0; i < this.Timers.Length; i++)
                    {
                        // Se Trovo Ancora Un Allarme In Suonneria
                        if (this.Timers[i].AllarmeAttivo == true)
                        {
                            allarmeInCorso = true;
                        }
                    }

                    // Sound and volume are restored only when no other timer is still ringing,
                    // since one shared sound serves every alarm.
                    if (allarmeInCorso == false)
                    {
                        // Riaumenta Il Volume
                        waveOutSetVolume(IntPtr.Zero, VolumeLivelloPrecedente);

                        // Stoppa L'Allarme
                        PlaySound(null, IntPtr.Zero, 0);
                        this.StaSuonandoUnAllarme = false;
                    }
                }

                // After an expiry the remaining time is at or below zero, so the tap that silences
                // the alarm leaves the timer stopped; it needs a new length from the editor's
                // confirm button before it can run again.
                if (this.Timers[this.TimerSelezionatoPerImpostazioni].TimerAttivo == true)
                {
                    // Stop
                    this.Timers[this.TimerSelezionatoPerImpostazioni].TimerAttivo = false;
                }
                else
                {
                    // Start... Se Ha Ancora Tempo
                    if (this.Timers[this.TimerSelezionatoPerImpostazioni].Timer.TotalSeconds > 0)
                    {
                        this.Timers[this.TimerSelezionatoPerImpostazioni].TimerAttivo = true;
                        // Enabling the ticker is needed because TimerSec_Tick turns it off when
                        // nothing runs. A stopped ticker restarts its reference from now, so the
                        // first tick measures from this tap; a running one keeps it, so the other
                        // timers lose no time.
                        if (this.TimerSec.Enabled == false)
                        {
                            this.TempoDiInizioTimers = Environment.TickCount;
                        }
                        this.TimerSec.Enabled = true;
                    }
                }

                ((PictureBox)sender).Invalidate();

                // Vibrazione
                Vibrate.PlaySync(this.VibrazioneSuPressione);
            }
            else if (e.X > this.nt0.Width - this.nt0.Height && this.Timers[this.TimerSelezionatoPerImpostazioni].TimerAttivo == false && this.Timers[this.TimerSelezionatoPerImpostazioni].AllarmeAttivo == false)
            {
                // The editor starts from the configured length, not from the remaining time.
                this.TempoFinestraImpostazioneTimer = TimeSpan.FromSeconds(this.Timers[this.TimerSelezionatoPerImpostazioni].TimerBase);

                // Animazioni
                if (this.UsaAnimazioni == true)
                {
                    this.PosizioneFinaleY = 0;
                    // The first step equals the distance from the current hidden position up to 0.
                    this.VelocitaY = (short)Tab2B.Top;
                    this.T_ScorrimentoY.Enabled = true;
                }
                else
                {
                    this.Tab2B.Top = 0;
                }

                this.topBar.Invalidate();
                ((PictureBox)sender).Invalidate();

                Vibrate.PlaySync(this.VibrazioneSuPressione);
            }
        }
        #endregion

        // Impostazioni

        #region Impostazioni

        // Allarmi

        private void AzioneSetting0(object sender, MouseEventArgs e)
        {
            // Cycles through the alarms and wraps back to slot 0, the no-alarm entry; with three
            // files the order after 0 is 1, 2, 3, 0.
            this.allarmeSelezionato++;

            if (allarmeSelezionato > this.ElencoAllarmiDisponibili.Length - 1)
            {
                this.allarmeSelezionato = 0;
            }

            this.s0.Invalidate();
        }

        // Vibrazione

        private void AzioneSetting1(object sender, MouseEventArgs e)
        {
            this.VibrazioneSuPressione = !this.VibrazioneSuPressione;
            this.s1.Invalidate();
        }

        // Lingua

        private void AzioneSetting2(object sender, MouseEventArgs e)
        {
            // Cycles languages and reloads the dictionary, then repaints every setting row and the
            // title, since all of them draw dictionary text.
            this.linguaSelezionata++;

            if (linguaSelezionata > this.ElencoLingueDisponibili.Length - 1)
            {
                this.linguaSelezionata = 0;
            }

            this.CaricaLingua(this.linguaSelezionata);

            this.s0.Invalidate();
            this.s1.Invalidate();
            this.s2.Invalidate();
            this.s3.Invalidate();
            this.s4.Invalidate();
            this.s5.Invalidate();
            this.s6.Invalidate();

            this.topBar.Invalidate();
        }

        // Somma TimeLap

        private void AzioneSetting3(object sender, MouseEventArgs e)
        {
            this.SommaTempiSplit = !this.SommaTempiSplit;
            this.s3.Invalidate();
        }

        // Info

        private void AzioneSetting4(object sender, MouseEventArgs e)
        {
            // Shows the info panel at once; Tab3B has no slide.
            this.Tab3B.Top = 0;
            this.topBar.Invalidate();
        }

        // Salva Split

        private void AzioneSetting5(object sender, MouseEventArgs e)
        {
            // Exports laps as a text file only when there is at least one; otherwise key 23 is
            // shown.
            if (this.ElencoGiri.Count > 0)
            {
                try
                {
                    SaveFileDialog fileDialog = new SaveFileDialog();
                    fileDialog.Filter = "Text File|*.txt";

                    if (fileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The file holds a heading, the current date and time, key 24 with the lap
                        // count, then one line per lap numbered from 01 in stored order, and a
                        // closing line.
                        TextWriter outputStreamWriter = new StreamWriter(fileDialog.FileName);

                        outputStreamWriter.WriteLine("Brightfern Labs - MyStopwatch");
                        outputStreamWriter.WriteLine("------------------------");
                        outputStreamWriter.WriteLine(DateTime.Now.ToString());
                        outputStreamWriter.WriteLine("");
                        outputStreamWriter.WriteLine(DizionarioPerLaLingua[24] + " " + this.ElencoGiri.Count);
                        outputStreamWriter.WriteLine("");

                        for (int i = 0; i < this.ElencoGiri.Count; i++)
                        {
                            outputStreamWriter.WriteLine((i + 1).ToString("00") + ": " + this.ElencoGiri[i]);
                        }

                        outputStreamWriter.WriteLine("");
                        outputStreamWriter.WriteLine("");

                        outputStreamWriter.WriteLine("http://www.brightfern.example");
                        outputStreamWriter.Close();

                        MessageBox.Show(this.DizionarioPerLaLingua[22] + Environment.NewLine + fileDialog.FileName);
                    }
                }
                catch
                {
                    // Any failure while choosing or writing the file shows this one generic
                    // message.
                    MessageBox.Show("Error While Saving");
                }
            }
            else
            {
                MessageBox.Show(this.DizionarioPerLaLingua[23]);
            }
        }

        // Animazioni

        private void AzioneSetting6(object sender, MouseEventArgs e)
        {
            // Takes effect at the next slide; a slide already in progress finishes, since its
            // timer keeps ticking.
            this.UsaAnimazioni = !this.UsaAnimazioni;
            this.s6.Invalidate();
        }

        #endregion

        // Impostazioni - Disegna Dentro

        #region Impostazioni_Grafica

        private void DisegnaSetting0(object sender, PaintEventArgs e)
        {
            // Setting rows draw their label left-aligned in the bold font and any value
            // right-aligned in the regular font, both inside RettangoloDimensioneImpostazioni; the
            // two trailing spaces keep values off the right edge.
            e.Graphics.DrawString(this.DizionarioPerLaLingua[10], this.FontOpzioni1, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoSinistra);

            // Slot 0 shows key 18 instead of its empty name.
            if (this.allarmeSelezionato == 0)
            {
                e.Graphics.DrawString(DizionarioPerLaLingua[18] + "  ", this.FontOpzioni2, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoDestra);
            }
            else
            {
                e.Graphics.DrawString(this.ElencoAllarmiDisponibili[this.allarmeSelezionato] + "  ", this.FontOpzioni2, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoDestra);
            }
        }

        private void DisegnaSetting1(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawString(this.DizionarioPerLaLingua[5], this.FontOpzioni1, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoSinistra);

            // Key 14 means on and key 1 off, as in the split-sum and animation rows.
            if (this.VibrazioneSuPressione == true)
            {
                e.Graphics.DrawString(DizionarioPerLaLingua[14] + "  ", this.FontOpzioni2, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoDestra);
            }
            else
            {
                e.Graphics.DrawString(DizionarioPerLaLingua[1] + "  ", this.FontOpzioni2, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoDestra);
            }
        }

        private void DisegnaSetting2(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawString(DizionarioPerLaLingua[4], this.FontOpzioni1, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoSinistra);

            e.Graphics.DrawString(this.ElencoLingueDisponibili[this.linguaSelezionata] + "  ", this.FontOpzioni2, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoDestra);

        }

        private void DisegnaSetting3(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawString(DizionarioPerLaLingua[11], this.FontOpzioni1, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoSinistra);

            if (this.SommaTempiSplit == true)
            {
                e.Graphics.DrawString(DizionarioPerLaLingua[14] + "  ", this.FontOpzioni2, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoDestra);
            }
            else
            {
                e.Graphics.DrawString(DizionarioPerLaLingua[1] + "  ", this.FontOpzioni2, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoDestra);
            }
        }

        private void DisegnaSetting4(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawString(DizionarioPerLaLingua[8], this.FontOpzioni1, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoSinistra);
        }

        private void DisegnaSetting5(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawString(DizionarioPerLaLingua[20], this.FontOpzioni1, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoSinistra);
        }

        private void DisegnaSetting6(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawString(DizionarioPerLaLingua[21], this.FontOpzioni1, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoSinistra);

            if (this.UsaAnimazioni == true)
            {
                e.Graphics.DrawString(DizionarioPerLaLingua[14] + "  ", this.FontOpzioni2, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoDestra);
            }
            else
            {
                e.Graphics.DrawString(DizionarioPerLaLingua[1] + "  ", this.FontOpzioni2, ColoreScritte, this.RettangoloDimensioneImpostazioni, this.AllineamentoDestra);
            }
        }
        #endregion

        // Animazione

        #region T_ScorrimentoY_Tick

        private void T_ScorrimentoY_Tick(object sender, EventArgs e)
        {
            // Same halving slide as t_scorri_Tick but for Tab2B, snapping below 33. Opening from
            // Top 320, the steps are 160, 80, 40 and 20, then a snap to 0.
            if (this.VelocitaY < 33)
            {
                this.VelocitaY = 0;
                this.Tab2B.Top = PosizioneFinaleY;
                this.T_ScorrimentoY.Enabled = false;
            }
            else if (this.Tab2B.Top > PosizioneFinaleY)
            {
                this.Tab2B.Top -= (VelocitaY = (short)(this.VelocitaY / 2));
            }
            else
            {
                this.Tab2B.Top += (VelocitaY = (short)(this.VelocitaY / 2));
            }
        }
        #endregion
    }
}
