/*
 * Draws a grid of partitions as bordered rectangles inside a WPF grid, and lets the user toggle
 * the whole control's selection by clicking it. Partitions arrive through the Partitions setter or
 * through Deserialize. AddPartition collects them into _partitions and grows _rows and _columns to
 * fit, and ShowPartitions then rebuilds equal star-sized rows and columns with one rectangle per
 * partition, stored in _rectangles in the same order. Several methods look a rectangle up as
 * _rectangles[partition.Index], so each partition's Index must equal its position in the list.
 * Serialize and Deserialize use an 8-byte ID followed by eight 32-bit fields per partition, and
 * IsEqual compares everything after the ID.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using IXVEVO.DesktopPartition.Helper;
using IXVEVO.DesktopPartition.Interfaces;
using IXVEVO.DesktopPartition.Model;
using IXVEVO.ExternalControl.Log;
using Application = System.Windows.Application;
using Orientation = System.Windows.Controls.Orientation;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;
using Image = System.Windows.Controls.Image;
using Partition = IXVEVO.DesktopPartition.Model.Partition;

namespace IXVEVO.DesktopPartition.Controls
{
    /// <summary>
    /// Interaction logic for PartitionControl.xaml
    /// </summary>
    public partial class PartitionControl : IPartitionControl
    {
        #region Fields

        /// <summary>
        /// Holds the partitions in load order. Clear and Deserialize empty it, and the Partitions
        /// setter appends to it.
        /// </summary>
        private readonly List<IPartition> _partitions = new List<IPartition>();
        /// <summary>
        /// One rectangle per partition, filled by AddRectangle while ShowPartitions walks
        /// _partitions, so position i matches _partitions[i].
        /// </summary>
        private readonly List<Rectangle> _rectangles = new List<Rectangle>();

        /// <summary>
        /// Grid size in cells, taken as the largest row plus row span and the largest column plus
        /// column span seen by AddPartition. It only grows until Clear or Deserialize resets it to
        /// zero.
        /// </summary>
        private int _rows;
        private int _columns;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="IsLightTheme">true for applying Light Theme, flase for applying Dark Theme</param>
        public PartitionControl(bool IsLightTheme)
        {
            _logger = PartitionHelper.Instance.Logger;
            _isLightTheme = IsLightTheme;
            try
            {
                InitializeComponent();

                // In each theme the separator and the outer border get the same brush.
                if (_isLightTheme)
                {
                    SeparatorColor = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#333333");
                    OuterColor = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#333333");
                }
                else
                {
                    SeparatorColor = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#EEEEEE");
                    OuterColor = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#EEEEEE");
                }

                // A click is a left-button press and a release on the grid; leaving the grid in
                // between cancels it, as the handlers below show.
                _grid.MouseLeftButtonDown += GridMouseLeftButtonDown;
                _grid.MouseLeftButtonUp += GridMouseLeftButtonUp;
                _grid.MouseLeave += GridMouseLeave;
            }
            catch (Exception e)
            {
                // Any failure here, including one in InitializeComponent, is only logged, so the
                // control can be left without theme brushes or mouse handlers.
                _logger?.LogException(e);
            }
        }

        /// <summary>
        /// Highlights or unhighlights the rectangle of the partition whose Index equals index,
        /// using HighlightColor and HighlightThickness or SeparatorColor and SeparatorThickness.
        /// Nothing changes when no partition has that Index. An Index past the end of _rectangles
        /// throws, and the exception is only logged.
        /// </summary>
        public void SelectPartition(int index, bool select)
        {
            try
            {
                foreach (IPartition partition in _partitions)
                {
                    if (partition.Index != index)
                    {
                        continue;
                    }
                    // _rectangles is indexed by the partition's Index rather than its list
                    // position, which relies on the two being equal.
                    _rectangles[index].Stroke = select ? HighlightColor : SeparatorColor;
                    _rectangles[index].StrokeThickness = select ? HighlightThickness : SeparatorThickness;
                    break;
                }
            }
            catch (Exception e)
            {
                _logger?.LogException(e);
            }
        }

        /// <summary>
        /// Empties both lists and resets the grid size, so the next Partitions assignment starts
        /// from nothing. The drawn grid children and definitions stay until ShowPartitions runs
        /// again. Always returns 0, the new count.
        /// </summary>
        public int Clear()
        {
            _partitions?.Clear();
            _rectangles?.Clear();
            _rows = 0;
            _columns = 0;
            return 0;
        }

        /// <summary>
        /// Maps each partition's cell position and span to pixels inside rect by splitting rect
        /// into _columns equal columns and _rows equal rows, and writes the result to the
        /// partition's Rect. For example, a 1920 by 1080 rect at the origin with 4 columns and 2
        /// rows gives 480 by 540 cells, so a partition at row 1, column 2, spanning 1 row and 2
        /// columns, gets Rect(960, 540, 960, 540).
        /// </summary>
        public void SetPartitionCoordinates(Rect rect)
        {
            try
            {
                double colWidth = rect.Width / _columns;
                double rowHeight = rect.Height / _rows;
                foreach (IPartition partition in _partitions)
                {
                    partition.Rect = new Rect(rect.Left + (partition.Column * colWidth), rect.Top + (partition.Row * rowHeight), partition.ColSpan * colWidth, partition.RowSpan * rowHeight);
                }
            }
            catch (DivideByZeroException e)
            {
                _logger?.LogException(e);
            }
            catch (Exception e)
            {
                _logger?.LogException(e);
            }
        }

        /// <summary>
        /// Writes ID as 8 bytes, then eight 32-bit integers per partition in the order Index, Row,
        /// Column, RowSpan, ColSpan, CategoryID, TileID, PartitionID, all in the machine byte order
        /// used by BitConverter. Three partitions give 8 + 3 × 32 = 104 bytes, and an empty control
        /// gives 8.
        /// </summary>
        public byte[] Serialize()
        {
            List<byte> result = new List<byte>();
            try
            {
                result.AddRange(BitConverter.GetBytes(ID));
                foreach (IPartition partition in _partitions)
                {
                    result.AddRange(BitConverter.GetBytes(partition.Index));
                    result.AddRange(BitConverter.GetBytes(partition.Row));
                    result.AddRange(BitConverter.GetBytes(partition.Column));
                    result.AddRange(BitConverter.GetBytes(partition.RowSpan));
                    result.AddRange(BitConverter.GetBytes(partition.ColSpan));
                    result.AddRange(BitConverter.GetBytes(partition.CategoryID));
                    result.AddRange(BitConverter.GetBytes(partition.TileID));
                    result.AddRange(BitConverter.GetBytes(partition.PartitionID));
                }
            }
            catch (Exception e)
            {
                // On failure, the bytes gathered so far are still returned.
                _logger?.LogException(e);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Reads the layout written by Serialize, replaces the current partitions with it and
        /// redraws through the Partitions setter. Null or empty input leaves everything unchanged.
        /// </summary>
        public void Deserialize(byte[] bytes)
        {
            try
            {
                if (null == bytes || 0 == bytes.Length)
                {
                    return;
                }
                int offset = 0;
                // ID is assigned before any record is parsed, so it changes even if a later record
                // fails to read.
                ID = BitConverter.ToUInt64(bytes, offset);
                offset += 8;
                List<IPartition> partitions = new List<IPartition>();
                // Each pass consumes one 32-byte record. A tail that is not a whole record makes
                // ToInt32 throw partway through. Because that happens before the old list is
                // cleared, the previous partitions and the drawn grid stay as they were.
                while (offset < bytes.Length)
                {
                    int index = BitConverter.ToInt32(bytes, offset);
                    offset += sizeof(int);
                    int row = BitConverter.ToInt32(bytes, offset);
                    offset += sizeof(int);
                    int column = BitConverter.ToInt32(bytes, offset);
                    offset += sizeof(int);
                    int rowspan = BitConverter.ToInt32(bytes, offset);
                    offset += sizeof(int);
                    int colspan = BitConverter.ToInt32(bytes, offset);
                    offset += sizeof(int);
                    int categoryId = BitConverter.ToInt32(bytes, offset);
                    offset += sizeof(int);
                    int tileId = BitConverter.ToInt32(bytes, offset);
                    offset += sizeof(int);
                    int partitionId = BitConverter.ToInt32(bytes, offset);
                    offset += sizeof(int);
                    // The fields are passed to Partition in the same order Serialize wrote them.
                    partitions.Add(new Partition(index, row, column, rowspan, colspan, categoryId, tileId, partitionId));
                }
                // The old list and grid size are reset before the Partitions setter runs because
                // that setter appends and only grows _rows and _columns.
                _partitions.Clear();
                _rows = 0;
                _columns = 0;
                Partitions = partitions;
            }
            catch (Exception e)
            {
                _logger?.LogException(e);
            }
        }

        /// <summary>
        /// Compares bytes with a fresh Serialize output but skips the first 8 bytes, so two layouts
        /// that differ only in ID count as equal. Input of 8 bytes or fewer is never equal, even to
        /// a control with no partitions, whose own output is exactly 8 bytes. A length mismatch is
        /// reported as unequal without comparing any contents.
        /// </summary>
        public bool IsEqual(byte[] bytes)
        {
            try
            {
                if (bytes == null || bytes.Length <= 8)
                {
                    return false;
                }

                byte[] data = Serialize();
                int count = data.Length;
                if (bytes.Length != count)
                {
                    return false;
                }

                for (int i = 8; i < count; i++)
                {
                    if (bytes[i] != data[i])
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                _logger?.LogException(e);
            }

            return true;
        }
        #endregion

        #region back compatible for selection
        /// <summary>
        /// Setting this while IsSelectable is false is ignored and raises no event. Otherwise the
        /// border and every rectangle are painted with SelectedColor when selected, or with the
        /// theme color when not, all at thickness 1. SelectionChanged is raised even when the value
        /// did not change.
        /// </summary>
        [System.ComponentModel.Category("DeskTopPartition Control")]
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (!IsSelectable)
                {
                    return;
                }

                _isSelected = value;
                if (_isSelected)
                {
                    _border.BorderBrush = SelectedColor;
                    foreach (IPartition partition in _partitions)
                    {
                        _rectangles[partition.Index].Stroke = SelectedColor;
                        _rectangles[partition.Index].StrokeThickness = 1;
                    }
                }
                else
                {
                    if (_isLightTheme)
                    {
                        _border.BorderBrush = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#333333");
                        foreach (IPartition partition in _partitions)
                        {
                            _rectangles[partition.Index].Stroke = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#333333");
                            _rectangles[partition.Index].StrokeThickness = 1;
                        }
                    }
                    else
                    {
                        _border.BorderBrush = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#EEEEEE");
                        foreach (IPartition partition in _partitions)
                        {
                            _rectangles[partition.Index].Stroke = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#EEEEEE");
                            _rectangles[partition.Index].StrokeThickness = 1;
                        }
                    }

                }
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// Records that the press began on the grid. GridMouseLeftButtonUp toggles selection only
        /// when this flag is set.
        /// </summary>
        private void GridMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _mouseDown = true;
        }

        /// <summary>
        /// A release toggles IsSelected only after a press on the grid, so a press that started
        /// elsewhere does nothing. The flag is cleared either way.
        /// </summary>
        private void GridMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_mouseDown)
            {
                IsSelected = !IsSelected;
            }

            _mouseDown = false;
        }

        /// <summary>
        /// Leaving the grid with the button held cancels the pending click, so dragging out and
        /// back in before releasing does not toggle the selection.
        /// </summary>
        private void GridMouseLeave(object sender, MouseEventArgs e)
        {
            _mouseDown = false;
        }

        #endregion

        #region IPartitionControl interface implementation

        /// <summary>
        /// Add a partition to the control
        /// </summary>
        /// <param name="index">index of the partition</param>
        /// <param name="row">start row of the partition [0,3]</param>
        /// <param name="column">start column of the parition [0,23]</param>
        /// <param name="rowSpan">number of rows [1, 4]</param>
        /// <param name="colSpan">number of columns [1, 24]</param>
        /// <param name="categoryId">category ID of the partition</param>
        /// <param name="tileId">tile ID of the partition</param>
        /// <param name="partitionId">partition ID of the partition</param>
        /// <returns></returns>
        private int AddPartition(int index, int row, int column, int rowSpan, int colSpan, int categoryId, int tileId, int partitionId)
        {
            Partition partition = new Partition(index, row, column, rowSpan, colSpan, categoryId, tileId, partitionId);
            // The grid grows to cover the furthest edge of any partition. For example, a partition
            // at row 2 with a row span of 2 makes _rows at least 4.
            _partitions.Add(partition);
            //setting total rows and columns
            if (_rows < (row + rowSpan))
            {
                _rows = row + rowSpan;
            }

            if (_columns < (column + colSpan))
            {
                _columns = column + colSpan;
            }

            // The Partitions setter ignores this count.
            return _partitions.Count;
        }

        /// <summary>
        /// Display partitions on the contorl
        /// </summary>
        private void ShowPartitions()
        {
            // Rebuilds the grid from scratch, so calling it again does not duplicate rectangles.
            // _rectangles is emptied along with the grid so that its order keeps matching
            // _partitions.
            _grid.Children.Clear();
            _rectangles.Clear();
            _grid.RowDefinitions.Clear();
            _grid.ColumnDefinitions.Clear();
            // Each grid unit becomes one star-sized row or column, so every cell gets an equal
            // share of the control's size.
            for (int row = 0; row < _rows; row++)
            {// Add rows
                AddRow();
            }

            for (int column = 0; column < _columns; column++)
            {//Add columns
                AddColumn();
            }

            foreach (IPartition rectangle in _partitions)
            {
                // setting position and span for partition
                AddRectangle(rectangle); // add the rectangle to the grid
            }

            // OuterColor and OuterThickness reach the border only here, so later changes to them,
            // such as the red set on hover, show only after the next redraw.
            _border.BorderThickness = new Thickness(OuterThickness);
            _border.BorderBrush = OuterColor;
        }

        private void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, new SelectionEventArgs(IsSelected));// notify the caller
        }

        /// <summary>
        /// First resets the border and every rectangle to the theme color at thickness 1, even when
        /// the control is selected. Only when IsHeighlightCell is set does it then mark the entered
        /// rectangle with HighlightColor and HighlightThickness, take its partition from Tag and
        /// raise PartitionEnter with that partition's Index.
        /// </summary>
        private void Rectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            if (_isLightTheme)
            {
                _border.BorderBrush = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString("#333333");
                foreach (IPartition partition in _partitions)
                {
                    _rectangles[partition.Index].Stroke = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString("#333333");
                    _rectangles[partition.Index].StrokeThickness = 1;
                }
            }
            else
            {
                _border.BorderBrush = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString("#EEEEEE");
                foreach (IPartition partition in _partitions)
                {
                    _rectangles[partition.Index].Stroke = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString("#EEEEEE");
                    _rectangles[partition.Index].StrokeThickness = 1;
                }
            }
            if (!IsHeighlightCell)
            {
                return;
            }

            OuterColor = Brushes.Red;
            Rectangle rectangle = (Rectangle)sender;
            rectangle.Stroke = HighlightColor;
            rectangle.StrokeThickness = HighlightThickness;
            // AddRectangle puts the partition in Tag, and this cast depends on that.
            _partition = rectangle.Tag as IPartition;
            OnPartitionEnter(_partition.Index);
        }

        /// <summary>
        /// Restores the border and all rectangles to SelectedColor when the control is selected, or
        /// to the theme color otherwise, at thickness 1. When IsHeighlightCell is set, the
        /// rectangle being left then gets SeparatorColor and SeparatorThickness, and PartitionLeave
        /// is raised with its Index.
        /// </summary>
        private void Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!_isSelected)
            {
                if (_isLightTheme)
                {
                    _border.BorderBrush = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#333333");
                    foreach (IPartition partition in _partitions)
                    {
                        _rectangles[partition.Index].Stroke = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#333333");
                        _rectangles[partition.Index].StrokeThickness = 1;
                    }
                }
                else
                {
                    _border.BorderBrush = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#EEEEEE");
                    foreach (IPartition partition in _partitions)
                    {
                        _rectangles[partition.Index].Stroke = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#EEEEEE");
                        _rectangles[partition.Index].StrokeThickness = 1;
                    }
                }
            }
            else
            {
                _border.BorderBrush = SelectedColor;
                foreach (IPartition partition in _partitions)
                {
                    _rectangles[partition.Index].Stroke = SelectedColor;
                    _rectangles[partition.Index].StrokeThickness = 1;
                }
            }

            if (!IsHeighlightCell)
            {
                return;
            }

            OuterColor = Brushes.Red;
            Rectangle rectangle = (Rectangle)sender;
            rectangle.Stroke = SeparatorColor;
            rectangle.StrokeThickness = SeparatorThickness;
            _partition = rectangle.Tag as IPartition;
            OnPartitionLeave(_partition.Index);

        }

        private void OnPartitionEnter(int index)
        {
            PartitionEnter?.Invoke(this, new PartitionEventArgs(index));
        }

        private void OnPartitionLeave(int index)
        {
            PartitionLeave?.Invoke(this, new PartitionEventArgs(index));
        }

        private void AddRow()
        {
            RowDefinition rowDefinition = new RowDefinition { Height = new GridLength(1, GridUnitType.Star) };
            _grid.RowDefinitions.Add(rowDefinition);
        }

        private void AddColumn()
        {
            ColumnDefinition columnDefinition = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
            _grid.ColumnDefinitions.Add(columnDefinition);
        }

        /// <summary>
        /// Creates the rectangle for one partition and places it in the grid cells given by its
        /// row, column and spans.
        /// </summary>
        private void AddRectangle(IPartition partition)
        {
            // Tag carries the partition to the mouse handlers. The transparent fill makes the
            // whole interior hit-testable, so MouseEnter and MouseLeave fire anywhere inside the
            // rectangle and not only on its stroke.
            Rectangle rectangle = new Rectangle
            {
                Tag = partition,
                Fill = Brushes.Transparent,
                Stroke = SeparatorColor,
                StrokeThickness = SeparatorThickness
            };
            rectangle.MouseEnter += Rectangle_MouseEnter;
            rectangle.MouseLeave += Rectangle_MouseLeave;
            Grid.SetRow(rectangle, partition.Row);
            Grid.SetRowSpan(rectangle, partition.RowSpan);
            Grid.SetColumn(rectangle, partition.Column);
            Grid.SetColumnSpan(rectangle, partition.ColSpan);
            _grid.Children.Add(rectangle);// add rectangle to the grid
            // Added in the same order in which ShowPartitions walks _partitions.
            _rectangles.Add(rectangle);
        }
        #endregion

        #region properties

        /// <summary>
        /// The partition last entered or left while cell highlighting was on.
        /// </summary>
        private IPartition _partition;
        private bool _isSelected;
        /// <summary>
        /// True between a left press on the grid and the matching release or a mouse leave.
        /// </summary>
        private bool _mouseDown;

        /// <summary>
        /// The constructor replaces this default with the theme color.
        /// </summary>
        [System.ComponentModel.Category("DeskTopPartition Control")]
        public Brush OuterColor { get; set; } = Brushes.White;

        [System.ComponentModel.Category("DeskTopPartition Control")]
        public int OuterThickness { get; set; } = 1;

        [System.ComponentModel.Category("DeskTopPartition Control")]
        public int SeparatorThickness { get; set; } = 1;

        [System.ComponentModel.Category("DeskTopPartition Control")]
        public Brush HighlightColor { get; set; } = new SolidColorBrush(Color.FromRgb(0, 125, 214));

        [System.ComponentModel.Category("DeskTopPartition Control")]
        public int HighlightThickness { get; set; } = 5;

        [System.ComponentModel.Category("DeskTopPartition Control")]
        public bool IsSelectable { get; set; } = true;

        [System.ComponentModel.Category("DeskTopPartition Control")]
        public Brush SelectedColor { get; set; } = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString("#FF007DD6");

        #endregion

        #region event

        public event EventHandler<SelectionEventArgs> SelectionChanged;
        public event EventHandler<PartitionEventArgs> PartitionEnter;
        public event EventHandler<PartitionEventArgs> PartitionLeave;

        /// <summary>
        /// The getter returns the live list. The setter does not replace the list: it ignores null,
        /// appends each given partition to the current ones and redraws, so assigning twice without
        /// Clear shows both sets.
        /// </summary>
        [System.ComponentModel.Category("DeskTopPartition Control")]
        public List<IPartition> Partitions
        {
            get
            {
                return _partitions;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (IPartition partition in value)
                {
                    AddPartition(partition.Index, partition.Row, partition.Column, partition.RowSpan, partition.ColSpan, partition.CategoryID, partition.TileID, partition.PartitionID);
                }
                ShowPartitions();
            }
        }

        /// <summary>
        /// Serialize writes this as the first 8 bytes, and IsEqual ignores it.
        /// </summary>
        [System.ComponentModel.Category("DeskTopPartition Control")]
        public ulong ID
        {
            get;
            set;
        }

        [System.ComponentModel.Category("DeskTopPartition Control")]
        public int Count
        {
            get
            {
                return _partitions.Count;
            }
        }

        /// <summary>
        /// Write-only; the value goes straight to _image.Source.
        /// </summary>
        [System.ComponentModel.Category("DeskTopPartition Control")]
        public ImageSource Image { set => _image.Source = value; }

        /// <summary>
        /// Has no default. The constructor sets it from the theme, and it is used for new
        /// rectangles and for unhighlighting.
        /// </summary>
        [System.ComponentModel.Category("DeskTopPartition Control")]
        public Brush SeparatorColor { get; set; }

        [System.ComponentModel.Category("DeskTopPartition Control")]
        public bool IsCustom
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Always reads false, and assignments are discarded.
        /// </summary>
        [System.ComponentModel.Category("DeskTopPartition Control")]
        public bool IsEditable { get => false; set { } }

        /// <summary>
        /// Off by default. When it is on, hovering a rectangle highlights it and raises
        /// PartitionEnter and PartitionLeave.
        /// </summary>
        [System.ComponentModel.Category("DeskTopPartition Control")]
        public bool IsHeighlightCell { get; set; }
        #endregion

        /// <summary>
        /// Can be null; every use goes through ?., so logging is simply skipped then.
        /// </summary>
        private readonly ILogger _logger;

        private readonly bool _isLightTheme;//true for using light theme; false for using dark theme
    }
}
