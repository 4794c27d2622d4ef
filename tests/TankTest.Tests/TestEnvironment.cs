using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The program keeps static state (the log, the settings, the root folder): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TankTest.Tests
{
    /// <summary>
    /// Points the program's root folder and the user's local data folder at a new temporary folder
    /// (through PUBLIC and XDG_DATA_HOME, before the settings are first read) and creates its
    /// folders. Every test class calls Init first.
    /// </summary>
    public static class TestEnvironment
    {
        private static readonly object s_lock = new object();
        private static bool s_initialized;

        public static void Init()
        {
            lock (s_lock)
            {
                if (s_initialized)
                {
                    return;
                }
                string root = Path.Combine(Path.GetTempPath(), "TankTestTests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(root);
                Environment.SetEnvironmentVariable("PUBLIC", root);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "local"));
                frmMain.CreateRootFolder();
                s_initialized = true;
            }
        }
    }

    /// <summary>
    /// Answers the modal dialogs (message boxes, forms shown with ShowDialog) that an action opens
    /// on this thread, so no test waits for a person.
    /// </summary>
    public static class ModalHelper
    {
        /// <summary>
        /// Runs action; each modal form it opens is handed to answer (which sets its controls and
        /// clicks, or closes it). A TransferForm runs its work and closes itself: it is left alone.
        /// Returns the captions of the forms answered, in order.
        /// </summary>
        public static List<string> Run(Action action, Action<Form> answer = null)
        {
            List<string> captions = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form.Modal && form.Visible && !(form is MelviVik.GARRALIA270.Synchronisation.TransferForm) && seen.Add(form))
                        {
                            captions.Add(form.Text);
                            if (answer != null)
                            {
                                answer(form);
                            }
                            if (!form.IsDisposed && form.Visible)
                            {
                                form.Close();
                            }
                            return;
                        }
                    }
                };
                timer.Start();
                action();
                timer.Stop();
            }
            return captions;
        }
    }
}
