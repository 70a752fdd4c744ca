/*
 * Defines resource keys for the styles of borders, list boxes, buttons, text blocks, an expander,
 * thumbs and a text box. Each field is a ComponentResourceKey created once from typeof(Styles) and
 * an id string. A style is found only where a dictionary defines it under an equal type and id.
 * The keys carry no style of their own.
 */
using System.Windows;

namespace Skin.Common
{
    /// <summary>
    /// A style reached through an explicit key like these is not applied implicitly by target type,
    /// so an element gets it only where the key is set on it.
    /// </summary>
    public class Styles
    {
        public static readonly ResourceKey BorderWindowHolderKey = new ComponentResourceKey(typeof(Styles), "BorderWindowHolderResourceKey");
        public static readonly ResourceKey BorderSeparatorHorizontalKey = new ComponentResourceKey(typeof(Styles), "BorderSeparatorHorizontalResourceKey");
        public static readonly ResourceKey ListBoxTopologiesKey = new ComponentResourceKey(typeof(Styles), "ListBoxTopologiesResourceKey");
        public static readonly ResourceKey ListBoxItemTopologiesKey = new ComponentResourceKey(typeof(Styles), "ListBoxItemTopologiesResourceKey");
        /// <summary>
        /// Shares its field name with DataTemplates.ButtonShrinkExpandWindowKey but not its type or
        /// id, so the two keys are unequal and find different resources.
        /// </summary>
        public static readonly ResourceKey ButtonShrinkExpandWindowKey = new ComponentResourceKey(typeof(Styles), "ButtonShrinkExpandWindowResourceKey");
        public static readonly ResourceKey ListBoxMainMenuKey = new ComponentResourceKey(typeof(Styles), "ListBoxMainMenuResourceKey");
        public static readonly ResourceKey ListBoxItemMainMenuKey = new ComponentResourceKey(typeof(Styles), "ListBoxItemMainMenuResourceKey");
        public static readonly ResourceKey TextBlockMainTitleKey = new ComponentResourceKey(typeof(Styles), "TextBlockMainTitleResourceKey");
        public static readonly ResourceKey TextBlockControlerKey = new ComponentResourceKey(typeof(Styles), "TextBlockControlerResourceKey");
        public static readonly ResourceKey ButtonControlerPlayForwardKey = new ComponentResourceKey(typeof(Styles), "ButtonControlerPlayForwardResourceKey");
        /// <summary>
        /// Ids here spell Controler, while DataTemplates uses Controller; ids compare as exact
        /// strings, so a defining entry must copy the spelling used here.
        /// </summary>
        public static readonly ResourceKey ListBoxItemControlerTypeKey = new ComponentResourceKey(typeof(Styles), "ListBoxItemControlerTypeResourceKey");
        public static readonly ResourceKey ListBoxControlerTypeKey = new ComponentResourceKey(typeof(Styles), "ListBoxControlerTypeResourceKey");
        public static readonly ResourceKey ExpanderDefaultKey = new ComponentResourceKey(typeof(Styles), "ExpanderDefaultResourceKey");
        public static readonly ResourceKey ThumbGripperMainWindowKey = new ComponentResourceKey(typeof(Styles), "ThumbGripperMainWindowResourceKey");
        public static readonly ResourceKey ButtonControlerPlayKey = new ComponentResourceKey(typeof(Styles), "ButtonControlerPlayResourceKey");
        public static readonly ResourceKey ThumbGripperControlerKey = new ComponentResourceKey(typeof(Styles), "ThumbGripperControlerResourceKey");
        public static readonly ResourceKey ButtonMainMenuListItemKey = new ComponentResourceKey(typeof(Styles), "ButtonMainMenuListItemResourceKey");
        public static readonly ResourceKey ButtonTouchPadKey = new ComponentResourceKey(typeof(Styles), "ButtonTouchPadResourceKey");
        public static readonly ResourceKey TextBlockSmallControlerKey = new ComponentResourceKey(typeof(Styles), "TextBlockSmallControlerResourceKey");
        /// <summary>
        /// This is the only text box style key; like the rest, it resolves by its exact id.
        /// </summary>
        public static readonly ResourceKey TextBoxBrowserControlerKey = new ComponentResourceKey(typeof(Styles), "TextBoxBrowserControlerResourceKey");
    }
}
