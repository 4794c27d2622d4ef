/*
 * Lists the kinds of report document and the two numbered sensor channels.
 */
namespace TankTest.Common.Enums
{
    public enum ReportDocumentType
    {
        TestResult
    }

    public enum SensorChannel
    {
        Channel1 = 1,
        Channel2 = 2
    }
}

namespace TankTest.Common.Dao
{
}
