/*
 * Runs a first-time audio setup dialog. It makes sure a resampling component is registered, lists
 * the machine's recording mixers and their input lines, and records a short test while playing a
 * bundled clip. It then converts the take to 8 kHz mono, plays it back and saves the chosen source
 * to the registry. Control passes from FirstLoad (registration and mixer list) to the two
 * combo-box handlers (mixer, then line), then to BTestClick, which records through NAudio's WaveIn
 * or an external record.exe. When the take ends, WaveInRecordingStopped or Process1Exited calls
 * Resample, which starts timer1; its ticks ask whether the clip was heard, then either save the
 * settings and return to the Login form or reset for another try. The handlers share the resample
 * flag, the mixer/source/deviceID choice and the two file paths.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Media;
using Microsoft.Win32;
using System.Diagnostics;
using System.Threading;
using NAudio.Wave;
using CoreAudioApi;
using WaveLib.AudioMixer;
using Zenrator.Properties;

namespace Zenrator
{
    public partial class First : Form
    {
        /// <summary>
        /// Capture endpoints from the Core Audio enumerator, refreshed each time the Vista path
        /// raises their volume.
        /// </summary>
        public MMDeviceCollection Devices;
        /// <summary>
        /// Capture objects for one WaveIn test. They are disposed and nulled when a test ends,
        /// fails or the form closes, and a new test releases any left over from the previous one
        /// first.
        /// </summary>
        private WaveIn waveIn;
        private WaveFileWriter writer;
        /// <summary>
        /// Handle to the resampler's class key; null means the class is not registered, which is
        /// what sets resample to 1.
        /// </summary>
        private RegistryKey resamplerKey;
        /// <summary>
        /// Writable per-user key that stores the chosen settings; FirstLoad creates it if absent,
        /// and every write to it sits inside a try block.
        /// </summary>
        private RegistryKey settingsKey;
        /// <summary>
        /// Full path of RESAMPLEDMO.DLL in the system folder, used as the copy target and as the
        /// regsvr32 argument.
        /// </summary>
        public string documental;
        private readonly SoundPlayer myPlayer = new SoundPlayer();
        /// <summary>
        /// Supplies the base path for the wave files and the Vista check.
        /// </summary>
        private readonly Functions funcs = new Functions();
        /// <summary>
        /// Legacy mixer API wrapper; Recording.DeviceId must be set before UserLines is read, as
        /// LoadLines and BTestClick do.
        /// </summary>
        private Mixers mMixers;
        /// <summary>
        /// Gates the elevation checks, the endpoint volume code and the recorder entry in the mixer
        /// list.
        /// </summary>
        private bool bIsVista;
        public string source;
        public string mixer;
        /// <summary>
        /// 0 when a legacy mixer is chosen and -2 when the recorder entry is chosen; saved as
        /// DeviceID.
        /// </summary>
        public int deviceID;
        /// <summary>
        /// Count of legacy recording mixers, and also the combo index of the recorder entry
        /// appended after them: with two mixers at indices 0 and 1, the recorder sits at index 2,
        /// which equals iNumWavs.
        /// </summary>
        public int iNumWavs;
        /// <summary>
        /// 1 when the resampler class is missing or conversion failed, 0 when it is available; the
        /// int defaults to 0 until FirstLoad or LoadComboSettings2 sets it.
        /// </summary>
        public int resample;
        /// <summary>
        /// Path of the raw 48 kHz take, or of the external recorder's output.
        /// </summary>
        private string uFilename;
        /// <summary>
        /// Path of the 8 kHz converted copy written by Resample.
        /// </summary>
        private string cFilename;
        /// <summary>
        /// Whether the process token is elevated; together with bUAC it decides whether the DLL can
        /// be registered in-process and whether the recorder entry is offered.
        /// </summary>
        public bool bElev;
        /// <summary>
        /// True for the Default or Full elevation types and false for Limited.
        /// </summary>
        public bool bUAC;
        public int Check;
        /// <summary>
        /// Form shown again after settings are saved by Save or by a Yes answer to the test
        /// question; may be null.
        /// </summary>
        private readonly Login login;
        /// <summary>
        /// Background thread playing the test clip; FinishUp aborts it when the form closes.
        /// </summary>
        private Thread _soundThread;
        /// <summary>
        /// Limits the introduction message to the first mouse entry.
        /// </summary>
        private bool _prompted;
        /// <summary>
        /// Counts timer1 ticks after playback starts. At the 500 ms interval set in the designer,
        /// tick 1 falls at 0.5 s, tick 2 at 1 s and tick 8 at 4 s.
        /// </summary>
        private int tick;
        /// <summary>
        /// Keeps the calling Login form so it can be shown again once setup is saved.
        /// </summary>
        public First(Login parent)
        {
            InitializeComponent();
            login = parent;
        }

        /// <summary>
        /// Checks for the resampler class and makes sure the settings key exists. It then builds
        /// the two wave paths, reads elevation state on Vista, tries to register the resampler if
        /// it is missing, and finally counts the recording mixers and fills the mixer combo.
        /// </summary>
        private void FirstLoad(object sender, EventArgs e)
        {
            // Opened read-only; only whether the key exists is tested here.
            resamplerKey = Registry.ClassesRoot.OpenSubKey("CLSID\\{f447b69e-1884-4a7e-8055-346f74d6edb3}");
            // Opened writable (second argument true) because Button1Click, Resample and the timer
            // write to it.
            settingsKey = Registry.CurrentUser.OpenSubKey("Software\\Zenrator LTD\\Mixers", true);
            if (resamplerKey == null)
            {
                resample = 1;
            }
            // The settings key is created here so that the SetValue calls later in the form have a
            // writable target.
            if (settingsKey == null)
            {
                settingsKey = Registry.CurrentUser.CreateSubKey("Software\\Zenrator LTD\\Mixers");
            }
            // The file names are concatenated without a separator, so this result is expected to
            // end with one.
            string path = funcs.FileCheck();
            uFilename = path + "Zenrator.wav";
            cFilename = path + "Zenrator2.wav";
            bIsVista = funcs.IsVista();
            if (bIsVista)
            {
                // Any exception is swallowed; on a first load bElev and bUAC then stay false,
                // which counts as no right to register and no recorder entry.
                try
                {
                    TokenElevationType elevationType = VistaTools.GetElevationType();
                    if (VistaTools.IsElevated() == true) bElev = true;
                    else bElev = false;
                    // Only the three listed token types change bUAC; any other value leaves it
                    // unchanged.
                    switch (elevationType)
                    {
                        case TokenElevationType.TokenElevationTypeDefault:
                            bUAC = true;
                            break;
                        case TokenElevationType.TokenElevationTypeFull:
                            bUAC = true;
                            break;
                        case TokenElevationType.TokenElevationTypeLimited:
                            bUAC = false;
                            break;
                    }
                }
                catch
                {
                }
            }
            // Runs only when the class key was missing; on success resample drops to 0 and is
            // saved.
            if (resample == 1)
            {
                //resample
                documental = Environment.GetFolderPath(Environment.SpecialFolder.System);
                documental += "\\RESAMPLEDMO.DLL";
                try
                {
                    // With UAC rights or elevation the DLL is copied and registered here; a
                    // limited Vista token instead offers to run an external installer. Pre-Vista
                    // systems take the direct route in the else branch.
                    if (bIsVista == true)
                    {
                        if ((bUAC == true) || (bElev == true))
                        {
                            // Copies from the current working directory only when the DLL exists
                            // there and not yet in the system folder, so an existing copy is never
                            // overwritten.
                            if (File.Exists("RESAMPLEDMO.DLL") && !File.Exists(documental))
                            {
                                File.Copy("RESAMPLEDMO.DLL", documental);
                            }
                            // The path is quoted because the system folder can contain spaces; /s
                            // keeps regsvr32 from showing its own dialog.
                            string arg = "/s \"" + documental + "\"";
                            var process = new Process
                            {
                                StartInfo = { FileName = "regsvr32.exe", Arguments = arg, UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true }
                            };
                            process.Start();
                            // Waits synchronously so the key can be re-read right after
                            // registration; the UI thread blocks until regsvr32 ends.
                            process.WaitForExit();
                            process.Close();
                            // Re-opening the key is how success is judged; regsvr32's exit code is
                            // not examined.
                            resamplerKey = Registry.ClassesRoot.OpenSubKey("CLSID\\{f447b69e-1884-4a7e-8055-346f74d6edb3}");
                            if (resamplerKey != null)
                            {
                                resample = 0;
                                try
                                {
                                    if (settingsKey != null)
                                    {
                                        settingsKey.SetValue("Resample", 0);
                                    }
                                    MessageBox.Show("Success!");
                                }
                                catch
                                {
                                }
                            }
                        }
                        else
                        {
                            // A Yes answer starts resample.exe through process2; its Exited event,
                            // marshalled to this form, re-checks the key in Process2Exited.
                            DialogResult dr = MessageBox.Show("Your system does not appear to support audio compression. Would you like to install this now? (Will make queries much faster)", "Zenrator", MessageBoxButtons.YesNo);
                            if (dr == DialogResult.Yes)
                            {
                                process2.StartInfo.FileName = "resample.exe";
                                process2.StartInfo.Arguments = "ZenratorResampler";
                                process2.EnableRaisingEvents = true;
                                // Start is not awaited; the form keeps loading with resample still
                                // 1.
                                process2.Start();
                            }
                        }
                    }
                    else
                    {
                        if (File.Exists("RESAMPLEDMO.DLL") && !File.Exists(documental))
                        {
                            File.Copy("RESAMPLEDMO.DLL", documental);
                        }
                        string arg = "/s \"" + documental + "\"";
                        var process = new Process
                        {
                            StartInfo = { FileName = "regsvr32.exe", Arguments = arg, UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true }
                        };
                        process.Start();
                        process.WaitForExit();
                        process.Close();
                        resamplerKey = Registry.ClassesRoot.OpenSubKey("CLSID\\{f447b69e-1884-4a7e-8055-346f74d6edb3}");
                        if (resamplerKey != null)
                        {
                            resample = 0;
                            try
                            {
                                if (settingsKey != null)
                                {
                                    settingsKey.SetValue("Resample", 0);
                                }
                                MessageBox.Show("Success!");
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                    // Any exception during the copy, the registration or the installer launch ends
                    // here and leaves resample at 1.
                    MessageBox.Show("Resampler problem, please try later. Error code 1007.");
                }
            }
            // If the mixer API throws, iNumWavs stays 0, so no legacy mixers are listed and the
            // recorder entry, if added, sits at index 0.
            try
            {
                mMixers = new Mixers();
                iNumWavs = mMixers.Recording.Devices.Count;
            }
            catch
            {
            }
            // Runs after the registration attempt, so the recorder entry reflects the updated
            // resample value.
            LoadComboSettings();
        }

        /// <summary>
        /// Adds one cbMixers entry per legacy recording mixer. On Vista, with the resampler
        /// available and UAC rights or elevation, it then appends the recorder entry with a null
        /// mixer, whose index equals iNumWavs.
        /// </summary>
        private void LoadComboSettings()
        {
            try
            {
                if (iNumWavs != 0)
                {
                    foreach (MixerDetail myMixer in mMixers.Recording.Devices)
                    {
                        // Keeps only the trimmed text before the first "(", so "Stereo Mix (Device
                        // X)" becomes "Stereo Mix"; a name with no parenthesis is kept whole.
                        string[] temp = Regex.Split(myMixer.MixerName, @"\(");
                        temp[0] = temp[0].Trim();
                        // Exact, case-sensitive comparison against a fixed list of names. A match
                        // gets a " (Recommended)" suffix in the display text only; the MixerDetail
                        // keeps the real name.
                        if ((temp[0] == "Stereo Mix") || (temp[0] == "Wave") || (temp[0] == "WAVE") ||
                            (temp[0] == "Mixage stйrйo") || (temp[0] == "Wave Out Mix") || (temp[0] == "Stereo miks") ||
                            (temp[0] == "Stereomix") || (temp[0] == "Stereo-mix") || (temp[0] == "Wave out-mix") ||
                            (temp[0] == "Missaggio stereo") || (temp[0] == "Mono Out") || (temp[0] == "Wave/MP3") ||
                            (temp[0] == "Stereo Mixer") || (temp[0] == "What U Hear") || (temp[0] == "What You Hear") ||
                            (temp[0] == "Record What You Hear") || (temp[0] == "Record What U Hear") || (temp[0] == "Soundcard Out"))
                        {
                            temp[0] = temp[0] + " (Recommended)";
                        }
                        // The display text and the MixerDetail travel together in MyMixer; later
                        // handlers cast SelectedItem back to read the mixer.
                        cbMixers.Items.Add(new MyMixer(temp[0], myMixer));
                    }
                }
                // Same condition LoadComboSettings2 uses to add one to its count, which keeps the
                // two in step.
                if ((bIsVista == true) && (resample == 0))
                {
                    if (bUAC == true || bElev == true)
                    {
                        cbMixers.Items.Add(new MyMixer("Zenrator Recorder", null));
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Repeats the resampler and elevation checks from FirstLoad, so it can count devices
        /// without loading the form.
        /// </summary>
        public int LoadComboSettings2()
        {
            // Unlike FirstLoad, this only reads state and attempts no registration, so an
            // unregistered resampler leaves resample at 1 and keeps the recorder out of the count.
            resamplerKey = Registry.ClassesRoot.OpenSubKey("CLSID\\{f447b69e-1884-4a7e-8055-346f74d6edb3}");
            if (resamplerKey == null)
            {
                resample = 1;
            }
            bIsVista = funcs.IsVista();
            if (bIsVista)
            {
                try
                {
                    TokenElevationType elevationType = VistaTools.GetElevationType();
                    if (VistaTools.IsElevated() == true) bElev = true;
                    else bElev = false;
                    switch (elevationType)
                    {
                        case TokenElevationType.TokenElevationTypeDefault:
                            bUAC = true;
                            break;
                        case TokenElevationType.TokenElevationTypeFull:
                            bUAC = true;
                            break;
                        case TokenElevationType.TokenElevationTypeLimited:
                            bUAC = false;
                            break;
                    }
                }
                catch
                {
                }
            }
            // The result equals the number of entries LoadComboSettings would add. Three mixers on
            // Vista with the resampler and elevation give 4; if the mixer API throws and the
            // recorder is not offered, it gives 0.
            var num = 0;
            try
            {
                mMixers = new Mixers();
                num = mMixers.Recording.Devices.Count;
            }
            catch
            {
            }
            if ((bIsVista == true) && (resample == 0))
            {
                if ((bUAC == true) || (bElev == true)) num++;
            }
            return num;
        }
        /// <summary>
        /// Stores mixer and deviceID for the chosen entry, fills the line list through LoadLines,
        /// and advances the step images to step two.
        /// </summary>
        private void CbMixersSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Skipped for the recorder entry, whose index equals iNumWavs.
                if (bIsVista == true && cbMixers.SelectedIndex != iNumWavs)
                {
                    // On Vista, each active capture endpoint is unmuted and set to its maximum dB
                    // level before the test.
                    var mmDeviceEnumerator = new MMDeviceEnumerator();
                    Devices = mmDeviceEnumerator.EnumerateAudioEndPoints(EDataFlow.eCapture, EDeviceState.DEVICE_STATE_ACTIVE);
                    for (int j = 0; j < Devices.Count; j++)
                    {
                        MMDevice device = Devices[j];
                        device.AudioEndpointVolume.Mute = false;
                        device.AudioEndpointVolume.MasterVolumeLevel = device.AudioEndpointVolume.VolumeRange.MaxdB;
                    }
                }
                lConfigure.Enabled = true;
                lbMixers.Enabled = true;
                label1.Enabled = false;
                bHelp.Enabled = true;
                // The recorder entry has no MixerDetail, so it takes a fixed name and deviceID -2
                // instead of a cast.
                if (cbMixers.SelectedIndex != iNumWavs)
                {
                    var selected = (MyMixer)cbMixers.SelectedItem;
                    mixer = selected.Mixer.MixerName;
                    deviceID = 0;
                }
                else
                {
                    mixer = "Zenrator";
                    deviceID = -2;
                }
                // Cleared before LoadLines so that switching mixers never mixes lines from two
                // devices.
                lbMixers.Items.Clear();
                lConfigure.Enabled = true;
                pictureBox1.BackgroundImage = Resources.pbGrey1;
                pictureBox2.BackgroundImage = Resources.pbOrange2;
                pictureBox2.Visible = true;
                LoadLines();
                lbMixers.Visible = true;
                lConfigure.Visible = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lists the chosen mixer's selectable input lines in lbMixers. When there are none, or the
        /// recorder entry is chosen, it inserts a single "Default" item and arms the test directly.
        /// </summary>
        private void LoadLines()
        {
            try
            {
                if (cbMixers.SelectedIndex != iNumWavs)
                {
                    var selected = (MyMixer)cbMixers.SelectedItem;
                    // DeviceId must be set first so that UserLines describes the chosen mixer
                    // rather than the previous one.
                    mMixers.Recording.DeviceId = selected.Mixer.DeviceId;
                    MixerLines lines = mMixers.Recording.UserLines;
                    for (int j = 0; j < lines.Count; j++)
                    {
                        MixerLine line = lines[j];
                        // Only lines that support selection are offered, since the test later
                        // selects the chosen one.
                        if (line.ContainsSelected)
                        {
                            // Same trimming and suffix rule as in LoadComboSettings.
                            string[] temp = Regex.Split(line.Name, @"\(");
                            temp[0] = temp[0].Trim();
                            if ((temp[0] == "Stereo Mix") || (temp[0] == "Wave") || (temp[0] == "WAVE") ||
                                (temp[0] == "Mixage stйrйo") || (temp[0] == "Wave Out Mix") || (temp[0] == "Stereo miks") ||
                                (temp[0] == "Stereomix") || (temp[0] == "Stereo-mix") || (temp[0] == "Wave out-mix") ||
                                (temp[0] == "Missaggio stereo") || (temp[0] == "Mono Out") || (temp[0] == "Wave/MP3") ||
                                (temp[0] == "Stereo Mixer") || (temp[0] == "What U Hear") || (temp[0] == "What You Hear") ||
                                (temp[0] == "Record What You Hear") || (temp[0] == "Record What U Hear") || (temp[0] == "Soundcard Out"))
                            {
                                temp[0] = temp[0] + " (Recommended)";
                            }
                            lbMixers.Items.Add(new MyObject(temp[0], line));
                        }
                    }
                }
                // An empty list leaves nothing to choose. source takes the fixed name that
                // LbMixersSelectedIndexChanged and BTestClick treat as "no line", and Test and
                // Save are enabled at once.
                if (lbMixers.Items.Count == 0)
                {
                    source = "Zenrator";
                    lbMixers.Items.Add("Default");
                    // Setting SelectedIndex raises LbMixersSelectedIndexChanged, which sees the
                    // fixed source and skips its MyObject cast of this string item.
                    lbMixers.SelectedIndex = 0;
                    lbMixers.Enabled = false;
                    lConfigure.Enabled = false;
                    label2.Enabled = true;
                    bTest.Enabled = true;
                    button1.Enabled = true;
                    label2.Visible = true;
                    bTest.Visible = true;
                }
                else
                {
                    // An empty source means a line must still be picked before Test is enabled.
                    source = "";
                    lbMixers.Enabled = true;
                    lConfigure.Visible = true;
                    lConfigure.Enabled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the chosen line's name as source, enables Test and Save, and moves the step
        /// marker to step three.
        /// </summary>
        private void LbMixersSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cbMixers.SelectedIndex != iNumWavs && source != "Zenrator")
                {
                    var selected = (MyObject)lbMixers.SelectedItem;
                    MixerLine mixerLine = selected.Line;
                    source = mixerLine.Name;
                    // Only lines whose Direction is Playback are marked selected here; BTestClick
                    // selects the line by name again before recording.
                    if (mixerLine.Direction == MixerType.Playback)
                    {
                        mixerLine.Selected = true;
                    }
                }
                label2.Enabled = true;
                bTest.Enabled = true;
                button1.Enabled = true;
                label2.Visible = true;
                bTest.Visible = true;
                pictureBox2.BackgroundImage = Resources.pbGrey2;
                pictureBox3.BackgroundImage = Resources.pbOrange3;
                pictureBox3.Visible = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the current choice plus two fixed flags, closes the form and shows the login
        /// form; a missing settings key only skips the writes.
        /// </summary>
        private void Button1Click(object sender, EventArgs e)
        {
            try
            {
                settingsKey.SetValue("Source", source);
                settingsKey.SetValue("Mixer", mixer);
                settingsKey.SetValue("DeviceID", deviceID);
                settingsKey.SetValue("Resample", resample);
                settingsKey.SetValue("Alerts", 1);
                settingsKey.SetValue("Twitter", 0);
            }
            catch
            {
            }
            Close();
            if (login != null)
            {
                login.Show();
            }
        }

        /// <summary>
        /// lbMixers and lConfigure are toggled only when more than one line is listed, so a lone
        /// "Default" or a single line stays as LoadLines left it.
        /// </summary>
        private void MakeEnabled(bool isEnabled)
        {
            bHelp.Enabled = isEnabled;
            button1.Enabled = isEnabled;
            cbMixers.Enabled = isEnabled;
            if (lbMixers.Items.Count > 1)
            {
                lbMixers.Enabled = isEnabled;
                lConfigure.Enabled = isEnabled;
            }
            bTest.Enabled = isEnabled;
            label1.Enabled = isEnabled;
        }

        /// <summary>
        /// Runs one audio test. It frees any previous capture objects, disables the form, starts
        /// recording by one of two routes and then plays the test clip; the end of playback stops a
        /// WaveIn recording.
        /// </summary>
        private void BTestClick(object sender, EventArgs e)
        {
            try
            {
                // The previous writer may still hold uFilename open, so it is released before a
                // new writer opens the same path.
                if (writer != null)
                {
                    writer.Dispose();
                    writer = null;
                }
                if (waveIn != null)
                {
                    waveIn.Dispose();
                    waveIn = null;
                }
                MakeEnabled(false);
                label2.Text = "Recording";
                // record.exe writes uFilename itself, and its exit raises Process1Exited because
                // the designer sets EnableRaisingEvents.
                if (cbMixers.SelectedIndex == iNumWavs || mixer == "Zenrator")
                {
                    //Record std clip using Zenrator recorder
                    try
                    {
                        // The argument string becomes -t 5000 followed by the quoted path.
                        process1.StartInfo.Arguments = "-t " + 5000 + " \"" + uFilename + "\"";
                        process1.StartInfo.FileName = "record.exe";
                        process1.Start();
                    }
                    catch
                    {
                        MessageBox.Show("There was an error with the Zenrator Recorder. Error code 1001.");
                        MakeEnabled(true);
                    }
                }
                else
                {
                    //Record std clip using WaveIn
                    waveIn = new WaveIn();
                    var selected = (MyMixer)cbMixers.SelectedItem;
                    // Picks the WaveIn device whose product name equals the mixer name. The loop
                    // has no break, so the last match wins; with no match, DeviceNumber keeps
                    // whatever WaveIn set.
                    int devices = WaveIn.DeviceCount;
                    for (int i = 0; i < devices; i++)
                    {
                        var capabilities = WaveIn.GetCapabilities(i);
                        if (capabilities.ProductName == selected.Mixer.MixerName)
                        {
                            waveIn.DeviceNumber = i;
                        }
                    }
                    // Here source "Zenrator" means the mixer listed no lines, so on Vista the
                    // endpoint volume is raised instead of setting mixer lines.
                    if (source == "Zenrator" && bIsVista == true)
                    {
                        var mmDeviceEnumerator = new MMDeviceEnumerator();
                        Devices = mmDeviceEnumerator.EnumerateAudioEndPoints(EDataFlow.eCapture, EDeviceState.DEVICE_STATE_ACTIVE);
                        for (int j = 0; j < Devices.Count; j++)
                        {
                            MMDevice device = Devices[j];
                            device.AudioEndpointVolume.Mute = false;
                            device.AudioEndpointVolume.MasterVolumeLevel = device.AudioEndpointVolume.VolumeRange.MaxdB;
                        }
                    }
                    else
                    {
                        // Selects the stored line by name, sets uniform channel volume to maximum
                        // and unmutes every line that supports it.
                        mMixers.Recording.DeviceId = selected.Mixer.DeviceId;
                        MixerLines lines = mMixers.Recording.UserLines;
                        for (int i = 0; i < lines.Count; i++)
                        {
                            MixerLine line = lines[i];
                            if (line.ContainsSelected)
                            {
                                if (line.Name == source) line.Selected = true;
                            }
                            if (line.ContainsVolume)
                            {
                                line.Channel = Channel.Uniform;
                                line.Volume = line.VolumeMax;
                            }
                            if (line.ContainsMute)
                            {
                                line.Mute = false;
                            }
                        }
                    }
                    // 48 kHz, 16-bit, mono: 48000 × 2 = 96000 bytes of raw data per second written
                    // to uFilename.
                    waveIn.WaveFormat = new WaveFormat(48000, 16, 1);
                    writer = new WaveFileWriter(uFilename, waveIn.WaveFormat);
                    // Handlers are attached before StartRecording so the first buffers are not
                    // missed.
                    waveIn.DataAvailable += WaveInDataAvailable;
                    waveIn.RecordingStopped += WaveInRecordingStopped;
                    waveIn.StartRecording();
                } // end of if mixer selected
                // If starting playback throws, the capture objects are released so the file is not
                // left open.
                try
                {
                    PlaySound();
                }
                catch
                {
                    if (writer != null)
                    {
                        writer.Dispose();
                        writer = null;
                    }
                    if (waveIn != null)
                    {
                        waveIn.Dispose();
                        waveIn = null;
                    }
                    MessageBox.Show("Error playing Zenrator test clip. Error code 1002.");
                    MakeEnabled(true);
                }
            }
            catch
            {
                // Any setup failure lands here; partly built objects are disposed before the form
                // is re-enabled.
                if (writer != null)
                {
                    writer.Dispose();
                    writer = null;
                }
                if (waveIn != null)
                {
                    waveIn.Dispose();
                    waveIn = null;
                }
                MessageBox.Show("Recording device not supported. Error code 1003.");
                MakeEnabled(true);
            }
        }

        //Initialise playing sound file
        public void PlaySound()
        {
            // A background thread keeps the blocking PlaySync call off the UI thread and does not
            // keep the process alive on exit.
            _soundThread = new Thread(PlaySoundThread)
                               {
                                   IsBackground = true
                               };
            _soundThread.Start();
        }
        public delegate void SoundCompleteHandler();
        /// <summary>
        /// Plays the bundled clip to the end, then stops WaveIn on the UI thread; on the recorder
        /// route waveIn is null and the external process ends the take.
        /// </summary>
        private void PlaySoundThread()
        {
            myPlayer.Stream = Resources.scale;
            myPlayer.PlaySync();
            if (waveIn == null) return;
            // The event field is overwritten with StopRecording, not added to, so only this
            // delegate runs.
            OnSoundComplete = waveIn.StopRecording;
            // Invoke blocks this thread until StopRecording has run on the UI thread.
            Invoke(OnSoundComplete);
        }
        public event SoundCompleteHandler OnSoundComplete;

        /// <summary>
        /// Releases the device and closes the writer, which completes the WAV header lengths,
        /// before Resample reads the file.
        /// </summary>
        private void WaveInRecordingStopped(object sender, EventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler(WaveInRecordingStopped), sender, e);
                }
                else
                {
                    if (waveIn != null)
                    {
                        waveIn.Dispose();
                        waveIn = null;
                    }
                    if (writer != null)
                    {
                        writer.Close();
                        writer = null;
                    }
                }
                Resample(uFilename);
            }
            catch
            {
                MessageBox.Show("Error closing recorded file. Please restart Zenrator and try again. Error code 1005.");
                MakeEnabled(true);
            }
        }

        /// <summary>
        /// Capture buffers may arrive on another thread; BeginInvoke queues the writes on the UI
        /// thread in arrival order.
        /// </summary>
        private void WaveInDataAvailable(object sender, WaveInEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<WaveInEventArgs>(WaveInDataAvailable), sender, e);
                }
                else
                {
                    // Only the first BytesRecorded bytes of the buffer hold audio.
                    writer.WriteData(e.Buffer, 0, e.BytesRecorded);
                }
            }
            catch
            {
                MessageBox.Show("Error writing audio to file. Please restart Zenrator and try again. Error code 1006.");
                MakeEnabled(true);
            }
        }

        /// <summary>
        /// Converts the take to 8 kHz 16-bit mono in cFilename, plays a chime, starts the question
        /// timer and plays the converted file. If any step throws, it plays the raw file instead
        /// and stores resample 1.
        /// </summary>
        private void Resample(string filename)
        {
            try
            {
                var reader = new WaveFileReader(filename);
                // 8000 × 2 = 16000 bytes per second, one sixth of the 96000 bytes per second
                // recorded.
                var uWaveFormat = new WaveFormat(8000, 16, 1);
                var myStream = new ResamplerDmoStream(reader, uWaveFormat);
                var writer2 = new WaveFileWriter(cFilename, uWaveFormat);
                // At that rate, the 8000-byte buffer holds half a second of output.
                byte[] buffer = new byte[8000];
                int bytesRead;
                // The final Read returns 0 and writes nothing, which ends the loop.
                do
                {
                    bytesRead = myStream.Read(buffer, 0, buffer.Length);
                    writer2.WriteData(buffer, 0, bytesRead);
                } while (bytesRead > 0);
                // Closed before playback so the header is complete and the file is free for
                // SoundPlayer.
                writer2.Close();
                writer2.Dispose();
                reader.Close();
                reader.Dispose();
                // The chime plays synchronously on the calling thread, so timer1 starts only after
                // it ends.
                myPlayer.Stream = Resources.ding;
                myPlayer.PlaySync();
                timer1.Start();
                myPlayer.SoundLocation = cFilename;
                // Play is asynchronous, so the timer ticks while the clip plays.
                myPlayer.Play();
                // A successful conversion shows the resampler works, so the flag is cleared and
                // saved.
                resample = 0;
                try
                {
                    settingsKey.SetValue("Resample", 0);
                }
                catch
                {
                }
            }
            catch
            {
                resample = 1;
                myPlayer.Stream = Resources.ding;
                myPlayer.PlaySync();
                timer1.Start();
                myPlayer.SoundLocation = uFilename;
                myPlayer.Play();
                try
                {
                    settingsKey.SetValue("Resample", 1);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Saves whether the resampler class is registered at closing time, then stops playback and
        /// releases resources.
        /// </summary>
        private void FirstFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                resamplerKey = Registry.ClassesRoot.OpenSubKey("CLSID\\{f447b69e-1884-4a7e-8055-346f74d6edb3}");
                if (resamplerKey != null)
                {
                    try
                    {
                        settingsKey.SetValue("Resample", 0);
                    }
                    catch
                    {
                        //ignore
                    }
                }
                else
                {
                    try
                    {
                        settingsKey.SetValue("Resample", 1);
                    }
                    catch
                    {
                    }
                }
                myPlayer.Stop();
                myPlayer.Dispose();
                FinishUp();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on the UI thread because process1's SynchronizingObject is this form; by then the
        /// recorder has finished writing uFilename.
        /// </summary>
        private void Process1Exited(object sender, EventArgs e)
        {
            Resample(uFilename);
        }

        /// <summary>
        /// Repeats the player cleanup and FinishUp after the form has closed; exceptions are
        /// swallowed.
        /// </summary>
        private void FirstFormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                myPlayer.Stop();
                myPlayer.Dispose();
                FinishUp();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disposes the timer, aborts the playback thread, detaches the stop delegate and releases
        /// the capture and player objects; all steps share one try, so an exception skips the
        /// remaining ones.
        /// </summary>
        private void FinishUp()
        {
            try
            {
                timer1.Dispose();
                _soundThread.Abort();
                OnSoundComplete = null;
                if (waveIn != null)
                {
                    waveIn.Dispose();
                    waveIn = null;
                }
                if (writer != null)
                {
                    writer.Close();
                    writer = null;
                }
                myPlayer.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the FAQ page.
        /// </summary>
        private static void BHelpClick(object sender, EventArgs e)
        {
            try
            {
                // Opens the page through the shell; any failure shows error 1008.
                Process.Start("http://www.songspotter.example/faq");
            }
            catch
            {
                MessageBox.Show("Problem opening browser. Please check you are connected to the internet.  Error code 1008.");
            }
        }

        /// <summary>
        /// Triggered by the form and by the panel; the text adds a note about missing compression
        /// when resample is 1.
        /// </summary>
        private void FirstMouseEnter(object sender, EventArgs e)
        {
            if (_prompted) return;
            _prompted = true;
            MessageBox.Show(resample == 1 ? "In order to setup Zenrator on your system, please select a recording option from the list of devices present on your system. You can change this later under 'Settings'.\n\nPlease note, your system does not support audio compression. Zenrator will still work, but queries will be slower than normal. For ways to rectify this, please see http://www.songspotter.example/faq." : "In order to setup Zenrator on your system, please select a recording option from the list of devices present on your system. You can change this later under 'Settings'. ", "*** ZENRATOR ***");
        }

        /// <summary>
        /// tick 1 changes the label, tick 2 asks the user, and tick 8 resets as if the answer were
        /// No; ticks 3 to 7 do nothing.
        /// </summary>
        private void Timer1Tick(object sender, EventArgs e)
        {
            tick++;
            switch (tick)
            {
                case 1:
                    label2.Text = "Can you hear this";
                    break;
                case 2:
                    // The dialog is modal; this handler waits here until the user answers.
                    DialogResult result = MessageBox.Show("Can you hear the recorded clip?", "Zenrator Audio Test", MessageBoxButtons.YesNo);
                    // Yes saves the same values as Save and returns to the login form.
                    if (result == DialogResult.Yes)
                    {
                        try
                        {
                            settingsKey.SetValue("Source", source);
                            settingsKey.SetValue("Mixer", mixer);
                            settingsKey.SetValue("DeviceID", deviceID);
                            settingsKey.SetValue("Alerts", 1);
                            settingsKey.SetValue("Resample", resample);
                            settingsKey.SetValue("Twitter", 0);
                        }
                        catch
                        {
                        }
                        Close();
                        if (login != null)
                        {
                            login.Show();
                        }
                    }
                    // No returns the steps to the first one, releases the capture objects, deletes
                    // both wave files and stops the timer. tick goes back to 0, and bTest stays
                    // disabled until a mixer is chosen again.
                    if (result == DialogResult.No)
                    {
                        myPlayer.Stop();
                        myPlayer.Dispose();
                        tick = 0;
                        MakeEnabled(true);
                        label2.Text = "Audio Test";
                        label2.Enabled = false;
                        pictureBox1.BackgroundImage = Resources.pbOrange1;
                        pictureBox2.BackgroundImage = Resources.pbGrey2;
                        pictureBox3.BackgroundImage = Resources.pbGrey3;
                        bTest.Enabled = false;
                        try
                        {
                            if (waveIn != null)
                            {
                                waveIn.Dispose();
                                waveIn = null;
                            }
                            if (writer != null)
                            {
                                writer.Close();
                                writer = null;
                            }
                            try
                            {
                                // Running collection and finalizers first lets unreferenced
                                // objects release their file handles before the delete; a failed
                                // delete is ignored.
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                if (File.Exists(cFilename))
                                {
                                    File.Delete(cFilename);
                                }
                                if (File.Exists(uFilename))
                                {
                                    File.Delete(uFilename);
                                }
                            }
                            catch
                            {
                                //ignore this
                            }
                        }
                        catch
                        {
                        }
                        timer1.Stop();
                        timer1.Dispose();
                    }
                    break;
                // Answering the tick-2 question either closes the form or stops the timer, so this
                // case can only run while that question is still open and ticks keep arriving. It
                // performs the same reset as a No answer.
                case 8:
                    myPlayer.Stop();
                    myPlayer.Dispose();
                    tick = 0;
                    MakeEnabled(true);
                    label2.Text = "Audio Test";
                    label2.Enabled = false;
                    pictureBox1.BackgroundImage = Resources.pbOrange1;
                    pictureBox2.BackgroundImage = Resources.pbGrey2;
                    pictureBox3.BackgroundImage = Resources.pbGrey3;
                    bTest.Enabled = false;
                    try
                    {
                        if (waveIn != null)
                        {
                            waveIn.Dispose();
                            waveIn = null;
                        }
                        if (writer != null)
                        {
                            writer.Close();
                            writer = null;
                        }
                        try
                        {
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            if (File.Exists(cFilename))
                            {
                                File.Delete(cFilename);
                            }
                            if (File.Exists(uFilename))
                            {
                                File.Delete(uFilename);
                            }
                        }
                        catch
                        {
                            //ignore this
                        }
                    }
                    catch
                    {
                    }
                    timer1.Stop();
                    timer1.Dispose();
                    break;
            }
        }

        /// <summary>
        /// Runs on the UI thread after the external installer exits. Success is judged only by the
        /// class key now existing; a missing key leaves resample at 1 with no message.
        /// </summary>
        private void Process2Exited(object sender, EventArgs e)
        {
            resamplerKey = Registry.ClassesRoot.OpenSubKey("CLSID\\{f447b69e-1884-4a7e-8055-346f74d6edb3}");
            if (resamplerKey != null)
            {
                resample = 0;
                try
                {
                    settingsKey.SetValue("Resample", 0);
                }
                catch
                {
                }
                MessageBox.Show("Success!");
            }
        }
    }
}
