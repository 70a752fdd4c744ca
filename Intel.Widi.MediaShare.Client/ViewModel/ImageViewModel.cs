/*
 * Shows a media file's thumbnail at once, then swaps in the full-size image after it has loaded
 * and the view's animation has finished. The constructor starts a background task that decodes the
 * file, and a 100 ms dispatcher timer that polls on the UI thread. On a tick where both conditions
 * hold, the task's bitmap goes into ImgSource, IsLargeImageLoaded is set and the timer stops.
 * Errors stop the timer and send a UserMessage through the messenger instead of throwing.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Intel.Widi.MediaShare.Client.Lang;
using Intel.Widi.MediaShare.Client.Model;
using Intel.Widi.MediaShare.Controls;


namespace Intel.Widi.MediaShare.Client.ViewModel
{
	public class ImageViewModel : IntelViewModelBase, IAnimationCompleted
	{
		private ImageSource _imgSource;
		private MediaFile _selectedMediaFile;
		private bool _isLargeImageLoaded;
		private Task<BitmapImage> _loadingImageTask;
		private DispatcherTimer _delayTimer;
		private bool _isAnimationCompleted;

		public ImageSource ImgSource
		{
			get { return _imgSource; }
			set
			{
				if (Equals(_imgSource, value))
				{
					return;
				}
				SetProperty(ref _imgSource, value);
			}
		}

		/// <summary>
		/// Polled by the timer tick; the full image is not shown until this becomes true.
		/// </summary>
		public bool IsAnimationCompleted
		{
			get { return _isAnimationCompleted; }
			set
			{
				SetProperty(ref _isAnimationCompleted, value);
			}
		}

		public MediaFile SelectedMediaFile
		{
			get { return _selectedMediaFile; }
			set
			{
				if (_selectedMediaFile == value)
				{
					return;
				}
				SetProperty(ref _selectedMediaFile, value);
			}
		}

		public bool IsLargeImageLoaded
		{
			get { return _isLargeImageLoaded; }
			set
			{
				if (_isLargeImageLoaded == value)
				{
					return;
				}
				SetProperty(ref _isLargeImageLoaded, value);
			}
		}

		public ImageViewModel(MediaFile file)
		{
			IsAnimationCompleted = false;
			SelectedMediaFile = file;
			if (SelectedMediaFile == null)
			{
				return;
			}
			// The thumbnail stays on screen while the full image loads.
			ImgSource = SelectedMediaFile.Thumbnail;
			// Loading runs off the UI thread, once the timer that its failure stops is running.
			// With a null file, no task or timer is created.
			_delayTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
			_delayTimer.Tick += _delayTimer_Tick;
			_delayTimer.Start();
			_loadingImageTask = new Task<BitmapImage>(() => LoadImage());
			_loadingImageTask.Start();
		}

		/// <summary>
		/// Runs on the task's thread pool thread; a missing file becomes an exception so it takes
		/// the same error path as a decode failure.
		/// </summary>
		private BitmapImage LoadImage()
		{
			try
			{
				if (SelectedMediaFile == null)
				{
					return null;
				}
                if (!File.Exists(SelectedMediaFile.FileLocation)) 
				{
					throw new ApplicationException(string.Format(MainResources.FileNotFound, SelectedMediaFile.FileLocation));
				}
				BitmapImage imgSrc = new BitmapImage();
				imgSrc.BeginInit();
				imgSrc.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
				imgSrc.UriSource = new Uri(SelectedMediaFile.FileLocation);
				imgSrc.EndInit();
            
				// Freezing lets the UI thread use the bitmap, even though another thread created
				// it.
				imgSrc.Freeze();

				return imgSrc;
			}
			catch (Exception ex)
			{
				_delayTimer.Stop();
				MessengerInstance.Send(
					new UserMessage
						{
							Title = MainResources.ApplicationErrorText,
							Message = ex.Message
						});

				// A null result leaves the thumbnail in place, since the tick only swaps in a
				// non-null bitmap.
				return null;
			}
		}

		private void _delayTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// The order of these checks matters: Result is read only after IsCompleted, so the
				// UI thread never blocks waiting on the load.
				if (IsAnimationCompleted && _loadingImageTask.IsCompleted && _loadingImageTask.Result != null)
				{
					ImgSource = _loadingImageTask.Result;
					IsLargeImageLoaded = true;
					_delayTimer.Stop();
				}
			}
			catch (Exception ex)
			{
				_delayTimer.Stop();
				MessengerInstance.Send(
					new UserMessage
					{
						Title = MainResources.ApplicationErrorText,
						Message = ex.Message
					});
			}
		}
	}
}
