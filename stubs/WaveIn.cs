// Stand-in for NAudio's WaveIn (winmm.dll with window callbacks), which needs Windows: the devices
// are those of the stand-in sound card (SoundCard.cs), and the signal on the line in is the PCM data
// of the WAV file that STANDIN_LINE_IN names (already in the recording's format), silence when none
// is named or past its end. Like the window-callback WaveIn, it raises its events on the thread that
// started the recording, about every 100 ms.
using System;
using System.Diagnostics;
using System.Windows.Forms;
using StandIn;

namespace NAudio.Wave
{
    public struct WaveInCapabilities
    {
        public string ProductName { get; internal set; }
    }

    public class WaveIn : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };
        private readonly Stopwatch clock = new Stopwatch();
        private WaveFileReader lineIn;
        private long handedOver;

        public WaveIn()
        {
            timer.Tick += (sender, e) => HandOver();
        }

        public event EventHandler<WaveInEventArgs> DataAvailable;

        public event EventHandler<StoppedEventArgs> RecordingStopped;

        public static int DeviceCount => SoundCard.Devices().Count;

        public int DeviceNumber { get; set; }

        public WaveFormat WaveFormat { get; set; } = new WaveFormat(8000, 16, 1);

        public static WaveInCapabilities GetCapabilities(int deviceNumber)
        {
            return new WaveInCapabilities { ProductName = SoundCard.Devices()[deviceNumber].Key };
        }

        public void StartRecording()
        {
            string file = Environment.GetEnvironmentVariable("STANDIN_LINE_IN");
            if (!string.IsNullOrEmpty(file))
            {
                lineIn = new WaveFileReader(file);
            }
            handedOver = 0;
            clock.Restart();
            timer.Start();
        }

        /// <summary>Hands over what is due up to now, then raises RecordingStopped.</summary>
        public void StopRecording()
        {
            timer.Stop();
            HandOver();
            clock.Stop();
            RecordingStopped?.Invoke(this, new StoppedEventArgs());
        }

        // Everything recorded since the last hand-over: the line-in data, zeros (silence) past it.
        private void HandOver()
        {
            long due = (long)(clock.Elapsed.TotalSeconds * WaveFormat.AverageBytesPerSecond);
            due -= due % WaveFormat.BlockAlign;
            var buffer = new byte[due - handedOver];
            handedOver = due;
            int read = 0;
            int count;
            while (lineIn != null && read < buffer.Length && (count = lineIn.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += count;
            }
            DataAvailable?.Invoke(this, new WaveInEventArgs(buffer, buffer.Length));
        }

        public void Dispose()
        {
            timer.Dispose();
            if (lineIn != null)
            {
                lineIn.Dispose();
                lineIn = null;
            }
        }
    }
}
