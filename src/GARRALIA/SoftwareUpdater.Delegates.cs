namespace GARRALIA
{
    /// <summary>
    /// Occurs whenever a log message needs to be transmitted.
    /// </summary>
    public delegate void OnLogMessageEventHandler(object sender, LogEventArgs e);


    public delegate void OnUpdateCheckedEventHandler(object sender, UpdateEventArgs e);

    /// <summary>
    /// Callback that receives the outcome of an update check.
    /// </summary>
    public delegate void CheckUpdateStatus(SoftwareUpdater.UpdateCheck updateCheck);

    public delegate void DelegateMessage(string message);
}
