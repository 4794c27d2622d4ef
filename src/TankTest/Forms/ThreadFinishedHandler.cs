namespace TankTest.Forms
{
    public delegate void DelegateProcessInfo(string s);
    public delegate void DelegateStatusBarText(string s);
    /// <summary>
    /// These match the GARRALIA.FTP delegates' signatures but are distinct, non-interchangeable
    /// types.
    /// </summary>
    public delegate void DelegateUpdateProgressBar(int value);
    public delegate void DelegateSetupProgressBar(int min, int max, int value);
    public delegate void DelegateThreadFinished();
}
