using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zenrator.Tests
{
    /// <summary>
    /// Reaches the forms' private controls and handlers, pumps their messages, and sets the host
    /// state that First reads: the resampler's CLSID key and First's own settings key.
    /// </summary>
    internal static class Ui
    {
        private const string ResamplerKey = "CLSID\\{f447b69e-1884-4a7e-8055-346f74d6edb3}";
        private const string SettingsKey = "Software\\Zenrator LTD\\Mixers";

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static object Call(object target, string name, params object[] arguments)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, arguments);
        }

        /// <summary>Handles the window messages until the condition holds; false when time runs out.</summary>
        public static bool PumpUntil(Func<bool> condition, int seconds = 30)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>The resampler registered (as on a Windows host that has it) or not, and no settings yet.</summary>
        public static void Host(bool resamplerRegistered)
        {
            if (resamplerRegistered) Registry.ClassesRoot.CreateSubKey(ResamplerKey).Close();
            else Registry.ClassesRoot.DeleteSubKeyTree(ResamplerKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
        }

        public static object Setting(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey))
            {
                return key.GetValue(name);
            }
        }

        public static string[] Items(ComboBox comboBox)
        {
            return comboBox.Items.Cast<object>().Select(item => item.ToString()).ToArray();
        }
    }

    /// <summary>
    /// Answers the message boxes shown on this thread, as a user's click on a button does, and
    /// keeps their texts in the order they came.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly HashSet<Form> answered = new HashSet<Form>();
        public readonly List<string> Texts = new List<string>();

        public Dialogs(Func<string, DialogResult> answer)
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm" && answered.Add(form)).ToList())
                {
                    string text = Ui.Get<string>(box, "msgbox_text");
                    Texts.Add(text);
                    box.DialogResult = answer(text);
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
