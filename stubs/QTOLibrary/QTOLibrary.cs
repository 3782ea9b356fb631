// Stand-in for the QuickTime object library (QTOLibrary), with the members the program calls.
// A movie plays no sound: it keeps a clock in TimeScale ticks that runs while it plays, and
// takes its Duration from the file's length at a fixed bit rate of 128 kbit/s.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace QTOLibrary
{
    public enum QTEventClassesEnum
    {
        qtEventClassStateChange = 1
    }

    public enum QTEventIDsEnum
    {
        qtEventMovieDidEnd = 1
    }

    public interface IQTEventListeners
    {
        void Add(QTEventClassesEnum eventClass, QTEventIDsEnum eventID, int options, object target);
    }

    public interface IQTMovie
    {
        float AudioVolume { get; set; }
        int Time { get; set; }
        int Duration { get; }
        int EndTime { get; }
        int TimeScale { get; }
        string URL { get; }
        IQTEventListeners EventListeners { get; }
        void Play(double rate);
        void Pause();
        void Stop();
    }

    public class QTMovie : IQTMovie, IQTEventListeners
    {
        public const int BITS_PER_SECOND = 128000;
        private const int TIME_SCALE = 600;

        private readonly List<QTEventIDsEnum> _listeners = new List<QTEventIDsEnum>();
        private readonly Stopwatch _clock = new Stopwatch();
        private int _startTime;

        public QTMovie(string url)
        {
            URL = url;
            Duration = (int)(new FileInfo(url).Length * 8 * TIME_SCALE / BITS_PER_SECOND);
            AudioVolume = 1.0f;
        }

        public float AudioVolume { get; set; }
        public int Duration { get; private set; }
        public int EndTime { get { return Duration; } }
        public int TimeScale { get { return TIME_SCALE; } }
        public string URL { get; private set; }
        public IQTEventListeners EventListeners { get { return this; } }
        public bool IsPlaying { get { return _clock.IsRunning; } }

        public int Time
        {
            get { return (int)Math.Min(EndTime, _startTime + _clock.ElapsedMilliseconds * TIME_SCALE / 1000); }
            set
            {
                _startTime = Math.Max(0, Math.Min(EndTime, value));
                if (_clock.IsRunning)
                    _clock.Restart();
                else
                    _clock.Reset();
            }
        }

        /// <summary>True once the clock has reached the end while a did-end listener is added.</summary>
        public bool HasEnded
        {
            get { return Time >= EndTime && _listeners.Contains(QTEventIDsEnum.qtEventMovieDidEnd); }
        }

        public void Add(QTEventClassesEnum eventClass, QTEventIDsEnum eventID, int options, object target)
        {
            _listeners.Add(eventID);
        }

        public void Play(double rate)
        {
            _clock.Start();
        }

        public void Pause()
        {
            Time = Time;
            _clock.Stop();
        }

        public void Stop()
        {
            Pause();
        }
    }
}
