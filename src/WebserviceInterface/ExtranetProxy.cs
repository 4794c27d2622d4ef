/*
 * Wraps the extranet's HTTP endpoints for PCBs, devices, transmitters, device keys, calibrations,
 * documents, mail and update requests behind one class. Every public call follows the same
 * pattern. It builds a list of PostDataParam pairs named in the data[Model][field] form and sends
 * it through the shared GenericWebConnection. It then reads ids and status from the XML reply by
 * XPath and records actions, reply documents and errors on a Result or ExtranetResponse instead of
 * throwing. Endpoint URLs live in static fields that the constructor fills from app settings.
 * Device, transmitter and update-request calls first turn a PCB serial id into an extranet PCB id
 * through LookupPcb, and CreateKey chains lookup, create, confirm and download in that order.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.IO;
using System.Threading;
using System.Xml;
using SingletonLogger;
using GARRALIA.SharedClasses;
using GARRALIA.SharedClasses.Enums;
using System.Security;
using WebserviceInterface.Helpers;

namespace WebserviceInterface
{
    /// <summary>
    /// Each instance owns one GenericWebConnection, so the credentials given at construction are
    /// used for every request it makes. The URL fields below are static, though, and are shared by
    /// all instances.
    /// </summary>
    public class ExtranetProxy
    {
        #region URL definitions

        /// <summary>
        /// Every other URL field below is this value with its own setting appended, so changing the
        /// base setting moves all endpoints at once. These fields are static: each new instance
        /// rewrites them from the settings, and all instances read whatever was written last.
        /// </summary>
        private static string URL_BASE;
        private static string URL_CONTACT_LOOKUP;
        private static string URL_PCB_LOOKUP;
        private static string URL_PCB_CREATE;
        private static string URL_DEVICE_LOOKUP;
        private static string URL_DEVICE_CREATE;
        private static string URL_TRANSMITTER_LOOKUP;
        private static string URL_TRANSMITTER_CREATE;
        private static string URL_ORDER_CONFIRM;
        private static string URL_KEY_CREATE;
        /// <summary>
        /// CreateKey appends the key id to this URL with no separator, so key 42 is fetched from
        /// this value followed directly by 42.
        /// </summary>
        private static string URL_KEY_DOWNLOAD;
        private static string URL_SINUTEST_LOOKUP;
        private static string URL_MULTIMETER_LOOKUP;
        private static string URL_SINUTESTCALIBRATION_SAVE;
        private static string URL_DEVICECALIBRATION_SAVE;
        private static string URL_DEVICECALIBRATIONVALUE_SAVE;
        private static string URL_DEVICECALIBRATIONVERIFICATION_SAVE;
        private static string URL_DEVICECALIBRATIONFUNCTIONALTEST_SAVE;
        private static string URL_DOCUMENT_SAVE;
        private static string URL_MAIL_SEND;
        private static string URL_UPDATEREQUEST_SAVE;

        #endregion

        private const string XPATH_OUTPUT_DATA = "/response/output/data/";
        /// <summary>
        /// Absolute path to the update_request element of an update-request reply;
        /// ProcessUpdateRequestResponse starts its parsing from here.
        /// </summary>
        private const string XPATH_OUTPUT_DATA_UPDATEREQUEST = "/response/output/data/update_request";

        /// <summary>
        /// Any instance that is actually created replaces this default with the caller's project
        /// name, because the parameterless constructor always throws.
        /// </summary>
        private string m_appName = "GARRALIA.ExtranetProxy";
        private bool m_debugTracing;
        /// <summary>
        /// Holds the credentials and project name given to the constructor. Requests go through it
        /// either as parsed XML (GetWebResponseAsXml) or, for the key download only, as raw bytes
        /// (GetWebResponse).
        /// </summary>
        private GenericWebConnection m_webConnection;
        /// <summary>
        /// CreateKey compares the requested equipment number with this value. CreateDevice and
        /// CreateTransmitter also use it: a record found still holding this equipment number has it
        /// replaced by the number passed in.
        /// </summary>
        private static int FACTORY_EQ_NO = 270990000;

        /// <summary>
        /// Each numeric value is posted unchanged as device_key_type_id, and the member name
        /// becomes the first part of the downloaded key's file name. Renaming or renumbering a
        /// member therefore changes both what the server receives and the name of the file.
        /// </summary>
        public enum KeyType
        {
            Factory = 1,
            New = 2,
            Calibration = 5
        }

        // We require a Username & Password for the connection
        public ExtranetProxy()
        {
            // Always throws, so an object can only be made through the constructor that takes
            // credentials, which is also the one that fills the static URL fields.
            throw new Exception("This object cannot be initialized without parameters!");
        }

        /// <summary>
        /// To create a valid ExtranetProxy, please set the parameters for the login mechanism of your respective device
        /// </summary>
        /// <param name="_userName"></param>
        /// <param name="_password"></param>
        /// <param name="_callingProjectName"></param>
        public ExtranetProxy(string _userName, string _password, string _callingProjectName, bool _debugTracing)
        {
            // The base must be read first, because every assignment after it prefixes its own
            // endpoint setting with URL_BASE.
            URL_BASE = General.GetAppSetting("Extranet.URL_BASE");
            URL_CONTACT_LOOKUP = URL_BASE + General.GetAppSetting("Extranet.URL_CONTACT_LOOKUP");
            URL_PCB_LOOKUP = URL_BASE + General.GetAppSetting("Extranet.URL_PCB_LOOKUP");
            URL_PCB_CREATE = URL_BASE + General.GetAppSetting("Extranet.URL_PCB_CREATE");
            URL_DEVICE_LOOKUP = URL_BASE + General.GetAppSetting("Extranet.URL_DEVICE_LOOKUP");
            URL_DEVICE_CREATE = URL_BASE + General.GetAppSetting("Extranet.URL_DEVICE_CREATE");
            URL_TRANSMITTER_LOOKUP = URL_BASE + General.GetAppSetting("Extranet.URL_TRANSMITTER_LOOKUP");
            URL_TRANSMITTER_CREATE = URL_BASE + General.GetAppSetting("Extranet.URL_TRANSMITTER_CREATE");
            URL_ORDER_CONFIRM = URL_BASE + General.GetAppSetting("Extranet.URL_ORDER_CONFIRM");
            URL_KEY_CREATE = URL_BASE + General.GetAppSetting("Extranet.URL_KEY_CREATE");
            URL_KEY_DOWNLOAD = URL_BASE + General.GetAppSetting("Extranet.URL_KEY_DOWNLOAD");
            URL_SINUTEST_LOOKUP = URL_BASE + General.GetAppSetting("Extranet.URL_SINUTEST_LOOKUP");
            URL_MULTIMETER_LOOKUP = URL_BASE + General.GetAppSetting("Extranet.URL_MULTIMETER_LOOKUP");
            URL_SINUTESTCALIBRATION_SAVE = URL_BASE + General.GetAppSetting("Extranet.URL_SINUTESTCALIBRATION_SAVE");
            URL_DEVICECALIBRATION_SAVE = URL_BASE + General.GetAppSetting("Extranet.URL_DEVICECALIBRATION_SAVE");
            URL_DEVICECALIBRATIONVALUE_SAVE = URL_BASE + General.GetAppSetting("Extranet.URL_DEVICECALIBRATIONVALUE_SAVE");
            URL_DEVICECALIBRATIONVERIFICATION_SAVE = URL_BASE + General.GetAppSetting("Extranet.URL_DEVICECALIBRATIONVERIFICATION_SAVE");
            URL_DEVICECALIBRATIONFUNCTIONALTEST_SAVE = URL_BASE + General.GetAppSetting("Extranet.URL_DEVICECALIBRATIONFUNCTIONALTEST_SAVE");
            URL_DOCUMENT_SAVE = URL_BASE + General.GetAppSetting("Extranet.URL_DOCUMENT_SAVE");
            URL_MAIL_SEND = URL_BASE + General.GetAppSetting("Extranet.URL_MAIL_SEND");
            URL_UPDATEREQUEST_SAVE = URL_BASE + General.GetAppSetting("Extranet.URL_UPDATEREQUEST_SAVE");

            m_appName = _callingProjectName;
            m_debugTracing = _debugTracing;
            // The connection is created after the URL fields are set. Every request method depends
            // on it, and it receives the debug flag only once, here.
            m_webConnection = new GenericWebConnection(_userName, _password, _callingProjectName, _debugTracing);
        }

        #region KEY FUNCTIONS

        /// <summary>
        /// Shortcut with no purchase order number and no order comment. Both are still posted
        /// later, as empty strings.
        /// </summary>
        public Result CreateKey(int _eqNo, int _pcbNo, KeyType _keyType, DateTime? _startDate, DateTime? _endDate)
        {
            return CreateKey(_eqNo, _pcbNo, _keyType, _startDate, _endDate, "", "");
        }

        /// <summary>
        /// Same as the full overload with an empty order comment.
        /// </summary>
        public Result CreateKey(int _eqNo, int _pcbNo, KeyType _keyType, DateTime? _startDate, DateTime? _endDate, string _poNo)
        {
            return CreateKey(_eqNo, _pcbNo, _keyType, _startDate, _endDate, _poNo, "");
        }
         
        /// <summary>
        /// All-in-one method to create a device key and get the resulting file.
        /// A device is looked up on the extranet (not for factory keys).
        /// A key with the type given will be created for the device.
        /// The order is confirmed for practical reasons.
        /// The device key is downloaded to the return result.
        /// </summary>
        /// <param name="_eqNo"></param>
        /// <param name="_pcbNo"></param>
        /// <param name="_keyType">Do not use anything else but 1, 2, or 5</param>
        /// <param name="_startDate"></param>
        /// <param name="_endDate"></param>
        /// <param name="_poNo"></param>
        /// <returns></returns>
        public Result CreateKey(int _eqNo, int _pcbNo, KeyType _keyType, DateTime? _startDate, DateTime? _endDate, string _poNo, string _orderComments)
        {
            // actions gets a description of each step and responses gets each XML reply, both in
            // request order. The catch block relies on that order to find the key-create reply by
            // index.
            Result result = new Result();

            List<PostDataParam> postData = new List<PostDataParam>();

            XmlDocument xmlDevices;
            XmlDocument xmlKeyCreate;
            // Starts as an empty document so the download check below can read it even when no
            // confirmation request is sent.
            XmlDocument xmlConfirms = new XmlDocument();

            try
            {
                // 1) Lookup device
                int deviceId;
                // Factory keys skip the extranet lookup and use device id 1. Every other key type
                // must resolve the device from the equipment and PCB numbers first.
                if (_keyType != KeyType.Factory)
                {
                    result.actions.Add("Lookup device (" + _eqNo + ", " + _pcbNo + ") on GARRALIA Extranet.");
                    postData.Clear();
                    postData.Add(new PostDataParam("data[Device][equipment_no]", _eqNo));
                    if (_keyType != KeyType.Factory || FACTORY_EQ_NO != _eqNo)
                    {
                        postData.Add(new PostDataParam("data[Pcb][pcb_no]", _pcbNo));
                    }
                    // The lookup posts the equipment number and the PCB number together to the
                    // device lookup endpoint.
                    xmlDevices = m_webConnection.GetWebResponseAsXml(URL_DEVICE_LOOKUP, postData);
                    result.responses.Add(xmlDevices);
                    // If the reply has no device element, SelectSingleNode returns null and the
                    // attribute access throws, so the catch reports it with status NOK. The
                    // deviceId < 1 check below therefore only sees ids the server actually
                    // returned as zero or less.
                    deviceId = Convert.ToInt32(xmlDevices.SelectSingleNode("/response/output/data/device").Attributes.GetNamedItem("id").Value);
                }
                else
                {
                    result.actions.Add("Factory key creation requested; device id set to 1.");
                    deviceId = 1;
                }

                // Factory keys also pass through here with deviceId 1, so the check lets them
                // through.
                if (deviceId < 1)
                {
                    throw new Exception("Device (" + _eqNo + ", " + _pcbNo + ") was not found on GARRALIA Extranet.");
                }


                // 2) Create key
                result.actions.Add("Create key for device # " + deviceId);
                postData.Clear();
                postData.Add(new PostDataParam("data[DeviceKey][device_id]", deviceId));
                postData.Add(new PostDataParam("data[DeviceKey][device_key_type_id]", (int)_keyType));
                // For factory keys the PCB number travels as new_no in the key request, since no
                // device lookup was made for it.
                if (_keyType == KeyType.Factory)
                {
                    postData.Add(new PostDataParam("data[DeviceKey][new_no]", _pcbNo));
                }
                // Dates are built from the numeric parts without zero padding, so month 3 and day
                // 5 are posted as year-3-5. A null date leaves its field out of the request
                // entirely.
                if (_startDate != null)
                {
                    postData.Add(new PostDataParam("data[DeviceKey][calibration_start]", _startDate.Value.Year + "-" + _startDate.Value.Month + "-" + _startDate.Value.Day));
                }
                if (_endDate != null)
                {
                    postData.Add(new PostDataParam("data[DeviceKey][calibration_end]", _endDate.Value.Year + "-" + _endDate.Value.Month + "-" + _endDate.Value.Day));
                }
                // po_no is always posted, as an empty string when one of the shorter overloads was
                // used.
                postData.Add(new PostDataParam("data[DeviceKey][po_no]", _poNo));

                xmlKeyCreate = m_webConnection.GetWebResponseAsXml(URL_KEY_CREATE, postData);
                result.responses.Add(xmlKeyCreate);

                // The device_key element of the reply carries the new key id and, in order_id, the
                // order the server attached to it. An empty order_id means there is no order and
                // maps to 0.
                XmlNode keyNode = xmlKeyCreate.SelectSingleNode("/response/output/data/device_key");
                int keyId = Convert.ToInt32(keyNode.Attributes.GetNamedItem("id").Value);
                int orderId;
                // If the order_id attribute is missing, GetNamedItem returns null and the .Value
                // access throws. That ends in the catch with status NOK, although the key may
                // already exist on the server.
                if (keyNode.Attributes.GetNamedItem("order_id").Value == "")
                {
                    orderId = 0;
                }
                else
                {
                    orderId = Convert.ToInt32(keyNode.Attributes.GetNamedItem("order_id").Value);
                }

                // 3) Confirm order
                if (orderId > 0 && keyId > 0)
                {
                    // Confirmation is sent only when both the order id and the key id are
                    // positive. The PO number is reused as the order's reference number, and the
                    // comment passed in is attached.
                    result.actions.Add("Confirm order # " + orderId);
                    postData.Clear();
                    postData.Add(new PostDataParam("data[Order][id]", orderId));
                    postData.Add(new PostDataParam("data[Order][ref_no]", _poNo));
                    postData.Add(new PostDataParam("data[Order][comment]", _orderComments));
                    xmlConfirms = m_webConnection.GetWebResponseAsXml(URL_ORDER_CONFIRM, postData);
                    result.responses.Add(xmlConfirms);
                }


                // 4) Download device key
                if (orderId == 0 || xmlConfirms.SelectSingleNode("/response/status").Attributes.GetNamedItem("code").Value == "OK")
                {
                    // The download runs when there was no order (orderId 0) or when the
                    // confirmation reply's /response/status code is OK. If an order exists but no
                    // confirmation was sent, xmlConfirms is still empty and its status node is
                    // null. The resulting exception then goes to the catch instead of the else
                    // branch.
                    result.actions.Add("Download key # " + keyId);
                    // The key file is fetched with only the URL and no post data, and its bytes
                    // are stored under the file name built below.
                    byte[] keyData = m_webConnection.GetWebResponse(URL_KEY_DOWNLOAD + keyId);
                    // The file name is built from type, equipment number and PCB number. For
                    // example, Calibration with equipment 1234 and PCB 56 gives
                    // "Calibration_1234_56.garralia270key".
                    result.files.Add(_keyType.ToString() + "_" + _eqNo + "_" + _pcbNo + ".garralia270key", keyData);
                }
                else
                {
                    // Reached when a confirmation was sent but its status was not OK. The key
                    // exists on the server, but no file is added to the result.
                    throw new Exception("Device key could not be downloaded because the order could not be confirmed automatically.");
                }
            }
            catch (Exception e)
            {
                // Any failure in the four steps lands here. The actions and responses gathered
                // before the failure stay on the result for diagnosis.
                result.status = Result.ResultStatus.NOK;

                // Key creating sometimes gives us error messages that do not have status NOK (although there is an error).
                // This is the workaround for that for now ...
                // Factory keys skip the lookup, so their key-create response is the first one.
                int keyCreateIndex = _keyType == KeyType.Factory ? 0 : 1;
                // The count check skips the scan when the failure came before the key-create reply
                // was stored. For example, a non-factory request whose lookup threw leaves at most
                // one response, so index 1 is never read.
                if (result.responses.Count > keyCreateIndex && result.responses[keyCreateIndex].SelectSingleNode("/response/output/data") != null)
                {
                    // The server text is matched by substring on the inner XML of the data node. A
                    // reply containing "already in use" becomes the short hint "PCB already in
                    // use.", and "already exists" becomes the duplicate-key hint.
                    string keyCreateOutputData = result.responses[keyCreateIndex].SelectSingleNode("/response/output/data").InnerXml;
                    if (keyCreateOutputData.Contains("already in use"))
                    {
                        result.message = "PCB already in use.";
                    }
                    else if (keyCreateOutputData.Contains("already exists"))
                    {
                        result.message = "A key with the requested type already exists for this PCB.";
                    }
                }

                // The exception text goes first and the hint, if any, follows. For example, a
                // failure after an "already exists" reply gives the exception message, a space,
                // then the duplicate-key sentence. With no hint the message ends in a single
                // space.
                result.message = e.Message + " " + result.message;
            }
            return result;
        }

        #endregion

        #region PCB RELATED FUNCTIONS

        /// <summary>
        /// Makes sure a PCB with the given serial id exists on the extranet: it looks the serial up
        /// and creates the PCB only when no id comes back. Either way exactly one XML document ends
        /// up in responses: the lookup reply if the PCB already existed, or the create reply
        /// otherwise. The PCB's extranet id reaches the caller only inside that stored document.
        /// </summary>
        public Result CreatePcb(Pcb _pcb)
        {
            Result result = new Result();

            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocLookup = new XmlDocument();
            // Zero means "not found". It stays zero when the lookup reply has no usable pcb
            // element, and that selects the create branch.
            long oldExtranetID = 0;
            try
            {
                // Convert our watched properties to WebService friendly parameters

                // 1) Lookup PCB
                result.actions.Add("Lookup pcb with serial id " + _pcb.m_pcbSerialId + " on GARRALIA Extranet.");
                postData.Clear();
                postData.Add(new PostDataParam("data[Pcb][pcb_serial_id]", _pcb.m_pcbSerialId));
                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_PCB_LOOKUP, postData);
                // This inner try swallows any failure to read the lookup reply (missing node, or
                // missing or non-numeric id). An unexpected reply is therefore handled like "PCB
                // not found" and leads to a create attempt.
                try
                {
                    XmlNode pcbOnExtranet = xmlDocLookup.SelectSingleNode("/response/output/data/pcb");
                    oldExtranetID = Convert.ToInt32(pcbOnExtranet.Attributes.GetNamedItem("id").Value);
                    string extranetSerial = pcbOnExtranet.Attributes.GetNamedItem("pcb_serial_id").Value;
                }
                catch (Exception) 
                {
                }

                postData.Clear();
                if (oldExtranetID == 0)
                {
                    // 2) PCB does not already exist -> Create PCB
                    result.actions.Add("Create pcb (serial id " + _pcb.m_pcbSerialId + "; pcb_no: [autogenerate])");
                    postData.Add(new PostDataParam("data[Pcb][pcb_serial_id]", _pcb.m_pcbSerialId));
                    postData.Add(new PostDataParam("data[Pcb][pcb_type_id]", _pcb.m_pcbType));
                    postData.Add(new PostDataParam("data[Pcb][batch_no]", _pcb.m_batchNr));
                    postData.Add(new PostDataParam("data[Pcb][batch_year]", _pcb.m_batchYear));
                    postData.Add(new PostDataParam("data[Pcb][batch_month]", _pcb.m_batchMonth));
                    postData.Add(new PostDataParam("data[Pcb][issue]", _pcb.m_issue));

                    // The create reply replaces the lookup reply in xmlDocLookup, and only the
                    // create reply is stored in responses.
                    xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_PCB_CREATE, postData);
                    result.responses.Add(xmlDocLookup);
                    // A create reply without a pcb element throws here and is reported by the
                    // outer catch with status NOK. The reply is already in responses by then.
                    XmlNode pcbOnExtranet = xmlDocLookup.SelectSingleNode("/response/output/data/pcb");
                    oldExtranetID = Convert.ToInt32(pcbOnExtranet.Attributes.GetNamedItem("id").Value);
                    string extranetSerial = pcbOnExtranet.Attributes.GetNamedItem("pcb_serial_id").Value;
                }
                else
                    result.responses.Add(xmlDocLookup);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                result.status = Result.ResultStatus.NOK;
                result.message = e.Message + " " + result.message;
            }
            return result;
        }

        #endregion

        #region DEVICE RELATED FUNCTIONS

        /// <summary>
        /// Creates or updates the device record tied to a PCB serial id. The serial is first turned
        /// into a PCB id by getPCBIDFromExtranet, which gives -1 if LookupPcb fails. The device is
        /// then looked up by that PCB id, and the save call either updates the device found or
        /// creates a new one. Both XML replies are kept in xmlDocs, lookup first.
        /// </summary>
        public ExtranetResponse CreateDevice(int _eqNo, string _pcbSerialId, int _assignedCompanyId, int _purchaseOrderIdGarralia, string _purchaseOrderNoCustomer)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            ExtranetResponse result = new ExtranetResponse();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocLookup = new XmlDocument();
            XmlNode xmlDocStatus;
            // These -1 defaults mean "no device found", and a successful read of the lookup reply
            // replaces both with the server's values.
            int deviceId = -1;
            int returnedEqNo = -1;
            long pcbId = -1;
            try
            {
                // Convert our watched properties to WebService friendly parameters
                result.actions.Add("Lookup device with PCB Serial id " + _pcbSerialId + " on GARRALIA Extranet.");
                // A PCB that cannot be found gives -1 here, and the device lookup and save below
                // are still sent with that value.
                pcbId = getPCBIDFromExtranet(_pcbSerialId);
                postData.Clear();
                postData.Add(new PostDataParam("data[Device][pcb_id]", pcbId));

                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_DEVICE_LOOKUP, postData);
                result.xmlDocs.Add(xmlDocLookup);
                // When no device node is found, this fails silently. deviceId stays -1,
                // which selects create below, and returnedEqNo stays -1.
                try
                {
                    XmlNode deviceOnExtranet = xmlDocLookup.SelectSingleNode("/response/output/data/device");
                    deviceId = Convert.ToInt32(deviceOnExtranet.Attributes.GetNamedItem("id").Value);
                    returnedEqNo = Convert.ToInt32(deviceOnExtranet.Attributes.GetNamedItem("equipment_no").Value);
                }
                catch (Exception) 
                {
                }

                postData.Clear();
                // A positive deviceId adds data[Device][id] to the save request, and the action
                // text records this case as an update. Without the id the same endpoint receives
                // only field values.
                if (deviceId > 0)
                {
                    // Device exists -> Update
                    result.actions.Add("Update device (# " + deviceId + ", equipment no " + _eqNo + ", PCB id " + pcbId + ")");
                    postData.Add(new PostDataParam("data[Device][id]", deviceId));
                }
                else
                {
                    // Device does not yet exist -> Create
                    result.actions.Add("Create device (equipment no " + _eqNo + ", PCB id " + pcbId + ")");
                }
                
                // The equipment number is written only for a new device (returnedEqNo still -1) or
                // for one still holding FACTORY_EQ_NO. A device found with equipment 1234 keeps
                // 1234 even when _eqNo is 5678, while one found with FACTORY_EQ_NO is given 5678.
                if (returnedEqNo == -1 || returnedEqNo == FACTORY_EQ_NO)
                {
                    postData.Add(new PostDataParam("data[Device][equipment_no]", _eqNo));
                }
                // pcb_id is posted on both create and update, so the saved record refers to the
                // PCB resolved above.
                postData.Add(new PostDataParam("data[Device][pcb_id]", pcbId));

                // Company and Garralia PO ids are posted only when positive, and the customer PO
                // only when non-empty. Leaving them out keeps the values already stored on an
                // update.
                if (_assignedCompanyId > 0)
                {
                    postData.Add(new PostDataParam("data[Device][assigned_company_id]", _assignedCompanyId));
                }
                if (_purchaseOrderIdGarralia > 0)
                {
                    postData.Add(new PostDataParam("data[Device][garralia_po_id]", _purchaseOrderIdGarralia));

                }
                if (_purchaseOrderNoCustomer != null && _purchaseOrderNoCustomer.Length > 0)
                {
                    postData.Add(new PostDataParam("data[Device][po_no]", _purchaseOrderNoCustomer));
                }

                // The save reply replaces the lookup reply in xmlDocLookup, and both are kept in
                // xmlDocs.
                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_DEVICE_CREATE, postData);
                result.xmlDocs.Add(xmlDocLookup);
                // A reply whose status code is not OK becomes an exception carrying the server's
                // message attribute. It reaches the catch with status ERROR, and the server text
                // becomes the message.
                xmlDocStatus = xmlDocLookup.SelectSingleNode("/response/status");
                if (xmlDocStatus.Attributes.GetNamedItem("code").Value != "OK")
                {
                    throw new Exception(xmlDocStatus.Attributes.GetNamedItem("message").Value);
                }

                // Reads the saved device's id. A reply without a device element throws here and is
                // reported as an error even though its status was OK.
                deviceId = Convert.ToInt32(xmlDocLookup.SelectSingleNode("/response/output/data/device").Attributes.GetNamedItem("id").Value);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                result.status = ExtranetResponse.Status.ERROR;
                result.message = e.Message + " " + result.message;
            }
            return result;
        }
        /// <summary>
        /// Transmitter counterpart of CreateDevice. It uses the same PCB resolution, the same
        /// lookup-then-save sequence, the same equipment-number rule and the same optional company
        /// and PO fields. It posts under data[Transmitter] to the transmitter endpoints, and keeps
        /// the resolved PCB id in a TransmitterInfo only to build the requests.
        /// </summary>
        public ExtranetResponse CreateTransmitter(int _eqNo, string _pcbSerialId, int _assignedCompanyId, int _purchaseOrderIdGarralia, string _purchaseOrderNoCustomer)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            ExtranetResponse result = new ExtranetResponse();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocLookup = new XmlDocument();
            XmlNode xmlDocStatus;
            int transmitterId = -1;
            int returnedEqNo = -1;
            TransmitterInfo transmitterInfo = new TransmitterInfo();
            try
            {
                // Convert our watched properties to WebService friendly parameters
                result.actions.Add("Lookup transmitter with PCB Serial id " + _pcbSerialId + " on GARRALIA Extranet.");
                transmitterInfo.p_PcbId = getPCBIDFromExtranet(_pcbSerialId);
                postData.Clear();
                postData.Add(new PostDataParam("data[Transmitter][pcb_id]", transmitterInfo.p_PcbId));

                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_TRANSMITTER_LOOKUP, postData);
                result.xmlDocs.Add(xmlDocLookup);
                // As in CreateDevice, any failure to read the lookup reply leaves transmitterId at
                // -1, and that selects creation.
                try
                {
                    XmlNode transmitterOnExtranet = xmlDocLookup.SelectSingleNode("/response/output/data/transmitter");
                    transmitterId = Convert.ToInt32(transmitterOnExtranet.Attributes.GetNamedItem("id").Value);
                    returnedEqNo = Convert.ToInt32(transmitterOnExtranet.Attributes.GetNamedItem("equipment_no").Value);
                }
                catch (Exception) { }

                postData.Clear();
                if (transmitterId > 0)
                {
                    // Device exists -> Update
                    result.actions.Add("Update transmitter (# " + transmitterId + ", equipment no " + _eqNo + ", PCB id " + transmitterInfo.p_PcbId + ")");
                    postData.Add(new PostDataParam("data[Transmitter][id]", transmitterId));
                }
                else
                {
                    // Device does not yet exist -> Create
                    result.actions.Add("Create transmitter (equipment no " + _eqNo + ", PCB id " + transmitterInfo.p_PcbId + ")");
                }

                // Same equipment-number rule as CreateDevice: it is written only for a new
                // transmitter or for one still holding FACTORY_EQ_NO.
                if (returnedEqNo == -1 || returnedEqNo == FACTORY_EQ_NO)
                {
                    postData.Add(new PostDataParam("data[Transmitter][equipment_no]", _eqNo));
                }
                postData.Add(new PostDataParam("data[Transmitter][pcb_id]", transmitterInfo.p_PcbId));

                // The company id, _purchaseOrderIdGarralia and the customer PO number are each
                // sent only when set (a positive id, or a non-empty string). Otherwise they are
                // left out of the request.
                if (_assignedCompanyId > 0)
                {
                    postData.Add(new PostDataParam("data[Transmitter][assigned_company_id]", _assignedCompanyId));
                }
                if (_purchaseOrderIdGarralia > 0)
                {
                    postData.Add(new PostDataParam("data[Transmitter][garralia_po_id]", _purchaseOrderIdGarralia));

                }
                if (_purchaseOrderNoCustomer != null && _purchaseOrderNoCustomer.Length > 0)
                {
                    postData.Add(new PostDataParam("data[Transmitter][po_no]", _purchaseOrderNoCustomer));
                }

                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_TRANSMITTER_CREATE, postData);
                result.xmlDocs.Add(xmlDocLookup);
                xmlDocStatus = xmlDocLookup.SelectSingleNode("/response/status");
                // A status other than OK becomes an exception with the server's message, reported
                // through the catch with status ERROR.
                if (xmlDocStatus.Attributes.GetNamedItem("code").Value != "OK")
                {
                    throw new Exception(xmlDocStatus.Attributes.GetNamedItem("message").Value);
                }

                transmitterId = Convert.ToInt32(xmlDocLookup.SelectSingleNode("/response/output/data/transmitter").Attributes.GetNamedItem("id").Value);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                result.status = ExtranetResponse.Status.ERROR;
                result.message = e.Message + " " + result.message;
            }
            return result;
        }

        /// <summary>
        /// Returns the extranet id of the PCB with this serial id, or -1 whenever LookupPcb reports
        /// an error for any reason: not found, request failure or an unreadable attribute. The
        /// lookup's messages are dropped, so the return value cannot tell these cases apart. Each
        /// call costs one request.
        /// </summary>
        public long getPCBIDFromExtranet(string _pcbSerialID)
        {
            long pcbId = -1;
            ExtranetResponse result = LookupPcb(_pcbSerialID);
            if (result.status == ExtranetResponse.Status.OK)
                pcbId = ((EquipmentInfo)result.objects[0]).PcbId;
            return pcbId;
        }




        /// <summary>
        /// Fetches a PCB by serial id and returns it as an EquipmentInfo in objects. A reply with
        /// no pcb element, or no id on it, is reported as "not found". A missing or non-numeric
        /// pcb_no, issue or batch attribute also fails the whole lookup, because each one is read
        /// through .Value and Convert.ToInt32.
        /// </summary>
        public ExtranetResponse LookupPcb(string _pcbSerialId)
        {

            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            ExtranetResponse result = new ExtranetResponse();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocLookup = new XmlDocument();
            XmlNode pcbNode;
            EquipmentInfo pcbInfo = new EquipmentInfo();
            try
            {
                // Convert our watched properties to WebService friendly parameters
                result.actions.Add("Lookup pcb with serial id " + _pcbSerialId + " on GARRALIA Extranet.");
                postData.Clear();
                postData.Add(new PostDataParam("data[Pcb][pcb_serial_id]", _pcbSerialId));

                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_PCB_LOOKUP, postData);
                pcbNode = xmlDocLookup.SelectSingleNode("/response/output/data/pcb");
                // The reply is stored before the not-found check, so it is still in xmlDocs when
                // that check throws.
                result.xmlDocs.Add(xmlDocLookup);

                postData.Clear();
                if (pcbNode == null || pcbNode.Attributes.GetNamedItem("id") == null)
                {
                    throw new Exception("No PCB was found with PCB Serial ID " + _pcbSerialId + " on GARRALIA Extranet.");
                }

                // Create EquipmentInfo object from the Xml-Infos

                pcbInfo.PcbId = Convert.ToInt32(pcbNode.Attributes.GetNamedItem("id").Value);
                pcbInfo.PcbSerialId = pcbNode.Attributes.GetNamedItem("pcb_serial_id").Value;
                pcbInfo.PcbNr = Convert.ToInt32(pcbNode.Attributes.GetNamedItem("pcb_no").Value);
                pcbInfo.PcbIssue = Convert.ToInt32(pcbNode.Attributes.GetNamedItem("issue").Value);
                pcbInfo.BatchNr = Convert.ToInt32(pcbNode.Attributes.GetNamedItem("batch_no").Value);
                pcbInfo.BatchYear = Convert.ToInt32(pcbNode.Attributes.GetNamedItem("batch_year").Value);
                pcbInfo.BatchMonth = Convert.ToInt32(pcbNode.Attributes.GetNamedItem("batch_month").Value);

                result.objects.Add(pcbInfo);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                result.status = ExtranetResponse.Status.ERROR;
                result.message = e.Message + " " + result.message;
            }
            return result;
        }



        /// <summary>
        /// Finds the device linked to a PCB serial id and accepts it only if its equipment number
        /// equals _eqNo. This takes two requests: the PCB lookup inside getPCBIDFromExtranet, then
        /// the device lookup by PCB id. p_PcbId is set from the PCB lookup before
        /// LoadFromExtranetXml reads the device reply.
        /// </summary>
        public ExtranetResponse LookupDevice(int _eqNo, string _pcbSerialId)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            ExtranetResponse result = new ExtranetResponse();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocLookup = new XmlDocument();
            XmlNode deviceNode;
            int returnedEqNo = -1;
            GARRALIA270DeviceInfo deviceInfo = new GARRALIA270DeviceInfo();
            try
            {
                // Convert our watched properties to WebService friendly parameters
                result.actions.Add("Lookup device with PCB Serial id " + _pcbSerialId + " on GARRALIA Extranet. Current equipment no: " + _eqNo + ". ");
                postData.Clear();
                deviceInfo.p_PcbId = getPCBIDFromExtranet(_pcbSerialId);
                postData.Add(new PostDataParam("data[Device][pcb_id]", deviceInfo.p_PcbId));

                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_DEVICE_LOOKUP, postData);
                result.xmlDocs.Add(xmlDocLookup);
                deviceNode = xmlDocLookup.SelectSingleNode("/response/output/data/device");
                if (deviceNode == null || deviceNode.Attributes.GetNamedItem("id") == null)
                {
                    throw new Exception("No device was found with PCB Serial ID " + _pcbSerialId + " on GARRALIA Extranet.");
                }

                returnedEqNo = Convert.ToInt32(deviceNode.Attributes.GetNamedItem("equipment_no").Value);
                // A device found under another equipment number is rejected. With _eqNo 100 and a
                // stored number of 200, the message names 200, status becomes ERROR and nothing is
                // added to objects.
                if (_eqNo != returnedEqNo)
                {
                    throw new Exception("A device was found with PCB Serial ID " + _pcbSerialId + " on GARRALIA Extranet, but the equipment no (" + returnedEqNo + ") does not match.");
                }

                deviceInfo.LoadFromExtranetXml(xmlDocLookup);
                result.objects.Add(deviceInfo);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                result.status = ExtranetResponse.Status.ERROR;
                result.message = e.Message + " " + result.message;
            }
            return result;
        }

        /// <summary>
        /// Same device lookup, but keyed directly by the extranet device id. Only one request is
        /// made and no equipment-number check is applied.
        /// </summary>
        public ExtranetResponse LookupDevice(int _deviceId)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            ExtranetResponse result = new ExtranetResponse();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocLookup = new XmlDocument();
            XmlNode deviceNode;
            GARRALIA270DeviceInfo deviceInfo = new GARRALIA270DeviceInfo();
            try
            {
                result.actions.Add("Lookup device with ID " + _deviceId + " on GARRALIA Extranet.");
                postData.Clear();
                postData.Add(new PostDataParam("data[Device][id]", _deviceId));
                
                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_DEVICE_LOOKUP, postData);
                result.xmlDocs.Add(xmlDocLookup);
                deviceNode = xmlDocLookup.SelectSingleNode("/response/output/data/device");
                if (deviceNode == null || deviceNode.Attributes.GetNamedItem("id") == null)
                {
                    throw new Exception("No device was found with ID " + _deviceId + " on GARRALIA Extranet.");
                }

                deviceInfo.LoadFromExtranetXml(xmlDocLookup);
                result.objects.Add(deviceInfo);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                result.status = ExtranetResponse.Status.ERROR;
                result.message = e.Message + " " + result.message;
            }
            return result;
        }

        /// <summary>
        /// Transmitter counterpart of the serial-id LookupDevice. It resolves the PCB, looks the
        /// transmitter up by PCB id, requires a matching equipment number and loads the reply into
        /// a TransmitterInfo.
        /// </summary>
        public ExtranetResponse LookupTransmitter(int _eqNo, string _pcbSerialId)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            ExtranetResponse result = new ExtranetResponse();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocLookup = new XmlDocument();
            XmlNode transmitterNode;
            int returnedEqNo = -1;
            TransmitterInfo transmitterInfo = new TransmitterInfo();
            try
            {
                // Convert our watched properties to WebService friendly parameters
                result.actions.Add("Lookup transmitter with PCB Serial id " + _pcbSerialId + " on GARRALIA Extranet. Current equipment no: " + _eqNo + ". ");
                postData.Clear();
                transmitterInfo.p_PcbId = getPCBIDFromExtranet(_pcbSerialId);
                postData.Add(new PostDataParam("data[Transmitter][pcb_id]", transmitterInfo.p_PcbId));

                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_TRANSMITTER_LOOKUP, postData);
                result.xmlDocs.Add(xmlDocLookup);

                transmitterNode = xmlDocLookup.SelectSingleNode("/response/output/data/transmitter");
                if (transmitterNode == null || transmitterNode.Attributes.GetNamedItem("id") == null)
                {
                    throw new Exception("No transmitter was found with PCB Serial ID " + _pcbSerialId + " on GARRALIA Extranet.");
                }

                returnedEqNo = Convert.ToInt32(transmitterNode.Attributes.GetNamedItem("equipment_no").Value);
                // The comparison is exact, so a caller passing 0 for an unknown equipment number
                // gets a mismatch error unless the server also stores 0.
                if (_eqNo != returnedEqNo)
                {
                    throw new Exception("A transmitter was found with PCB Serial ID " + _pcbSerialId + " on GARRALIA Extranet, but the equipment no (" + returnedEqNo + ") does not match.");
                }

                transmitterInfo.LoadFromExtranetXml(xmlDocLookup);
                result.objects.Add(transmitterInfo);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                result.status = ExtranetResponse.Status.ERROR;
                result.message = e.Message + " " + result.message;
            }
            return result;
        }

        /// <summary>
        /// Looks a transmitter up by its own id with no equipment check. The reply is loaded into
        /// the same device-info type that LookupDevice uses, and that is the type found in objects
        /// on success.
        /// </summary>
        public ExtranetResponse LookupTransmitter(int _transmitterId)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            ExtranetResponse result = new ExtranetResponse();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocLookup = new XmlDocument();
            XmlNode transmitterNode;
            GARRALIA270DeviceInfo transmitterInfo = new GARRALIA270DeviceInfo();
            try
            {
                result.actions.Add("Lookup transmitter with ID " + _transmitterId + " on GARRALIA Extranet.");
                postData.Clear();
                postData.Add(new PostDataParam("data[Transmitter][id]", _transmitterId));

                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_TRANSMITTER_LOOKUP, postData);
                result.xmlDocs.Add(xmlDocLookup);
                transmitterNode = xmlDocLookup.SelectSingleNode("/response/output/data/transmitter");
                if (transmitterNode == null || transmitterNode.Attributes.GetNamedItem("id") == null)
                {
                    throw new Exception("No transmitter was found with ID " + _transmitterId + " on GARRALIA Extranet.");
                }

                transmitterInfo.LoadFromExtranetXml(xmlDocLookup);
                result.objects.Add(transmitterInfo);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                result.status = ExtranetResponse.Status.ERROR;
                result.message = e.Message + " " + result.message;
            }
            return result;
        }

        #endregion

        #region CONTACT RELATED FUNCTIONS

        /// <summary>
        /// Fetches contact data and returns it as an ExtranetContact in objects. When
        /// _ofLoggedOnUser is true the request carries param[my_profile]=1, and when it is false
        /// the request has no parameters at all. Parsing is left to
        /// ExtranetContact.LoadFromExtranetXml. Any exception from it or from the request sets
        /// status ERROR, and then no contact is added.
        /// </summary>
        public ExtranetResponse LookupContact(bool _ofLoggedOnUser)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            ExtranetResponse response = new ExtranetResponse();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocLookup = new XmlDocument();
            ExtranetContact contactInfo = new ExtranetContact();
            try
            {
                // Lookup contact
                response.actions.Add("Lookup contact on GARRALIA Extranet.");
                postData.Clear();
                if (_ofLoggedOnUser)
                {
                    // Only get informations about the user we are logged in as (comfortable)
                    postData.Add(new PostDataParam("param[my_profile]", 1));
                }

                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_CONTACT_LOOKUP, postData);
                response.xmlDocs.Add(xmlDocLookup);
                contactInfo.LoadFromExtranetXml(xmlDocLookup);
                response.objects.Add(contactInfo);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                response.status = ExtranetResponse.Status.ERROR;
                response.message = e.Message + " " + response.message;
            }

            return response;
        }
        

        #endregion

        // Get a settings url for the extranet
        public string GetBaseUrl()
        {
            // Reads the setting afresh on each call rather than using the static URL_BASE field.
            return General.GetAppSetting("Extranet.URL_BASE");
        }

        // Device management page
        public string GetDeviceUrl(int _deviceId)
        {
            // A non-negative id selects the detail page: base, then the devices path, then the
            // detail path, then the id. Id 42 ends the URL with the detail setting followed by 42,
            // while any negative id such as -1 returns only the devices list page. Id 0 still
            // counts as a detail page.
            string url = General.GetAppSetting("Extranet.URL_BASE") + General.GetAppSetting("Extranet.URL_GOTO_DEVICES");
            if (_deviceId >= 0)
            {
                url += General.GetAppSetting("Extranet.URL_GOTO_DETAIL") + _deviceId;
            }
            return url;
        }
        
        // Company management page
        public string GetCompanyUrl(int _companyId)
        {
            // Built like GetDeviceUrl, with the companies path; a negative id gives the company
            // list page.
            string url = General.GetAppSetting("Extranet.URL_BASE") + General.GetAppSetting("Extranet.URL_GOTO_COMPANIES");
            if (_companyId >= 0)
            {
                url += General.GetAppSetting("Extranet.URL_GOTO_DETAIL") + _companyId;
            }
            return url;
        }


        #region CALIBRATION RELATED FUNCTIONS

        /// <summary>
        /// Checks that a sinutest record with the given PCB id exists. Only the reply document is
        /// returned, in responses, with no parsed object and no newId, so any details must be read
        /// from that XML. A reply without a sinutest element or id attribute sets status NOK with a
        /// "not found" message.
        /// </summary>
        public Result LookupSinutestById(long _sinutestPcbId)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            Result response = new Result();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocLookup = new XmlDocument();
            try
            {
                response.actions.Add("Lookup Sinutest device with PCB ID " + _sinutestPcbId + " on GARRALIA Extranet. ");
                postData.Clear();
                postData.Add(new PostDataParam("data[Sinutest][pcb_id]", _sinutestPcbId));

                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_SINUTEST_LOOKUP, postData);
                response.responses.Add(xmlDocLookup);
                XmlNode sinutestNode = xmlDocLookup.SelectSingleNode("/response/output/data/sinutest");
                if (sinutestNode == null || sinutestNode.Attributes.GetNamedItem("id") == null)
                {
                    throw new Exception("No Sinutest device was found with PCB ID " + _sinutestPcbId + " on GARRALIA Extranet.");
                }
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                response.status = Result.ResultStatus.NOK;
                response.message = e.Message + " " + response.message;
            }
            return response;
        }

        /// <summary>
        /// Same existence check for a multimeter, keyed by its own id. Only the reply document
        /// comes back in responses.
        /// </summary>
        public Result LookupMultimeterById(int _multimeterId)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            Result response = new Result();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocLookup = new XmlDocument();
            try
            {
                response.actions.Add("Lookup Multimeter device with ID " + _multimeterId + " on GARRALIA Extranet. ");
                postData.Clear();
                postData.Add(new PostDataParam("data[Multimeter][id]", _multimeterId));

                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_MULTIMETER_LOOKUP, postData);
                response.responses.Add(xmlDocLookup);
                XmlNode multimeterNode = xmlDocLookup.SelectSingleNode("/response/output/data/multimeter");
                if (multimeterNode == null || multimeterNode.Attributes.GetNamedItem("id") == null)
                {
                    throw new Exception("No Multimeter device was found with ID " + _multimeterId + " on GARRALIA Extranet.");
                }
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                response.status = Result.ResultStatus.NOK;
                response.message = e.Message + " " + response.message;
            }
            return response;
        }

        /// <summary>
        /// Saves a calibration record for a sinutest and returns the server's new record id in
        /// newId. Both dates are posted in the zero-padded yyyy-MM-dd pattern. A reply without the
        /// sinutest_calibration element or its id throws and sets status NOK, and the reply stays
        /// in responses.
        /// </summary>
        public Result CreateSinutestCalibration(int _sinutestId, int _multimeterId, DateTime _startDate, DateTime _endDate, string _comment)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            Result response = new Result();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocCreate = new XmlDocument();
            try
            {
                response.actions.Add("Create calibration for sinutest # " + _sinutestId);
                postData.Clear();
                postData.Add(new PostDataParam("data[SinutestCalibration][sinutest_id]", _sinutestId));
                postData.Add(new PostDataParam("data[SinutestCalibration][multimeter_id]", _multimeterId));
                postData.Add(new PostDataParam("data[SinutestCalibration][start_date]", _startDate.ToString("yyyy-MM-dd")));
                postData.Add(new PostDataParam("data[SinutestCalibration][end_date]", _endDate.ToString("yyyy-MM-dd")));
                postData.Add(new PostDataParam("data[SinutestCalibration][comment]", _comment));

                xmlDocCreate = m_webConnection.GetWebResponseAsXml(URL_SINUTESTCALIBRATION_SAVE, postData);
                response.responses.Add(xmlDocCreate);

                XmlNode calibrationNode = xmlDocCreate.SelectSingleNode("/response/output/data/sinutest_calibration");
                response.newId = Convert.ToInt32(calibrationNode.Attributes.GetNamedItem("id").Value);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                response.status = Result.ResultStatus.NOK;
                response.message = e.Message + " " + response.message;
            }
            return response;
        }

        /// <summary>
        /// Creates a device calibration record for a PCB, posting the four stage statuses held in
        /// the session. The device id is sent only when positive, so a calibration can be saved
        /// against a PCB alone. The new record's id is returned in newId.
        /// </summary>
        public Result CreateDeviceCalibration(CalibrationSession _cs)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            Result response = new Result();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocCreate = new XmlDocument();
            try
            {
                response.actions.Add("Create calibration for device # " + _cs.p_deviceId);
                postData.Clear();
                postData.Add(new PostDataParam("data[DeviceCalibration][pcb_id]", _cs.p_pcbId));
                if (_cs.p_deviceId > 0)
                {
                    postData.Add(new PostDataParam("data[DeviceCalibration][device_id]", _cs.p_deviceId));
                }
                postData.Add(new PostDataParam("data[DeviceCalibration][sinutest_id]", _cs.p_sinutestId));
                postData.Add(new PostDataParam("data[DeviceCalibration][verification_pre_status]", _cs.p_verificationPreStatus));
                postData.Add(new PostDataParam("data[DeviceCalibration][calibration_status]", _cs.p_calibrationStatus));
                postData.Add(new PostDataParam("data[DeviceCalibration][verification_post_status]", _cs.p_verificationPostStatus));
                postData.Add(new PostDataParam("data[DeviceCalibration][functionaltest_status]", _cs.p_functionaltestStatus));

                xmlDocCreate = m_webConnection.GetWebResponseAsXml(URL_DEVICECALIBRATION_SAVE, postData);
                response.responses.Add(xmlDocCreate);

                XmlNode calibrationNode = xmlDocCreate.SelectSingleNode("/response/output/data/device_calibration");
                response.newId = Convert.ToInt32(calibrationNode.Attributes.GetNamedItem("id").Value);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                response.status = Result.ResultStatus.NOK;
                response.message = e.Message + " " + response.message;
            }
            return response;
        }

        /// <summary>
        /// Sends a calibration record again by its id, with the current stage statuses and the two
        /// vgnd 0 dB readings. It posts to the same save endpoint as CreateDeviceCalibration, and
        /// the data[DeviceCalibration][id] field is what sets this request apart from the create
        /// call. newId is read back from the reply.
        /// </summary>
        public Result UpdateDeviceCalibrationStatusCalib(CalibrationSession _cs)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            Result response = new Result();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocCreate = new XmlDocument();
            try
            {
                response.actions.Add("Update calibration status ");
                // Switches the calling thread to en-US before any values are formatted, so
                // culture-dependent number text uses a period as the decimal separator. The
                // culture is not restored afterwards and stays on the thread for whatever runs
                // next.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

                postData.Clear();
                postData.Add(new PostDataParam("data[DeviceCalibration][id]", _cs.p_id));
                postData.Add(new PostDataParam("data[DeviceCalibration][verification_pre_status]", _cs.p_verificationPreStatus));
                postData.Add(new PostDataParam("data[DeviceCalibration][verification_vgnd_0db]", General.toDbFloat(_cs.p_verification_vgnd_0db)));// not null
                postData.Add(new PostDataParam("data[DeviceCalibration][calibration_status]", _cs.p_calibrationStatus));
                postData.Add(new PostDataParam("data[DeviceCalibration][calibration_vgnd_0db]", General.toDbFloat(_cs.p_calibration_vgnd_0db)));
                postData.Add(new PostDataParam("data[DeviceCalibration][verification_post_status]", _cs.p_verificationPostStatus));
                postData.Add(new PostDataParam("data[DeviceCalibration][functionaltest_status]", _cs.p_functionaltestStatus));

                xmlDocCreate = m_webConnection.GetWebResponseAsXml(URL_DEVICECALIBRATION_SAVE, postData);
                response.responses.Add(xmlDocCreate);

                XmlNode calibrationNode = xmlDocCreate.SelectSingleNode("/response/output/data/device_calibration");
                response.newId = Convert.ToInt32(calibrationNode.Attributes.GetNamedItem("id").Value);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                response.status = Result.ResultStatus.NOK;
                response.message = e.Message + " " + response.message;
            }
            return response;
        }

        /// <summary>
        /// Stores one set of calibration measurements for a frequency band under the calibration
        /// record given by p_sessionId. The set holds stage 1 readings for three channels at 0 and
        /// 30 dB, stage 2 and stage 3 readings at 0, 10, 20 and 30 dB, and the pot1, pot2 and mixer
        /// values. Every measured value goes through General.toDbFloat before posting.
        /// </summary>
        public Result CreateDeviceCalibrationValue(CalibrationData _cd)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            Result response = new Result();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocCreate = new XmlDocument();
            try
            {
                response.actions.Add("Create calibration value ");
                // Same thread-culture switch as in UpdateDeviceCalibrationStatusCalib, made before
                // the toDbFloat conversions below.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

                postData.Clear();
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][device_calibration_id]", _cd.p_sessionId));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][upper_frequency]", _cd.p_upperFrequency));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][lower_frequency]", _cd.p_lowerFrequency));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][signal_type]", _cd.p_signalType));

                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage1ch1_0db]", General.toDbFloat(_cd.p_stage1Ch1Amp0dB)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage1ch1_30db]", General.toDbFloat(_cd.p_stage1Ch1Amp30dB)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage1ch2_0db]", General.toDbFloat(_cd.p_stage1Ch2Amp0dB)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage1ch2_30db]", General.toDbFloat(_cd.p_stage1Ch2Amp30dB)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage1ch3_0db]", General.toDbFloat(_cd.p_stage1Ch3Amp0dB)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage1ch3_30db]", General.toDbFloat(_cd.p_stage1Ch3Amp30dB)));

                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage2_0db]", General.toDbFloat(_cd.p_stage2Amp0dB)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage2_10db]", General.toDbFloat(_cd.p_stage2Amp10dB)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage2_20db]", General.toDbFloat(_cd.p_stage2Amp20dB)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage2_30db]", General.toDbFloat(_cd.p_stage2Amp30dB)));

                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage3_0db]", General.toDbFloat(_cd.p_stage3Amp0dB)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage3_10db]", General.toDbFloat(_cd.p_stage3Amp10dB)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage3_20db]", General.toDbFloat(_cd.p_stage3Amp20dB)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][stage3_30db]", General.toDbFloat(_cd.p_stage3Amp30dB)));

                postData.Add(new PostDataParam("data[DeviceCalibrationValue][pot1]", General.toDbFloat(_cd.p_pot1)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][pot2]", General.toDbFloat(_cd.p_pot2)));
                postData.Add(new PostDataParam("data[DeviceCalibrationValue][mixer]", General.toDbFloat(_cd.p_mixer)));

                xmlDocCreate = m_webConnection.GetWebResponseAsXml(URL_DEVICECALIBRATIONVALUE_SAVE, postData);
                response.responses.Add(xmlDocCreate);

                XmlNode valueNode = xmlDocCreate.SelectSingleNode("/response/output/data/device_calibration_value");
                response.newId = Convert.ToInt32(valueNode.Attributes.GetNamedItem("id").Value);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                response.status = Result.ResultStatus.NOK;
                response.message = e.Message + " " + response.message;
            }
            return response;
        }

        /// <summary>
        /// Stores one verification measurement: the calibration record id, band limits, channel,
        /// input level, the final-verification flag converted by General.toInt, and ten output
        /// readings from 0 to 90 dB. These numbers are passed to PostDataParam as they are, without
        /// toDbFloat and without a culture switch in this method.
        /// </summary>
        public Result CreateDeviceCalibrationVerification(VerificationData _vd)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            Result response = new Result();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocCreate = new XmlDocument();
            try
            {
                response.actions.Add("Create calibration verification ");

                postData.Clear();
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][device_calibration_id]", _vd.m_sessionId));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][upper_frequency]", _vd.m_inputFreqTop));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][lower_frequency]", _vd.m_inputFreqDown));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][final_verification]", General.toInt(_vd.m_finalVerification)));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][input_channel]", _vd.m_inputChannel));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][input_level]", _vd.m_inputLevel));

                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][output_0db]", _vd.m_output0dB));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][output_10db]", _vd.m_output10dB));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][output_20db]", _vd.m_output20dB));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][output_30db]", _vd.m_output30dB));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][output_40db]", _vd.m_output40dB));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][output_50db]", _vd.m_output50dB));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][output_60db]", _vd.m_output60dB));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][output_70db]", _vd.m_output70dB));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][output_80db]", _vd.m_output80dB));
                postData.Add(new PostDataParam("data[DeviceCalibrationVerification][output_90db]", _vd.m_output90dB));

                xmlDocCreate = m_webConnection.GetWebResponseAsXml(URL_DEVICECALIBRATIONVERIFICATION_SAVE, postData);
                response.responses.Add(xmlDocCreate);

                XmlNode verificationNode = xmlDocCreate.SelectSingleNode("/response/output/data/device_calibration_verification");
                response.newId = Convert.ToInt32(verificationNode.Attributes.GetNamedItem("id").Value);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                response.status = Result.ResultStatus.NOK;
                response.message = e.Message + " " + response.message;
            }
            return response;
        }

        /// <summary>
        /// Saves the functional-test results for a calibration session. When SessionId is zero or
        /// less nothing is sent, and the result comes back with no actions, no responses and no
        /// status change. Each test is read by a fixed key such as "USB", "AnalogA_2" or "US_4",
        /// and its pass result is converted by TestResultToBit. Tests with a measured value also
        /// post GetTestValue as a second field.
        /// </summary>
        public Result CreateDeviceCalibrationFunctionaltest(FunctionalTest _ft)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            Result response = new Result();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocCreate = new XmlDocument();
            try
            {
                if (_ft.SessionId > 0)
                {
                    postData.Clear();
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][device_calibration_id]", _ft.SessionId));

                    // The key strings must match the names under which the FunctionalTest stores
                    // its results. The digit after the underscore pairs with the Chn number in the
                    // field name, so "AnalogA_3" feeds testChn3AnalogA and valChn3AnalogA.
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testUSB]", _ft.TestResultToBit(_ft.GetTestResult("USB"))));
                    
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn2AnalogA]", _ft.TestResultToBit(_ft.GetTestResult("AnalogA_2"))));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][valChn2AnalogA]", _ft.GetTestValue("AnalogA_2")));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn3AnalogA]", _ft.TestResultToBit(_ft.GetTestResult("AnalogA_3"))));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][valChn3AnalogA]", _ft.GetTestValue("AnalogA_3")));

                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn2AnalogB]", _ft.TestResultToBit(_ft.GetTestResult("AnalogB_2"))));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][valChn2AnalogB]", _ft.GetTestValue("AnalogB_2")));
                    
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn2ExtSupplyVolt]", _ft.TestResultToBit(_ft.GetTestResult("ExtSupplVolt_2"))));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn3ExtSupplyVolt]", _ft.TestResultToBit(_ft.GetTestResult("ExtSupplVolt_3"))));
                    
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn2ExtSensDetect]", _ft.TestResultToBit(_ft.GetTestResult("ExtSensDet_2"))));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn3ExtSensDetect]", _ft.TestResultToBit(_ft.GetTestResult("ExtSensDet_3"))));

                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn2Ultrasone]", _ft.TestResultToBit(_ft.GetTestResult("US_2"))));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][valChn2Ultrasone]", _ft.GetTestValue("US_2")));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn3Ultrasone]", _ft.TestResultToBit(_ft.GetTestResult("US_3"))));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][valChn3Ultrasone]", _ft.GetTestValue("US_3")));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn4Ultrasone]", _ft.TestResultToBit(_ft.GetTestResult("US_4"))));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][valChn4Ultrasone]", _ft.GetTestValue("US_4")));

                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn2I2C]", _ft.TestResultToBit(_ft.GetTestResult("I2C_2"))));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn3I2C]", _ft.TestResultToBit(_ft.GetTestResult("I2C_3"))));
                    
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testChn3Pos20V]", _ft.TestResultToBit(_ft.GetTestResult("20V_3"))));
                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][valChn3Pos20V]", _ft.GetTestValue("20V_3")));

                    postData.Add(new PostDataParam("data[DeviceCalibrationFunctionaltest][testTeds]", _ft.TestResultToBit(_ft.GetTestResult("Teds"))));

                    xmlDocCreate = m_webConnection.GetWebResponseAsXml(URL_DEVICECALIBRATIONFUNCTIONALTEST_SAVE, postData);
                    response.responses.Add(xmlDocCreate);

                    XmlNode functionaltestNode = xmlDocCreate.SelectSingleNode("/response/output/data/device_calibration_functionaltest");
                    response.newId = Convert.ToInt32(functionaltestNode.Attributes.GetNamedItem("id").Value);
                }
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                response.status = Result.ResultStatus.NOK;
                response.message = e.Message + " " + response.message;
            }
            return response;
        }


        /// <summary>
        /// Each value is posted unchanged as document_type_id by CreateDocument.
        /// </summary>
        public enum DocumentType
        {
            FuncTest = 1,
            Calib = 2,
            InitCalib = 3
        }
        /// <summary>
        /// Uploads a local file as the document field of a record attached to a device calibration,
        /// with its type id taken from DocumentType. It is the only calibration save here that
        /// marks a parameter as PostDataParamType.File and sends with TransmissionMethod.formData.
        /// The new document's id is returned in newId.
        /// </summary>
        public Result CreateDocument(string _docPath, DocumentType _docType, int _deviceCalibrationId)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            Result response = new Result();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocCreate = new XmlDocument();
            try
            {
                response.actions.Add("Create document ");

                postData.Clear();
                postData.Add(new PostDataParam("data[Document][device_calibration_id]", _deviceCalibrationId));
                postData.Add(new PostDataParam("data[Document][document_type_id]", (int)_docType));
                // _docPath is a local file path, not file contents, and is marked with
                // PostDataParamType.File.
                postData.Add(new PostDataParam("data[Document][document]", _docPath, PostDataParamType.File));

                xmlDocCreate = m_webConnection.GetWebResponseAsXml(URL_DOCUMENT_SAVE, postData, TransmissionMethod.formData);
                response.responses.Add(xmlDocCreate);

                XmlNode documentNode = xmlDocCreate.SelectSingleNode("/response/output/data/document");
                response.newId = Convert.ToInt32(documentNode.Attributes.GetNamedItem("id").Value);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                response.status = Result.ResultStatus.NOK;
                response.message = e.Message + " " + response.message;
            }
            return response;
        }

        

        /// <summary>
        /// Asks the extranet to send a mail by posting the To and CC collections, the subject and
        /// the body of the MailMessage. No other MailMessage property, such as sender or
        /// attachments, is sent. The reply is stored but its status is never checked, so NOK is set
        /// only when building or sending the request throws.
        /// </summary>
        public Result SendMail(MailMessage Message)
        {
            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            Result response = new Result();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocCreate = new XmlDocument();
            try
            {
                response.actions.Add("Send mail ");

                postData.Clear();
                postData.Add(new PostDataParam("data[Mail][to]", Message.To));
                postData.Add(new PostDataParam("data[Mail][cc]", Message.CC));
                postData.Add(new PostDataParam("data[Mail][subject]", Message.Subject));
                postData.Add(new PostDataParam("data[Mail][message]", Message.Body));

                // Sent with TransmissionMethod.formData, as the document upload is.
                xmlDocCreate = m_webConnection.GetWebResponseAsXml(URL_MAIL_SEND, postData, TransmissionMethod.formData);
                response.responses.Add(xmlDocCreate);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                response.status = Result.ResultStatus.NOK;
                response.message = e.Message + " " + response.message;
            }
            return response;
        }

        #endregion

        /// <summary>
        /// The setter changes only this object's flag. The GenericWebConnection received the value
        /// once in the constructor and is not updated afterwards.
        /// </summary>
        public bool DebugTracing
        {
            get { return m_debugTracing; }
            set { m_debugTracing = value; }
        }

        #region V2 FUNCTIONS

        /// <summary>
        /// Reports the running system and the requesting software to the update endpoint and parses
        /// the answer. The request describes the operating system, every installed .NET framework
        /// version, the environment and force flag, and the requesting software's code, version and
        /// (when positive) serial and license numbers. A HardwareUpdateRequest adds the device's
        /// PCB data, component version numbers and the updating software. For other requests
        /// data[Software][code] is the requesting software's code.
        /// </summary>
        public ExtranetResponse CreateUpdateRequest(UpdateRequest _updateRequest)
        {

            // (Re)declaring most important datasets OUTSIDE the try-catch (so we can keep the results for error catching)
            ExtranetResponse result = new ExtranetResponse();
            UpdateRequestResponse requestResponse = new UpdateRequestResponse();
            List<PostDataParam> postData = new List<PostDataParam>();
            XmlDocument xmlDocLookup = new XmlDocument();
            try
            {
                // Convert our watched properties to WebService friendly parameters
                result.actions.Add("Create update request ");
                postData.Clear();
                // OSVersionInfo and DotNetVersionInfo describe the machine running this code.
                postData.Add(new PostDataParam("data[UpdateRequest][os_name]", OSVersionInfo.Name));
                postData.Add(new PostDataParam("data[UpdateRequest][os_edition]", OSVersionInfo.Edition));
                postData.Add(new PostDataParam("data[UpdateRequest][os_sp]", OSVersionInfo.ServicePack));
                postData.Add(new PostDataParam("data[UpdateRequest][os_version]", OSVersionInfo.VersionString));
                postData.Add(new PostDataParam("data[UpdateRequest][os_bits]", OSVersionInfo.OSBitNum));

                // For example, two installed versions add two parameters, both named
                // data[UpdateRequest][dotnet_versions][].
                foreach (string tmpDotNetVer in DotNetVersionInfo.GetInstalledDotNetFrameworks())
                {
                    // Arrays cannot be transmitted in this version of the GenericWebConnection, this is therefore nessessary.
                    // The data will therefore result in multiple datasets for the WebService (not the desired .net-array, hope this is ok for CakePHP!)
                    postData.Add(new PostDataParam("data[UpdateRequest][dotnet_versions][]", tmpDotNetVer));
                }

                postData.Add(new PostDataParam("data[UpdateRequest][environment]", _updateRequest.environment));
                // The boolean force flag is posted through General.toInt, like the
                // final-verification flag in the verification save.
                postData.Add(new PostDataParam("data[UpdateRequest][force_update]", General.toInt(_updateRequest.forceUpdate)));
                postData.Add(new PostDataParam("data[RequestingSoftware][code]", _updateRequest.requestingSoftwareInfo.softwareCode));
                postData.Add(new PostDataParam("data[UpdateRequest][request_software_version_no]", _updateRequest.requestingSoftwareInfo.versionNo));
                // Serial and license numbers of zero or below are left out of the request.
                if (_updateRequest.requestingSoftwareInfo.serialNo > 0)
                {
                    postData.Add(new PostDataParam("data[UpdateRequest][request_serial_no]", _updateRequest.requestingSoftwareInfo.serialNo));
                }
                if (_updateRequest.requestingSoftwareInfo.licenseNo > 0)
                {
                    postData.Add(new PostDataParam("data[UpdateRequest][request_license_no]", _updateRequest.requestingSoftwareInfo.licenseNo));
                }

                if (_updateRequest is HardwareUpdateRequest)
                {
                    HardwareUpdateRequest hdRequest = (HardwareUpdateRequest)_updateRequest;

                    // Resolves the PCB id from the serial and writes it into the caller's
                    // deviceInfo object, so this call changes the request object passed in. A
                    // failed PCB lookup stores -1, and the positive check below then leaves pcb_id
                    // out.
                    hdRequest.deviceInfo.p_PcbId = getPCBIDFromExtranet(hdRequest.deviceInfo.p_PcbSerialId);

                    // Equipment number, PCB id and PCB issue are each posted only when positive.
                    if (hdRequest.deviceInfo.p_DeviceNr > 0)
                    {
                        postData.Add(new PostDataParam("data[UpdateRequestDevice][equipment_no]", hdRequest.deviceInfo.p_DeviceNr));
                    }
                    if (hdRequest.deviceInfo.p_PcbId > 0)
                    {
                        postData.Add(new PostDataParam("data[UpdateRequestDevice][pcb_id]", hdRequest.deviceInfo.p_PcbId));
                    }
                    if (hdRequest.deviceInfo.p_PcbIssue > 0)
                    {
                        postData.Add(new PostDataParam("data[UpdateRequestDevice][pcb_issue]", hdRequest.deviceInfo.p_PcbIssue));
                    }

                    postData.Add(new PostDataParam("data[UpdateRequestDevice][kernel_version_no]", hdRequest.deviceInfo.kernelVersionNo));
                    postData.Add(new PostDataParam("data[UpdateRequestDevice][fpga_version_no]", hdRequest.deviceInfo.fpgaVersionNo));
                    postData.Add(new PostDataParam("data[UpdateRequestDevice][firmware_version_no]", hdRequest.deviceInfo.firmwareVersionNo));
                    postData.Add(new PostDataParam("data[UpdateRequestDevice][webservice_version_no]", hdRequest.deviceInfo.webserviceVersionNo));
                    postData.Add(new PostDataParam("data[UpdateRequestDevice][uboot_version_no]", hdRequest.deviceInfo.ubootVersionNo));
                    postData.Add(new PostDataParam("data[UpdatingSoftware][code]", hdRequest.updatingSoftwareInfo.softwareCode));
                    postData.Add(new PostDataParam("data[UpdateRequest][update_software_version_no]", hdRequest.updatingSoftwareInfo.versionNo));
                    // For hardware requests data[Software][code] is the device's software code,
                    // while data[UpdatingSoftware][code] holds the code of the updating software.
                    postData.Add(new PostDataParam("data[Software][code]", hdRequest.deviceInfo.softwareCode));
                }
                else
                {
                    postData.Add(new PostDataParam("data[Software][code]", _updateRequest.requestingSoftwareInfo.softwareCode));
                }

                // The update request is sent with TransmissionMethod.formUrlencoded.
                // ProcessUpdateRequestResponse returns the same ExtranetResponse it was given, now
                // holding the reply and the parsed response, so the assignment keeps result
                // pointing at one object.
                xmlDocLookup = m_webConnection.GetWebResponseAsXml(URL_UPDATEREQUEST_SAVE, postData, TransmissionMethod.formUrlencoded);
                result = ProcessUpdateRequestResponse(result, _updateRequest, xmlDocLookup, requestResponse);
            }
            catch (Exception e)
            {
                // Keep track of previous errors that could have happened so we dont overwrite them with silly text
                result.status = ExtranetResponse.Status.ERROR;
                result.message = e.Message + " " + result.message;
            }
            return result;


        }

        /// <summary>
        /// Fills _requestResponse from the update_request element, adds both the XML reply and the
        /// filled object to _response, and returns that same _response. The reply's id is stored
        /// twice, as _response.newId and as _requestResponse.id. A missing element or attribute
        /// throws, and CreateUpdateRequest then sets status ERROR. The reply was added to xmlDocs
        /// first, so it is still there when that happens.
        /// </summary>
        private ExtranetResponse ProcessUpdateRequestResponse(ExtranetResponse _response, UpdateRequest _updateRequest, XmlDocument itemXml, UpdateRequestResponse _requestResponse)
        {
            // Process xml and fill _requestResponse with it!
            _response.xmlDocs.Add(itemXml);
            XmlNode updateRequestNode = itemXml.SelectSingleNode(XPATH_OUTPUT_DATA_UPDATEREQUEST);
            _response.newId = Convert.ToInt32(updateRequestNode.Attributes.GetNamedItem("id").Value);// Keep in response...
            _requestResponse.id = Convert.ToInt32(updateRequestNode.Attributes.GetNamedItem("id").Value);
            _requestResponse.friendlyMessage = updateRequestNode.Attributes.GetNamedItem("response_text").Value;

            // The XPath starts with "/", so it is evaluated from the document root and not from
            // updateRequestNode. When the reply holds one update_request, the result is that
            // element's update_response_status child.
            XmlNode updateResponseStatusNode = updateRequestNode.SelectSingleNode("/response/output/data/update_request/update_response_status");
            _requestResponse.statusCode = updateResponseStatusNode.Attributes.GetNamedItem("code").Value;
            _requestResponse.statusText = updateResponseStatusNode.Attributes.GetNamedItem("text").Value;
            _requestResponse.isValid = General.toBool(updateResponseStatusNode.Attributes.GetNamedItem("valid").Value);

            // Each update_response_images element yields one UpdateImage built from its
            // update_image, update_image_type and optional ftp_account children. These child
            // lookups are relative, so each image reads only its own children.
            foreach (XmlNode updateResponseImagesNode in updateRequestNode.SelectNodes("/response/output/data/update_request/update_response_images"))
            {
                UpdateImage updateImg = new UpdateImage(_updateRequest);

                XmlNode updateImageNode = updateResponseImagesNode.SelectSingleNode("update_image");
                updateImg.id = Convert.ToInt32(updateImageNode.Attributes.GetNamedItem("id").Value);
                updateImg.version = Convert.ToInt32(updateImageNode.Attributes.GetNamedItem("version_no").Value);
                updateImg.fileName = updateImageNode.Attributes.GetNamedItem("file_name").Value;
                updateImg.filePath = updateImageNode.Attributes.GetNamedItem("path").Value;
                updateImg.updateRequired = General.toBool(updateImageNode.Attributes.GetNamedItem("update_required").Value);

                XmlNode updateImageTypeNode = updateResponseImagesNode.SelectSingleNode("update_image_type");
                updateImg.imageType = Converters.toUpdateImageType(updateImageTypeNode.Attributes.GetNamedItem("code").Value);

                XmlNode ftpAccountNode = updateResponseImagesNode.SelectSingleNode("ftp_account");
                // FTP host, user name and password are copied only when an ftp_account element
                // exists and has attributes. Otherwise those fields keep whatever the UpdateImage
                // constructor gave them.
                if (ftpAccountNode != null && ftpAccountNode.Attributes.Count > 0)
                {
                    updateImg.ftpHost = ftpAccountNode.Attributes.GetNamedItem("host").Value;
                    updateImg.ftpUserName = ftpAccountNode.Attributes.GetNamedItem("username").Value;
                    updateImg.ftpPassword = ftpAccountNode.Attributes.GetNamedItem("password").Value;
                }


                // Images of type CustomerMessage are parsed like the others but not kept, so a
                // reply holding only such images returns an empty updateImages list.
                if (updateImg.imageType != UpdateImageType.CustomerMessage) // we dont want to store these, as they are processed immediately...
                {
                    _requestResponse.updateImages.Add(updateImg);
                }
            }

            // The parsed response is added only after every image has been processed. An exception
            // on any image means it is never added to objects.
            _response.objects.Add(_requestResponse);

            return _response;
        }

        #endregion
    }
}
