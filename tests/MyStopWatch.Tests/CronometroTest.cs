/*
 * Checks the stopwatch through its two buttons: pulsante1 starts and stops it, and pulsante2 takes
 * a lap while it runs and resets it while it is stopped. GiriTest also checks what a lap stores
 * with the sum-of-times switch on and off, and how the lap list scrolls once there are more laps
 * than rows. Times are read back by parsing the display label, so the checks allow wide ranges.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace MyStopWatch.Tests
{
    public class CronometroTest : ConIlTelefono
    {
        [Fact]
        public void StartStopRiprendeDalTotaleEResetAzzeraTempoEGiri()
        {
            Form1 f = Apri();
            PictureBox avvia = Campo<PictureBox>(f, "pulsante1");
            PictureBox giro = Campo<PictureBox>(f, "pulsante2");
            Label tempo = Campo<Label>(f, "timerCronometro");

            Premi(avvia);
            Aspetta(300);
            Premi(giro);
            Premi(avvia);
            TimeSpan primo = TimeSpan.Parse(tempo.Text);
            // About 300 ms of running, then a lap and a stop: the parsed display must lie between
            // 150 and 1000 ms, a range that absorbs timer and scheduling jitter.
            Assert.InRange(primo.TotalMilliseconds, 150, 1000);
            Assert.Single(f.ElencoGiri);

            // Fermo, il tempo non va avanti
            Aspetta(300);
            Assert.Equal(primo, TimeSpan.Parse(tempo.Text));

            // Starting again resumes from the stopped total, so this second run adds roughly
            // another 300 ms on top of primo.
            Premi(avvia);
            Aspetta(300);
            Premi(avvia);
            Assert.InRange((TimeSpan.Parse(tempo.Text) - primo).TotalMilliseconds, 150, 1000);

            // While the stopwatch is stopped, the lap button resets it: the time goes back to zero
            // and the list is emptied.
            Premi(giro);
            Assert.Equal("00:00:00.000", tempo.Text);
            Assert.Empty(f.ElencoGiri);
        }
    }

    public class GiriTest : ConIlTelefono
    {
        [Fact]
        public void IlGiroRegistraIlTotaleOIlTempoDalGiroPrimaMaUnaVoltaPerTick()
        {
            Form1 f = Apri();
            PictureBox avvia = Campo<PictureBox>(f, "pulsante1");
            PictureBox giro = Campo<PictureBox>(f, "pulsante2");
            Label tempo = Campo<Label>(f, "timerCronometro");

            // Somma dei tempi (il default): il totale
            AvviaEDueGiri(f);
            // This third lap comes right after the second, with no message pumped, so no tick has
            // passed; the list must still hold 2, because at most one lap is recorded per tick.
            Premi(giro);
            Assert.Equal(2, f.ElencoGiri.Count);
            // With the sum switched on, a lap stores the displayed total.
            Assert.Equal(tempo.Text, f.ElencoGiri[1]);
            // Stops the stopwatch, then the lap button resets it, before the second round.
            Premi(avvia);
            Premi(giro);

            // Senza somma: il tempo dall'ultimo giro
            Premi(Campo<PictureBoxEx>(f, "s3"));
            AvviaEDueGiri(f);
            Premi(giro);
            Assert.Equal(2, f.ElencoGiri.Count);
            // No message is pumped after the last lap, so the label still shows the time of that
            // lap, and the two intervals must add up to it exactly.
            Assert.Equal(TimeSpan.Parse(tempo.Text), TimeSpan.Parse(f.ElencoGiri[0]) + TimeSpan.Parse(f.ElencoGiri[1]));
            Assert.NotEqual(tempo.Text, f.ElencoGiri[1]);
        }

        [Fact]
        public void LaListaScorreSuEGiuEntroISuoiEstremi()
        {
            Form1 f = Apri();
            PictureBox avvia = Campo<PictureBox>(f, "pulsante1");
            PictureBox giro = Campo<PictureBox>(f, "pulsante2");
            PictureBox lista = Campo<PictureBox>(f, "BoxElencoGiri");
            // Number of rows the list shows; ElencoGiriElementiInShift is the index of the first
            // lap shown.
            short righe = Campo<short>(f, "ElencoGiriNumeroMassimoElementi");
            Func<short> inizio = () => Campo<short>(f, "ElencoGiriElementiInShift");

            Premi(avvia);
            for (int i = 0; i < righe; i++)
            {
                Aspetta(100);
                Premi(giro);
            }

            // Tutti i giri stanno nella lista: non scorre
            Premi(lista, 10, lista.Height - 5);
            Assert.Equal(0, inizio());

            Aspetta(100);
            Premi(giro);
            Aspetta(100);
            Premi(giro);
            Assert.Equal(righe + 2, f.ElencoGiri.Count);
            // Two laps beyond the visible rows: the list is expected to have moved so that the
            // newest lap shows, which puts the first shown lap at index 2.
            Assert.Equal(2, inizio());

            // Presses near the top scroll up one row each and stop at 0: from 2, three presses
            // give 1, then 0, then 0 again.
            Premi(lista, 10, 5);
            Assert.Equal(1, inizio());
            Premi(lista, 10, 5);
            Premi(lista, 10, 5);
            Assert.Equal(0, inizio());
            Premi(lista, 10, lista.Height - 5);
            Assert.Equal(1, inizio());

            // Tenuto premuto continua, fino all'ultimo giro
            Chiama(lista, "OnMouseDown", 10, lista.Height - 5);
            Aspetta(500);
            Assert.Equal(2, inizio());
            Chiama(lista, "OnMouseUp", 10, lista.Height - 5);
            // Releasing the press must stop the repeat timer.
            Assert.False(Campo<Timer>(f, "timerRipetizioni").Enabled);
        }
    }
}
