/*
 * Read-only result of an update check. It holds the SoftwareUpdater.UpdateCheck value, whether the
 * check ran at startup, and optionally the new version text and the server response. The three
 * constructors fill progressively more of these fields.
 */
using System.Windows.Forms;
using GARRALIA.SharedClasses;

namespace GARRALIA
{
    using static GARRALIA.SharedClasses.UpdateRequestResponse;

    public class UpdateEventArgs
    {
        private SoftwareUpdater.UpdateCheck _updateCheck;
        private bool _isStartupCheck;
        private string _newVersion;
        private UpdateRequestResponse _response;

        public SoftwareUpdater.UpdateCheck UpdateCheck
        {
            get { return _updateCheck; }
        }

        public bool IsStartupCheck
        {
            get { return _isStartupCheck; }
        }

        public string NewVersion
        {
            get { return _newVersion; }
        }

        public UpdateRequestResponse Response
        {
            get { return _response; }
        }

        /// <summary>
        /// Leaves NewVersion and Response null; the later overloads add them in that order.
        /// </summary>
        public UpdateEventArgs(SoftwareUpdater.UpdateCheck UpdateCheck, bool IsStartupCheck)
        {
            _updateCheck = UpdateCheck;
            _isStartupCheck = IsStartupCheck;
        }

        /// <summary>
        /// Response stays null with this overload.
        /// </summary>
        public UpdateEventArgs(SoftwareUpdater.UpdateCheck UpdateCheck, bool IsStartupCheck, string NewVersion)
        {
            _updateCheck = UpdateCheck;
            _isStartupCheck = IsStartupCheck;
            _newVersion = NewVersion;
        }

        public UpdateEventArgs(SoftwareUpdater.UpdateCheck UpdateCheck, bool IsStartupCheck, string NewVersion, UpdateRequestResponse Response)
        {
            _updateCheck = UpdateCheck;
            _isStartupCheck = IsStartupCheck;
            _newVersion = NewVersion;
            _response = Response;
        }
    }
}
