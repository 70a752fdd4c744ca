// Stand-in for the ID3 tag reader: the ID3v2 title, album and artists of an MP3 file, read
// through TagLibSharp.
using System.Collections.Generic;
using System.Linq;

namespace Id3
{
    public enum Id3TagFamily
    {
        Version1X,
        Version2X,
    }

    public class TextFrame<T>
    {
        public T Value { get; set; }
    }

    public class Id3Tag
    {
        public TextFrame<string> Title { get; } = new TextFrame<string>();

        public TextFrame<string> Album { get; } = new TextFrame<string>();

        public TextFrame<List<string>> Artists { get; } = new TextFrame<List<string>>();
    }

    public class Mp3File
    {
        private readonly string _path;

        public Mp3File(string path)
        {
            _path = path;
        }

        /// <summary>
        /// The file's tag of that family, or null when it has none.
        /// </summary>
        public Id3Tag GetTag(Id3TagFamily family)
        {
            using (var file = TagLib.File.Create(_path))
            {
                var type = family == Id3TagFamily.Version2X ? TagLib.TagTypes.Id3v2 : TagLib.TagTypes.Id3v1;
                var tag = file.GetTag(type, false);
                if (tag == null)
                {
                    return null;
                }

                var result = new Id3Tag();
                result.Title.Value = tag.Title ?? string.Empty;
                result.Album.Value = tag.Album ?? string.Empty;
                result.Artists.Value = (tag.Performers ?? new string[0]).ToList();
                return result;
            }
        }
    }
}
