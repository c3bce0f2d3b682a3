using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IXVEVO.DesktopPartition.Controls
{
    /// <summary>
    /// Sizes of the partition splitter and the grid layout that shows it: a grid split in three
    /// columns (or rows), the first as wide as the splitter's position, the second holding the
    /// splitter line, the third taking the rest.
    /// </summary>
    internal static class PartitionUtils
    {
        /// <summary>
        /// Width of the splitter line in pixels.
        /// </summary>
        internal const double PartitionThickness = 5;

        /// <summary>
        /// Smallest width or height a partition may have, in pixels.
        /// </summary>
        internal const double PartitionMinSize = 50;

        internal static void AddPartitionSplitterColumns(Grid grid, double position, bool draggable)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(position) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(PartitionThickness) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            UIElement splitter = CreateSplitter(draggable, GridResizeDirection.Columns);
            Grid.SetColumn(splitter, 1);
            grid.Children.Add(splitter);
        }

        internal static void AddPartitionSplitterRows(Grid grid, double position, bool draggable)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(position) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(PartitionThickness) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            UIElement splitter = CreateSplitter(draggable, GridResizeDirection.Rows);
            Grid.SetRow(splitter, 1);
            grid.Children.Add(splitter);
        }

        internal static void RemovePartitionSplitterColumns(Grid grid)
        {
            grid.Children.Clear();
            grid.ColumnDefinitions.Clear();
        }

        internal static void RemovePartitionSplitterRows(Grid grid)
        {
            grid.Children.Clear();
            grid.RowDefinitions.Clear();
        }

        /// <summary>
        /// A draggable splitter resizes the neighbouring columns or rows; otherwise the line only
        /// shows where a click would split.
        /// </summary>
        private static UIElement CreateSplitter(bool draggable, GridResizeDirection direction)
        {
            Brush brush = new SolidColorBrush(Color.FromRgb(0, 125, 214));
            if (draggable)
            {
                return new GridSplitter
                {
                    ResizeDirection = direction,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Stretch,
                    Background = brush
                };
            }

            return new Rectangle { Fill = brush, IsHitTestVisible = false };
        }
    }
}
