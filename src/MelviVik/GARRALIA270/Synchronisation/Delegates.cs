namespace MelviVik.GARRALIA270.Synchronisation
{
    /// <summary>A status text (or other status object) for the user.</summary>
    public delegate void DelegateUpdateStatus(object msg);
    public delegate void DelegateUpdateProgressBar(int value);
    public delegate void DelegateSetupProgressBar(int min, int max, int value);
    /// <summary>The end of a worker thread: its message and code (0 = error).</summary>
    public delegate void DelegateThreadFinished(string msg, int code);
}
