/*
 * Defines the shared WPF resource keys that name brushes for list boxes, window buttons, the main
 * menu, scroll bars, sliders, controller and touch pad controls. Each public static readonly field
 * is a ComponentResourceKey built once, when the class is first used, from typeof(Brushes) and a
 * string id. A lookup through one of these fields succeeds only where a dictionary defines a
 * resource under an equal key, with the same type and the same id. The fields hold keys only,
 * never the brushes themselves.
 */
using System.Windows;

namespace Skin.Common
{
    /// <summary>
    /// Code that imports both Skin.Common and System.Windows.Media must qualify the name Brushes,
    /// because WPF has a Brushes class there too; inside this namespace, typeof(Brushes) binds to
    /// this class.
    /// </summary>
    public class Brushes
    {
        /// <summary>
        /// The id string, not the field name, is what a defining dictionary must repeat, so
        /// renaming a field keeps lookups working but editing an id breaks every lookup that relies
        /// on it.
        /// </summary>
        public static readonly ResourceKey BrushListBoxItemTopologiesRegularBackgroundKey = new ComponentResourceKey(typeof(Brushes), "BrushListBoxItemTopologiesRegularBackgroundResourceKey");
        /// <summary>
        /// The field name leaves out Item while the id keeps it, so the brush must be defined under
        /// the id that contains Item.
        /// </summary>
        public static readonly ResourceKey BrushListBoxTopologiesRegularBorderBrushKey = new ComponentResourceKey(typeof(Brushes), "BrushListBoxItemTopologiesRegularBorderBrushResourceKey");
        public static readonly ResourceKey BrushListBoxItemTopologiesRegularForegroundKey = new ComponentResourceKey(typeof(Brushes), "BrushListBoxItemTopologiesRegularForegroundResourceKey");
        public static readonly ResourceKey BrushListBoxItemTopologiesOverForegroundKey = new ComponentResourceKey(typeof(Brushes), "BrushListBoxItemTopologiesOverForegroundResourceKey");
        public static readonly ResourceKey BrushListBoxItemTopologiesSelectedBorderBrushKey = new ComponentResourceKey(typeof(Brushes), "BrushListBoxItemTopologiesSelectedBorderBrushResourceKey");
        public static readonly ResourceKey BrushListBoxItemTopologiesInnerBorderBrushKey = new ComponentResourceKey(typeof(Brushes), "BrushListBoxItemTopologiesInnerBorderBrushResourceKey");
        public static readonly ResourceKey BrushListBoxItemTopologiesGradientOverlayBackgroundKey = new ComponentResourceKey(typeof(Brushes), "BrushListBoxItemTopologiesGradientOverlayBackgroundResourceKey");

        public static readonly ResourceKey BrushButtonShrinkExpandWindowRegularForegroundKey = new ComponentResourceKey(typeof(Brushes), "BrushButtonShrinkExpandWindowRegularForegroundResourceKey");
        /// <summary>
        /// Unlike its neighbours this id starts with Color; the key itself places no limit on the
        /// type of the value it finds.
        /// </summary>
        public static readonly ResourceKey ColorButtonShrinkExpandWindowOverForegroundKey = new ComponentResourceKey(typeof(Brushes), "ColorButtonShrinkExpandWindowOverForegroundResourceKey");

        public static readonly ResourceKey BrushListBoxMainMenuForegroundKey = new ComponentResourceKey(typeof(Brushes), "BrushListBoxMainMenuForegroundResourceKey");
        public static readonly ResourceKey BrushListBoxItemMainMenuSelectedForegroundKey = new ComponentResourceKey(typeof(Brushes), "BrushListBoxItemMainMenuSelectedForegroundResourceKey");

        public static readonly ResourceKey BrushScrollBarThumbDefaultNormalFillKey = new ComponentResourceKey(typeof(Brushes), "BrushScrollBarThumbDefaultNormalFillResourceKey");
        public static readonly ResourceKey BrushScrollBarThumbDefaultOverFillKey = new ComponentResourceKey(typeof(Brushes), "BrushScrollBarThumbDefaultOverFillResourceKey");

        public static readonly ResourceKey BrushSliderDefaultBackgroundKey = new ComponentResourceKey(typeof(Brushes), "BrushSliderDefaultBackgroundResourceKey");
        public static readonly ResourceKey BrushSliderDefaultThumbBackgroundKey = new ComponentResourceKey(typeof(Brushes), "BrushSliderDefaultThumbBackgroundResourceKey");

        public static readonly ResourceKey BrushTextBlockControlerForegroundKey = new ComponentResourceKey(typeof(Brushes), "BrushTextBlockControlerForegroundResourceKey");

        /// <summary>
        /// BrushGripperForegroundKey sits among the play button keys, but its id has no Controler
        /// part; it is matched only by its own exact string.
        /// </summary>
        public static readonly ResourceKey BrushButtonControlerPlayForwardForegroundKey = new ComponentResourceKey(typeof(Brushes), "BrushButtonControlerPlayForwardForegroundResourceKey");
        public static readonly ResourceKey BrushGripperForegroundKey = new ComponentResourceKey(typeof(Brushes), "BrushGripperForegroundResourceKey");
        public static readonly ResourceKey BrushButtonControlerPlayOverForegroundKey = new ComponentResourceKey(typeof(Brushes), "BrushButtonControlerPlayOverForegroundResourceKey");

        public static readonly ResourceKey BrushBorderTouchPadControlerBackgroundKey = new ComponentResourceKey(typeof(Brushes), "BrushBorderTouchPadControlerBackgroundResourceKey");
        public static readonly ResourceKey BrushBorderTouchPadControlerBorderBrushKey = new ComponentResourceKey(typeof(Brushes), "BrushBorderTouchPadControlerBorderBrushResourceKey");

        public static readonly ResourceKey BrushButtonTouchPadBackgroundKey = new ComponentResourceKey(typeof(Brushes), "BrushButtonTouchPadBackgroundResourceKey");
        public static readonly ResourceKey BrushButtonTouchPadBorderBrushKey = new ComponentResourceKey(typeof(Brushes), "BrushButtonTouchPadBorderBrushResourceKey");
        public static readonly ResourceKey BrushButtonTouchPadInnerShadowBorderBrushKey = new ComponentResourceKey(typeof(Brushes), "BrushButtonTouchPadInnerShadowBorderBrushResourceKey");
        public static readonly ResourceKey BrushButtonTouchPadOverBackgroundKey = new ComponentResourceKey(typeof(Brushes), "BrushButtonTouchPadOverBackgroundResourceKey");

        /// <summary>
        /// These keys cover several different controls, and each one still resolves only through
        /// its own type and id pair.
        /// </summary>
        public static readonly ResourceKey BrushBorderControlerBackgroundKey = new ComponentResourceKey(typeof(Brushes), "BrushBorderControlerBackgroundResourceKey");
        public static readonly ResourceKey BrushPathArrowExpandShrinkFillKey = new ComponentResourceKey(typeof(Brushes), "BrushPathArrowExpandShrinkFillResourceKey");
        public static readonly ResourceKey BrushButtonEnabledForegroundKey = new ComponentResourceKey(typeof(Brushes), "BrushButtonEnabledForegroundResourceKey");
    }
}
