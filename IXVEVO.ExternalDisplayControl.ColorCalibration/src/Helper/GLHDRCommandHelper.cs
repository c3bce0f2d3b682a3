/*
 * Builds and sends HDR-specific command packets to the monitor as a subclass of GLCommandHelper;
 * GLCommandHelperInstance.SetHdrCommandHelper creates it and then calls its Initialize. Every
 * method follows one pattern: CreateTxBuffer sizes a packet, bytes are written from
 * FieldOffset.Command onward (often 0xe0 followed by a subcommand byte), and SendCommand's boolean
 * result becomes Status.Success or Status.Failure. Most commands pass HDRDelay to SendCommand,
 * ShowHDRColor passes the shorter HDRColorDelay, and the luminance, gamma and panel-info uploads
 * use the overload without a delay argument. Multi-byte values go high byte first, except in the
 * panel-info payload, which uses BitConverter's byte order.
 */
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Text;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    public class GLHDRCommandHelper : GLCommandHelper
    {
        /// <summary>
        /// Delay passed to SendCommand by the mode and state commands: HDR run, demo mode, color
        /// bypass, pattern, save, backlight and recall.
        /// </summary>
        private const int HDRDelay = 5000;
        /// <summary>
        /// Shorter delay used only by ShowHDRColor.
        /// </summary>
        private const int HDRColorDelay = 1000;

        /// <summary>
        /// Parameterless so GLCommandHelperInstance can construct it directly; it hands the shared
        /// CalibrationLogger logger to the base class.
        /// </summary>
        public GLHDRCommandHelper() : base(CalibrationLogger.Instance.Logger)
        { }

        /// <summary>
        /// Enable disable HDR for mode switching.
        /// </summary>
        /// <param name="isEnable">true to enable.</param>
        /// <returns>Success or failure.</returns>
        internal Status EnableDisableHDRRun(bool isEnable)
        {
            this.logger.WriteLog(EventLevel.Informational, "GLHDRCommandHelper:EnableDisableHDRRun:  " + (isEnable ? "Enable" : "Disbale"));
            // Writing starts at the command field; each write post-increments the offset except
            // the last one, so the offset ends on the final byte written.
            int offset = (int)FieldOffset.Command;
            const int length = 8;
            byte[] txBuffer = CreateTxBuffer(length);

            txBuffer[offset++] = 0xe0;
            txBuffer[offset++] = 0x22;
            // The flag byte is 1 to enable and 0 to disable; the demo-mode, pattern and backlight
            // commands use the same encoding.
            txBuffer[offset] = (byte)(isEnable ? 1 : 0);

            // Failure is only logged and reported as Status.Failure; there is no retry, and the
            // monitor's HDR state is left as the device left it.
            if (!this.SendCommand(txBuffer, HDRDelay))
            {
                this.logger.WriteLog(EventLevel.Warning, "GLHDRCommandHelper:EnableDisableHDRRun: Failed! ");
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Enable disable HDR demo mode for mode switching.
        /// </summary>
        /// <param name="isEnable">true to enable.</param>
        /// <returns>Success or failure.</returns>
        internal Status EnableDisableHDRDemoMode(bool isEnable)
        {
            this.logger.WriteLog(EventLevel.Informational, "GLHDRCommandHelper:EnableDisableHDRDemoMode: " + (isEnable ? "EnableHDRDemoMode" : "DisableDemomMode") + " ");
            int offset = (int)FieldOffset.Command;
            const int length = 8;
            byte[] txBuffer = CreateTxBuffer(length);

            txBuffer[offset++] = 0xe0;
            txBuffer[offset++] = 0x20;
            txBuffer[offset] = (byte)(isEnable ? 1 : 0);

            if (!this.SendCommand(txBuffer, HDRDelay))
            {
                this.logger.WriteLog(EventLevel.Warning, "GLHDRCommandHelper:EnableDisableHDRDemoMode: Failed! ");
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Implementation of SetColorBypass.
        /// </summary>
        /// <returns>Success or failure.</returns>
        internal Status SetColorBypass()
        {
            this.logger.WriteLog(EventLevel.Informational, "GLHDRCommandHelper:SetColorBypass: start ");
            int offset = (int)FieldOffset.Command;
            const int length = 6;
            byte[] txBuffer = CreateTxBuffer(length);

            // This packet carries only a single command byte and no parameters, which is why its
            // buffer length is 6 rather than 8.
            txBuffer[offset] = 0x08;

            if (!this.SendCommand(txBuffer, HDRDelay))
            {
                this.logger.WriteLog(EventLevel.Warning, "GLHDRCommandHelper:SetColorBypass: Failed! ");
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Method to Enbale/Disable pattern,pattern blended to DICOM
        /// </summary>
        /// <param name="pattern">pattern to enable/disable.</param>
        /// <param name="isEnable">Enable(true) or Disable(false).</param>
        /// <returns>Success or Failure.</returns>
        internal Status EnableDisablePattern(byte pattern, bool isEnable)
        {
            this.logger.WriteLog(EventLevel.Informational, "GLHDRCommandHelper:EnableDisableThreePercentagePattern: " + (isEnable ? "Enable" : "Disable") + " ");
            int offset = (int)FieldOffset.Command;
            const int length = 8;
            byte[] txBuffer = CreateTxBuffer(length);

            // Unlike the 0xe0 commands, this packet puts the enable flag before the pattern byte,
            // so the argument order in the packet differs from the method's parameter order.
            txBuffer[offset++] = 0xb6;//command
            txBuffer[offset++] = (byte)(isEnable ? 1 : 0);//enable/disable
            txBuffer[offset] = pattern;//pattern

            if (!this.SendCommand(txBuffer, HDRDelay))
            {
                this.logger.WriteLog(EventLevel.Warning, "GLHDRCommandHelper:EnableDisableThreePercentagePattern: Failed! ");
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Implementation of ShowHDRColor.
        /// </summary>
        /// <returns>Success or failure.</returns>
        internal Status ShowHDRColor(ushort red, ushort green, ushort blue)
        {
            int offset = (int)FieldOffset.Command;
            const int length = 12;
            byte[] txBuffer = CreateTxBuffer(length);

            // Each 16-bit channel is split high byte first; for example, red = 0x03FF is written
            // as 0x03 and then 0xFF.
            txBuffer[offset++] = 0xb7;
            txBuffer[offset++] = CalibrationHelper.HighByteOfWord(red);
            txBuffer[offset++] = CalibrationHelper.LowByteOfWord(red);
            txBuffer[offset++] = CalibrationHelper.HighByteOfWord(green);
            txBuffer[offset++] = CalibrationHelper.LowByteOfWord(green);
            txBuffer[offset++] = CalibrationHelper.HighByteOfWord(blue);
            txBuffer[offset] = CalibrationHelper.LowByteOfWord(blue);

            // Uses HDRColorDelay rather than HDRDelay, and does not log a failure.
            if (!this.SendCommand(txBuffer, HDRColorDelay))
            {
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Implementation if SelecctPanelLuminance.
        /// </summary>
        /// <param name="luminance">Luminance to be selected.</param>
        /// <returns>Outcome as status.</returns>
        public override Status SetPanelLuminance(ushort luminance)
        {
            // Overrides the base luminance command. The value is sent high byte first, so 400 is
            // written as 0x01 and then 0x90, and the delay-less SendCommand overload is used.
            int offset = (int)FieldOffset.Command;
            const int length = 8;
            byte[] txBuffer = CreateTxBuffer(length);

            txBuffer[offset++] = 0x10;
            txBuffer[offset++] = CalibrationHelper.HighByteOfWord(luminance);
            txBuffer[offset] = CalibrationHelper.LowByteOfWord(luminance);

            if (!this.SendCommand(txBuffer))
            {
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Upload HDR panel gamma.
        /// </summary>
        /// <param name="panelGamma">Panel gamma.</param>
        /// <returns>Success/failed.</returns>
        internal Status UploadHDRPanelGamma(ushort[] panelGamma, byte channel)
        {
            // The payload is a fixed 2048 bytes, or 1024 ushort entries, so panelGamma must hold
            // at least 1024 values whatever its actual length is.
            ushort totalLength = 2048;
            int start = 0;
            int index = 0;
            byte hdrcontrol = 0xe0;
            byte hdrOSDCommand = 0x24;
            while (totalLength > 0)
            {
                // Each chunk carries at most MaxLutPayload bytes. For example, with a limit of
                // 512, four chunks are sent with byte start indices 0, 512, 1024 and 1536.
                ushort length = Math.Min(totalLength, MaxLutPayload);
                int offset = (int)FieldOffset.Command;
                // The buffer holds the chunk payload plus 11 bytes of framing and header.
                byte[] txBuffer = CreateTxBuffer((ushort)(length + 11));
                int startIndex = start * MaxLutPayload;
                txBuffer[offset++] = hdrcontrol;
                txBuffer[offset++] = hdrOSDCommand;
                txBuffer[offset++] = channel;
                // The chunk byte count is stored in a single byte, and the start index that
                // follows is a 16-bit byte offset into the whole table.
                txBuffer[offset++] = (byte)length;
                txBuffer[offset++] = CalibrationHelper.HighByteOfWord((ushort)startIndex);
                txBuffer[offset++] = CalibrationHelper.LowByteOfWord((ushort)startIndex);

                // Each ushort takes two bytes, so a chunk of length bytes carries length / 2
                // entries. The index value persists across chunks, so entries are consumed in
                // order.
                for (int i = 0; i < (length / 2); i++)
                {
                    txBuffer[offset++] = CalibrationHelper.HighByteOfWord(panelGamma[index]);
                    txBuffer[offset++] = CalibrationHelper.LowByteOfWord(panelGamma[index++]);
                }

                // The upload stops at the first failed chunk and returns Failure; any chunks
                // already sent are not rolled back.
                if (!this.SendCommand(txBuffer))
                {
                    return Status.Failure;
                }

                totalLength -= length;
                start++;
            }

            return Status.Success;
        }

        /// <summary>
        /// Send command to Save HDR Adjustment.
        /// </summary>
        /// <returns>Success/failed.</returns>
        internal Status SaveHDRAdjustment()
        {
            int offset = (int)FieldOffset.Command;
            byte command = 0xe0;
            byte subcommand = 0x23;

            const int length = 7;
            byte[] txBuffer = CreateTxBuffer(length);
            // Sends only 0xe0 and the save subcommand, with no parameters.
            txBuffer[offset++] = command;
            txBuffer[offset] = subcommand;


            if (!this.SendCommand(txBuffer, HDRDelay))
            {
                return Status.Failure;
            }
            return Status.Success;
        }

        /// <summary>
        /// Packs ten 32-bit values into the packet: minimum luminance, maximum luminance, then x
        /// and y for primaries 0 to 3. hDRcolorPrimaries must therefore have at least four entries,
        /// or the indexing throws.
        /// </summary>
        internal Status UploadHDRPanelInfo(Primary[] hDRcolorPrimaries, double maxLuminance, double minLuminance)
        {
            byte command = 0xe0;
            byte subcommand = 0x21;
            int offset = (int)FieldOffset.Command;
            const int length = 47;
            byte[] txBuffer = CreateTxBuffer(length);
            txBuffer[offset++] = command;
            txBuffer[offset++] = subcommand;
            

            List<byte> temp = new List<byte>();

            // The casts to uint truncate any fraction, so 1000.7 is sent as 1000. BitConverter
            // emits the four bytes in the platform's byte order, unlike the high-byte-first fields
            // elsewhere in this class.
            temp.AddRange(BitConverter.GetBytes((uint)minLuminance));
            temp.AddRange(BitConverter.GetBytes((uint)maxLuminance));
            temp.AddRange(BitConverter.GetBytes((uint)hDRcolorPrimaries[0].x));
            temp.AddRange(BitConverter.GetBytes((uint)hDRcolorPrimaries[0].y));
            temp.AddRange(BitConverter.GetBytes((uint)hDRcolorPrimaries[1].x));
            temp.AddRange(BitConverter.GetBytes((uint)hDRcolorPrimaries[1].y));
            temp.AddRange(BitConverter.GetBytes((uint)hDRcolorPrimaries[2].x));
            temp.AddRange(BitConverter.GetBytes((uint)hDRcolorPrimaries[2].y));
            temp.AddRange(BitConverter.GetBytes((uint)hDRcolorPrimaries[3].x));
            temp.AddRange(BitConverter.GetBytes((uint)hDRcolorPrimaries[3].y));
            // The 40 payload bytes follow directly after the two header bytes.
            foreach (byte bytes in temp)
            {
                txBuffer[offset++] = bytes;
            }

            // Uses the delay-less SendCommand overload, like the gamma upload.
            if (!this.SendCommand(txBuffer))
            {
                return Status.Failure;
            }
            return Status.Success;
        }

        internal Status EnableDisableMaxHDRBackLight(bool isEnable)
        {
            this.logger.WriteLog(EventLevel.Informational, "GLHDRCommandHelper:EnableDisableMaxHDRBackLight: ");
            int offset = (int)FieldOffset.Command;
            const int length = 8;
            byte[] txBuffer = CreateTxBuffer(length);

            txBuffer[offset++] = 0xe0;
            // The subcommand is written in decimal here; 40 equals 0x28.
            txBuffer[offset++] = 40;
            txBuffer[offset] = (byte)(isEnable ? 1 : 0);

            if (!this.SendCommand(txBuffer, HDRDelay))
            {
                this.logger.WriteLog(EventLevel.Warning, "GLHDRCommandHelper:EnableDisableMaxHDRBackLight: Failed! ");
                return Status.Failure;
            }

            return Status.Success;
        }

        /// <summary>
        /// Send recall Color setting to panel
        /// </summary>
        /// <returns>Success/failed.</returns>
        internal Status RecallColorSettings()
        {
            int offset = (int)FieldOffset.Command;
            byte command = 0xe0;
            byte subcommand = 0x29;

            const int length = 7;
            byte[] txBuffer = CreateTxBuffer(length);
            // Like SaveHDRAdjustment, this is a two-byte packet with no parameters, but it logs a
            // warning when it fails.
            txBuffer[offset++] = command;
            txBuffer[offset] = subcommand;


            if (!this.SendCommand(txBuffer, HDRDelay))
            {
                this.logger.WriteLog(EventLevel.Warning, "GLHDRCommandHelper:RecallColorSettings: Failed! ");
                return Status.Failure;
            }

            return Status.Success;
        }
    }
}
