/*
 * Holds COM objects gathered during setup so they can be released together: Add appends an object,
 * and Dispose calls Marshal.ReleaseComObject on each non-null entry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation
{
    public class ComReleaser : IDisposable
    {
        internal List<object> items = new List<object>();

        public void Add(object obj)
        {
            items.Add(obj);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (object obj in items)
                {
                    if (obj != null)
                    {
                        Marshal.ReleaseComObject(obj);
                    }
                    if (items?.Count == 0)
                    {
                        break;
                    }
                }

                // Emptying the list means a second Dispose releases nothing, and null entries are
                // skipped, so Add(null) is harmless.
                items?.Clear();
            }
        }
    }

}
