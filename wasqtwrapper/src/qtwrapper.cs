using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace was.qtwrapper
{
	/// <summary>
	/// QTWrapper provides Artist,SongName and Location info for the movie it's currently playing
	/// </summary>
	public struct SMovieItem
	{
		public string Artist;
		public string Name;
		public string SourcePath;

		public SMovieItem( string art, string name, string path)
		{
			Artist = art;
			Name = name;
			SourcePath = path;
		}
	}

	/// <summary>
	/// CQTWrapper a Quicktime Player
	/// </summary>
	public class CQTWrapper: Form
	{
		private Point _initialMousePosition = new Point();
		private bool _qtinstalled = true;
		private Queue _trackList;
		private bool _playing;
		private bool _paused;
		private float _volume;
		private bool _metalMoveMode;
		private int _timeScale;
		private Size _defaultStartSize;
		private SMovieItem _currentlyPlayingMovieItem;
		private int _trackPlayTimeMax;
		private int _trackPauseTime;
		#region Events

		/// <summary>
		/// OnPlayListCompleteEvent - All tracks have been played
		/// </summary>
		public event EventHandler OnPlayListCompleteEvent;

		/// /// <summary>
		/// OnTrackCompleteEvent - a single track has been played
		/// </summary>
		public event TrackPlayCompleteEventHandler OnTrackCompleteEvent;

		/// <summary>
		/// OnTimeProgressEvent - post play progress of a track
		/// </summary>
		public event TimeProgressedEventHandler OnTimeProgressEvent;

		/// <summary>
		/// OnWindowClosed - Player has been closed 
		/// </summary>
		public event EventHandler OnWindowClosed;
		#endregion
		#region Props

		/// <summary>
		/// Volume : gets and sets playing music volume 
		/// <exception cref="Exception">General Exception</exception>
		/// </summary>
		public int Volume
		{
			get
			{
				try
				{
					if (_qtinstalled)
					{
						// AudioVolume is a 0..1 float and the property speaks 0..256; 0.5 reads
						// back as 128. Convert.ToInt16 throws above 32767, and the catch then
						// returns 0.
						return Convert.ToInt16(((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).AudioVolume*256);
					}
					else return 0;
				}
				catch (Exception e)
				{
					Console.WriteLine(e.ToString());
					return 0;
				}
			}
			set
			{
				try
				{
					if (_qtinstalled)
					{
						// Maps the 0..256 scale onto the 0..1 float the movie uses; 192 becomes
						// 0.75. The value is kept in _volume even with no movie loaded, so the
						// next track picked up by GetNextTrack starts at this level.
						float newVol = value/256.0f;
						if (axQTActiveXPlugin1.Movie!=null)
						{
							((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).AudioVolume = newVol;
						}
						_volume = newVol;
					}
				}
				catch (Exception e) 
				{
					Console.WriteLine(e.ToString());
				}
			}
		}
						
		/// <summary>
		/// IsPlaying : true is a track is playing
		/// </summary>
		public bool IsPlaying
		{
			get
			{
				return _playing;
			}
		}

		/// <summary>
		/// IsPaused : true is the track is currently paused
		/// </summary>
		public bool IsPaused
		{
			get 
			{
				return _paused;
			}
		}

		/// <summary>
		/// CurrentPlayingArtist : artist of currently playing disc (set in ctor)
		/// </summary>
		public string CurrentPlayingArtist
		{
			get 
			{
				return _currentlyPlayingMovieItem.Artist;
			}
		}

		/// <summary>
		/// CurrentPlayingName : name of current playing disc (set in ctor)
		/// </summary>
		public string CurrentPlayingName
		{
			get 
			{
				return _currentlyPlayingMovieItem.Name;
			}
		}

		/// <summary>
		/// TrackCount : total numnber of tracks to play
		/// </summary>
		public int TrackCount
		{
			get 
			{
				if (_trackList!=null)
					return _trackList.Count;
				else
					return 0;
			}
		}

		/// <summary>
		/// TrackTime : get/set track time in millisecs
		/// <exception cref="Exception">General Exception</exception>
		/// </summary>
		public int TrackTime
		{
			get
			{
				try
				{
					if (axQTActiveXPlugin1.Movie != null)
					{
						int timeMilliseconds = 0;
						// Reports 0 while paused or stopped, even though the movie still holds a
						// position.
						if (_playing && axQTActiveXPlugin1 !=null  && ((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).URL != "")
						{
							try
							{
								timeMilliseconds = ConvertToMilliseconds(((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).Time); 
							}
							catch (Exception e) 
							{
								Console.WriteLine("QTWrapper:TrackTime: QT GetTime call failed");
								Console.WriteLine (e.ToString());
								DisplayQTInfo();
							}
						}
						return timeMilliseconds;
					}
					else
					{
						Console.WriteLine("QTWrapper:QT Status report error in Track Time ");
						DisplayQTInfo();
						return 0;
					}
				}
				catch (Exception e) 
				{
					Console.WriteLine(e.ToString());
					return 0;
				}
			}
			set
			{
				try
				{
					// value is converted to movie ticks and compared with the EndTime taken when
					// the track started; with nothing loaded _trackPlayTimeMax is 0, so only a
					// seek to 0 gets through.
					if (ConvertToTimeScale(value) <= _trackPlayTimeMax)
					{
						try
						{
							((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).Stop();
							((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).Time = ConvertToTimeScale(value);
							((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).Play(1.0d);	
							// The movie plays on from the new time, so a pause is over.
							_playing = true;
							_paused = false;
							_trackPauseTime = 0;
						}
						catch (Exception e)
						{
							Console.WriteLine("QTWrapper:TrackTime: Error setting QT track time pos");
							Console.WriteLine(e.ToString());
						}
					}
				}
				catch (Exception e) 
				{
					Console.WriteLine(e.ToString());
				}
			}
		}

		/// <summary>
		/// get total track time in millisecs
		/// <exception cref="Exception">General Exception</exception>
		///</summary>
		public int TotalTrackTime
		{
			get
			{
				try
				{
					if (axQTActiveXPlugin1.Movie!=null)
						return ConvertToMilliseconds(((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).Duration);
					else
						return 0;
				}
				catch (Exception e)
				{
					Console.WriteLine(e.ToString());
					return 0;
				} 
			}
		}

		/// <summary>
		/// QTInstalled : true if the active qt plugin has been set up correctly
		/// </summary>
		public bool QTInstalled
		{
			get {return _qtinstalled;}
			set {_qtinstalled = value;}
		}

		#endregion
		#region Constructors

		/// <exception cref="Exception">General Exception</exception>
		public CQTWrapper()
		{
			try
			{
				InitializeComponent();
				// Terminate runs before Initialize so that any earlier QuickTime session is shut
				// down before this one starts. A nonzero result from Initialize marks QuickTime as
				// not installed, and every playback call then does nothing.
				axQTActiveXPlugin1.QuickTimeTerminate();
				int initValue = axQTActiveXPlugin1.QuickTimeInitialize(null, null);
				if (initValue!=0)
					_qtinstalled = false;
				else
					_qtinstalled = true;
			}

			catch (Exception e)
			{
				Console.WriteLine("QTWrapper:QTWrapper : Init fail");
				Console.WriteLine(e.ToString());
				_qtinstalled = false;
				// Leaving early here skips the rest of the constructor. The queue is still made,
				// so tracks can be added and skipped; the timer stays null, as no movie ever ends.
				_trackList = new Queue(  );
				return;
			}
			_trackList = new Queue(  );
			_playing = false;
			_trackPlayTimeMax = 0;
			_trackPauseTime = 0;
			_metalMoveMode = false;
			
			// Records the designer size once InitializeComponent has applied resources.
			_defaultStartSize = this.Size;

			// The 100 ms timer starts the next track outside the movie-end event; it fires on a
			// thread-pool thread, so its handler marshals back through Invoke.
			_startNextDelay = new System.Timers.Timer(100);
			_startNextDelay.Elapsed+= new System.Timers.ElapsedEventHandler(_startNextDelay_Elapsed);

		}

		#endregion
		#region InitializeComponent

		private System.Windows.Forms.Panel panelControlbar;
		private AxQTOControlLib.AxQTControl axQTActiveXPlugin1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Timers.Timer _startNextDelay;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CQTWrapper));
			this.panelControlbar = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.axQTActiveXPlugin1 = new AxQTOControlLib.AxQTControl();
			this.panelControlbar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axQTActiveXPlugin1)).BeginInit();
			this.SuspendLayout();
			// 
			// panelControlbar
			// 
			this.panelControlbar.BackColor = System.Drawing.Color.Silver;
			this.panelControlbar.Controls.Add(this.pictureBox1);
			resources.ApplyResources(this.panelControlbar, "panelControlbar");
			this.panelControlbar.Name = "panelControlbar";
			this.panelControlbar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelControls_MouseDown);
			this.panelControlbar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelControls_MouseMove);
			this.panelControlbar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelControls_MouseUp);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// axQTActiveXPlugin1
			// 
			resources.ApplyResources(this.axQTActiveXPlugin1, "axQTActiveXPlugin1");
			this.axQTActiveXPlugin1.Name = "axQTActiveXPlugin1";
			this.axQTActiveXPlugin1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axQTActiveXPlugin1.OcxState")));
			this.axQTActiveXPlugin1.QTEvent += new AxQTOControlLib._IQTControlEvents_QTEventEventHandler(this.axQTActiveXPlugin1_QTEvent);
			// 
			// CQTWrapper
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.axQTActiveXPlugin1);
			this.Controls.Add(this.panelControlbar);
			this.MinimizeBox = false;
			this.Name = "CQTWrapper";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.QTWrapper_Closing);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CQTWrapper_FormClosing);
			this.panelControlbar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axQTActiveXPlugin1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#region Public Methods
		/// <summary>
		/// AddTrackToPLayList : Add a track to the pending play list 
		/// </summary>
		///<param name="trackPath"> fully qualified pathname of track to play </param>
		public void AddTrackToPlayList(string trackPath)
		{
			_trackList.Enqueue(trackPath);
		}

		/// <summary>
		/// AddTrackToPLayList : Add a track to the pending play list 
		/// </summary>
		///<param name="movieItem"> movieitem of video info to play </param>
		public void AddTrackToPlayList(SMovieItem movieItem)
		{
			_trackList.Enqueue(movieItem);
		}

		/// <summary>
		/// Set the playque
		/// </summary>
		///<param name="playQueue"> playQueue to set s</param>
		public void setPlayList(ref Queue playQueue)
		{
			// Copies the caller's queue; changes the caller makes afterwards are not seen, and the
			// ref is never reassigned.
			_trackList = new Queue(playQueue);
		}

		/// <summary>
		/// ClearPlayList : stop any currently playing track, clear play list
		/// </summary>
		public void ClearPlayList()
		{
			if (!_qtinstalled)
				return;

			_playing = false;
			_paused = false;
			_trackPauseTime = 0;
			try
			{
				_trackList.Clear();
				// An empty URL unloads the movie; any exception is taken to mean the control is
				// unusable, and QuickTime is marked not installed.
				axQTActiveXPlugin1.URL = "";
			}
			catch (Exception) 
			{
				_qtinstalled = false;
			}

			_trackPlayTimeMax = 0;
		}

		/// <summary>
		/// Play : Play any paused track, else play whatever's in the play queue
		/// <exception cref="Exception">General Exception</exception>
		/// </summary>
		public void Play()
		{
			if (!_qtinstalled) return;
			if (axQTActiveXPlugin1.Movie == null)
			{
				SkipNext();
				return;
			}

			// A zero pause time means a fresh start, so playback is not rewound to the beginning.
			if (_trackPauseTime != 0 )
			{
				((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).Time = _trackPauseTime;
				_trackPauseTime = 0;
			}
			((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).Play(1.0d);
			_playing = true;
			_paused = false;
		}

		///<summary>
		/// Pause : pause any playing track
		/// <exception cref="Exception">General Exception</exception>
		/// </summary>
		public bool Pause()
		{
			if (!_qtinstalled || axQTActiveXPlugin1.Movie == null) return false;
			{
				try
				{
					// Saves the position in raw movie ticks, not milliseconds, so Play can restore
					// it without converting.
					_trackPauseTime = ((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).Time;
				}
				catch (Exception)
				{
					_trackPauseTime = 0;
					Console.WriteLine("Error");
				}
				((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).Pause();
				_playing = false;
				_paused = true;

				return true;
			}
		}

		/// <summary>
		/// Stop : stop any paused or playing track
		/// </summary>
		public void Stop()
		{
			if (!_qtinstalled || axQTActiveXPlugin1.Movie == null) return;

			// A paused track is stopped too, and its saved pause time dropped, so the next Play
			// starts from where Stop leaves the movie.
			if (_playing || _paused)
			{
				_trackPauseTime = 0;
				((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).Stop();
				_playing = false;
				_paused = false;
			}
		}

		/// <summary>
		/// SkipNext: start playing next track in the play queue
		/// </summary>
		public void SkipNext()
		{
			if (_trackList.Count != 0)
			{
				GetNextTrack();
			}
		}

		#endregion
 
 
		#region Internal functions

		private delegate void _InvokeDelegateNoParams();

		/// <summary>
		/// GetNextTrack : decode track time, and start playing
		/// <exception cref="Exception">General Exception</exception>
		/// </summary>
		private void GetNextTrack()
		{
			try
			{
				if (_trackList.Count != 0)
				{
					// Items are either plain path strings or SMovieItem values; for a plain path
					// the artist and name from the previous item are left as they were.
					object tmpUrl = _trackList.Dequeue();
					string trackPath;

					if ( tmpUrl is SMovieItem)
					{
						_currentlyPlayingMovieItem =(SMovieItem)  tmpUrl;
						trackPath = _currentlyPlayingMovieItem.SourcePath;
					}
 					else
					{
						trackPath = (string)tmpUrl;
					} 

					// Unloads the old movie first, so a failed load leaves nothing playing and
					// seeking stays blocked.
					axQTActiveXPlugin1.URL = "";
					_trackPlayTimeMax = 0;

					// A "NOTFOUND" path is reported as not played, as a missing file is.
					if (trackPath != "NOTFOUND")
					{
						if (System.IO.File.Exists(trackPath))
						{
							try
							{
								axQTActiveXPlugin1.URL = trackPath;
							
								// A null Movie after setting the URL ends the load quietly, with
								// no event and _playing left unchanged.
								if (axQTActiveXPlugin1.Movie==null)
									return;

								((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).AudioVolume = _volume;
								// The time scale is per movie, and every millisecond conversion
								// depends on it, so it must be read before any time is queried.
								_timeScale = ((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).TimeScale;
								((QTOLibrary.IQTEventListeners) ((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).EventListeners).Add(
									QTOLibrary.QTEventClassesEnum.qtEventClassStateChange, QTOLibrary.QTEventIDsEnum.qtEventMovieDidEnd, 0, null);

								((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).Play(1.0d); 
								_InvokeDelegateNoParams SizeWindowDelegate;
								SizeWindowDelegate = new _InvokeDelegateNoParams(this.SizeWindow);
								// Invoke blocks until the UI thread has resized the window; called
								// from a thread with no message loop running, it waits.
								this.Invoke(SizeWindowDelegate);
								_trackPlayTimeMax = ((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).EndTime;
							
								_playing = true;
								_paused = false;
							}

							catch (Exception e) 
							{
								Console.WriteLine ("Error:Trouble setting QT plugin parameters");
								Console.WriteLine(e.ToString());
								DisplayQTInfo();
								_playing = false;
								ReportComplete(false);
							}
						}
					else
						{					
							Console.WriteLine ("GetNext Track : " + trackPath + " -- NOT FOUND");
							ReportComplete(false);
							_playing = false;
							_paused = false;
						}
					}
					else
					{
						ReportComplete(false);
					}
				}
			}
			catch(Exception e)
			{
				Console.WriteLine(e.ToString());
			}
		}

		private void SizeWindow()
		{
			//make the size a point larger then reg to allow for initial sizing correctness
			this.Size = new Size(this.Width+1, this.Height);
		}
		public void hideWrapper()
		{
			this.Visible = false;
		}

		public void showWrapper()
		{
			this.Visible = true;
		}

		private void QTWrapper_Closing(object sender, CancelEventArgs e)
		{
			try
			{
				if (!_qtinstalled) return;
				axQTActiveXPlugin1.URL = "";
				axQTActiveXPlugin1.QuickTimeTerminate();
			}
			catch (Exception)
			{
			}
		}

		private void panelControls_MouseDown(object sender, MouseEventArgs e)
		{
			_metalMoveMode = true;
			_initialMousePosition.X = e.X;
			_initialMousePosition.Y = e.Y;
		}

		private void panelControls_MouseUp(object sender, MouseEventArgs e)
		{
			_metalMoveMode = false;
		}

		private void panelControls_MouseMove(object sender, MouseEventArgs e)
		{
			if (_metalMoveMode)
			{
				// e is in panel coordinates, so the change from the grab point moves the form; the
				// panel moves with it, which keeps the grab point under the cursor.
				Left += e.X - _initialMousePosition.X;
				Top += e.Y - _initialMousePosition.Y;
			}
		}

		private void DisplayQTInfo()
		{
			try
			{
				Console.WriteLine("QT File:" + ((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).URL);
				Console.WriteLine("QT Time Scale:" + ((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).TimeScale.ToString());
				Console.WriteLine("---");
			}
			catch{}
		}

		private void ReportComplete(bool status)
		{	
			if (OnTrackCompleteEvent != null)
				OnTrackCompleteEvent(this,status);
		}

		private int ConvertToMilliseconds(int timeunit)
		{
			// With a time scale of 600, there are 0.6 ticks per ms, so 1200 ticks is 2000 ms. A
			// zero scale divides by zero, and the float result turns into an undefined int.
			float ticksPerMillisec = _timeScale/1000.0f;
			return ((int) (timeunit/ticksPerMillisec));
		}

		private int ConvertToTimeScale(int milliseconds)
		{
			// The inverse of ConvertToMilliseconds: 2000 ms at a scale of 600 is 1200 ticks; float
			// rounding can be off by one tick.
			float ticksPerMillisec = _timeScale/1000.0f;
			return (int) (milliseconds*ticksPerMillisec);
		}

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			if(axQTActiveXPlugin1.Movie != null)
				((QTOLibrary.IQTMovie) axQTActiveXPlugin1.Movie).Stop();

			// Clearing the queue before Hide stops any pending timer tick from loading another
			// track.
			axQTActiveXPlugin1.URL = "";
			_trackList.Clear();
			_trackPauseTime = 0;
			_paused = false;
			_playing = false;
			this.Hide();

			if (OnWindowClosed != null)
				OnWindowClosed(this,new EventArgs());
		
		}

		private void axQTActiveXPlugin1_QTEvent(object sender, AxQTOControlLib._IQTControlEvents_QTEventEvent e)
		{
			try
			{
				QTOLibrary.QTEventIDsEnum ie =  (QTOLibrary.QTEventIDsEnum) e.eventID;
				switch (ie) 
				{
					case QTOLibrary.QTEventIDsEnum.qtEventMovieDidEnd:		// PlayComplete
						// The track event fires on whatever thread raises the event; the play-list
						// event is marshalled to the UI thread.
						ReportComplete(true);
						if (_trackList.Count != 0)
						{
							// Starts the next track after a delay, not inside the end event, so
							// the control is not reloaded while its own event is still being
							// delivered.
							_startNextDelayTimerRunning();
						}
						else
						{
							_InvokeDelegateNoParams PlatListCompletedDelegate;
							PlatListCompletedDelegate = new _InvokeDelegateNoParams(PlatListCompletedActions);
							this.Invoke(PlatListCompletedDelegate);
						}
						break;
				} //switch
			}//try
			catch (Exception err)
			{
				Console.WriteLine(err.ToString());
			}
		}

		private void _startNextDelayTimerRunning()
		{
			_startNextDelay.Enabled = true;
		}

		private void _startNextDelay_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Switched off first so that the AutoReset timer fires only once for each end of
			// track.
			_startNextDelay.Enabled = false;
			_InvokeDelegateNoParams StartNextTrackDelegate;
			StartNextTrackDelegate = new _InvokeDelegateNoParams(GetNextTrack);
			this.Invoke(StartNextTrackDelegate);
		}

		private void PlatListCompletedActions()
		{
			_playing = false;
			_paused = false;
			this.Hide();

			if (OnPlayListCompleteEvent != null)
				OnPlayListCompleteEvent(this,new EventArgs());
		}

		private void CQTWrapper_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
          
		}
		#endregion
	}
	#region delegates

	/// <summary>
	/// TimeProgressedEventHandler : update progress bars, etc..
	/// </summary>
	public delegate void TimeProgressedEventHandler(object sender, int newTime, int totalTime, SMovieItem mi);
	/// <summary>
	/// TrackPlayCompleteEventHandler : player quits a track.
	/// </summary>
	public delegate void TrackPlayCompleteEventHandler(object sender, bool status);
#endregion 
}
