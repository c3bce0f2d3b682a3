/*
 * Reads and writes one-byte audio DSP settings of a monitor, namely noise cancellation and the
 * audio preset, through a HID-to-I2C bridge. Each public getter or setter goes through Read or
 * Write, which wrap a single register transfer in Execute. Execute holds the instance lock, opens
 * the hub, checks the DSP ready register, runs the transfer and then closes the handle. Nothing
 * stays open between calls, so the calls can come in any order.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interop;
using IXVEVO.ExternalDisplayControl.Enumerations;
using System;
using System.Diagnostics.Tracing;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Utilities
{
    /// <summary>
    /// Drives the audio DSP of monitors with a Realtek audio chip over the Realtek USB hub's HID
    /// I2C bridge. Each HidCommand is the register written or read; values are one byte. Every call
    /// opens the first Realtek (VID 0BDA) hub, checks that the DSP is ready and closes the hub again.
    /// </summary>
    internal class RealtekHIDHandler
    {
        /// <summary>
        /// The monitor's I2C address behind the hub, as the calibration helper's packets use it.
        /// </summary>
        private const byte I2CSlaveAddress = 0x6E;

        private readonly ILogger _logger;
        private readonly object _lock = new object();

        public RealtekHIDHandler(ILogger logger)
        {
            _logger = logger;
        }

        public bool GetNoiseCancellation(out bool isEnabled)
        {
            bool result = Read(HidCommand.GetNoiseCancellation, out byte value);
            // Any nonzero byte counts as enabled. On a failed read, isEnabled is false and only
            // the return value shows the failure.
            isEnabled = result && value != 0;
            return result;
        }

        public bool SetNoiseCancellation(bool isEnabled)
        {
            return Write(HidCommand.SetNoiseCancellation, (byte)(isEnabled ? 1 : 0));
        }

        public bool GetAudioPreset(out AudioPreset audioPreset)
        {
            bool result = Read(HidCommand.GetAudioPreset, out byte value);
            // Any byte is cast, even one that matches no AudioPreset member. On failure the value
            // is 0, so audioPreset holds the enum's zero value.
            audioPreset = (AudioPreset)value;
            return result;
        }

        public bool SetAudioPreset(AudioPreset audioPreset)
        {
            return Write(HidCommand.SetAudioPreset, (byte)audioPreset);
        }

        private bool Read(HidCommand command, out byte value)
        {
            byte readValue = 0;
            // An out parameter can't be used inside a lambda, so the value goes through the local
            // readValue and is copied out after Execute returns.
            bool result = Execute(device => ReadRegister(device, command, out readValue));
            value = readValue;
            return result;
        }

        private bool Write(HidCommand command, byte value)
        {
            return Execute(device => WriteRegister(device, command, value));
        }

        private bool Execute(Func<IntPtr, bool> action)
        {
            // The lock makes the whole open, check, transfer and close sequence atomic per
            // instance, so two calls can't interleave their I2C configuration and transfers on the
            // bridge.
            lock (_lock)
            {
                IntPtr device = IntPtr.Zero;
                try
                {
                    device = OpenHub();
                    if (device == IntPtr.Zero)
                    {
                        _logger?.WriteLog(EventLevel.Warning, "RealtekHIDHandler : no Realtek hub found");
                        return false;
                    }
                    // If the ready register can't be read, or it reads 0, the requested action
                    // never runs.
                    if (!ReadRegister(device, HidCommand.GetDspReady, out byte ready) || ready == 0)
                    {
                        _logger?.WriteLog(EventLevel.Warning, "RealtekHIDHandler : audio DSP not ready");
                        return false;
                    }
                    return action(device);
                }
                catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
                {
                    // Only a missing native library or entry point is logged and turned into
                    // false. Any other exception propagates after the finally block closes the
                    // handle.
                    _logger?.LogException(ex);
                    return false;
                }
                finally
                {
                    // This also runs on every early return, so each successfully opened handle is
                    // closed exactly once.
                    if (device != IntPtr.Zero)
                    {
                        RealtekHidComandsAPI.RH_CloseDev(device);
                    }
                }
            }
        }

        private static IntPtr OpenHub()
        {
            int count = 0;
            var devices = new Device_Info[1];
            if (!RealtekHidComandsAPI.RH_ListAllHidDev(ref devices, ref count))
            {
                return IntPtr.Zero;
            }
            foreach (var device in devices)
            {
                // Entries with dwInst 0 are skipped. Only the first entry whose VID matches
                // (ignoring case) is opened, and any further hubs are ignored.
                if (device.dwInst != 0 && ColorCalibration.Helper.Constants.RealtekHubVID.Equals(device.VID, StringComparison.OrdinalIgnoreCase))
                {
                    return RealtekHidComandsAPI.RH_OpenHid(device.dwInst);
                }
            }
            return IntPtr.Zero;
        }

        private static bool ReadRegister(IntPtr device, HidCommand command, out byte value)
        {
            value = 0;
            // The slave address is configured before every transfer. Any nonzero status is treated
            // as failure.
            if (RealtekHidComandsAPI.RH_HidI2CConfig(device, I2CSlaveAddress) != 0)
            {
                return false;
            }
            var buffer = new byte[1];
            // The buffer is pinned so the garbage collector can't move it while native code writes
            // to its address. It is freed in finally, even when the read fails.
            GCHandle pinned = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                if (RealtekHidComandsAPI.RH_HidI2CRead(device, (uint)command, pinned.AddrOfPinnedObject(), 1) != 0)
                {
                    return false;
                }
            }
            finally
            {
                pinned.Free();
            }
            // The value is set only after a successful read, so it stays 0 on every failure path.
            value = buffer[0];
            return true;
        }

        private static bool WriteRegister(IntPtr device, HidCommand command, byte value)
        {
            if (RealtekHidComandsAPI.RH_HidI2CConfig(device, I2CSlaveAddress) != 0)
            {
                return false;
            }
            var buffer = new[] { value };
            GCHandle pinned = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                // A status of 0 from the native write means success.
                return RealtekHidComandsAPI.RH_HidI2CWrite(device, (uint)command, pinned.AddrOfPinnedObject(), 1) == 0;
            }
            finally
            {
                pinned.Free();
            }
        }
    }
}
