/*
 * Declares the contract for splitting a display's desktop into partitions, with most members keyed
 * by a monitor serial number string. Implementers set standard or custom layouts, read them back,
 * manage partition windows and a shift-key flag, and move app windows into partition rectangles.
 * Dropped windows are reported through OnWindowDropped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using IXVEVO.DesktopPartition.Interfaces;
using IXVEVO.DesktopPartition.Interop.EventHooks;
using IXVEVO.DesktopPartition.Model;

namespace IXVEVO.ExternalDisplayControl.DesktopPartition.Interfaces
{
    public interface IDesktopPartitionHandler
    {
        void InitializeDesktopPartitionSettings();
        /// <summary>
        /// Called When partition changes/ Configurations changes
        /// </summary>
        void SetPartition(string serialNumber, int partitionId, Rect rect);

        /// <summary>
        /// Called At program start and Display topology changes.
        /// Setting same display configuration for rest displays
        /// </summary>
        void SetCommonPartition(string serialNumber, int partitionId, Rect rect);
        void AddPartitionWindows(Rect rect, string serialNumber);
        void RemovePartitionWindows(bool onlyHide = false);
        void DisablePartition(string serialNumber);
        bool IsShiftKeyEnabled();
        void SetShiftKeyStatus(bool onOffStatus);
        /// <summary>
        /// A custom layout comes either as partition objects with the actual height and width, or
        /// as a byte array with a ulong ID.
        /// </summary>
        bool SetCustomPartition(string serialNumber, Rect rect, List<IPartition> partitions, double actualHeight, double actualWidth);
        bool SetCustomPartition(string serialNumber, Rect rect, byte[] partitions, ulong ID);
        void SetPartitionRect(Rect rect, string serialNumber);
        List<List<IPartition>> GetSupportedStandardDesktopPartitions();

        List<IPartition> GetPartition(string serialNumber, out bool custom);
        /// <summary>
        /// The custom flag tells whether the returned layout is custom; this overload also returns
        /// the ulong ID that DeleteCustomPartition takes.
        /// </summary>
        List<IPartition> GetPartition(string serialNumber, out bool custom, out ulong ID);
        void UpdateTheme(bool IsLight);
        bool DeleteCustomPartition(string serialNumber, ulong ID);
        List<ICustomPartition> GetCustomDesktopPartitions(string serialNumber);

        event DragDropEventDelegate OnWindowDropped;
        /// <summary>
        /// This overload works on a single window handle at a given DPI, returning its rect model
        /// with its title and partition unique id.
        /// </summary>
        PartitionRectModel RemovePartitionWindows(IntPtr hwnd, int currentDpi, out StringBuilder windowtitle, out string partitionUniqueId);
        string CheckandGetMonitorSerialNo(int x, int y);

        void GetDesktopWindowHandlesAndTitles();

        bool MoveAppToPartition(string appName, PartitionRectModel rect, int currentDpi);

        void ShowMonitorPreview(Rect rect);
    }
}
