/*
 * Drives CQTWrapper's playlist from the test thread, using zero-filled track files in a per-test
 * temp folder; a track's length follows from its file size, so 3200 bytes plays for 200 ms. The
 * constructor records every track-complete and playlist-complete event as text in _events. Each
 * test can then compare the exact sequence after letting the message loop run with Gui.Pump or
 * Gui.Wait. Dispose closes the player and then deletes the folder with its tracks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using was.qtwrapper;
using Xunit;

namespace Tests
{
    /// <summary>The player window over the QuickTime stand-in, whose movies last 1 s per 16000 bytes.</summary>
    public class PlayerTests : IDisposable
    {
        private readonly CQTWrapper _player = new CQTWrapper();
        private readonly List<string> _events = new List<string>();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));

        public PlayerTests()
        {
            Directory.CreateDirectory(_folder);
            // The status is recorded as text, so a played track shows as "track True" and a file
            // that could not be played shows as "track False".
            _player.OnTrackCompleteEvent += delegate(object sender, bool status) { _events.Add("track " + status); };
            _player.OnPlayListCompleteEvent += delegate { _events.Add("playlist"); };
        }

        public void Dispose()
        {
            _player.Close();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Only the file's size matters for the track length; 4800 bytes, for example, gives 300
        /// ms.
        /// </summary>
        private string _track(string name, int bytes)
        {
            string path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, new byte[bytes]);
            return path;
        }

        [Fact]
        public void Queue_IsPlayedThrough_WithItsEvents()
        {
            Assert.True(_player.QTInstalled);
            _player.AddTrackToPlayList(_track("a.mp3", 3200));
            // The second track is added as an SMovieItem that carries an artist and a title, which
            // is where CurrentPlayingName later gets "Song"; the first track is added by its path
            // alone.
            _player.AddTrackToPlayList(new SMovieItem("Artist", "Song", _track("b.mp3", 4800)));
            Assert.Equal(2, _player.TrackCount);

            // SkipNext on a stopped player starts the first queued track, and the 3200-byte file
            // gives a total time of 200 ms.
            _player.SkipNext();
            Assert.True(_player.IsPlaying);
            Assert.InRange(_player.TotalTrackTime, 199, 200);

            // Waits for all three events: each track's completion in queue order, then the
            // playlist's.
            Gui.Pump(() => _events.Count == 3);
            Assert.Equal(new[] { "track True", "track True", "playlist" }, _events);
            // After the playlist ends, the last track stays current with its 300 ms length, while
            // playback has stopped.
            Assert.Equal("Song", _player.CurrentPlayingName);
            Assert.InRange(_player.TotalTrackTime, 299, 300);
            Assert.False(_player.IsPlaying);
        }

        [Fact]
        public void PauseResumeStopSkipAndVolume()
        {
            // A volume set before anything plays is kept once playback starts.
            _player.Volume = 128;
            // 160000 bytes gives a 10 s track, long enough for the pause and the seek to happen
            // well before its end; the 32000 bytes queued next give 2 s.
            _player.AddTrackToPlayList(_track("long.mp3", 160000));
            _player.AddTrackToPlayList(_track("next.mp3", 32000));
            _player.SkipNext();
            Assert.Equal(128, _player.Volume);

            Gui.Wait(300);
            int played = _player.TrackTime;
            Assert.InRange(played, 250, 2000);
            // While the player is paused, TrackTime reads 0, yet Play resumes from the position
            // reached before the pause rather than from the start.
            Assert.True(_player.Pause());
            Assert.True(_player.IsPaused);
            Assert.Equal(0, _player.TrackTime);
            Gui.Wait(300);

            _player.Play();
            Assert.True(_player.IsPlaying);
            Assert.InRange(_player.TrackTime, played, played + 200);

            Assert.True(_player.Pause());
            // Setting TrackTime while paused seeks to 9000 ms and leaves the paused state, so
            // IsPaused is already false before Play is called.
            _player.TrackTime = 9000;
            Assert.False(_player.IsPaused);
            Assert.InRange(_player.TrackTime, 9000, 9200);
            _player.Play();
            Assert.InRange(_player.TrackTime, 9000, 9200);

            // Skipping takes the 2 s track off the queue and leaves the queue empty; the empty
            // event list at the end shows that neither the skip nor Stop raised a completion
            // event.
            _player.SkipNext();
            Assert.InRange(_player.TotalTrackTime, 1999, 2000);
            Assert.Equal(0, _player.TrackCount);

            _player.Stop();
            Assert.False(_player.IsPlaying);
            Assert.Equal(0, _player.TrackTime);
            Assert.Empty(_events);
        }

        [Fact]
        public void MissingTrack_IsReportedAsNotPlayed()
        {
            _player.AddTrackToPlayList(Path.Combine(_folder, "missing.mp3"));

            // With no pumping, the missing file is already reported as one failed track-complete
            // event, with no playlist-complete event and nothing left playing.
            _player.SkipNext();

            Assert.Equal(new[] { "track False" }, _events);
            Assert.False(_player.IsPlaying);
            Assert.Equal(0, _player.TotalTrackTime);
        }
    }
}
