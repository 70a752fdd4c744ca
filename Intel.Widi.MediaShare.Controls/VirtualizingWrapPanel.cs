/*
 * Lays out fixed-size item containers in wrapping rows (Horizontal) or columns (Vertical), keeps
 * only the containers that fit the viewport realized, and acts as its own IScrollInfo. The offset
 * setters clamp the offset, work out the first visible row or column plus a leftover pixel shift,
 * and then call MeasureOverride directly. Measure generates containers from that first index,
 * records a rect for each one in _realizedChildLayout, removes containers outside the range, and
 * recomputes extent and viewport. ArrangeOverride places only the children that have a recorded
 * rect. OnInitialized must run first, because it caches the generator, the owner and the item
 * size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Intel.Widi.MediaShare.Controls
{
    public class VirtualizingWrapPanel : VirtualizingPanel, IScrollInfo
    {

        public VirtualizingWrapPanel()
        {

        }
        /// <summary>
        /// Both events start with an empty handler, so the panel can raise them without any
        /// subscriber and without a null check.
        /// </summary>
        public event CleanUpVirtualizedItemEventHandler CleanUpVirtualizedItem = (item) => { };
        public event ItemRealizedEventHandler ItemRealized = (item) => { };
        #region HORIZONTALPADDING DEPENDENCY PROPERTY
        /// <summary>
        /// Left inset in pixels before the first column; measure copies it into _horizontalPadding,
        /// and SetHorizontalOffset reads that copy.
        /// </summary>
        public static readonly DependencyProperty HorizontalPaddingProperty =
           DependencyProperty.Register("HorizontalPadding", typeof(int), typeof(VirtualizingWrapPanel),
           new PropertyMetadata(default(int)));
        public int HorizontalPadding
        {
            get
            {
                return (int)GetValue(HorizontalPaddingProperty);
            }
            set
            {
                SetValue(HorizontalPaddingProperty, value);
            }
        }
        #endregion
        #region ENDPADDING DEPENDENCY PROPERTY
        /// <summary>
        /// Extra pixels added to the extent width after the last column, so the content can scroll
        /// past it.
        /// </summary>
        public static readonly DependencyProperty EndPaddingProperty =
           DependencyProperty.Register("EndPadding", typeof(double), typeof(VirtualizingWrapPanel),
           new PropertyMetadata(default(double)));
        public double EndPadding
        {
            get
            {
                return (double)GetValue(EndPaddingProperty);
            }
            set
            {
                SetValue(EndPaddingProperty, value);
            }
        }
        #endregion
        #region HORIZONTAL SPACING DEPENDENCY PROPERTY
        /// <summary>
        /// Gap between neighbouring items; measure and SetHorizontalOffset copy it into
        /// _horizontalSpacing before using it.
        /// </summary>
        public static readonly DependencyProperty HorizontalSpacingProperty =
           DependencyProperty.Register("HorizontalSpacing", typeof(int), typeof(VirtualizingWrapPanel),
           new PropertyMetadata(default(int)));
        public int HorizontalSpacing
        {
            get
            {
                return (int)GetValue(HorizontalSpacingProperty);
            }
            set
            {
                SetValue(HorizontalSpacingProperty, value);
            }
        }
        #endregion
        #region VERTICAL SPACING DEPENDENCY PROPERTY
        /// <summary>
        /// Gap between rows, or between items in a column; only measure copies it into
        /// _verticalSpacing, so SetVerticalOffset uses the value from the last measure pass.
        /// </summary>
        public static readonly DependencyProperty VerticalSpacingProperty =
          DependencyProperty.Register("VerticalSpacing", typeof(int), typeof(VirtualizingWrapPanel),
          new PropertyMetadata(default(int)));

        public int VerticalSpacing
        {
            get
            {
                return (int)GetValue(VerticalSpacingProperty);
            }
            set
            {
                SetValue(VerticalSpacingProperty, value);
            }
        }
        #endregion
        #region TUMBINTERVAL DEPENDENCY PROPERTY
        /// <summary>
        /// Pixels moved by one line step (LineUp, LineDown, LineLeft, LineRight and the arrow
        /// keys); 25 unless set.
        /// </summary>
        public static readonly DependencyProperty TumbIntervalProperty =
            DependencyProperty.Register("TumbInterval", typeof(int), typeof(VirtualizingWrapPanel),
            new PropertyMetadata(25));
        public int TumbInterval
        {
            get
            {
                return (int)GetValue(TumbIntervalProperty);
            }
            set
            {
                SetValue(TumbIntervalProperty, value);
            }
        }
        #endregion


        #region ORIENTATION DEPENDENCY PROPERTY
        /// <summary>
        /// Shares StackPanel's Orientation property; Horizontal fills rows left to right and wraps
        /// down, Vertical fills columns top to bottom and wraps to the right.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty
           = StackPanel.OrientationProperty.AddOwner(typeof(VirtualizingWrapPanel), new FrameworkPropertyMetadata(Orientation.Horizontal));
        public Orientation Orientation
        {
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }
        #endregion

        #region ITEM_WIDTH DEPENDENCY PROPERTY
        /// <summary>
        /// Fixed item width; layout uses the copy taken into _childSize in OnInitialized, while the
        /// mouse-wheel steps read this property directly.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register("ItemWidth",
          typeof(Double),
          typeof(VirtualizingWrapPanel),
          new PropertyMetadata(0.0));

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }
        #endregion
        #region ITEM_HEIGHT DEPENDENCY PROPERTY
        /// <summary>
        /// Fixed item height; as with ItemWidth, layout uses the copy taken in OnInitialized, while
        /// the wheel steps read this property directly.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight",
          typeof(Double),
          typeof(VirtualizingWrapPanel),
          new PropertyMetadata(0.0));

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }
        #endregion



        int _horizontalSpacing = 0;
        int _verticalSpacing = 0;
        /// <summary>
        /// Index of the first item realized in the current measure pass.
        /// </summary>
        int _current = 0;
        /// <summary>
        /// Child index where the container for _current sits, or where it would be inserted.
        /// </summary>
        int _firstVisibleIndex = 0;
        /// <summary>
        /// Number of items that fit the viewport: rows times columns from the last measure.
        /// </summary>
        int _viewPortItemCount = 0;
        double _horizontalPadding = 0;
        UIElementCollection _children;
        ItemsControl _itemsControl;
        IItemContainerGenerator _generator;
        /// <summary>
        /// Pixels scrolled past the start of _currentColumn once the padding has been scrolled
        /// away; shifts the first column to the left.
        /// </summary>
        double _interval = 0;
        /// <summary>
        /// First column shown, derived from the horizontal offset; used when Orientation is
        /// Vertical.
        /// </summary>
        int _currentColumn = 0;
        /// <summary>
        /// First row shown, derived from the vertical offset; used when Orientation is Horizontal.
        /// </summary>
        int _currentRow = 0;
        /// <summary>
        /// Size given to every container for both measuring and arranging.
        /// </summary>
        Size _childSize;

        /// <summary>
        /// Caches the owning ItemsControl, the children, the generator and the item size; measure
        /// relies on all four and skips layout while the owner is null.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            _itemsControl = ItemsControl.GetItemsOwner(this);
            _children = this.InternalChildren;
            _generator = this.ItemContainerGenerator;
            _childSize = new Size(ItemWidth, ItemHeight);
            // Uses the tunnelling Preview event, so the arrow keys reach the panel before a
            // focused item container sees them.
            this.PreviewKeyDown += VirtualizingWrapPanel_KeyDown;
        }

        /// <summary>
        /// Left and Right arrows scroll horizontally: by a viewport width when Ctrl alone is held,
        /// otherwise by TumbInterval. Other keys pass through, and the event is never marked
        /// handled.
        /// </summary>
        void VirtualizingWrapPanel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left)
            {
                if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
                {
                    PageLeft();
                }
                else
                {
                    LineLeft();
                }
            }
            if (e.Key == Key.Right)
            {
                if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
                {
                    PageRight();
                }
                else
                {
                    LineRight();
                }
            }
        }
        /// <summary>
        /// Counts the rows that fit a height: n rows need n*h + (n-1)*spacing, so (H + spacing)/(h
        /// + spacing) rows fit. Horizontal rounds a partial row up so that row is realized too;
        /// Vertical floors, because a column must fit whole before wrapping. With H 500, h 100 and
        /// spacing 10: 510/110 = 4.64, which gives 5 in Horizontal and 4 in Vertical.
        /// </summary>
        public double NumOfItemsInHeight(double availableSizeHeight, Boolean isHorizontal)
        {
            double nHeight = (availableSizeHeight + _verticalSpacing) / (_childSize.Height + _verticalSpacing);
            if ((nHeight - Math.Floor(nHeight)) > 0.0001 && (isHorizontal == true))
            {
                nHeight = Math.Floor(nHeight) + 1;
            }
            else
            {
                nHeight = Math.Floor(nHeight);
            }
            return nHeight;
        }
        /// <summary>
        /// Counts the columns that fit the width. Until the offset passes HorizontalPadding, the
        /// padding that is not yet scrolled away takes up width; _interval adds back the part of
        /// the first column that is scrolled off. Vertical rounds a partial column up and
        /// Horizontal floors. With W 1000, padding 40, offset 0, item 100 and spacing 10: 970/110 =
        /// 8.82, which gives 8 in Horizontal and 9 in Vertical.
        /// </summary>
        public double NumOfItemsInWidth(double availableSizeWidth, Boolean isHorizontal)
        {
            double nWidth = ((Math.Min(availableSizeWidth - _horizontalPadding + HorizontalOffset, availableSizeWidth))
                     + _horizontalSpacing + _interval) / (_childSize.Width + _horizontalSpacing);
            if ((nWidth - Math.Floor(nWidth)) > 0.0001 && isHorizontal != true)
            {
                nWidth = Math.Floor(nWidth) + 1;
            }
            else
            {
                nWidth = Math.Floor(nWidth);
            }
            return nWidth;
        }
        /// <summary>
        /// Recomputes which items are realized and where, then the extent and viewport. The offset
        /// setters call it directly with the stored viewport, and VerifyScrollData can re-enter it
        /// through those setters when it re-clamps an offset.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return availableSize;
            }

            Boolean isHorizontal = (Orientation == Orientation.Horizontal);
            // Cleared first, so ArrangeOverride places only the containers laid out in this pass.
            _realizedChildLayout.Clear();

            // With no owner or no items it returns before cleanup, so extent and viewport keep
            // their last values.
            if (_itemsControl == null || _itemsControl.Items.Count == 0)
            {
                return availableSize;
            }
            // Copies the dependency properties into the fields that the counting helpers and
            // SetHorizontalOffset read.
            _horizontalPadding = HorizontalPadding;
            _horizontalSpacing = HorizontalSpacing;
            _verticalSpacing = VerticalSpacing;

            double nHeight = NumOfItemsInHeight(availableSize.Height, isHorizontal);
            double nWidth = NumOfItemsInWidth(availableSize.Width, isHorizontal);
            // With 5 rows of 8 items, at most 40 containers are realized.
            _viewPortItemCount = (int)(nHeight * nWidth);


            double x = 0;
            double y = 0;
            double maxHeight = 0;
            double maxWidth = 0;

            // First item index: in Vertical each earlier column holds nHeight items, in Horizontal
            // each earlier row holds nWidth items. With 8 per row and _currentRow 3, _current is
            // 24.
            _current = (int)(_currentColumn * nHeight);
            if (isHorizontal)
            {
                _current = (int)(_currentRow * nWidth);
            }

            // While the offset is still inside the padding, the padding shrinks by the offset;
            // after that x is -_interval, so the first column is partly cut off at the left. With
            // padding 40, offset 340 and interval 60, x is -60.
            x = _horizontalPadding - Math.Min(HorizontalOffset, _horizontalPadding) - _interval;
            GeneratorPosition startPos = _generator.GeneratorPositionFromIndex(_current);
            // An Offset of 0 means the item already has a container at child Index; otherwise
            // Index is the last container before it, so the new one goes at Index + 1.
            _firstVisibleIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;

            // Starting at a realized item is allowed, so containers kept from the previous pass
            // are handed back and only the missing ones are created.
            using (_generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
                for (int itemIndex = _current; itemIndex < Math.Min(_viewPortItemCount + _current, _itemsControl.Items.Count); itemIndex++)
                {
                    bool newlyRealized;

                    UIElement child = _generator.GenerateNext(out newlyRealized) as UIElement;
                    // Only new containers are inserted, prepared and measured; kept containers
                    // keep their child slot and their earlier measure.
                    if (newlyRealized)
                    {
                        // Appended when its slot lies past the last child, otherwise inserted
                        // among the existing children.
                        if (_firstVisibleIndex + itemIndex - _current >= _children.Count)
                        {
                            AddInternalChild(child);
                        }
                        else
                        {
                            InsertInternalChild(itemIndex - _current, child);
                        }
                        _generator.PrepareItemContainer(child);
                        // Measured against the fixed item size, which is also the size it is
                        // arranged at.
                        child.Measure(_childSize);
                        // Every generated container is a FrameworkElement whose DataContext is its
                        // item.
                        ItemRealized((child as FrameworkElement).DataContext);
                    }

                    // Each item starts at the running (x, y); a rect is recorded for kept and new
                    // containers alike.
                    Rect childRect = new Rect(new Point(x, y), _childSize);

                    if (isHorizontal)
                    {
                        // The row step is item height plus spacing; a rect crossing the right edge
                        // moves to x 0 of the next row, so wrapped rows ignore the padding and the
                        // _interval shift.
                        maxHeight = childRect.Height + _verticalSpacing;

                        if (childRect.Right > availableSize.Width)//Go to the next row
                        {
                            y = y + maxHeight;
                            x = 0;
                            maxHeight = childRect.Height;
                            childRect.X = x;
                            childRect.Y = y;
                        }
                        // The next item starts after this one plus the gap.
                        x = childRect.Right + _horizontalSpacing;
                    }
                    else
                    {
                        // Vertical mirrors this: a rect crossing the bottom edge moves to y 0 of
                        // the next column, one item width plus spacing to the right.
                        maxWidth = childRect.Width + _horizontalSpacing;

                        if (childRect.Bottom > availableSize.Height)//Go to the next column
                        {
                            x = x + maxWidth;
                            y = 0;
                            maxWidth = childRect.Width;
                            childRect.X = x;
                            childRect.Y = y;
                        }
                        y = childRect.Bottom + _verticalSpacing;
                    }

                    _realizedChildLayout.Add(child, childRect);
                }
            }
            // Drops containers outside the range just laid out; for example, items 0 to 23 after
            // scrolling to start at 24.
            CleanUpItems(_current, _current + _viewPortItemCount - 1);
            // Rows for the extent: floor(count / per row) + 1, so 50 items at 8 per row give 7,
            // and 48 items give 7 as well.
            int nUIHeight = (int)Math.Floor(_itemsControl.Items.Count / nWidth) + 1;
            // Columns for the extent: count / per column rounded up, so 50 items at 4 per column
            // give 13.
            double nUIWidth = (_itemsControl.Items.Count / nHeight);

            if ((nUIWidth - Math.Floor(nUIWidth)) > 0.0001)
            {
                nUIWidth = Math.Floor(nUIWidth) + 1;
            }
            if (nUIWidth < 0)
            {
                nUIWidth = 0;
            }
            if (nUIHeight < 0)
            {
                nUIHeight = 0;
            }
            // The extent is the row or column count times item size plus spacing, minus the
            // trailing spacing, with EndPadding added to the width; both sides are floored at 0
            // and are computed in either orientation.
            _Extent = new Size(Math.Max((nUIWidth * (_childSize.Width + _horizontalSpacing)) - _horizontalSpacing + EndPadding, 0), Math.Max(nUIHeight * (_childSize.Height + _verticalSpacing) - _verticalSpacing, 0));

            // The viewport is the whole measure size, padding included; if it is infinite,
            // VerifyScrollData substitutes the extent.
            _Viewport = new Size(availableSize.Width, availableSize.Height);

            VerifyScrollData(_Viewport, _Extent);

            return availableSize;
        }
        /// <summary>
        /// Places each child at the rect recorded by the last measure; children without a rect are
        /// left unarranged.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return finalSize;
            }
            if (_children != null)
            {
                Rect rectChild;
                foreach (UIElement child in _children)
                {
                    if (_realizedChildLayout.ContainsKey(child))
                    {
                        rectChild = _realizedChildLayout[child];
                        child.Arrange(rectChild);
                    }
                }
            }
            return finalSize;
        }
        /// <summary>
        /// Stores extent and viewport and pulls the offsets back inside [0, extent - viewport], for
        /// example after items are removed or the window grows. The setters re-measure only when
        /// the clamped value differs.
        /// </summary>
        protected void VerifyScrollData(Size viewport, Size extent)
        {
            // An infinite viewport from an unbounded measure is replaced by the extent, so that
            // axis clamps to offset 0.
            if (double.IsInfinity(viewport.Width))
            {
                viewport.Width = extent.Width;
            }

            if (double.IsInfinity(viewport.Height))
            {
                viewport.Height = extent.Height;
            }

            _Extent = extent;
            _Viewport = viewport;

            double offsetX = Math.Max(0, Math.Min(_Offset.X, ExtentWidth - ViewportWidth));
            SetHorizontalOffset(offsetX);

            double offsetY = Math.Max(0, Math.Min(_Offset.Y, ExtentHeight - ViewportHeight));
            SetVerticalOffset(offsetY);

            // Tells the ScrollViewer to re-read extent, viewport and offsets so its scrollbars
            // match.
            if (ScrollOwner != null)
            {
                ScrollOwner.InvalidateScrollInfo();
            }
        }

        /// <summary>
        /// Removes each child whose item index falls outside [min, max] and raises
        /// CleanUpVirtualizedItem with its data item, or null when no container is found. It walks
        /// from the last child down so removals don't shift children not yet visited. Each removal
        /// goes to both the generator and the children list, which keeps the two in step.
        /// </summary>
        void CleanUpItems(int minDesiredGenerated, int maxDesiredGenerated)
        {
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                // Offset 0 names the i-th realized container itself.
                GeneratorPosition childGeneratorPos = new GeneratorPosition(i, 0);
                int itemIndex = _generator.IndexFromGeneratorPosition(childGeneratorPos);

                if (itemIndex < minDesiredGenerated)
                {
                    object data = null;
                    FrameworkElement container = _itemsControl.ItemContainerGenerator.ContainerFromIndex(itemIndex) as FrameworkElement;
                    if (container != null)
                    {
                        data = container.DataContext;
                    }

                    _generator.Remove(childGeneratorPos, 1);
                    RemoveInternalChildRange(i, 1);
                    CleanUpVirtualizedItem(data);
                }
                if (itemIndex > maxDesiredGenerated)
                {
                    object data = null;
                    FrameworkElement container = _itemsControl.ItemContainerGenerator.ContainerFromIndex(itemIndex) as FrameworkElement;
                    if (container != null)
                    {
                        data = container.DataContext;
                    }
                    _generator.Remove(childGeneratorPos, 1);
                    RemoveInternalChildRange(i, 1);
                    CleanUpVirtualizedItem(data);
                }
            }
        }
        #region IScrollInfo Implementation
        /// <summary>
        /// Line steps move TumbInterval pixels; every step goes through the offset setters, which
        /// clamp and re-measure.
        /// </summary>
        public void LineDown()
        {
            SetVerticalOffset(VerticalOffset + TumbInterval);
        }
        public void LineUp()
        {
            SetVerticalOffset(VerticalOffset - TumbInterval);
        }
        public void LineLeft()
        {
            SetHorizontalOffset(HorizontalOffset - TumbInterval);
        }
        public void LineRight()
        {
            SetHorizontalOffset(HorizontalOffset + TumbInterval);
        }

        /// <summary>
        /// Wheel steps move three items' worth, read from ItemHeight or ItemWidth.
        /// </summary>
        public void MouseWheelDown()
        {
            SetVerticalOffset(VerticalOffset + (3 * ItemHeight));
        }
        public void MouseWheelUp()
        {
            SetVerticalOffset(VerticalOffset - (3 * ItemHeight));
        }
        public void MouseWheelLeft()
        {
            SetHorizontalOffset(HorizontalOffset - (3 * ItemWidth));
        }
        public void MouseWheelRight()
        {
            SetHorizontalOffset(HorizontalOffset + (3 * ItemWidth));
        }
        /// <summary>
        /// Page steps move one viewport.
        /// </summary>
        public void PageDown()
        {
            SetVerticalOffset(VerticalOffset + ViewportHeight);
        }
        public void PageUp()
        {
            SetVerticalOffset(VerticalOffset - ViewportHeight);
        }
        public void PageLeft()
        {
            SetHorizontalOffset(HorizontalOffset - ViewportWidth);
        }
        public void PageRight()
        {
            SetHorizontalOffset(HorizontalOffset + ViewportWidth);
        }

        /// <summary>
        /// Set by the hosting ScrollViewer; VerifyScrollData notifies it after each measure.
        /// </summary>
        public ScrollViewer ScrollOwner
        {
            get
            {
                return _ScrollOwner;
            }
            set
            {
                _ScrollOwner = value;
            }
        }

        /// <summary>
        /// Stored for the ScrollViewer; the layout in this class does not read either flag.
        /// </summary>
        public bool CanHorizontallyScroll
        {
            get
            {
                return _CanHorizontallyScroll;
            }
            set
            {
                _CanHorizontallyScroll = value;
            }
        }

        public bool CanVerticallyScroll
        {
            get
            {
                return _CanVerticallyScroll;
            }
            set
            {
                _CanVerticallyScroll = value;
            }
        }



        /// <summary>
        /// Extent and viewport hold the values from the last measure; the offsets come from
        /// _Offset.
        /// </summary>
        public double ExtentHeight
        {
            get
            {
                return _Extent.Height;
            }
        }

        public double ExtentWidth
        {
            get
            {
                return _Extent.Width;
            }
        }

        public double HorizontalOffset
        {
            get
            {
                return _Offset.X;
            }
        }

        public double VerticalOffset
        {
            get
            {
                return _Offset.Y;
            }
        }

        public double ViewportHeight
        {
            get
            {
                return _Viewport.Height;
            }
        }

        public double ViewportWidth
        {
            get
            {
                return _Viewport.Width;
            }
        }

        /// <summary>
        /// Returns the rectangle unchanged without scrolling, so bringing a child into view does
        /// not move this panel.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            return rectangle;
        }

        /// <summary>
        /// Refreshes _horizontalSpacing first, because this can run before any measure;
        /// _horizontalPadding is still the copy from the last measure.
        /// </summary>
        public void SetHorizontalOffset(double offset)
        {
            _horizontalSpacing = HorizontalSpacing;
            // Clamped to [0, extent width - viewport width]; an unchanged value returns without
            // doing any work.
            offset = Math.Max(0, Math.Min(offset, ExtentWidth - ViewportWidth));
            if (offset != _Offset.X)
            {
                _Offset.X = offset;
                // With offset 340, padding 40 and items 110 wide with spacing 10, (340 - 40) / 120
                // = 2.5 floors to column 2, the first column that measure realizes.
                _currentColumn = Math.Max((int)Math.Floor((offset - _horizontalPadding) / (_childSize.Width + _horizontalSpacing)), 0);
                // Leftover scroll inside the current column after the padding; with the numbers
                // above 300 - 240 = 60, which shifts x and widens the fitted width in measure.
                _interval = Math.Max(offset - _horizontalPadding, 0) - (_childSize.Width + _horizontalSpacing) * _currentColumn;
                // Measures at once with the stored viewport, so the new containers exist before
                // arrange instead of waiting for a layout pass.
                MeasureOverride(_Viewport);
                InvalidateArrange();
            }
        }

        public void SetVerticalOffset(double offset)
        {
            // Clamped like the horizontal offset; the row math uses _verticalSpacing and
            // _childSize from the last measure.
            offset = Math.Max(0, Math.Min(offset, ExtentHeight - ViewportHeight));
            if (offset != _Offset.Y)
            {
                _Offset.Y = offset;
                // Any fraction of a row advances _currentRow by one, so a half-scrolled row is
                // dropped from the top at once; each row counts its spacing, as the extent does.
                double nUIHeightIndex = offset / (_childSize.Height + _verticalSpacing);
                // With 100-high items and spacing 10, offset 165 gives 1.5 and row 2, while offset
                // 220 gives exactly 2.
                if ((nUIHeightIndex - Math.Floor(nUIHeightIndex)) > 0.0001)
                {
                    _currentRow = (int)Math.Floor(nUIHeightIndex) + 1;
                }
                else
                {
                    _currentRow = (int)nUIHeightIndex;
                }
                MeasureOverride(_Viewport);
                InvalidateArrange();
            }
        }
        #endregion
        private Point _offset = new Point(0, 0);
        /// <summary>
        /// Scroll state read by the IScrollInfo properties: the content size here and the visible
        /// size below.
        /// </summary>
        private Size _Extent;
        private Size _Viewport;
        private Size _pixelMeasuredViewport = new Size(0, 0);
        private bool _CanHorizontallyScroll;
        private bool _CanVerticallyScroll;
        private ScrollViewer _ScrollOwner;
        /// <summary>
        /// Current scroll position; the setters keep X and Y within [0, extent - viewport].
        /// </summary>
        private Vector _Offset;
        /// <summary>
        /// Rect for each child realized in the last measure, keyed by its container.
        /// </summary>
        private Dictionary<UIElement, Rect> _realizedChildLayout = new Dictionary<UIElement, Rect>();
    }

    /// <summary>
    /// Handlers receive the data item, not its container.
    /// </summary>
    public delegate void CleanUpVirtualizedItemEventHandler(object item);
    public delegate void ItemRealizedEventHandler(object item);
}
