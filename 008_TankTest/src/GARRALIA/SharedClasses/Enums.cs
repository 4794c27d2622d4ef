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
}
