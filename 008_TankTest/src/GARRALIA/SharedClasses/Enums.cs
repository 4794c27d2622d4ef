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
}
