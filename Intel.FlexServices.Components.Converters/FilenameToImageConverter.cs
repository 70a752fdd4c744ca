/*
 * Chooses an icon for an attachment by its file name and returns it as a BitmapImage loaded from
 * the Intel.FlexServices.Components.Images assembly resources. The extension picks the icon name,
 * the name is appended to a pack URI, and the bitmap is initialized from that URI. ConvertBack
 * throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Intel.FlexServices.Components.Converters
{
    public class FilenameToImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var filename = value as string;
            // attach.gif is the fallback for a non-string value, a name without an extension, or
            // an extension not listed below.
            string image = "attach.gif";
            if (filename != null)
            {
                var extension = Path.GetExtension(filename);
                if (extension != null)
                {
                    // Lower-casing makes the match ignore case, so "Report.PDF" gets PdfIcon.PNG.
                    switch (extension.ToLower().Trim())
                    {
                        case ".txt":
                            image = "TextDocIcon.PNG";
                            break;

                        case ".pdf":
                            image = "PdfIcon.PNG";
                            break;

                        case ".doc":
                        case ".docx":
                            image = "WordIcon.PNG";
                            break;
                        case ".zip":
                            image = "ZipIcon.PNG";
                            break;
                        case ".msg":
                            image = "MsgIcon.PNG";
                            break;

                        default:
                            break;
                    }
                }
            }

            var path = Path.Combine("pack://application:,,,/Intel.FlexServices.Components.Images;component/", image);
            // UriSource can only be set between BeginInit and EndInit, and EndInit starts loading
            // from the pack URI.
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri(path);
            bitmap.EndInit();
            return bitmap;
        }

        [ExcludeFromCodeCoverage]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
