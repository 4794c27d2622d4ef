using System.Windows.Forms;
using MelviVik.GARRALIA270.Synchronisation;

namespace MelviVik.GARRALIA270
{
    /// <summary>
    /// The offline update panel of GARRALIA270UserControl (its Offline choice is hidden): the
    /// status and progress delegates the control connects.
    /// </summary>
    public class OfflineMode : UserControl
    {
        public DelegateUpdateStatus p_DelegateUpdateStatus;
        public DelegateUpdateProgressBar p_DelegateUpdateProgressBar;
        public DelegateSetupProgressBar p_DelegateSetupProgressBar;

        public OfflineMode(GARRALIA270UserControl main)
        {
        }
    }
}
