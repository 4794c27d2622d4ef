using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SingletonLogger.Logger
{
    /// <summary>
    /// Shows the splash image with the latest message on its own UI thread, since the start-up runs
    /// before any message loop. It is not top-most, so dialogs stay above it, and it closes by
    /// itself a few seconds after the last message, or on Close.
    /// </summary>
    public class SplashLogger : ILogObserver
    {
        private const int CloseAfterMilliseconds = 3000;
        private readonly ManualResetEvent m_shown = new ManualResetEvent(false);
        private Form m_form;
        private Label m_label;
        private System.Windows.Forms.Timer m_closeTimer;

        /// <param name="opacity">The splash's opacity in percent.</param>
        public SplashLogger(Bitmap image, int opacity)
        {
            Thread thread = new Thread(() => Run(image, opacity));
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            m_shown.WaitOne(5000);
        }

        private void Run(Bitmap image, int opacity)
        {
            m_form = new Form();
            m_form.FormBorderStyle = FormBorderStyle.None;
            m_form.StartPosition = FormStartPosition.CenterScreen;
            m_form.ShowInTaskbar = false;
            m_form.Opacity = opacity / 100.0;
            m_form.Size = image != null ? new Size(image.Width, image.Height + 24) : new Size(400, 124);
            PictureBox picture = new PictureBox { Image = image, Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.CenterImage };
            m_label = new Label { Dock = DockStyle.Bottom, Height = 24 };
            m_form.Controls.Add(picture);
            m_form.Controls.Add(m_label);
            m_closeTimer = new System.Windows.Forms.Timer { Interval = CloseAfterMilliseconds };
            m_closeTimer.Tick += (s, e) => m_form.Close();
            m_form.Shown += (s, e) => { m_closeTimer.Start(); m_shown.Set(); };
            m_form.FormClosed += (s, e) => m_shown.Set();
            Application.Run(m_form);
        }

        public void Write(string msg, Log.Level level)
        {
            Invoke(() =>
            {
                m_label.Text = msg;
                m_closeTimer.Stop();
                m_closeTimer.Start();
            });
        }

        public void Close()
        {
            Invoke(() => m_form.Close());
        }

        private void Invoke(Action action)
        {
            try
            {
                if (m_form != null && m_form.IsHandleCreated && !m_form.IsDisposed)
                {
                    m_form.BeginInvoke(action);
                }
            }
            catch (InvalidOperationException)
            {
                // the splash has already closed
            }
        }
    }
}
