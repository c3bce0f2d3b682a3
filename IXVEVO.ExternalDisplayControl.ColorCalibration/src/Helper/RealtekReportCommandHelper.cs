/*
 * Builds outgoing command packets: a fixed four-byte prefix, then the command type byte, then an
 * optional command code byte and any parameter bytes, in that order. Each append builds a new
 * array one byte longer and replaces the caller's array through the ref parameter.
 */
using static IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using System.Linq;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    internal class RealtekReportCommandHelper : IReportCommandHelper
    {
        public byte[] GetGenericDataCommand(CommandType commandType, CommandCode? commandCode = null, byte[] commandParameter = null)
        {
            byte[] bytes = GetDefaultPacketBytes(commandType);

            if (commandCode != null)
            {
                // A null code adds nothing, so the packet can end right after the type byte.
                AppendByte((byte)commandCode, ref bytes);
            }

            if (commandParameter != null)
            {
                AppendBytes(commandParameter, ref bytes);
            }
            return bytes;
        }

        private byte[] GetDefaultPacketBytes(CommandType commandType)
        {
            byte[] bytes = { 0x03, 0xF9, 0xF1, 0x50 };
            AppendByte((byte)commandType, ref bytes);

            return bytes;
        }

        private void AppendByte(byte b, ref byte[] bytes)
        {
            bytes = bytes.Append(b).ToArray();
        }

        private void AppendBytes(byte[] source, ref byte[] target)
        {
            foreach (byte b in source)
            {
                AppendByte(b, ref target);
            }
        }
    }
}
