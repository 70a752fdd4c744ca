/*
 * Defines ComponentResourceKeys, built from typeof(Typography) and id strings, for two font
 * families and three font sizes.
 */
using System.Windows;

namespace Skin.Common
{
    /// <summary>
    /// Code importing both Skin.Common and System.Windows.Documents must qualify Typography, which
    /// WPF also defines there.
    /// </summary>
    public static class Typography
    {
        public static readonly ResourceKey FontFamilyIntelKey = new ComponentResourceKey(typeof(Typography), "FontFamilyIntelResourceKey");
        public static readonly ResourceKey FontFamilyIntelLightKey = new ComponentResourceKey(typeof(Typography), "FontFamilyIntelLightResourceKey");

        public static readonly ResourceKey FontSizeNormalKey = new ComponentResourceKey(typeof(Typography), "FontSizeNormalResourceKey");
        public static readonly ResourceKey FontSizeLargeKey = new ComponentResourceKey(typeof(Typography), "FontSizeLargeResourceKey");
        public static readonly ResourceKey FontSizeSmallKey = new ComponentResourceKey(typeof(Typography), "FontSizeSmallResourceKey");
    }
}
