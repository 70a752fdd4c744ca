/*
 * Defines ComponentResourceKeys, built from typeof(Numericals) and id strings, for a main drop
 * shadow margin and a main window maximum height.
 */
using System.Windows;

namespace Skin.Common
{
    public class Numericals
    {
        public static readonly ResourceKey MarginDropShadowMainKey = new ComponentResourceKey(typeof(Numericals), "MarginDropShadowMainResourceKey");
        public static readonly ResourceKey DoubleMaxHeightMainWindowKey = new ComponentResourceKey(typeof(Numericals), "DoubleMaxHeightMainWindowResourceKey");
    }
}
