// Stand-in for the Windows Media metadata reader: the ASF attributes of a WMA or WMV file
// ("Title", "WM/AlbumArtist", "WM/AlbumTitle", ...), read through TagLibSharp.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Samples.MediaCatalog
{
    public class MetadataItem
    {
        public MetadataItem(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }

    public class MetadataEditor : IEnumerable<MetadataItem>
    {
        private readonly List<MetadataItem> _items = new List<MetadataItem>();

        public MetadataEditor(string path)
        {
            using (var file = TagLib.File.Create(path))
            {
                if (!(file.GetTag(TagLib.TagTypes.Asf, false) is TagLib.Asf.Tag tag))
                {
                    return;
                }

                // The title lives in the content description, the rest in the extended one.
                if (!string.IsNullOrEmpty(tag.ContentDescriptionObject?.Title))
                {
                    _items.Add(new MetadataItem("Title", tag.ContentDescriptionObject.Title));
                }

                if (tag.ExtendedContentDescriptionObject != null)
                {
                    foreach (var descriptor in tag.ExtendedContentDescriptionObject)
                    {
                        _items.Add(new MetadataItem(descriptor.Name, descriptor.ToString()));
                    }
                }
            }
        }

        public IEnumerator<MetadataItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
