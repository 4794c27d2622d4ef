/*
 * Status codes for a device check: the stage reached, success or error, connection state and
 * driver state.
 */
namespace ZalnoVio.Enums
{
    public enum CheckStage
    {
        CHECK_STARTED,
        CONNECTION_CHECKED,
        CHECK_ENDED
    }

    public enum CheckStatus
    {
        SUCCESS,
        ERROR
    }

    public enum ConnectionStatus
    {
        NOT_CONNECTED,
        CONNECTED
    }

    public enum DriverStatus
    {
        NOT_FOUND,
        INSTALLED,
        UNSTABLE_DRIVER
    }
}
