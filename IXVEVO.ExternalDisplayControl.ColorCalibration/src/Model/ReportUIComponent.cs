/*
 * Describes one UI element of a report. It holds the element's type and parallel lists of values,
 * titles and descriptions.
 */
using System;
using System.Collections.Generic;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Model
{
    public class ReportUIComponent
    {
        public Type ComponentType { get; set; }

        public List<int> ComponentValue { get; set; }

        public List<string> ComponentTitle { get; set; }

        public List<string> ComponentDescription { get; set; }

        /// <summary>
        /// Marks whether this component should be shown as several cards instead of one.
        /// </summary>
        public bool IsMultiCard { get; set; }
    }
}
