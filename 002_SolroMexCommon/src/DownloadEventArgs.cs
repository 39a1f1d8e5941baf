/*
 * Carries received and total byte counts and the received bytes for an event.
 */
using System;

namespace SolroMex.Common
{
    public class DownloadEventArgs : EventArgs
    {
     public int BytesReceived { get; set; }
     public int TotalBytes { get; set; }
     public byte[] ReceivedData { get; set; }
     public DownloadEventArgs() {
    }
    }
}
