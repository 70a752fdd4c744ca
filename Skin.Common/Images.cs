/*
 * Defines resource keys for remote, volume and search images, each a ComponentResourceKey built
 * once from a type and a string id, which a dictionary must repeat exactly.
 */
using System.Windows;

namespace Skin.Common
{
    public class Images
    {
        /// <summary>
        /// Every key in this class is built with typeof(Brushes), not typeof(Images), so a matching
        /// entry must name Brushes as its key type; changing the type here would stop these keys
        /// finding those entries.
        /// </summary>
        public static readonly ResourceKey ImageRemoteActiveKey = new ComponentResourceKey(typeof(Brushes), "ImageRemoteActiveResourceKey");
        public static readonly ResourceKey ImageRemoteInactiveKey = new ComponentResourceKey(typeof(Brushes), "ImageRemoteInactiveResourceKey");
        public static readonly ResourceKey ImageRemoteActiveOverKey = new ComponentResourceKey(typeof(Brushes), "ImageRemoteActiveOverResourceKey");
        public static readonly ResourceKey ImageRemoteInactiveOverKey = new ComponentResourceKey(typeof(Brushes), "ImageRemoteInactiveOverResourceKey");
        public static readonly ResourceKey ImageVolumeHighKey = new ComponentResourceKey(typeof(Brushes), "ImageVolumeHighResourceKey");
        public static readonly ResourceKey ImageVolumeLowKey = new ComponentResourceKey(typeof(Brushes), "ImageVolumeLowResourceKey");
        /// <summary>
        /// These five ids leave off the ResourceKey suffix that the others carry, so the defining
        /// entries must use bare ids such as ImageSearch1.
        /// </summary>
        public static readonly ResourceKey Search = new ComponentResourceKey(typeof(Brushes), "ImageSearch");
        public static readonly ResourceKey Search1 = new ComponentResourceKey(typeof(Brushes), "ImageSearch1");
        public static readonly ResourceKey Search2 = new ComponentResourceKey(typeof(Brushes), "ImageSearch2");
        public static readonly ResourceKey Search3 = new ComponentResourceKey(typeof(Brushes), "ImageSearch3");
        public static readonly ResourceKey Search4 = new ComponentResourceKey(typeof(Brushes), "ImageSearch4");
    }
}
