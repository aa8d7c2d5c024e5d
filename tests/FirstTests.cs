using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using NAudio.Wave;
using Xunit;

namespace Zenrator.Tests
{
    public class FirstTests
    {
        [Fact]
        public void LoadListsTheSoundCardsDevicesAndRecommendsOnlyLoopbacks()
        {
            string card = Path.GetTempFileName();
            // Each line is "device: line"; only the Stereo Mix entry is expected to gain the
            // Recommended suffix.
            File.WriteAllText(card, "Stereo Mix (stand-in): Line In\nHD Audio Input (stand-in): Microphone\n");
            Environment.SetEnvironmentVariable("STANDIN_SOUNDCARD", card);
            Ui.Host(true);
            try
            {
                using (var first = new First(new Login()))
                {
                    first.Show();
                    // Listed names drop the parenthesised part and the line name.
                    Assert.Equal(new[] { "Stereo Mix (Recommended)", "HD Audio Input" }, Ui.Items(Ui.Get<ComboBox>(first, "cbMixers")));
                    // Two devices were written, so two are expected.
                    Assert.Equal(2, first.LoadComboSettings2());
                }
            }
            finally
            {
                // Cleared before the file is deleted so later tests see the default device list.
                Environment.SetEnvironmentVariable("STANDIN_SOUNDCARD", null);
                File.Delete(card);
            }
        }

