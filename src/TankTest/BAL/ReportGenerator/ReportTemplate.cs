using System.IO;
using TankTest.Common.Interfaces;

namespace TankTest.BAL.ReportGenerator
{
    /// <summary>
    /// A report template file on disk; Name is its file name without extension.
    /// </summary>
    public class ReportTemplate : IReportTemplate
    {
        public ReportTemplate(FileInfo file)
        {
            Name = Path.GetFileNameWithoutExtension(file.Name);
            FilePath = file.FullName;
        }

        public string Name { get; }
        public string FilePath { get; }
    }
}
