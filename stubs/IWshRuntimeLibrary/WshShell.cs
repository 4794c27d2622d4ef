// Stand-in for the Windows Script Host COM library (IWshRuntimeLibrary), which does not exist
// outside Windows: its shortcut is written as a desktop entry file at the path asked for.
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Windows Script Host's shortcut also has FullName, IconLocation, WindowStyle and
    /// RelativePath, which this interface lacks.
    /// </summary>
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Description { get; set; }
        string Arguments { get; set; }
        string Hotkey { get; set; }
        string WorkingDirectory { get; set; }
        void Save();
    }

    public class WshShellClass
    {
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }

        private class WshShortcut : IWshShortcut
        {
            private readonly string m_fullName;

            public WshShortcut(string fullName)
            {
                m_fullName = fullName;
            }

            public string TargetPath { get; set; }
            public string Description { get; set; }
            public string Arguments { get; set; }
            public string Hotkey { get; set; }
            public string WorkingDirectory { get; set; }

            public void Save()
            {
                StringBuilder entry = new StringBuilder();
                entry.AppendLine("[Desktop Entry]");
                entry.AppendLine("Type=Application");
                entry.AppendLine("Name=" + Path.GetFileNameWithoutExtension(m_fullName));
                entry.AppendLine("Exec=\"" + TargetPath + "\"" + (string.IsNullOrEmpty(Arguments) ? "" : " " + Arguments));
                if (!string.IsNullOrEmpty(Description)) entry.AppendLine("Comment=" + Description);
                if (!string.IsNullOrEmpty(WorkingDirectory)) entry.AppendLine("Path=" + WorkingDirectory);
                // The hotkey is kept in an extension key, which desktops need not act on.
                if (!string.IsNullOrEmpty(Hotkey)) entry.AppendLine("X-Hotkey=" + Hotkey);
                File.WriteAllText(m_fullName, entry.ToString());
            }
        }
    }
}
