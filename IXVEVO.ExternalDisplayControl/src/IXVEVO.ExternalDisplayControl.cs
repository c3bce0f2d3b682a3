/*
 * Declares part of DisplayControls: a parameterless delegate for monitor re-enumeration, a
 * serializable set of predicates over VCP feature objects, and two helpers that turn
 * desktop-partition records into the model's Partition type. Each helper appends to a list it does
 * not create. The caller first assigns that list, then calls one Add method per source partition.
 * It chooses either a full copy of the grid and tile fields or a basic copy of just the index and
 * rectangle.
 */
using IXVEVO.DesktopPartition;
using IXVEVO.DesktopPartition.Interfaces;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Model;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Security.Principal;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using FirmwareUpdate = IXVEVO.ExternalDisplayControl.Interfaces.FirmwareUpdate;
using System.ServiceProcess;

namespace IXVEVO.ExternalDisplayControl
{
    public partial class DisplayControls : IDisplayControls
    {
        /// <summary>
        /// Handlers receive no arguments, so they learn only that re-enumeration happened, not
        /// which monitors changed.
        /// </summary>
        public delegate void MonitorReEnumerationEventHandler();

        [Serializable]
        private sealed partial class FeaturePredicates
        {
            internal bool IsAudioSubFeature(IXVEVO.ExternalDisplayControl.Model.VCPSubFeature feature)
            {
                // True for either of the two audio sub-functions; every other sub-function yields
                // false.
                return feature.SubFeature == IXVEVO.ExternalDisplayControl.Enumerations.VCPSubFunction.AudioRealtek || feature.SubFeature == IXVEVO.ExternalDisplayControl.Enumerations.VCPSubFunction.AudioSynaptec;
            }

            internal bool IsSpeakerVolume(IXVEVO.ExternalDisplayControl.Model.VCPMasterFeature x)
            {
                return x.MasterFeature.Equals(IXVEVO.ExternalDisplayControl.Enumerations.VCPMasterFunction.AudioSpeakerVolume);
            }

            /// <summary>
            /// Matches only the Reset master function; speaker volume and all other master
            /// functions return false here.
            /// </summary>
            internal bool IsReset(IXVEVO.ExternalDisplayControl.Model.VCPMasterFeature x)
            {
                return x.MasterFeature.Equals(IXVEVO.ExternalDisplayControl.Enumerations.VCPMasterFunction.Reset);
            }
        }

        private sealed class PartitionCollector
        {
            /// <summary>
            /// The constructor leaves this null, so a caller must assign a list before either Add
            /// method runs, or Add throws NullReferenceException.
            /// </summary>
            public List<Interfaces.IPartition> partition;

            public PartitionCollector()
            {
            }

            internal void AddFullPartition(IXVEVO.DesktopPartition.Interfaces.IPartition p)
            {
                // Copies every grid and tile field, so the model partition keeps its row, column,
                // spans, category, partition and tile IDs along with index and rectangle.
                partition.Add(new Model.Partition
                {
                    Index = p.Index,
                    CategoryID = p.CategoryID,
                    ColSpan = p.ColSpan,
                    PartitionID = p.PartitionID,
                    Column = p.Column,
                    Rect = p.Rect,
                    Row = p.Row,
                    RowSpan = p.RowSpan,
                    TileID = p.TileID
                });
            }

            internal void AddBasicPartition(IXVEVO.DesktopPartition.Interfaces.IPartition p)
            {
                // Copies only index and rectangle; the remaining model fields keep their default
                // values, for callers that need geometry alone.
                partition.Add(new Model.Partition
                {
                    Index = p.Index,
                    Rect = p.Rect
                });
            }
        }

        /// <summary>
        /// Performs the same mapping as PartitionCollector, appending into its own caller-supplied
        /// list.
        /// </summary>
        private sealed class PartitionCopier
        {
            /// <summary>
            /// Also null after construction; it must be set before AddFullPartition or
            /// AddBasicPartition is called.
            /// </summary>
            public List<Interfaces.IPartition> partition;

            public PartitionCopier()
            {
            }

            internal void AddFullPartition(IXVEVO.DesktopPartition.Interfaces.IPartition p)
            {
                partition.Add(new Model.Partition
                {
                    Index = p.Index,
                    CategoryID = p.CategoryID,
                    ColSpan = p.ColSpan,
                    PartitionID = p.PartitionID,
                    Column = p.Column,
                    Rect = p.Rect,
                    Row = p.Row,
                    RowSpan = p.RowSpan,
                    TileID = p.TileID
                });
            }

            internal void AddBasicPartition(IXVEVO.DesktopPartition.Interfaces.IPartition p)
            {
                partition.Add(new Model.Partition
                {
                    Index = p.Index,
                    Rect = p.Rect
                });
            }
        }
    }
}
