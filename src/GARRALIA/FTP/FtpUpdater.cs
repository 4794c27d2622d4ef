/*
 * Delegate types for setting a progress bar's range and value, and for updating its value.
 */
namespace GARRALIA.FTP
{
    public delegate void DelegateSetupProgressBar(int min, int max, int value);
    public delegate void DelegateUpdateProgressBar(int value);
}
