using IXVEVO.DesktopPartition.Interfaces;
using System;
using System.Windows;
namespace IXVEVO.DesktopPartition.Model
{
    public class Partition : IPartition

    {
        public Partition()
        {
        }

        public Partition(int index, int row, int column, int rowSpan, int colSpan, int categoryID, int tileID, int partitionID)
        {
            this.Index = index;
            this.Row = row;
            this.Column = column;
            this.RowSpan = rowSpan;
            this.ColSpan = colSpan;
            this.CategoryID = categoryID;
            this.TileID = tileID;
            this.PartitionID = partitionID;
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }
        public int RowSpan { get; set; }
        public int ColSpan { get; set; }
        public int CategoryID { get; set; }
        public int TileID { get; set; }
        public int PartitionID { set; get; }
        public Rect Rect { get; set; }
        public System.Drawing.Rectangle Rectangle
        {
            get
            {
                return new System.Drawing.Rectangle((int)this.Rect.X, (int)this.Rect.Y, (int)this.Rect.Width, (int)this.Rect.Height);
            }
            set
            {
                this.Rect = new Rect(value.X, value.Y, value.Width, value.Height);
            }
        }
    }
}
