using System.Collections.Generic;
using System.Xml;

namespace GARRALIA.SharedClasses
{
    /// <summary>
    /// Outcome of an extranet call: the steps taken, each raw response, a new id and any files
    /// downloaded. Failures set NOK and a message; nothing is thrown.
    /// </summary>
    public class Result
    {
        public enum ResultStatus
        {
            OK,
            NOK
        }

        public ResultStatus status = ResultStatus.OK;
        public string message = "";
        public int newId;
        public List<string> actions = new List<string>();
        public List<XmlDocument> responses = new List<XmlDocument>();
        public Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
    }

    /// <summary>
    /// Outcome of an extranet lookup or create: the raw responses and the objects read from them.
    /// </summary>
    public class ExtranetResponse
    {
        public enum Status
        {
            OK,
            ERROR
        }

        public Status status = Status.OK;
        public string message = "";
        public int newId;
        public List<string> actions = new List<string>();
        public List<XmlDocument> xmlDocs = new List<XmlDocument>();
        public List<object> objects = new List<object>();
    }
}
