/*
 * Exposes a report document's template file path, read-only.
 */
namespace TankTest.Common.Interfaces
{
    public interface IReportDocument
    {
        string TemplateFilePath { get; }
    }
}
