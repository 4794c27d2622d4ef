using MelviVik.GARRALIA270.Synchronisation;

namespace MelviVik
{
    /// <summary>
    /// The program's FTP download (GARRALIA.FTP.FtpConnection), reporting progress to MelviVik's
    /// delegates.
    /// </summary>
    internal class FtpConnection : GARRALIA.FTP.FtpConnection
    {
        public FtpConnection(DelegateUpdateProgressBar upb, DelegateSetupProgressBar spb)
            : base(new GARRALIA.FTP.DelegateUpdateProgressBar(upb), new GARRALIA.FTP.DelegateSetupProgressBar(spb))
        {
        }
    }
}
