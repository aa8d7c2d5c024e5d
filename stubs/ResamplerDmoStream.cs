// Stand-in for NAudio's ResamplerDmoStream (the Windows resampler DMO over COM), which needs
// Windows: the resampling itself is NAudio.Core's WdlResamplingSampleProvider.
using System;
using NAudio.Wave.SampleProviders;

namespace NAudio.Wave
{
    public class ResamplerDmoStream : WaveStream
    {
        private readonly IWaveProvider input;
        private readonly IWaveProvider output;
        private long position;

        public ResamplerDmoStream(IWaveProvider input, WaveFormat outputFormat)
        {
            this.input = input;
            output = new WdlResamplingSampleProvider(input.ToSampleProvider(), outputFormat.SampleRate).ToWaveProvider16();
        }

        public override WaveFormat WaveFormat => output.WaveFormat;

        public override long Length => input is WaveStream stream ? stream.Length * WaveFormat.AverageBytesPerSecond / input.WaveFormat.AverageBytesPerSecond : 0;

        public override long Position
        {
            get { return position; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>The input converted to the output format; 0 once the input is used up.</summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = output.Read(buffer, offset, count);
            position += read;
            return read;
        }
    }
}
