/*
 * Counts a preview down on screen. A one-second Forms timer lowers _secondsLeft through
 * _showSeconds, which keeps the field and the label text in step, and the timer stops itself at
 * zero. Start and Stop both put the display back to PREVIEW_SECONDS.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace was.iRenew.countdown
{
    /// <summary>
    /// Shows the seconds left of a preview, counting down each second after Start().
    /// </summary>
    public class CountdownControl : UserControl
    {
        /// <summary>
        /// The preview lasts 15 s, the interval of MainGUI's preview timer.
        /// </summary>
        public const int PREVIEW_SECONDS = 15;

        private Label _labelSeconds;
        private Timer _timerSecond;
        private int _secondsLeft;

        public CountdownControl()
        {
            _labelSeconds = new Label();
            _labelSeconds.Dock = DockStyle.Fill;
            _labelSeconds.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(_labelSeconds);

            _timerSecond = new Timer();
            _timerSecond.Interval = 1000;
            _timerSecond.Tick += new EventHandler(_timerSecond_Tick);

            // Shows "15 s" before any Start, so the label is never empty.
            _showSeconds(PREVIEW_SECONDS);
        }

        public void Start()
        {
            _showSeconds(PREVIEW_SECONDS);
            _timerSecond.Start();
        }

        public void Stop()
        {
            _timerSecond.Stop();
            _showSeconds(PREVIEW_SECONDS);
        }

        private void _timerSecond_Tick(object sender, EventArgs e)
        {
            // From Start, fifteen ticks take the count from 15 to 0, and the tick that shows "0 s"
            // also stops the timer. A tick that arrives at zero changes nothing.
            if (_secondsLeft > 0)
            {
                _showSeconds(_secondsLeft - 1);
            }
            if (_secondsLeft == 0)
            {
                _timerSecond.Stop();
            }
        }

        private void _showSeconds(int seconds)
        {
            _secondsLeft = seconds;
            _labelSeconds.Text = seconds.ToString() + " s";
        }
    }
}
