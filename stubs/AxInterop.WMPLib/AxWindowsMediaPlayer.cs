// Stand-in for the media player ActiveX control: a plain WinForms control that keeps the player's
// state (file, play state, position, volume) and renders nothing. The duration of the current
// media is read from the file with TagLibSharp.
using System;
using System.Diagnostics;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);

    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public _WMPOCXEvents_PlayStateChangeEvent(int newState)
        {
            this.newState = newState;
        }

        /// <summary>1 stopped, 2 paused, 3 playing.</summary>
        public int newState;
    }

    public class AxWindowsMediaPlayer : Control, IWMPControls, IWMPSettings
    {
        private const int Stopped = 1;
        private const int Paused = 2;
        private const int Playing = 3;

        private readonly Stopwatch _clock = new Stopwatch();
        private string _url = string.Empty;
        private Media _media;
        private double _startPosition;
        private bool _loop;

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

        public string uiMode { get; set; }

        public bool enableContextMenu { get; set; }

        public bool stretchToFit { get; set; }

        public bool windowlessVideo { get; set; }

        /// <summary>
        /// Here volume is only stored and changes nothing, since the stub plays no sound; in the
        /// real control it sets the loudness.
        /// </summary>
        public int volume { get; set; } = 50;

        public IWMPSettings settings => this;

        public IWMPControls Ctlcontrols => this;

        public IWMPMedia currentMedia => _media;

        /// <summary>
        /// Setting a file opens it and starts playing, as the control does by default.
        /// </summary>
        public string URL
        {
            get { return _url; }
            set
            {
                _url = value ?? string.Empty;
                _media = _url.Length == 0 ? null : new Media(_url);
                _startPosition = 0;
                _clock.Reset();
                if (_media != null)
                {
                    play();
                }
            }
        }

        public double currentPosition
        {
            get
            {
                if (_media == null)
                {
                    return 0;
                }

                var position = _startPosition + _clock.Elapsed.TotalSeconds;
                // At the end, the position only stops or wraps here, and no play state is raised,
                // whereas the real control reports that the media ended.
                if (_media.duration > 0 && position >= _media.duration)
                {
                    position = _loop ? position % _media.duration : _media.duration;
                }

                return position;
            }
            set
            {
                _startPosition = Math.Max(0, value);
                if (_clock.IsRunning)
                {
                    _clock.Restart();
                }
                else
                {
                    _clock.Reset();
                }
            }
        }

        /// <summary>
        /// Only "loop" is kept; the other modes the real control accepts, such as "shuffle", are
        /// ignored here.
        /// </summary>
        public void setMode(string bstrMode, bool varfMode)
        {
            if (bstrMode == "loop")
            {
                _loop = varfMode;
            }
        }

        public void play()
        {
            if (_media == null)
            {
                return;
            }

            _clock.Start();
            RaisePlayStateChange(Playing);
        }

        public void pause()
        {
            if (_media == null)
            {
                return;
            }

            _startPosition = currentPosition;
            _clock.Reset();
            RaisePlayStateChange(Paused);
        }

        public void stop()
        {
            _startPosition = 0;
            _clock.Reset();
            RaisePlayStateChange(Stopped);
        }

        private void RaisePlayStateChange(int newState)
        {
            PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent(newState));
        }

        private class Media : IWMPMedia
        {
            public Media(string path)
            {
                try
                {
                    using (var file = TagLib.File.Create(path))
                    {
                        duration = file.Properties.Duration.TotalSeconds;
                    }
                }
                catch (Exception)
                {
                    // A file whose length cannot be read reports no duration, as the player does
                    // before it has opened the media.
                    duration = 0;
                }
            }

            public double duration { get; }
        }
    }
}
