/*
 * Exercises the rows s0 to s6 of the settings page, the info overlay, lap saving, the bottom bar,
 * and how settings survive from one run to the next. Rows are pressed through the base class and
 * the results are read from Form1's private fields, while message boxes and the save dialog are
 * answered by the base class's timer. extra.ini is written before Apri because the tests expect
 * Form1 to read it at start-up; settings.dat is written when the form is closed through the bottom
 * bar and is read by the next Form1.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MyStopWatch.Tests
{
    public class ImpostazioniTest : ConIlTelefono
    {
        [Fact]
        public void LeRigheCambianoAllarmeInterruttoriELingua()
        {
            Form1 f = Apri();

            PictureBoxEx allarme = Campo<PictureBoxEx>(f, "s0");
            // Each press of s0 moves allarmeSelezionato on by one and wraps back to 0 after 2: 0,
            // 1, 2, 0.
            Premi(allarme);
            Assert.Equal(1, Campo<byte>(f, "allarmeSelezionato"));
            Premi(allarme);
            Assert.Equal(2, Campo<byte>(f, "allarmeSelezionato"));
            Premi(allarme);
            Assert.Equal(0, Campo<byte>(f, "allarmeSelezionato"));

            // s1, s3 and s6 each toggle one switch (vibration on press, sum of lap times,
            // animations), and a second press restores the default.
            Premi(Campo<PictureBoxEx>(f, "s1"));
            Premi(Campo<PictureBoxEx>(f, "s3"));
            Premi(Campo<PictureBoxEx>(f, "s6"));
            Assert.False(Campo<bool>(f, "VibrazioneSuPressione"));
            Assert.False(Campo<bool>(f, "SommaTempiSplit"));
            Assert.True(Campo<bool>(f, "UsaAnimazioni"));
            Premi(Campo<PictureBoxEx>(f, "s1"));
            Premi(Campo<PictureBoxEx>(f, "s3"));
            Premi(Campo<PictureBoxEx>(f, "s6"));
            Assert.True(Campo<bool>(f, "VibrazioneSuPressione"));
            Assert.True(Campo<bool>(f, "SommaTempiSplit"));
            Assert.False(Campo<bool>(f, "UsaAnimazioni"));

            PictureBoxEx lingua = Campo<PictureBoxEx>(f, "s2");
            // s2 toggles between English and Italian, changing both the value label and its
            // caption.
            Premi(lingua);
            Assert.Equal("Italiano", Campo<Label>(f, "Testo5").Text);
            Assert.Equal("Lingua:", Campo<Label>(f, "T5").Text);
            Premi(lingua);
            Assert.Equal("English", Campo<Label>(f, "Testo5").Text);
            Assert.Equal("Language:", Campo<Label>(f, "T5").Text);
        }

        [Fact]
        public void InfoMostraSkinELinguaEChiudiLaNasconde()
        {
            Form1 f = Apri();
            Panel info = Campo<Panel>(f, "Tab3B");

            // s4 shows the info overlay by moving Tab3B to Top 0; closing it moves the overlay to
            // 320, the client height, which is just below the visible area.
            Premi(Campo<PictureBoxEx>(f, "s4"));
            Assert.Equal(0, info.Top);
            Assert.Equal("Default", Campo<Label>(f, "Testo3").Text);
            Assert.Equal("Brightfern Labs", Campo<Label>(f, "Testo4").Text);
            Assert.Equal("English", Campo<Label>(f, "Testo5").Text);
            Assert.Equal("Brightfern Labs", Campo<Label>(f, "Testo6").Text);

            Premi(Campo<PictureBox>(f, "PulsanteChiudiInfo"));
            Assert.Equal(320, info.Top);
        }

        [Fact]
        public void SalvaGiriScriveIGiriNumeratiOAvvisaCheNonCeNe()
        {
            Form1 f = Apri();
            PictureBoxEx salva = Campo<PictureBoxEx>(f, "s5");

            // With no laps, saving only shows a message box, which the base class answers within
            // the 200 ms wait.
            Premi(salva);
            Aspetta(200);
            Assert.Equal(new[] { "No laps to save" }, Messaggi);

            AvviaEDueGiri(f);
            Premi(Campo<PictureBox>(f, "pulsante1"));
            // The path is set before the save press, so the dialog answerer types it into the file
            // name box.
            FileDaSalvare = Path.Combine(Path.GetTempPath(), "giri.txt");
            // Deleted first, so the lines read back can only come from this save.
            File.Delete(FileDaSalvare);
            Premi(salva);
            Aspetta(200);

            string[] righe = File.ReadAllLines(FileDaSalvare);
            // The saved file holds a count line, then each lap numbered with two digits starting
            // from 01.
            Assert.Contains("Laps: 2", righe);
            Assert.Contains("01: " + f.ElencoGiri[0], righe);
            Assert.Contains("02: " + f.ElencoGiri[1], righe);
            // Messaggi[1] is the second box of this test: the confirmation, with the path on its
            // own line.
            Assert.Equal("Laps saved in" + Environment.NewLine + FileDaSalvare, Messaggi[1]);
        }

        [Fact]
        public void LaBarraMostraLePagineELUltimoQuartoChiude()
        {
            Form1 f = Apri();
            PictureBox barra = Campo<PictureBox>(f, "BarraInf");
            Panel pagine = Campo<Panel>(f, "Scorrimento");
            Panel editor = Campo<Panel>(f, "Tab2B");

            // Moving over the bottom bar picks a page by quarter: x 70 shows the second page (Left
            // -240), x 130 the third (-480), x 10 the first (0), and x 200, in the last quarter,
            // closes the form.
            Chiama(barra, "OnMouseMove", 70, 10);
            Assert.Equal(-240, pagine.Left);
            // A press at x 235, near the right edge of row nt0, opens the timer editor; changing
            // page closes it again (Top 320).
            Premi(Campo<PictureBox>(f, "nt0"), 235);
            Assert.Equal(0, editor.Top);
            Chiama(barra, "OnMouseMove", 130, 10);
            Assert.Equal(-480, pagine.Left);
            Assert.Equal(320, editor.Top);
            Chiama(barra, "OnMouseMove", 10, 10);
            Assert.Equal(0, pagine.Left);

            // Con le animazioni la pagina scorre
            Premi(Campo<PictureBoxEx>(f, "s6"));
            Chiama(barra, "OnMouseMove", 130, 10);
            Assert.Equal(0, pagine.Left);
            Aspetta(1000);
            Assert.Equal(-480, pagine.Left);

            Chiama(barra, "OnMouseMove", 200, 10);
            Assert.True(f.IsDisposed);
        }

        [Fact]
        public void ChiudendoSiSalvaEIlProssimoAvvioRipristina()
        {
            Form1 f = Apri();
            PictureBox riga = Campo<PictureBox>(f, "nt2");
            // Opens the editor on timer 2, adds one minute with ud2 and confirms with
            // pulsantetimer1, then changes every setting away from its default.
            Premi(riga, riga.Width - 5);
            Premi(Campo<PictureBox>(f, "ud2"));
            Premi(Campo<PictureBox>(f, "pulsantetimer1"));
            Premi(Campo<PictureBoxEx>(f, "s0"));
            Premi(Campo<PictureBoxEx>(f, "s1"));
            Premi(Campo<PictureBoxEx>(f, "s3"));
            Premi(Campo<PictureBoxEx>(f, "s6"));
            Premi(Campo<PictureBoxEx>(f, "s2"));
            // The alarm is compared by name after the restart, not by index.
            string allarme = Campo<string[]>(f, "ElencoAllarmiDisponibili")[1];
            // Closing through the bar is what writes settings.dat.
            Chiama(Campo<PictureBox>(f, "BarraInf"), "OnMouseMove", 200, 10);
            Assert.True(File.Exists(Impostazioni));

            Form1 g = Apri();
            TimerSingolo timer = Campo<TimerSingolo[]>(g, "Timers")[2];
            Assert.Equal(TimeSpan.FromMinutes(1), timer.Timer);
            Assert.Equal(60, timer.TimerBase);
            Assert.Equal(allarme, Campo<string[]>(g, "ElencoAllarmiDisponibili")[Campo<byte>(g, "allarmeSelezionato")]);
            Assert.False(Campo<bool>(g, "VibrazioneSuPressione"));
            Assert.False(Campo<bool>(g, "SommaTempiSplit"));
            Assert.True(Campo<bool>(g, "UsaAnimazioni"));
            Assert.Equal("Italiano", Campo<Label>(g, "Testo5").Text);
            Assert.Equal("Lingua:", Campo<Label>(g, "T5").Text);
        }

        [Fact]
        public void UnSettingsDatRovinatoRiportaAiDefault()
        {
            // Writes five pairs of doubles followed by one bool; the test expects Form1 to drop
            // this file and start on defaults, with timer 0 at zero and not at the 42 seconds
            // written.
            using (BinaryWriter bw = new BinaryWriter(File.Create(Impostazioni)))
            {
                for (int i = 0; i < 5; i++)
                {
                    bw.Write(42.0);
                    bw.Write(42.0);
                }
                bw.Write(false);
            }

            Form1 f = Apri();
            Assert.Equal(TimeSpan.Zero, Campo<TimerSingolo[]>(f, "Timers")[0].Timer);
            Assert.True(Campo<bool>(f, "VibrazioneSuPressione"));
            Assert.True(Campo<bool>(f, "SommaTempiSplit"));
            Assert.False(Campo<bool>(f, "UsaAnimazioni"));
            Assert.Equal("English", Campo<Label>(f, "Testo5").Text);
        }

        [Fact]
        public void ExtraIniImpostaVibrazioneEScorrimentiEUnValoreErratoDa30()
        {
            // The unit of vibration is milliseconds, as the press test shows; animationX and
            // animationY become the intervals of the two scroll timers.
            File.WriteAllLines(Extra, new[] { "vibration=120", "animationX=10", "animationY=20" });
            Form1 f = Apri();
            // TempoVibrazione is static, so its value carries over between Form1 instances; each
            // test that checks it writes extra.ini first.
            Assert.Equal(120, Vibrate.TempoVibrazione);
            Assert.Equal(10, Campo<Timer>(f, "T_ScorrimentoX").Interval);
            Assert.Equal(20, Campo<Timer>(f, "T_ScorrimentoY").Interval);

            // With vibration=300 the test expects all three values at 30, animationX included even
            // though it is given as 10.
            File.WriteAllLines(Extra, new[] { "animationX=10", "vibration=300" });
            Form1 g = Apri();
            Assert.Equal(30, Vibrate.TempoVibrazione);
            Assert.Equal(30, Campo<Timer>(g, "T_ScorrimentoX").Interval);
            Assert.Equal(30, Campo<Timer>(g, "T_ScorrimentoY").Interval);
        }

        [Fact]
        public void UnaPressioneVibraPerIlTempoImpostatoSoloConLaVibrazioneAccesa()
        {
            File.WriteAllLines(Extra, new[] { "vibration=150" });
            Form1 f = Apri();
            PictureBox avvia = Campo<PictureBox>(f, "pulsante1");

            DateTime inizio = DateTime.Now;
            // The press must block for at least the 150 ms set in extra.ini and log the led
            // turning on and then off.
            string registro = Registra(() => Premi(avvia));
            Assert.True((DateTime.Now - inizio).TotalMilliseconds >= 150);
            Assert.Contains("NLedSetDevice(2, led 1 on)" + "\n" + "NLedSetDevice(2, led 1 off)", registro);

            // With vibration switched off by s1, a press logs no led call at all.
            Premi(Campo<PictureBoxEx>(f, "s1"));
            Assert.DoesNotContain("NLedSetDevice", Registra(() => Premi(avvia)));
        }
    }
}
