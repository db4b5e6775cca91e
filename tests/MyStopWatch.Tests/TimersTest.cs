/*
 * Checks the countdown timers: an editor opened by pressing near a row's right edge, the up/down
 * boxes ud1 to ud3 for hours, minutes and seconds, a plain press on a row to start, stop or
 * silence it, and the alarm when a timer reaches zero. The sound, volume and power calls are
 * checked in the text that Registra captures from stderr. ImpostaUnSecondo sets a row to one
 * second through the editor and confirms it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MyStopWatch.Tests
{
    public class TimersTest : ConIlTelefono
    {
        [Fact]
        public void LEditorSiApreSuUnTimerFermoOKSalvaEAnnullaLascia()
        {
            Form1 f = Apri();
            PictureBox riga0 = Campo<PictureBox>(f, "nt0");
            PictureBox riga1 = Campo<PictureBox>(f, "nt1");
            PictureBox ore = Campo<PictureBox>(f, "ud1");
            PictureBox minuti = Campo<PictureBox>(f, "ud2");
            PictureBox secondi = Campo<PictureBox>(f, "ud3");
            Panel editor = Campo<Panel>(f, "Tab2B");
            TimerSingolo[] timers = Campo<TimerSingolo[]>(f, "Timers");

            // A press near the right edge opens the editor (Top 0) on a stopped timer; a press at
            // y 10 steps a field up, and a press near the bottom steps it down.
            Premi(riga0, riga0.Width - 5);
            Assert.Equal(0, editor.Top);
            Premi(ore);
            Premi(minuti);
            Premi(minuti);
            Premi(secondi);
            // Stepping seconds below zero borrows from the minutes: hours +1, minutes +2 and
            // seconds +1 give 1:02:01, then two steps down give 1:02:00 and then 1:01:59.
            Premi(secondi, 10, secondi.Height - 5);
            Premi(secondi, 10, secondi.Height - 5);
            Premi(Campo<PictureBox>(f, "pulsantetimer1"));
            Assert.Equal(320, editor.Top);
            Assert.Equal(new TimeSpan(1, 1, 59), timers[0].Timer);
            // TimerBase counts seconds: 3600 + 60 + 59 = 3719.
            Assert.Equal(3719, timers[0].TimerBase);

            // Sotto zero non si va; Annulla non cambia il timer
            Premi(riga1, riga1.Width - 5);
            // Stepping minutes down from zero leaves the editor's time at zero.
            Premi(minuti, 10, minuti.Height - 5);
            Assert.Equal(TimeSpan.Zero, Campo<TimeSpan>(f, "TempoFinestraImpostazioneTimer"));
            Premi(secondi);
            // pulsantetimer2 cancels: the editor closes and timer 1 stays at zero, even though a
            // second was added.
            Premi(Campo<PictureBox>(f, "pulsantetimer2"));
            Assert.Equal(320, editor.Top);
            Assert.Equal(TimeSpan.Zero, timers[1].Timer);

            // Un timer che va non si modifica
            Premi(riga0);
            Assert.True(timers[0].TimerAttivo);
            Assert.True(Campo<Timer>(f, "TimerSec").Enabled);
            Premi(riga0, riga0.Width - 5);
            Assert.Equal(320, editor.Top);
            Premi(riga0);
            Assert.False(timers[0].TimerAttivo);
        }

        [Fact]
        public void AZeroSuonaEUnToccoSullIconaLoZittisce()
        {
            Form1 f = Apri();
            PictureBox riga = Campo<PictureBox>(f, "nt0");
            TimerSingolo[] timers = Campo<TimerSingolo[]>(f, "Timers");
            // Selects alarm 1, so that reaching zero plays a sound.
            Premi(Campo<PictureBoxEx>(f, "s0"));
            string allarme = Campo<string[]>(f, "ElencoAllarmiDisponibili")[1];
            ImpostaUnSecondo(f, riga);

            string registro = Registra(() =>
            {
                Premi(riga);
                // 2500 ms covers the one-second countdown plus the granularity of the ticks.
                Aspetta(2500);
            });
            Assert.True(timers[0].AllarmeAttivo);
            Assert.False(timers[0].TimerAttivo);
            Assert.Equal(1, Campo<byte>(f, "Pagina"));
            Assert.Contains("SetSystemPowerState(null, 0x00010000, 0x00001000)", registro);
            Assert.Contains("waveOutSetVolume(0xFFFFFFFF)", registro);
            // The played file is Cartella/Alarms/<name>.wav, where name is the selected alarm.
            Assert.Contains("PlaySound(" + Path.Combine(Cartella, "Alarms", allarme + ".wav") + ", 0x00020009)", registro);

            // A plain press on a ringing row silences it and puts back the volume kept in
            // VolumeLivelloPrecedente, written as eight hex digits to match the log.
            registro = Registra(() => Premi(riga));
            Assert.False(timers[0].AllarmeAttivo);
            Assert.False(timers[0].TimerAttivo);
            Assert.Contains("waveOutSetVolume(0x" + Campo<int>(f, "VolumeLivelloPrecedente").ToString("X8") + ")", registro);
            Assert.Contains("PlaySound(null, 0x00000000)", registro);
        }

        [Fact]
        public void IlSuonoTaceSoloConLUltimoAllarmeENonSuonaSenzaAllarme()
        {
            Form1 f = Apri();
            PictureBox riga0 = Campo<PictureBox>(f, "nt0");
            PictureBox riga1 = Campo<PictureBox>(f, "nt1");
            TimerSingolo[] timers = Campo<TimerSingolo[]>(f, "Timers");
            PictureBoxEx allarme = Campo<PictureBoxEx>(f, "s0");
            Premi(allarme);
            ImpostaUnSecondo(f, riga0);
            ImpostaUnSecondo(f, riga1);
            Premi(riga0);
            Premi(riga1);
            Aspetta(2500);
            Assert.True(timers[0].AllarmeAttivo && timers[1].AllarmeAttivo);

            // While timer 1 still rings, silencing timer 0 must not stop the sound; only silencing
            // the last ringing timer does.
            Assert.DoesNotContain("PlaySound", Registra(() => Premi(riga0)));
            Assert.Contains("PlaySound(null", Registra(() => Premi(riga1)));

            // Nessun allarme: il timer e' in allarme ma non suona
            Premi(allarme);
            Premi(allarme);
            Assert.Equal(0, Campo<byte>(f, "allarmeSelezionato"));
            ImpostaUnSecondo(f, riga0);
            string registro = Registra(() =>
            {
                Premi(riga0);
                Aspetta(2500);
            });
            Assert.True(timers[0].AllarmeAttivo);
            Assert.DoesNotContain("PlaySound", registro);
        }

        private static void ImpostaUnSecondo(Form1 f, PictureBox riga)
        {
            Premi(riga, riga.Width - 5);
            PictureBox ore = Campo<PictureBox>(f, "ud1");
            // Steps hours down once, using the bottom edge, and seconds up once; the tests expect
            // the row to end up at one second after the confirm.
            Premi(ore, 10, ore.Height - 5);
            Premi(Campo<PictureBox>(f, "ud3"));
            Premi(Campo<PictureBox>(f, "pulsantetimer1"));
        }
    }
}
