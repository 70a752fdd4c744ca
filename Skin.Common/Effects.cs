/*
 * Holds the key, built from typeof(Effects) and an id, for the main drop shadow effect.
 */
using System.Windows;

namespace Skin.Common
{
    public class Effects
    {
        public static readonly ResourceKey DropShadowMainKey = new ComponentResourceKey(typeof(Effects), "DropShadowMainResourceKey");
    }
}
