/*
 * Defines two ComponentResourceKeys, each pairing typeof(Converters) with an id, under which
 * boolean-to-visibility converters are looked up.
 */
using System.Windows;

namespace Skin.Common
{
    public static class Converters
    {
        public static readonly ResourceKey BooleanToVisibilityKey = new ComponentResourceKey(typeof(Converters), "BooleanToVisibilityResourceKey");
        public static readonly ResourceKey BooleanToVisibilityHiddenKey = new ComponentResourceKey(typeof(Converters), "BooleanToVisibilityHiddenResourceKey");
    }
}
