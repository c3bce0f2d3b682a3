/*
 * Holds one free-form partition as an index plus a rectangle in the owning control's coordinates.
 * CustomPartitionControl creates these when it adds or deserializes partitions. Only Index and
 * Rect carry data, and both stay writable so layout code can reassign Rect.
 */
using System;
using System.Windows;
using IXVEVO.DesktopPartition;
using IXVEVO.DesktopPartition.Interfaces;

namespace IXVEVO.DesktopPartition.Controls
{
    public class CustomPartition
        : IPartition
    {
        public CustomPartition(int index, Rect rect)
        {
            this.Index = index;
            this.Rect = rect;
        }

        public int Index { get; set; }

        public Rect Rect { get; set; }

        /// <summary>
        /// Row, Column, RowSpan, ColSpan and the three ID getters all throw NotSupportedException,
        /// so code that works through IPartition must not read them for this kind of partition.
        /// </summary>
        public int Row
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public int Column
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public int RowSpan
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public int ColSpan
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public int CategoryID
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public int TileID
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public int PartitionID
        {
            get
            {
                throw new NotSupportedException();
            }
        }
    }
}
