namespace TankTest.Common.Interfaces
{
    public interface IUserConfig
    {
        string UICulture { get; set; }
        string WindowsDomain { get; set; }
        string WindowsUser { get; set; }
        /// <summary>-1 means no override of the next report number.</summary>
        int NextReportNum { get; set; }
    }
}
