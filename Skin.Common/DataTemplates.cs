/*
 * Defines resource keys for data templates, each a ComponentResourceKey that pairs
 * typeof(DataTemplates) with a string id; a template is found only under an equal type and id.
 */
using System.Windows;

namespace Skin.Common
{
    public class DataTemplates
    {
        /// <summary>
        /// The id here is ButtonShrinkResourceKey, which does not mirror the field name, and the
        /// key is unequal to Styles.ButtonShrinkExpandWindowKey because both type and id differ.
        /// </summary>
        public static readonly ResourceKey ButtonShrinkExpandWindowKey = new ComponentResourceKey(typeof(DataTemplates), "ButtonShrinkResourceKey");
        public static readonly ResourceKey ListBoxItemExtendDuplicateWindowKey = new ComponentResourceKey(typeof(DataTemplates), "ListBoxItemExtendDuplicateWindowResourceKey");
        public static readonly ResourceKey ContentControlRemoteIconKey = new ComponentResourceKey(typeof(DataTemplates), "ContentControlRemoteIconResourceKey");
        public static readonly ResourceKey RadioButtonControlerPlayPauseKey = new ComponentResourceKey(typeof(DataTemplates), "RadioButtonControlerPlayPauseResourceKey");
        public static readonly ResourceKey ButtonControlerExpandShrinkKey = new ComponentResourceKey(typeof(DataTemplates), "ButtonControlerExpandShrinkResourceKey");
        public static readonly ResourceKey ListBoxItemControllerSelectionKey = new ComponentResourceKey(typeof(DataTemplates), "ListBoxItemControllerSelectionResourceKey");
    }
}
