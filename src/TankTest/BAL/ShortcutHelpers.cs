/*
 * Creates a Windows shell shortcut (.lnk) to a file through the WSH COM library, setting its
 * description and, when given, its arguments, hot key and working directory. A shortcut file that
 * already exists is left as it is.
 */
using System;
using System.IO;

namespace TankTest.BAL
{
    public class ShortcutHelpers
    {
        public void CreateShortcut(string SourceFile, string ShortcutFile)
        {
            // Description is set to null, and arguments, hot key and working directory keep the
            // shortcut's defaults.
            CreateShortcut(SourceFile, ShortcutFile, null, null, null, null);
        }

        public void CreateShortcut(string SourceFile, string ShortcutFile, string Description, string Arguments, string HotKey, string WorkingDirectory)
        {
            if (string.IsNullOrEmpty(SourceFile)) throw new ArgumentNullException("SourceFile");
            if (string.IsNullOrEmpty(ShortcutFile)) throw new ArgumentNullException("ShortcutFile");

            // "App" becomes "App.lnk"; EndsWith is case sensitive here, so "App.LNK" becomes
            // "App.LNK.lnk".
            if (!ShortcutFile.EndsWith(".lnk"))
                ShortcutFile += ".lnk";

            // Do we need to create it?
            if (!File.Exists(ShortcutFile))
            {
                // Create
                var shell = new IWshRuntimeLibrary.WshShellClass();
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(ShortcutFile);
                shortcut.TargetPath = SourceFile;
                shortcut.Description = Description;

                if (!string.IsNullOrEmpty(Arguments)) shortcut.Arguments = Arguments;
                if (!string.IsNullOrEmpty(HotKey)) shortcut.Hotkey = HotKey;
                if (!string.IsNullOrEmpty(WorkingDirectory)) shortcut.WorkingDirectory = WorkingDirectory;

                // Nothing is written until Save; when the file already existed, none of the given
                // settings are applied to it.
                shortcut.Save();
            }
        }
    }
}