        [Theory]
        [InlineData(false, "Error code 1007", true)]
        [InlineData(true, "Success!", false)]
        public void WithoutTheResamplerLoadRegistersItOrReports1007AndTheFirstPromptSaysWhichOnce(bool regsvr32, string loadMessage, bool noCompression)
        {
            Ui.Host(false);
            string path = Environment.GetEnvironmentVariable("PATH");
            string bin = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "regsvr32")).FullName;
            if (regsvr32)
            {
                // Registers as the real one does: the resampler's CLSID key, here in Mono's registry.
                File.WriteAllText(Path.Combine(bin, "regsvr32.exe"), "#!/bin/sh\nmkdir -p '/etc/mono/registry/ClassesRoot/clsid/{f447b69e-1884-4a7e-8055-346f74d6edb3}'\n");
                // The script is started directly, so without the execute bit regsvr32 would fail
                // to start.
                Process.Start("chmod", "+x " + Path.Combine(bin, "regsvr32.exe")).WaitForExit();
                // Prepended so this regsvr32 is found before any other on PATH.
                Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
            }
            try
            {
                using (var dialogs = new Dialogs(text => DialogResult.OK))
                using (var first = new First(new Login()))
                {
                    first.Show();
                    // Entering twice checks the prompt appears only once: the load message plus
                    // one prompt make exactly two dialogs.
                    Ui.Call(first, "OnMouseEnter", EventArgs.Empty);
                    Ui.Call(first, "OnMouseEnter", EventArgs.Empty);
                    Assert.Equal(2, dialogs.Texts.Count);
                    Assert.Contains(loadMessage, dialogs.Texts[0]);
                    // Only the unregistered case warns that audio compression is unsupported.
                    Assert.Equal(noCompression, dialogs.Texts[1].Contains("does not support audio compression"));
                }
            }
            finally
            {
                // PATH is restored before the directory holding regsvr32 is removed.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(bin, true);
            }
        }

        [Fact]
        public void PickingADeviceListsItsLinesAndADeviceWithoutLinesGivesDefault()
        {
            Ui.Host(true);
            using (var first = new First(new Login()))
            {
                first.Show();
                var devices = Ui.Get<ComboBox>(first, "cbMixers");
                var lines = Ui.Get<ComboBox>(first, "lbMixers");
                var test = Ui.Get<Button>(first, "bTest");
                Assert.Equal(new[] { "HD Audio Input", "USB Microphone" }, Ui.Items(devices));

                devices.SelectedIndex = 0;
                Assert.Equal(new[] { "Stereo Mix (Recommended)", "Microphone", "Line In" }, Ui.Items(lines));
                // Test stays disabled until a line is chosen.
                Assert.False(test.Enabled);
                lines.SelectedIndex = 1;
                Assert.Equal("Microphone", first.source);
                Assert.True(test.Enabled);

                // A device with no lines gets a single Default entry, the source falls back to
                // Zenrator and Test enables at once.
                devices.SelectedIndex = 1;
                Assert.Equal(new[] { "Default" }, Ui.Items(lines));
                Assert.Equal("Zenrator", first.source);
                Assert.True(test.Enabled);
            }
        }

        [Fact]
        public void TestRecordsConvertsTo8000HzAndYesSavesTheChoices()
        {
            Ui.Host(true);
            // The tone is 8 seconds, longer than the roughly 5-second take checked below.
            Environment.SetEnvironmentVariable("STANDIN_LINE_IN", Tone(1000));
            try
            {
                using (var dialogs = new Dialogs(text => DialogResult.Yes))
                {
                    var first = new First(new Login());
                    first.Show();
                    Ui.Get<ComboBox>(first, "cbMixers").SelectedIndex = 0;
                    Ui.Get<ComboBox>(first, "lbMixers").SelectedIndex = 0;
                    // Read before the click, because after a Yes the form disposes itself.
                    string take = Ui.Get<string>(first, "uFilename");
                    string converted = Ui.Get<string>(first, "cFilename");
                    Ui.Get<Button>(first, "bTest").PerformClick();

                    // Disposal comes only after recording, conversion, the Yes answer and saving,
                    // so this waits for all of them.
                    Assert.True(Ui.PumpUntil(() => first.IsDisposed));
                    Assert.Equal(new[] { "Can you hear the recorded clip?" }, dialogs.Texts);
                    Assert.StartsWith(new Functions().FileCheck(), take);
                    using (var reader = new WaveFileReader(take))
                    {
                        Assert.Equal(new WaveFormat(48000, 16, 1), reader.WaveFormat);
                        Assert.InRange(reader.TotalTime.TotalSeconds, 4, 6);
                    }
                    using (var reader = new WaveFileReader(converted))
                    {
                        Assert.Equal(new WaveFormat(8000, 16, 1), reader.WaveFormat);
                        // A 1000 Hz tone survives 48000 to 8000 Hz, a factor of 6, since it stays
                        // below the 4000 Hz Nyquist limit.
                        Assert.InRange(Frequency(reader), 950, 1050);
                    }
                    AssertSaved("Stereo Mix", 0);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("STANDIN_LINE_IN", null);
            }
        }

        [Fact]
        public void TestOnADeviceWithoutLinesRecordsAndNoDeletesBothFilesAndResets()
        {
            Ui.Host(true);
            string take = null;
            string converted = null;
            bool recorded = false;
            using (var dialogs = new Dialogs(text =>
            {
                // Checked while the question is open: both files must exist then, and No deletes
                // them afterwards.
                recorded = File.Exists(take) && File.Exists(converted);
                return DialogResult.No;
            }))
            using (var first = new First(new Login()))
            {
                first.Show();
                var devices = Ui.Get<ComboBox>(first, "cbMixers");
                var label = Ui.Get<Label>(first, "label2");
                devices.SelectedIndex = 1;
                take = Ui.Get<string>(first, "uFilename");
                converted = Ui.Get<string>(first, "cFilename");
                Ui.Get<Button>(first, "bTest").PerformClick();

                // Waits for the label reset too, since handling No continues after the dialog
                // returns.
                Assert.True(Ui.PumpUntil(() => dialogs.Texts.Count == 1 && label.Text == "Audio Test"));
                Assert.True(recorded);
                Assert.False(File.Exists(take));
                Assert.False(File.Exists(converted));
                Assert.True(devices.Enabled);
                Assert.False(Ui.Get<Button>(first, "bTest").Enabled);
                // No must leave no Source setting.
                Assert.Null(Ui.Setting("Source"));
            }
        }

        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 1)]
        public void SaveStoresTheChoicesAndTheCloseStoresTheResamplerState(bool resamplerRegistered, int resample)
        {
            Ui.Host(resamplerRegistered);
            using (new Dialogs(text => DialogResult.OK))
            {
                var login = new Login();
                var first = new First(login);
                first.Show();
                Ui.Get<ComboBox>(first, "cbMixers").SelectedIndex = 0;
                Ui.Get<ComboBox>(first, "lbMixers").SelectedIndex = 2;
                Ui.Get<Button>(first, "button1").PerformClick();

                Assert.True(first.IsDisposed);
                Assert.True(login.Visible);
                // With the resampler registered Resample is 0, otherwise 1.
                AssertSaved("Line In", resample);
                login.Close();
            }
        }

        [Fact]
        public void HelpReports1008WhenNoBrowserOpens()
        {
            Ui.Host(true);
            using (var dialogs = new Dialogs(text => DialogResult.OK))
            using (var first = new First(new Login()))
            {
                first.Show();
                Ui.Get<Button>(first, "bHelp").PerformClick();
                // Exactly one 1008 dialog is expected when the help page cannot be opened.
                Assert.Single(dialogs.Texts, text => text.Contains("Error code 1008"));
            }
        }

        /// <summary>
        /// Mixer keeps the full device name with its parenthesised part, unlike the list entry.
        /// </summary>
        private static void AssertSaved(string source, int resample)
        {
            Assert.Equal(source, Ui.Setting("Source"));
            Assert.Equal("HD Audio Input (stand-in)", Ui.Setting("Mixer"));
            Assert.Equal(0, Ui.Setting("DeviceID"));
            Assert.Equal(1, Ui.Setting("Alerts"));
            Assert.Equal(resample, Ui.Setting("Resample"));
            Assert.Equal(0, Ui.Setting("Twitter"));
        }

        // A line-in signal in the recording's format: a sine of the given frequency, 8 seconds long.
        private static string Tone(int hertz)
        {
            // A fixed name, so each call overwrites the previous tone.
            string file = Path.Combine(Path.GetTempPath(), "tone.wav");
            using (var writer = new WaveFileWriter(file, new WaveFormat(48000, 16, 1)))
            {
                for (int i = 0; i < 48000 * 8; i++)
                {
                    // Amplitude 0.5 leaves headroom; sample i falls at time i/48000 seconds.
                    writer.WriteSample((float)(0.5 * Math.Sin(2 * Math.PI * hertz * i / 48000)));
                }
            }
            return file;
        }

        private static double Frequency(WaveFileReader reader)
        {
            var bytes = new byte[reader.Length];
            reader.Read(bytes, 0, bytes.Length);
            int crossings = 0;
            // Steps two bytes, one 16-bit mono sample, comparing each sample's sign with the one
            // before.
            for (int i = 2; i < bytes.Length; i += 2)
            {
                if ((BitConverter.ToInt16(bytes, i - 2) < 0) != (BitConverter.ToInt16(bytes, i) < 0)) crossings++;
            }
            // A sine crosses zero twice per cycle: 8000 crossings over 4 seconds give 1000 Hz.
            return crossings / 2.0 / reader.TotalTime.TotalSeconds;
        }
    }
}
