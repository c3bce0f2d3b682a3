/*
 * Lists the supported monitor models as an enum with default values counted from zero in
 * declaration order.
 */
using static IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;
using System.Collections.Generic;
using System.Threading;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Monitor
{
    /// <summary>
    /// List of supported Monitor models
    /// </summary>
    public enum MonitorModel
    {
        Z25xs,
        Z27xs,
        HP727pm,
        HP727pu,
        HP727pq,
        HP727pk,
        HP734pm,
        HP738pu,
        HP732xk,
        OMENTranscend32,
        /// <summary>
        /// Has value 10, and inserting a member above it changes that value.
        /// </summary>
        ModelUnknown
    }
}
