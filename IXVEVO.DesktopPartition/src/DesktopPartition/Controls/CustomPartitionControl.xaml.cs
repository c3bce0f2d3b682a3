/*
 * Draws a set of freely placed rectangular partitions over a grid, tracks hover and selection, and
 * converts the layout to and from bytes. Deserialize fills _partitions through the Partitions
 * setter, which calls ShowPartitions to build one Rectangle per partition in _rectangles. The
 * hover and selection code then recolors those rectangles by looking them up with each partition's
 * Index, so Index must equal the partition's position in the list. Serialize first runs
 * AdjustPartitions, which trims overlaps and clips to AppActualWidth and AppActualHeight, and then
 * writes the layout. SetPartitionCoordinates needs an earlier Deserialize, because it re-reads the
 * stored bytes.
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
using System.Windows.Shapes;
using IXVEVO.DesktopPartition.Helper;
using IXVEVO.DesktopPartition.Interfaces;
using IXVEVO.ExternalControl.Log;

namespace IXVEVO.DesktopPartition.Controls
{
    /// <summary>
    /// Interaction logic for CustomPartitionControl.xaml
    /// </summary>
    public partial class CustomPartitionControl
        : UserControl, IPartitionControl
    {
        #region Fields

        /// <summary>
        /// Backs IsChanged so it can take part in WPF binding; the default is false.
        /// </summary>
        public static readonly DependencyProperty IsChangedProperty =
            DependencyProperty.Register("IsChanged", typeof(bool), typeof(CustomPartitionControl), new PropertyMetadata(false));

        /// <summary>
        /// Grid that GridMouseEnter last added the shared splitter to; GridMouseLeave removes the
        /// splitter from this same grid.
        /// </summary>
        private Grid _grid;
        /// <summary>
        /// Partition under the pointer, as last recorded by the rectangle hover handlers; it is
        /// only written when IsHeighlightCell is true.
        /// </summary>
        private IPartition _partition;
        private bool _isSelected;
        /// <summary>
        /// Set by a left press on the main grid and cleared on release or when the pointer leaves,
        /// so a click toggles selection only when the press and the release both happen inside.
        /// </summary>
        private bool _mouseDown;
        /// <summary>
        /// True between splitter DragStarted and DragCompleted; while it is set, size changes do
        /// not raise PartitionChanged, so a drag raises it once at the end.
        /// </summary>
        private bool _splitterDragging;
        /// <summary>
        /// Guards the SizeChanged handler against reentry, because AdjustGridSize resizes grids and
        /// so fires further SizeChanged events.
        /// </summary>
        private bool _processSizeChange;
        /// <summary>
        /// Copy of the bytes last given to Deserialize; SetPartitionCoordinates re-reads the stored
        /// layout from it.
        /// </summary>
        private byte[] _partitionBytes;
        private readonly ILogger _logger;
        /// <summary>
        /// Set once in the constructor; it picks #333333 lines when true and #EEEEEE otherwise,
        /// wherever strokes are reset.
        /// </summary>
        private readonly bool _isLightTheme;

        /// <summary>
        /// One splitter instance is reused. GridMouseEnter adds it to the hovered grid, and
        /// GridMouseLeave removes it again from that grid's children.
        /// </summary>
        private readonly PartitionSplitterControl _partitionSplitter = new PartitionSplitterControl();
        /// <summary>
        /// Partitions in the order they were added; Serialize writes them in this order and
        /// SetPartitionCoordinates overwrites them in this order.
        /// </summary>
        private readonly List<IPartition> _partitions = new List<IPartition>();
        /// <summary>
        /// One Rectangle per partition, built by ShowPartitions in the same order as _partitions;
        /// other methods index it with partition.Index, which therefore has to match the position.
        /// </summary>
        private readonly List<Rectangle> _rectangles = new List<Rectangle>();

        #endregion

        #region Constructor

        /// <summary>
        /// Main constructor. 
        /// </summary>
        /// <param name="IsLightTheme">Determines whether the light theme colors are used</param>
        public CustomPartitionControl(bool IsLightTheme)
        {
            // Every later use of the logger goes through ?., so a missing logger only drops the
            // log entry.
            _logger = PartitionHelper.Instance.Logger;

            _isLightTheme = IsLightTheme;

            try
            {
                this.InitializeComponent();

                // These assignments run after the property initializers, so the theme colors
                // replace the default White and LightGray brushes.
                if (_isLightTheme)
                {
                    this.SeparatorColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#333333");
                    this.OuterColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#333333");
                }
                else
                {
                    this.SeparatorColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#EEEEEE");
                    this.OuterColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#EEEEEE");
                }

                // Only the main grid gets these handlers here; hover on each partition is wired
                // per rectangle in AddRectangle.
                _mainGrid.MouseLeftButtonDown += GridMouseLeftButtonDown;
                _mainGrid.MouseLeftButtonUp += GridMouseLeftButtonUp;
                _mainGrid.MouseEnter += GridMouseEnter;
                _mainGrid.MouseLeave += GridMouseLeave;
            }
            catch (Exception e)
            {
                // A failure during setup is only logged, and the grid handlers stay unattached if
                // the failure came before them.
                _logger?.LogException(e);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Size of the app area that the layout refers to: Serialize writes these values as the
        /// header width and height, and AdjustPartitions clips every partition against them.
        /// </summary>
        public double AppActualHeight { get; set; }
        public double AppActualWidth { get; set; }

        /// <summary>
        /// Event implementation of the PartitionChanged event.
        /// Notes the interested object that one or more partitions in this element has changed.
        /// </summary>
        public event EventHandler PartitionChanged;

        /// <summary>
        /// Event implementation of the SelectionChanged event.
        /// Notes the interested object that this element has been selected/unselected. To be used when a list or
        /// other collection of elements is used, so that the user's selection can be followed.
        /// </summary>
        public event EventHandler<SelectionEventArgs> SelectionChanged;

        /// <summary>
        /// Event implementation of the PartitionEnter event.
        /// Notes the interested object that the mouse got over one of the elements partitions.
        /// </summary>
        public event EventHandler<PartitionEventArgs> PartitionEnter;

        /// <summary>
        /// Event implementation of the PartitionLeave event.
        /// Notes the interested object that the mouse left one of the elements partitions.
        /// </summary>
        public event EventHandler<PartitionEventArgs> PartitionLeave;

        /// <summary>
        /// Written by Deserialize and SetPartitionCoordinates from the first eight bytes of the
        /// stored layout, and written first by Serialize.
        /// </summary>
        [Category("Custom DeskTopPartition Control")]
        public ulong ID { get; set; }

        [Category("Custom DeskTopPartition Control")]
        public int Count
        {
            // Number of partitions in the list, which can differ from the number of rectangles
            // drawn after Clear.
            get { return _partitions.Count; }
        }

        [Category("Custom DeskTopPartition Control")]
        public bool IsCustom
        {   
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Determines whether this element can be edited, i.e, whether its partitions can be
        /// resized by the user.
        /// </summary>
        [Category("Custom DeskTopPartition Control")]
        public bool IsEditable { get; set; }

        /// <summary>
        /// Determines whether the cell should be highlighted when the mouse is anywhere in that cell area.
        /// </summary>
        [Category("DeskTopPartition Control")]
        public bool IsHeighlightCell { get; set; }

        /// <summary>
        /// Color of the element's outer border.
        /// </summary>
        [Category("Custom DeskTopPartition Control")]
        public Brush OuterColor { get; set; } = Brushes.White;

        /// <summary>
        /// Line width of the element's outer border.
        /// </summary>
        [Category("Custom DeskTopPartition Control")]
        public int OuterThickness { get; set; } = 1;

        /// <summary>
        /// Color of the lines of the partitions when they are not highlighted.
        /// </summary>
        [Category("Custom DeskTopPartition Control")]
        public Brush SeparatorColor { get; set; } = Brushes.LightGray;
        
        /// <summary>
        /// Line width of the partitions when they are not highlighted.
        /// </summary>
        [Category("Custom DeskTopPartition Control")]
        public int SeparatorThickness { get; set; } = 1;

        [Category("Custom DeskTopPartition Control")]
        public Brush HighlightColor { get; set; } = new SolidColorBrush(Color.FromRgb(0, 0x7d, 0xd6));

        [Category("Custom DeskTopPartition Control")]
        public int HighlightThickness { get; set; } = 5;

        [Category("Custom DeskTopPartition Control")]
        public bool IsSelectable { get; set; } = true;

        [Category("Custom DeskTopPartition Control")]
        public Brush SelectedColor { get; set; } = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF007DD6"); // 0,125,214

        /// <summary>
        /// Write-only; the value goes straight to the _image element.
        /// </summary>
        [Category("Custom DeskTopPartition Control")]
        public ImageSource Image {
            set
            {
                _image.Source = value;
            }
        }

        /// <summary>
        /// Forwards to the single shared splitter, so the orientation applies wherever that
        /// splitter is attached.
        /// </summary>
        [Category("Custom DeskTopPartition Control")]
        public Orientation SplitterOrientation
        {
            get
            {
                return _partitionSplitter.Orientation;
            }
            set
            {
                _partitionSplitter.Orientation = value;
            }
        }

        /// <summary>
        /// Determines whether this element is selected, in which case its outer line is highlighted.
        /// </summary>
        /// <seealso cref="SelectedColor"/>
        [Category("Custom DeskTopPartition Control")]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // When IsSelectable is false, the assignment is dropped silently: the stored state
                // stays the same and SelectionChanged is not raised.
                if (!IsSelectable)
                    return;

                _isSelected = value;

                // Selection paints the border and every rectangle in SelectedColor at thickness 1;
                // deselection paints them in the theme color.
                if (_isSelected)
                {
                    _border.BorderBrush = SelectedColor;
                    foreach(var partition in _partitions)
                    {
                        _rectangles[partition.Index].Stroke = SelectedColor;
                        _rectangles[partition.Index].StrokeThickness = 1;
                    }
                }
                else
                {
                    if (_isLightTheme)
                    {
                        _border.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#333333");
                        foreach (var partition in _partitions)
                        {
                            _rectangles[partition.Index].Stroke = (SolidColorBrush)new BrushConverter().ConvertFrom("#333333");
                            _rectangles[partition.Index].StrokeThickness = 1;
                        }
                    } else
                    {
                        _border.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#EEEEEE");
                        foreach (var partition in _partitions)
                        {
                            _rectangles[partition.Index].Stroke = (SolidColorBrush)new BrushConverter().ConvertFrom("#EEEEEE");
                            _rectangles[partition.Index].StrokeThickness = 1;
                        }
                    }
                }

                // Raised on every accepted assignment, even when the value did not change.
                this.OnSelectionChanged();
            }
        }

        /// <summary>
        /// Represents the list of partitions of the element. To know how many do they have use
        /// <code>Count</code>.
        /// </summary>
        [Category("Custom DeskTopPartition Control")]
        public List<IPartition> Partitions
        {
            get
            {
                return _partitions;
            }
            set
            {
                // A null list is ignored. A non-null list is appended to the current partitions
                // rather than replacing them, so a caller that wants a replacement clears
                // _partitions first, as Deserialize does.
                if (value == null)
                    return;

                foreach (var partition in value)
                {
                    // Only Index and Rect are taken, and each entry becomes a new CustomPartition
                    // rather than the caller's object.
                    this.AddPartition(partition.Index, partition.Rect);
                }

                // Rebuilds the rectangles for the whole list, including partitions that were
                // already present.
                this.ShowPartitions();
            }
        }

        public bool IsChanged
        {
            get { return (bool)this.GetValue(IsChangedProperty); }
            set { this.SetValue(IsChangedProperty, value); }
        }

        /// <summary>
        /// Selects a certain partition, according to mouse events
        /// </summary>
        /// <param name="index">Index of the partition being selected</param>
        /// <param name="select">Whether the partition should be marked as selected or not</param>
        public void SelectPartition(int index, bool select)
        {
            try
            {
                // The loop only checks that some partition has this index, and an index with no
                // match changes nothing. The rectangle is then picked by position, so this relies
                // on Index matching the list position.
                foreach (var partition in _partitions)
                {
                    if(partition.Index == index)
                    {
                        // Selecting uses HighlightColor and HighlightThickness; unselecting goes
                        // back to SeparatorColor and SeparatorThickness, not the theme color that
                        // the hover handlers use.
                        _rectangles[index].Stroke = select ? HighlightColor : SeparatorColor;
                            
                        _rectangles[index].StrokeThickness = select ? HighlightThickness : SeparatorThickness;
                        return;
                    }
                }
            }
            catch (IndexOutOfRangeException e)
            {
                _logger?.LogException(e);
            }
            catch (Exception e)
            {
                _logger?.LogException(e);
            }
        }
        /// <summary>
        /// Clear the data, including:
        /// 
        /// Partitions,
        /// 
        /// Rectangles, 
        /// </summary>
        public int Clear()
        {
            // Only the lists are emptied; rectangles already in _mainGrid stay visible until
            // ShowPartitions clears the grid. The return value is always 0.
            _partitions?.Clear();
            _rectangles?.Clear();
            return 0;
        }

        /// <summary>
        /// Set the partition coordinates according the provided rectangle. The controls ratio will be
        /// maintained.
        /// </summary>
        /// <param name="rect">Rectangle to use (ignoring ratio information) that set the new partition coordinates.</param>
        public void SetPartitionCoordinates(Rect rect)
        {
            // Reads the same byte layout as Deserialize, but from _partitionBytes, so without a
            // prior Deserialize the first read throws and the failure is only logged.
            try
            {
                int index = 0;

                // The stored ID is read again and overwrites the current one.
                this.ID = BitConverter.ToUInt64(_partitionBytes, index);

                index += 8;

                double width = BitConverter.ToDouble(_partitionBytes, index);
                index += 8;

                double height = BitConverter.ToDouble(_partitionBytes, index);
                index += 8;

                // When Width is set, the stored size is turned into scale factors toward rect: a
                // stored width of 1920 and a rect.Width of 480 give 0.25 horizontally. When Width
                // is NaN, the stored coordinates are used unscaled.
                if (!Double.IsNaN(this.Width))
                {
                    width = (double)rect.Width / (double)width;
                    height = (double)rect.Height / (double)height;
                }

                int nIndex = 0;

                while (index < _partitionBytes.Length)
                {
                    // The stored partition index is read only to step past its four bytes; the
                    // existing partitions keep their own Index.
                    BitConverter.ToInt32(_partitionBytes, index);
                    index += 4;

                    double left = BitConverter.ToDouble(_partitionBytes, index);
                    index += 8;

                    double top = BitConverter.ToDouble(_partitionBytes, index);
                    index += 8;

                    double partitionWidth = BitConverter.ToDouble(_partitionBytes, index);
                    index += 8;

                    double partitionHeight = BitConverter.ToDouble(_partitionBytes, index);
                    index += 8;

                    if (!Double.IsNaN(this.Width))
                    {
                        left = (double)left * (double)width;
                        top = (double)top * (double)height;

                        partitionWidth = (double)partitionWidth * (double)width;
                        partitionHeight = (double)partitionHeight * (double)height;
                    }

                    // Partitions are overwritten in stored order and shifted by rect's top-left
                    // corner: with the 0.25 factor, a stored left of 960 and a rect.Left of 10
                    // give 250. If there are more stored records than current partitions, the
                    // indexer throws and the catch logs it, leaving the earlier partitions already
                    // updated.
                    _partitions[nIndex++].Rect = new Rect(left + rect.Left,
                                        top + rect.Top,
                                        partitionWidth,
                                        partitionHeight);
                }
            }
            catch(Exception ex)
            {
                _logger?.LogException(ex);
            }
        }

        /// <summary>
        /// Convert the partition into a byte stream.
        /// </summary>
        public byte[] Serialize()
        {
            List<byte> buffer = new List<byte>(0);

            try
            {
                // Runs first and changes the partitions in place, so serializing also trims
                // overlaps and clips the partitions to the app size.
                this.AdjustPartitions();

                // Layout header: the eight-byte ID, then the app width and height as eight-byte
                // doubles, 24 bytes in all.
                buffer.AddRange(BitConverter.GetBytes(this.ID));
                buffer.AddRange(BitConverter.GetBytes(this.AppActualWidth));
                buffer.AddRange(BitConverter.GetBytes(this.AppActualHeight));

                // Each partition adds 36 bytes: a four-byte index, then Left, Top, Width and
                // Height as doubles. Two partitions give 24 + 72 = 96 bytes. BitConverter uses the
                // machine's byte order, and Deserialize reads the bytes back the same way.
                foreach (var partition in _partitions)
                {
                    buffer.AddRange(BitConverter.GetBytes(partition.Index));
                    buffer.AddRange(BitConverter.GetBytes(partition.Rect.Left));
                    buffer.AddRange(BitConverter.GetBytes(partition.Rect.Top));
                    buffer.AddRange(BitConverter.GetBytes(partition.Rect.Width));
                    buffer.AddRange(BitConverter.GetBytes(partition.Rect.Height));
                }
            }
            catch (Exception e)
            {
                // On failure, the bytes written so far are still returned.
                _logger?.LogException(e);
            }

            return buffer.ToArray();
        }

        /// <summary>
        /// Restores the partitions from a byte stream.
        /// </summary>
        /// <param name="bytes">Stream to use</param>
        public void Deserialize(byte[] bytes)
        {
            try
            {
                // Null or empty input leaves the current partitions and the stored bytes
                // unchanged.
                if ((bytes == null) || (bytes.Length == 0))
                    return;

                // A private copy is kept so that later changes to the caller's array do not affect
                // SetPartitionCoordinates.
                _partitionBytes = new byte[bytes.Length];
                Array.Copy(bytes, 0, _partitionBytes, 0, bytes.Length);

                int index = 0;

                this.ID = BitConverter.ToUInt64(bytes, index);

                index += 8;

                double width = BitConverter.ToDouble(bytes, index);
                index += 8;

                double height = BitConverter.ToDouble(bytes, index);
                index += 8;

                List<IPartition> list = new List<IPartition>();

                // Same scaling rule as SetPartitionCoordinates, but relative to this control's own
                // Width and Height: a stored 800 by 600 shown at 400 by 300 gives factors of 0.5
                // and 0.5.
                if (!Double.IsNaN(this.Width))
                {
                    width = (double)this.Width / (double)width;
                    height = (double)this.Height / (double)height;
                }

                // Reads 36-byte records until the end. A trailing record shorter than that makes
                // BitConverter throw, and the catch then leaves the current partitions untouched,
                // because they are only replaced after the loop.
                while (index < bytes.Length)
                {
                    int partitionIndex = BitConverter.ToInt32(bytes, index);
                    index += 4;

                    double left = BitConverter.ToDouble(bytes, index);
                    index += 8;

                    double top = BitConverter.ToDouble(bytes, index);
                    index += 8;

                    double partitionWidth = BitConverter.ToDouble(bytes, index);
                    index += 8;

                    double partitionHeight = BitConverter.ToDouble(bytes, index);
                    index += 8;

                    if (!Double.IsNaN(this.Width))
                    {
                        left = (double)left * (double)width;
                        top = (double)top * (double)height;

                        partitionWidth = (double)partitionWidth * (double)width;
                        partitionHeight = (double)partitionHeight * (double)height;
                    }

                    // Unlike SetPartitionCoordinates, this keeps the stored index and adds no
                    // offset.
                    list.Add(new CustomPartition(partitionIndex, new Rect(left, top, partitionWidth, partitionHeight)));
                }
                
                // Clearing first turns the appending Partitions setter into a full replacement,
                // which also rebuilds the rectangles.
                _partitions.Clear();
                Partitions = list;
            }
            catch (Exception e)
            {
                _logger?.LogException(e);
            }
        }

        /// <summary>
        /// Check whether the streams equal to each other.
        /// </summary>
        /// <param name="bytes">The stream to compare with</param>
        /// <returns>true - equal, otherwise - not</returns>
        public bool IsEqual(byte[] bytes)
        {
            try
            {
                // Compares against a fresh Serialize, which runs AdjustPartitions first, so the
                // comparison sees the adjusted layout and leaves the partitions adjusted.
                byte[] serializedPartition = this.Serialize();
                int length = serializedPartition.Length;

                // A length mismatch, such as a different partition count, fails before any byte is
                // compared.
                if (bytes.Length != length)
                    return false;

                for (int i = 0; i < length; ++i)
                {
                    if (bytes[i] != serializedPartition[i])
                        return false;
                }
            }
            catch (Exception e)
            {
                _logger?.LogException(e);
            }

            return true;
        }

        #endregion

        #region Private Methods

        private void GridMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _mouseDown = true;
        }

        private void GridMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A release toggles selection only after a press seen on the grid; the IsSelected
            // setter then decides whether anything changes.
            if (_mouseDown)
            {
                this.IsSelected = !this.IsSelected;
            }

            _mouseDown = false;
        }

        private void GridMouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // The shared splitter is attached only in editable mode, and to whichever grid
                // raised the event.
                if (this.IsEditable)
                {
                    _grid = (Grid)sender;
                    _grid.Children.Add(_partitionSplitter);
                }
            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
            }
        }

        private void GridMouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                // Leaving cancels a pending click, so a release after re-entering does not toggle
                // selection.
                _mouseDown = false;

                // This removes only the splitter from the grid set in GridMouseEnter.
                if (this.IsEditable)
                    _grid.Children.Remove(_partitionSplitter);
            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
            }
        }

        /// <summary>
        /// Raises PartitionChanged for a size change unless a splitter drag is running;
        /// Splitter_DragCompleted raises it once when the drag ends.
        /// </summary>
        private void GridSizeChanged(object sender, EventArgs e)
        {
            if (_splitterDragging)
                return;

            this.OnPartitionEvent(this.PartitionChanged);
        }

        private void Splitter_DragStarted(object sender, DragStartedEventArgs e)
        {
            _splitterDragging = true;
        }

        private void GridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Grid grid = (Grid)sender;

            // Looks at the dimension that changed: the width when WidthChanged is set, otherwise
            // the height.
            double gridSize = e.WidthChanged ? grid.ActualWidth : grid.ActualHeight;

            // Acts only when that dimension falls below PartitionMinSize and no adjustment is
            // already running.
            if ((gridSize < PartitionUtils.PartitionMinSize) && !_processSizeChange)
            {
                _processSizeChange = true;

                // Ends whatever drag holds the mouse capture before the grid sizes are reset.
                Mouse.Captured?.ReleaseMouseCapture();

                this.AdjustGridSize(grid, 1, e.WidthChanged);

                _processSizeChange = false;
            }
        }

        /// <summary>
        /// Resizes the parent grid's first column (for width) or first row (for height) so the
        /// shrunken grid regains at least the minimum size, and walks up the tree when the parent
        /// is itself too small. The parent must be a Grid and the Tag must hold an int.
        /// </summary>
        private void AdjustGridSize(Grid grid, int level, bool widthChanged)
        {
            Grid parentGrid = (Grid)grid.Parent;

            double parentSize = widthChanged ? parentGrid.ActualWidth : parentGrid.ActualHeight;

            // A grid with Tag 0 gets the minimum for this level: PartitionMinSize at level 1, and
            // 2·PartitionMinSize + PartitionThickness at level 2. Any other Tag gives the first
            // part parentSize − level·(PartitionThickness + PartitionMinSize), which leaves the
            // rest of the parent to this grid.
            double gridSize = ((int)grid.Tag == 0) ? PartitionUtils.PartitionMinSize * level + PartitionUtils.PartitionThickness * (level - 1) :
                                parentSize - (PartitionUtils.PartitionThickness + PartitionUtils.PartitionMinSize) * level;

            // The parent needs this much room for two minimal parts and a divider at this level;
            // below that, the parent itself is grown first by recursing with the next level.
            double sibilingGridSize = (PartitionUtils.PartitionThickness + PartitionUtils.PartitionMinSize * 2) * level;

            if (parentSize < sibilingGridSize)
            {
                this.AdjustGridSize(parentGrid, level + 1, widthChanged);
            }

            // A result under the minimum, such as a negative size from a small parent under the
            // second formula, is not applied.
            if (gridSize >= PartitionUtils.PartitionMinSize)
            {
                if (widthChanged)
                {
                    parentGrid.ColumnDefinitions[0].Width = new GridLength(gridSize);
                }
                else
                {
                    parentGrid.RowDefinitions[0].Height = new GridLength(gridSize);
                }
            }
        }

        /// <summary>
        /// Ends the drag state and raises PartitionChanged once for the whole drag.
        /// </summary>
        private void Splitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            _splitterDragging = false;

            this.OnPartitionEvent(this.PartitionChanged);
        }

        /// <summary>
        /// Wraps the index and rectangle in a new CustomPartition; it touches neither _rectangles
        /// nor the grid, so ShowPartitions must run afterwards for the partition to appear.
        /// </summary>
        private void AddPartition(int index, Rect rect)
        {
            try
            {
                CustomPartition partition = new CustomPartition(index, rect);

                _partitions.Add(partition);
            }
            catch (NullReferenceException e)
            {
                _logger?.LogException(e);
            }
            catch (Exception e)
            {
                _logger?.LogException(e);
            }
        }

        private void ShowPartitions()
        {
            try
            {
                // Both the rectangle list and every child of _mainGrid are discarded, including
                // the shared splitter if GridMouseEnter had attached it there.
                _rectangles.Clear();
                _mainGrid.Children.Clear();

                foreach (IPartition partition in _partitions)
                {
                    this.AddRectangle(partition);
                }

                // The border style is applied on each rebuild, so changes to OuterThickness or
                // OuterColor show after the next ShowPartitions.
                _border.BorderThickness = new Thickness(OuterThickness);
                _border.BorderBrush = OuterColor;
            }
            catch (Exception e)
            {
                _logger?.LogException(e);
            }
        }

        /// <summary>
        /// The partitions are compared pairwise until a full pass trims nothing. Each partition
        /// i is shrunk to end where a later partition j begins, on whichever side j covers i's
        /// top-right or bottom-left corner. Each partition is also clipped to the app size.
        /// </summary>
        private void AdjustPartitions()
        {
            try
            {
                int count = _partitions.Count;
                bool overlap = true;

                while (overlap)
                {
                    overlap = false;

                    for (int i = 0; i < count - 1; ++i)
                    {
                        // i's rectangle is shrunk by one pixel on each axis first, so partitions
                        // that only share an edge do not count as intersecting.
                        Rect rectangle1 = new Rect(_partitions[i].Rect.Left, _partitions[i].Rect.Top, _partitions[i].Rect.Width - 1, _partitions[i].Rect.Height - 1);

                        for (int j = i + 1; j < count; ++j)
                        {
                            double width1 = _partitions[i].Rect.Width;
                            double height1 = _partitions[i].Rect.Height;

                            // If the two intersect but j covers neither corner of i, no size
                            // changes and that pair is left as it is.
                            if(rectangle1.IntersectsWith(_partitions[j].Rect))
                            {
                                // Example: i at (0,0,100,50) and j at (80,0,40,50). The shrunk i
                                // intersects j, and j contains i's top-right corner (100,0), so
                                // i's width becomes 80 − 0 = 80. In the next pass the shrunk i
                                // ends at 79, no longer meets j, and the loop stops.
                                if (_partitions[j].Rect.Contains(_partitions[i].Rect.TopRight))
                                {
                                    overlap = true;
                                    width1 = _partitions[j].Rect.Left - _partitions[i].Rect.Left;
                                }
                                
                                if(_partitions[j].Rect.Contains(_partitions[i].Rect.BottomLeft))
                                {
                                    overlap = true;
                                    height1 = _partitions[j].Rect.Top - _partitions[i].Rect.Top;
                                }
                            }

                            // Clipping leaves one pixel of margin: with AppActualWidth 800, a left
                            // of 600 and a width of 250, the width becomes 199 and the right edge
                            // 799.
                            if (_partitions[i].Rect.Left + width1 > this.AppActualWidth)
                            {
                                width1 = this.AppActualWidth - _partitions[i].Rect.Left - 1;
                            }

                            if (_partitions[i].Rect.Top + height1 > this.AppActualHeight)
                            {
                                height1 = this.AppActualHeight - _partitions[i].Rect.Top - 1;
                            }

                            _partitions[i].Rect = new Rect(_partitions[i].Rect.Left, _partitions[i].Rect.Top, width1, height1);
                        }
                    }
                }

                // The pairwise loop never uses the last partition as i, so it is clipped here by
                // the same rule. With no partitions, count − 1 is −1 and the indexer throws; the
                // general catch logs it and Serialize continues.
                double width = _partitions[count - 1].Rect.Width;
                double height = _partitions[count - 1].Rect.Height;

                if (_partitions[count - 1].Rect.Right > this.AppActualWidth)
                {
                    width = this.AppActualWidth - _partitions[count - 1].Rect.Left - 1;
                }

                if (_partitions[count - 1].Rect.Bottom > this.AppActualHeight)
                {
                    height = this.AppActualHeight - _partitions[count - 1].Rect.Top - 1;
                }

                _partitions[count - 1].Rect = new Rect(_partitions[count - 1].Rect.Left, _partitions[count - 1].Rect.Top, width, height);

                // A right edge at exactly AppActualWidth − 1, as the clipping produces, is widened
                // by one pixel to meet the app edge: the 199 from the example becomes 200. Heights
                // get no such step.
                foreach (var partition in _partitions)
                {
                    var rectangle = partition.Rect;
                    if (partition.Rect.Left + partition.Rect.Width == this.AppActualWidth - 1)
                    {
                        partition.Rect = new Rect(rectangle.Left, rectangle.Top, rectangle.Width + 1, rectangle.Height);
                    }
                }
            }
            catch (IndexOutOfRangeException e)
            {
                _logger?.LogException(e);
            }
            catch (Exception e)
            {
                _logger?.LogException(e);
            }
        }

        /// <summary>
        /// The rectangle is placed by its left and top margin inside a top-left-aligned cell, so
        /// its position and size are the partition's Rect in grid pixels. The partition goes into
        /// Tag so the hover handlers can get its Index back.
        /// </summary>
        private void AddRectangle(IPartition partition)
        {
            Rectangle rectangle = new Rectangle
            {
                Tag = partition,
                Fill = Brushes.Transparent,
                Stroke = SeparatorColor,
                StrokeThickness = SeparatorThickness,
                Margin = new Thickness(partition.Rect.Left, partition.Rect.Top, 0, 0),
                Width = partition.Rect.Width,
                Height = partition.Rect.Height,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                VerticalAlignment = System.Windows.VerticalAlignment.Top
            };

            Rectangle localRectangle = rectangle;

            localRectangle.MouseEnter += Rectangle_MouseEnter;
            localRectangle.MouseLeave += Rectangle_MouseLeave;

            _mainGrid.Children.Add(localRectangle);

            _rectangles.Add(localRectangle);
        }

        private void Rectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            // The border and every rectangle are first reset to the theme color at thickness 1,
            // which also drops the selection color while the pointer is over a partition.
            if(_isLightTheme)
            {
                _border.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFromString("#333333");
                foreach (var partition in _partitions)
                {
                    _rectangles[partition.Index].Stroke = (SolidColorBrush)new BrushConverter().ConvertFromString("#333333");
                    _rectangles[partition.Index].StrokeThickness = 1;
                }
            } else
            {
                _border.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFromString("#EEEEEE");
                foreach (var partition in _partitions)
                {
                    _rectangles[partition.Index].Stroke = (SolidColorBrush)new BrushConverter().ConvertFromString("#EEEEEE");
                    _rectangles[partition.Index].StrokeThickness = 1;
                }
            }

            // Without IsHeighlightCell, no rectangle is highlighted and PartitionEnter is not
            // raised.
            if (!this.IsHeighlightCell) return;

            Rectangle rectangle = (Rectangle)sender;
            rectangle.Stroke = HighlightColor;
            rectangle.StrokeThickness = HighlightThickness;

            _partition = (IPartition)rectangle.Tag;

            this.OnPartitionMouseEvent(this.PartitionEnter, _partition.Index);
        }

        private void Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the resting colors: SelectedColor when the control is selected, otherwise
            // the theme color.
            if (!_isSelected)
            {
                if (_isLightTheme)
                {
                    _border.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#333333");
                    foreach (var partition in _partitions)
                    {
                        _rectangles[partition.Index].Stroke = (SolidColorBrush)new BrushConverter().ConvertFrom("#333333");
                        _rectangles[partition.Index].StrokeThickness = 1;
                    }
                }
                else
                {
                    _border.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#EEEEEE");
                    foreach (var partition in _partitions)
                    {
                        _rectangles[partition.Index].Stroke = (SolidColorBrush)new BrushConverter().ConvertFrom("#EEEEEE");
                        _rectangles[partition.Index].StrokeThickness = 1;
                    }
                }
            }
            else
            {
                _border.BorderBrush = SelectedColor;
                foreach (var partition in _partitions)
                {
                    _rectangles[partition.Index].Stroke = SelectedColor;
                    _rectangles[partition.Index].StrokeThickness = 1;
                }
            }

            // With IsHeighlightCell, the rectangle just left then takes SeparatorColor and
            // SeparatorThickness, and PartitionLeave reports its Index.
            if (!this.IsHeighlightCell) return;

            Rectangle rectangle = (Rectangle)sender;
            rectangle.Stroke = this.SeparatorColor;
            rectangle.StrokeThickness = this.SeparatorThickness;

            _partition = (IPartition)rectangle.Tag;

            this.OnPartitionMouseEvent(this.PartitionLeave, _partition.Index);
        }

        /// <summary>
        /// Each raise helper here reads the handler once and skips the call when nobody has
        /// subscribed.
        /// </summary>
        private void OnPartitionEvent(EventHandler partitionEvent)
        {
            partitionEvent?.Invoke(this, new EventArgs());
        }

        private void OnSelectionChanged()
        {
            this.SelectionChanged?.Invoke(this, new SelectionEventArgs(this.IsSelected));
        }

        private void OnPartitionMouseEvent(EventHandler<PartitionEventArgs> partitionEvent, int index)
        {
            partitionEvent?.Invoke(this, new PartitionEventArgs(index));
        }

        /// <summary>
        /// Walks a nested grid tree depth-first. A grid with no children ends the walk; otherwise
        /// its children at positions 1 and 2 are visited as grids, and then the grid's second
        /// column is collapsed to zero size, or its second row when it has no columns.
        /// </summary>
        private void RemovePartitionSplitter(Grid grid)
        {
            try
            {
                if (grid.Children.Count == 0)
                {
                    return;
                }

                // A child that is not a Grid, or fewer than three children, makes this throw; the
                // catch logs it, and this grid's own column or row then stays as it was.
                this.RemovePartitionSplitter((Grid)grid.Children[1]);
                this.RemovePartitionSplitter((Grid)grid.Children[2]);

                if (grid.ColumnDefinitions.Count > 0)
                {
                    grid.ColumnDefinitions[1].Width = new GridLength(0);
                }
                else
                {
                    grid.RowDefinitions[1].Height = new GridLength(0);
                }
            }
            catch (Exception e)
            {
                _logger?.LogException(e);
            }
        }

        #endregion
    }
}
