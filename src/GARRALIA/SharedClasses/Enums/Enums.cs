namespace GARRALIA.SharedClasses.Enums
{
    public enum SoftwareCode
    {
        TANKTESTREP,
        TankTestReporter = TANKTESTREP,
        GARRALIA,
        GARRALIA280
    }

    public enum Environment
    {
        PROD,
        Live,
        Press
    }

    /// <summary>
    /// The image kinds an update response names by code (update_image_type/@code); SETUP is the
    /// PC software package.
    /// </summary>
    public enum UpdateImageType
    {
        CustomerMessage,
        DB,
        FPGA,
        KERNEL,
        WEBSERVICE,
        PROG,
        FIRMWARE,
        TAR,
        SETUP
    }

    /// <summary>
    /// The kinds of device. GARRALIA275 and GARRALIA285 are GARRALIA2xx devices: the transfer asks
    /// for the family, the update for the model, so they share its value.
    /// </summary>
    public enum DeviceType
    {
        None,
        Unknown,
        GARRALIA2xx,
        GARRALIA275 = GARRALIA2xx,
        GARRALIA285 = GARRALIA2xx,
        GARRALIA210Cast,
        GARRALIA340
    }

    public enum DeviceFamily
    {
        None,
        GARRALIA2xx,
        GARRALIA340
    }
}

namespace GARRALIA.SharedClasses.Communication
{
}
