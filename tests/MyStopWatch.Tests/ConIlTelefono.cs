/*
 * Base class for every test class here. Its constructor deletes settings.dat and extra.ini beside
 * the built program, so each test starts on defaults, and starts a 50 ms WinForms timer that
 * answers message boxes and save dialogs. Apri creates and shows a Form1, Campo reads its private
 * fields by name, and Premi and Chiama raise mouse events directly on a control. Aspetta pumps the
 * message loop, which is what lets Form1's own timers and the dialog answerer run while a test
 * waits. Dispose closes every window that is still open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Form1 writes settings.dat beside the exe: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyStopWatch.Tests
{
    /// <summary>
    /// Drives Form1 as a finger on the phone does: presses and drags reach the handlers Form1
    /// wires, and the boxes and dialogs it opens are answered as a user would.
    /// </summary>
    public abstract class ConIlTelefono : IDisposable
    {
        /// <summary>
        /// Public is included so the same flags find both private and public instance members.
        /// </summary>
        protected const BindingFlags Privato = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        protected static readonly string Cartella = Path.GetDirectoryName(typeof(Form1).Assembly.Location);

        protected static readonly string Impostazioni = Path.Combine(Cartella, "settings.dat");

        protected static readonly string Extra = Path.Combine(Cartella, "extra.ini");

        /// <summary>
        /// Texts of the message boxes answered, in order.
        /// </summary>
        protected readonly List<string> Messaggi = new List<string>();

        /// <summary>
        /// Path typed in the next save dialog.
        /// </summary>
        protected string FileDaSalvare;

        /// <summary>
        /// Every Form1 created by Apri, so that Dispose can close those the test left open.
        /// </summary>
        private readonly List<Form1> Finestre = new List<Form1>();

        private readonly System.Windows.Forms.Timer Risponditore = new System.Windows.Forms.Timer();

        protected ConIlTelefono()
        {
            // File.Delete does nothing when the file is absent, so a first run does not fail here.
            File.Delete(Impostazioni);
            File.Delete(Extra);
            // The timer ticks only while messages are pumped, inside Aspetta or inside the loop of
            // a modal dialog opened by Form1; that is how a MessageBox or save dialog gets
            // answered instead of blocking the test forever.
            Risponditore.Interval = 50;
            Risponditore.Tick += RispondiAiDialoghi;
            Risponditore.Enabled = true;
        }

        public void Dispose()
        {
            foreach (Form1 f in Finestre)
            {
                // Skips forms already disposed, such as one closed through the bottom bar during a
                // test.
                if (!f.IsDisposed)
                {
                    f.Close();
                    f.Dispose();
                }
            }
            Risponditore.Dispose();
        }

        protected Form1 Apri()
        {
            Form1 f = new Form1();
            Finestre.Add(f);
            f.Show();
            // 300 ms of message pumping lets the form's loading and first paint run before the
            // test reads its fields.
            Aspetta(300);
            return f;
        }

        protected static T Campo<T>(Form1 f, string nome)
        {
            // A wrong name makes GetField return null and throws NullReferenceException; a wrong T
            // throws InvalidCastException. A struct field comes back as a copy, but an array such
            // as Timers is Form1's own array, so reading its elements later shows Form1's changes.
            return (T)typeof(Form1).GetField(nome, Privato).GetValue(f);
        }

        /// <summary>
        /// Starts the stopwatch and takes two laps 200 ms apart; it stays running.
        /// </summary>
        protected static void AvviaEDueGiri(Form1 f)
        {
            PictureBox giro = Campo<PictureBox>(f, "pulsante2");
            Premi(Campo<PictureBox>(f, "pulsante1"));
            Aspetta(200);
            Premi(giro);
            Aspetta(200);
            Premi(giro);
        }

        protected static void Premi(Control c, int x = 10, int y = 10)
        {
            // A press is OnMouseDown followed at once by OnMouseUp at (x, y) in the control's
            // coordinates, with no message pumped in between.
            Chiama(c, "OnMouseDown", x, y);
            Chiama(c, "OnMouseUp", x, y);
        }

        protected static void Chiama(Control c, string evento, int x, int y)
        {
            // The method is looked up on Control, but Invoke still dispatches to any override, so
            // handlers Form1 attached to MouseDown, MouseUp or MouseMove run synchronously.
            typeof(Control).GetMethod(evento, Privato).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        protected static void Aspetta(int millisecondi)
        {
            // Checks the clock against a deadline instead of counting loops, and sleeps 5 ms
            // between rounds, so the wait always lasts at least millisecondi while timers and
            // dialogs keep being serviced.
            DateTime fine = DateTime.Now.AddMilliseconds(millisecondi);
            while (DateTime.Now < fine)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        private void RispondiAiDialoghi(object sender, EventArgs e)
        {
            // OpenForms is copied into a list first, because answering a dialog closes it and
            // changes the collection during the loop.
            foreach (Form finestra in Application.OpenForms.Cast<Form>().ToList())
            {
                Type tipo = finestra.GetType();
                // Matches the private form types of the running WinForms implementation by type
                // name; a message box has its text recorded and is closed with OK.
                if (tipo.Name == "MessageBoxForm")
                {
                    Messaggi.Add((string)tipo.GetField("msgbox_text", Privato).GetValue(finestra));
                    finestra.DialogResult = DialogResult.OK;
                }
                else if (tipo.Name == "DialogForm")
                {
                    // A file dialog gets FileDaSalvare typed into its name box, and then its
                    // open/save button is clicked, as a user would do it.
                    object dialogo = tipo.GetField("owner", Privato).GetValue(finestra);
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Privato).GetValue(dialogo)).Text = FileDaSalvare;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Privato).GetValue(dialogo)).PerformClick();
                }
            }
        }

        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);

        [DllImport("libc")]
        private static extern int open(string path, int flags);

        [DllImport("libc")]
        private static extern int close(int fd);

        /// <summary>
        /// What the OS stand-in writes on stderr while azione runs.
        /// </summary>
        protected static string Registra(Action azione)
        {
            // For the duration of azione, descriptor 2 is pointed at a temporary file: dup keeps a
            // copy of the real stderr, dup2 redirects it, and the descriptor returned by open is
            // closed because fd 2 now refers to the file.
            string file = Path.GetTempFileName();
            int salvato = dup(2);
            int fd = open(file, 1);
            dup2(fd, 2);
            close(fd);
            try
            {
                azione();
            }
            finally
            {
                // Restored in finally, so a failing assertion or an exception inside azione still
                // gives stderr back to the test runner.
                dup2(salvato, 2);
                close(salvato);
            }
            // The file is read only after stderr is restored, so every write made during azione is
            // already in it.
            string testo = File.ReadAllText(file);
            File.Delete(file);
            return testo;
        }
    }
}
