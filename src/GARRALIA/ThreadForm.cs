/*
 * Holds the update folder, product, author, version strings and server response, and hands them to
 * a new frmUpdate form when StartUiThread is called.
 */
using GARRALIA.Update;
using GARRALIA.SharedClasses;
using System.Windows.Forms;

namespace GARRALIA
{
    public class ThreadForm
    {
        private string _updateFolder;
        private string _localVersion;
        private string _serverVersion;
        private string _productName;
        private string _author;
        private UpdateRequestResponse _updateResponse;

        public ThreadForm(string UpdateFolder, string ProductName, string Author, string LocalVersion, string ServerVersion, UpdateRequestResponse UpdateResponse)
        {
            _updateFolder = UpdateFolder;
            _localVersion = LocalVersion;
            _serverVersion = ServerVersion;
            _productName = ProductName;
            _author = Author;
            _updateResponse = UpdateResponse;            
        }

        public void StartUiThread()
        {
            // Application.Run starts a message loop on the calling thread and returns only after
            // the form closes; the using block then disposes the form.
            using (frmUpdate UpdateForm = new frmUpdate(_updateFolder, _productName, _author, _localVersion, _serverVersion, _updateResponse))
            {
                System.Windows.Forms.Application.Run(UpdateForm);
            }
        }        
    }
}
