using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IXVEVO.DesktopPartition.Controls;


namespace IXVEVO.DesktopPartition.Interfaces
{
    /// <summary>
    /// A partition layout shown as a grid, with selection, hover events and byte serialization.
    /// </summary>
    public interface IPartitionControl
    {
        /// <summary>
        /// arbitary ID for the control
        /// </summary>
        ulong ID { get; set; }

        /// <summary>
        /// number of partitions
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Set a image as back grounnd for the control
        /// </summary>
        ImageSource Image { set; }

        /// <summary>
        /// Gets or sets the color of the separator
        /// </summary>
        Brush SeparatorColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the outer border
        /// </summary>
        Brush OuterColor { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the outer border in pixels
        /// </summary>
        int OuterThickness { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the separator in pixels
        /// </summary>
        int SeparatorThickness { get; set; }

        /// <summary>
        /// Gets or sets This color will be used for highlighting the selected separator
        /// </summary>
        Brush HighlightColor { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the highlighted separator in pixels
        /// </summary>
        int HighlightThickness { get; set; }

        /// <summary>
        /// Gets or sets The color used to represent the selected state of the control
        /// </summary>
        Brush SelectedColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control can be selected
        /// </summary>
        bool IsSelectable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control is selected
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Indicates whether the partition was customized by user
        /// </summary>
        bool IsCustom { get; }

        /// <summary>
        /// Indicates whether the partition can be modified by using default UI
        /// </summary>
        bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets the collection of partitions managed with in the control
        /// </summary>
        List<IPartition> Partitions { get; set; }

        #region Methods


        /// <summary>
        /// Highlight a certain cell
        /// </summary>
        /// <param name="index">partition index</param>
        /// <param name="select">true = select the partition, flase = release </param>
        /// <returns></returns>
        void SelectPartition(int index, bool select);
        /// <summary>
        /// Clears the collection of partitions (All partitions are removed from the control).
        /// </summary>
        /// <returns>The total count of partitions managed with in the control (always zero).</returns>
        int Clear();

        /// <summary>
        /// Sets the position and dimensions of all partitions (within the container of the specified rectangle).
        /// </summary>
        /// <param name="rect">Specifies the rectangle container of the control.</param>
        /// <returns/>
        void SetPartitionCoordinates(Rect rect);

        /// <summary>
        /// Converts the collection of Partitions to stream of bytes.
        /// </summary>
        /// <returns>Collection of bytes corresponding to Partitions.</returns>
        byte[] Serialize();

        /// <summary>
        /// Constructs the collection of Partitions using the byte stream.
        /// </summary>
        /// <param name="bytes">Collection of bytes.</param>
        void Deserialize(byte[] bytes);

        /// <summary>
        /// Checks if the collection of Partitions is equal to a certain collection of bytes.
        /// </summary>
        /// <param name="bytes">Collection of bytes.</param>
        /// <returns>TRUE: if the bytes correspond to the collection of Partitions. FALSE: if the bytes are different than the collection</returns>
        bool IsEqual(byte[] bytes);

        #endregion

        #region events
        /// <summary>
        /// The event will be raised when the IsSelected changed, set by user or by Clicking on the Control
        /// </summary>
        event EventHandler<SelectionEventArgs> SelectionChanged;
        /// <summary>
        /// Will be raised when the mouse entered into a partition.
        /// </summary>
        event EventHandler<PartitionEventArgs> PartitionEnter;
        /// <summary>
        /// Will be raised when the mouse leaves a partition.
        /// </summary>
        event EventHandler<PartitionEventArgs> PartitionLeave;
        #endregion
    }
}
