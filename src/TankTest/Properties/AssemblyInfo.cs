using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("TankTest Reporter")]
[assembly: AssemblyDescription("Downloads tank test measurements from the device and makes reports.")]
[assembly: AssemblyCompany("GARRALIA")]
[assembly: AssemblyProduct("TankTest Reporter")]
[assembly: AssemblyCopyright("Copyright © GARRALIA")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("TankTest.Tests")]
