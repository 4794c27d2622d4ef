/*
 * Exposes a report template's name and file path, both read-only.
 */
namespace TankTest.Common.Interfaces
{
    public interface IReportTemplate
    {
        string Name { get; }
        string FilePath { get; }
    }
}
