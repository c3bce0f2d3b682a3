/*
 * Shows a preview splitter that follows the mouse across the grid and, on a left click, reports
 * where the split should go. Entering the grid adds splitter columns or rows through
 * PartitionUtils at the pointer position, moving the mouse resizes the first column or row to
 * follow it, and leaving removes everything. FitPoint keeps the position at least PartitionMinSize
 * from each edge of the size recorded on entry. A click stores the fitted point in FromLeft and
 * FromTop before raising Clicked. Changing Orientation while the mouse is inside swaps the preview
 * between columns and rows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Mouse = System.Windows.Input.Mouse;

namespace IXVEVO.DesktopPartition.Controls
{
    /// <summary>
    /// Interaction logic for PartitionSplitterControl.xaml
    /// </summary>
    public partial class PartitionSplitterControl
    {
        #region Fields
        /// <summary>
        /// Set only when the preview was actually shown on entry. The move, leave and click
        /// handlers do nothing while it is false.
        /// </summary>
        private bool _mouseInWindow;
        /// <summary>
        /// The grid size captured on entry, which FitPoint uses as its bounds. It is not refreshed
        /// while the mouse moves.
        /// </summary>
        private Size _gridSize;
        #endregion

        #region Constructor

        public PartitionSplitterControl()
        {
            InitializeComponent();
            _grid.MouseEnter += GridMouseEnter;
            _grid.MouseMove += GridMouseMove;
            _grid.MouseLeave += GridMouseLeave;
            _grid.MouseLeftButtonDown += GridMouseLeftButtonDown;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The fitted pointer position at the last click. Both coordinates are stored whatever the
        /// orientation, and Clicked subscribers read the one they need.
        /// </summary>
        [System.ComponentModel.Category("DeskTopPartition Splitter Control")]
        internal double FromLeft { get; private set; }

        [System.ComponentModel.Category("DeskTopPartition Splitter Control")]
        internal double FromTop { get; private set; }

        private Orientation _orientation = Orientation.Vertical;

        [System.ComponentModel.Category("DeskTopPartition Splitter Control")]
        internal Orientation Orientation
        {
            get => _orientation;
            set
            {
                _orientation = value;
                if (!_mouseInWindow)
                {
                    return;
                }

                // The threshold is PartitionThickness plus twice PartitionMinSize along the axis
                // being split. Below it, the current preview is torn down.
                if ((Orientation == Orientation.Vertical ? _grid.ActualWidth : _grid.ActualHeight) < (PartitionUtils.PartitionThickness + PartitionUtils.PartitionMinSize * 2))
                {
                    // height or width is too small to display partition splitter
                    GridMouseLeave(_grid, null);
                    return;
                }

                // No event argument is available here, so the pointer is read from Mouse. The
                // preview for the other orientation is removed before the new one is added.
                Point pt = Mouse.GetPosition(this);
                var (start, _, _) = FitPoint(pt);
                if (_orientation == Orientation.Vertical)
                {
                    PartitionUtils.RemovePartitionSplitterRows(_grid);
                    PartitionUtils.AddPartitionSplitterColumns(_grid, start.X, false);
                }
                else
                {
                    PartitionUtils.RemovePartitionSplitterColumns(_grid);
                    PartitionUtils.AddPartitionSplitterRows(_grid, start.Y, false);
                }
            }
        }

        #endregion

        #region Mouse Event

        private void GridMouseEnter(object sender, MouseEventArgs e)
        {
            // No preview starts while the left button is already down, such as when dragging in
            // from outside.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                return;
            }

            if ((Orientation == Orientation.Vertical ? _grid.ActualWidth : _grid.ActualHeight) < (PartitionUtils.PartitionThickness + PartitionUtils.PartitionMinSize * 2))
            {
                // height or width is too small to display partition splitter
                return;
            }

            _mouseInWindow = true;

            Point position = e.GetPosition(this);
            // Captured before FitPoint so that clamping uses the grid's current size.
            _gridSize = new Size(_grid.ActualWidth, _grid.ActualHeight);
            var (start, _, _) = FitPoint(position);
            if (Orientation == Orientation.Vertical)
            {
                PartitionUtils.AddPartitionSplitterColumns(_grid, start.X, false);
            }
            else
            {
                PartitionUtils.AddPartitionSplitterRows(_grid, start.Y, false);
            }
        }

        private void GridMouseMove(object sender, MouseEventArgs e)
        {
            if (!_mouseInWindow)
            {
                return;
            }

            Point pt = e.GetPosition(this);
            // While the pointer is within PartitionMinSize of an edge on the split axis, the
            // handler returns early. The splitter then stays where it last was instead of snapping
            // to the limit.
            var (start, widthChanged, heightChanged) = FitPoint(pt);
            if (Orientation == Orientation.Vertical)
            {
                if (widthChanged)
                {
                    return;
                }

                // Resizing the first column to the fitted X moves the preview with the pointer.
                _grid.ColumnDefinitions[0].Width = new GridLength(start.X);
            }
            else
            {
                if (heightChanged)
                {
                    return;
                }

                _grid.RowDefinitions[0].Height = new GridLength(start.Y);
            }
        }

        private void GridMouseLeave(object sender, MouseEventArgs e)
        {
            if (!_mouseInWindow)
            {
                return;
            }

            // Clearing the children and the definitions removes the preview entirely, so the next
            // entry rebuilds it.
            _mouseInWindow = false;
            _grid.Children.Clear();
            _grid.RowDefinitions.Clear();
            _grid.ColumnDefinitions.Clear();
        }

        private void GridMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!_mouseInWindow)
            {
                return;
            }

            Point pt = e.GetPosition(this);
            var (start, _, _) = FitPoint(pt);
            FromLeft = start.X;
            FromTop = start.Y;
            Clicked?.Invoke(this, new EventArgs());

        }

        internal event EventHandler Clicked;

        #endregion

        #region Helper Functions

        /// <summary>
        /// Clamps each coordinate into the range from PartitionMinSize to the _gridSize dimension
        /// minus PartitionMinSize, and reports for each axis whether clamping happened. If
        /// PartitionMinSize were 50 and the width 400, X = 20 would become 50 and X = 380 would
        /// become 350, both with WidthChanged true.
        /// </summary>
        private (Point Start, bool WidthChanged, bool HeightChanged) FitPoint(Point pt)
        {
            Point start = new Point(pt.X, pt.Y);
            bool width = false;
            bool height = false;
            if (start.X < PartitionUtils.PartitionMinSize)
            {
                width = true;
                start.X = PartitionUtils.PartitionMinSize;
            }
            else if (start.X > _gridSize.Width - PartitionUtils.PartitionMinSize)
            {
                width = true;
                start.X = _gridSize.Width - PartitionUtils.PartitionMinSize;
            }

            if (start.Y < PartitionUtils.PartitionMinSize)
            {
                height = true;
                start.Y = PartitionUtils.PartitionMinSize;
            }
            else if (start.Y > _gridSize.Height - PartitionUtils.PartitionMinSize)
            {
                height = true;
                start.Y = _gridSize.Height - PartitionUtils.PartitionMinSize;
            }

            return (start, width, height);
        }

        #endregion
    }
}
