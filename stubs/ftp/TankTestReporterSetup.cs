// Stand-in for the TankTest Reporter setup program that the update FTP stand-in serves (images/
// TankTestReporter/<environment>/SETUP/<version>/TankTestReporterSetup.exe, built from this file
// with `mcs -out:<that path> TankTestReporterSetup.cs`; the folder is the code the program posts,
// SoftwareCode.TANKTESTREP.ToString()). A managed .exe, so Process.Start runs it on
// Windows and on Mono alike (a downloaded file has no exec bit). Installing is writing
// TankTestReporterSetup.log beside itself.
using System;
using System.IO;

static class TankTestReporterSetup
{
    static void Main()
    {
        string self = typeof(TankTestReporterSetup).Assembly.Location;
        File.WriteAllText(Path.ChangeExtension(self, ".log"), "TankTest Reporter installed from " + self + Environment.NewLine);
    }
}
