// Stand-in for the QuickTime player control (AxQTOControlLib), with the members the program
// calls. Like an ActiveX control sited on its form, its window, and so its form's, is created
// when initialisation ends. Setting URL to an existing file loads a QTOLibrary.QTMovie; "" or a
// missing file leaves Movie null. The control raises QTEvent on its window's thread (a Forms timer
// checks every 50 ms) when the playing movie reaches its end.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using QTOLibrary;

namespace AxQTOControlLib
{
    public delegate void _IQTControlEvents_QTEventEventHandler(object sender, _IQTControlEvents_QTEventEvent e);

    public class _IQTControlEvents_QTEventEvent
    {
        public int eventClass;
        public int eventID;

        public _IQTControlEvents_QTEventEvent(int eventClass, int eventID)
        {
            this.eventClass = eventClass;
            this.eventID = eventID;
        }
    }

    public class AxQTControl : Control, ISupportInitialize
    {
        private readonly Timer _endCheck = new Timer();
        private QTMovie _movie;
        private string _url = "";

        public event _IQTControlEvents_QTEventEventHandler QTEvent;

        public AxQTControl()
        {
            _endCheck.Interval = 50;
            _endCheck.Tick += new EventHandler(_endCheck_Tick);
        }

        public AxHost.State OcxState { get; set; }

        public IQTMovie Movie
        {
            get { return _movie; }
        }

        public string URL
        {
            get { return _url; }
            set
            {
                _url = value ?? "";
                _movie = File.Exists(_url) ? new QTMovie(_url) : null;
            }
        }

        public int QuickTimeInitialize(object options, object reserved)
        {
            _endCheck.Enabled = true;
            return 0;
        }

        public void QuickTimeTerminate()
        {
            _endCheck.Enabled = false;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (Parent != null)
            {
                IntPtr formWindow = Parent.Handle;
            }
            IntPtr window = Handle;
        }

        private void _endCheck_Tick(object sender, EventArgs e)
        {
            if (_movie != null && _movie.IsPlaying && _movie.HasEnded)
            {
                _movie.Stop();
                if (QTEvent != null)
                    QTEvent(this, new _IQTControlEvents_QTEventEvent((int)QTEventClassesEnum.qtEventClassStateChange,
                        (int)QTEventIDsEnum.qtEventMovieDidEnd));
            }
        }
    }
}
