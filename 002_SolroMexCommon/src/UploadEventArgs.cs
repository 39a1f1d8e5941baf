/*
 * Carries upload progress, as bytes sent and total bytes, to event handlers.
 */
using System;

namespace SolroMex.Common
{
    public class UploadEventArgs : EventArgs
    {
     public int BytesSent { get; set; }
     public int TotalBytes { get; set; }
     public UploadEventArgs() { 
    }
    }
}
