/*
 * Sends HTTP requests with optional network credentials and returns the raw response bytes or the
 * response parsed as XML. A caller builds a list of PostDataParam and picks url-encoded or
 * multipart form data. GetWebResponseAsXml encodes the list into one byte array, posts it and
 * parses the UTF-8 answer. GetWebResponse runs a plain GET. Both share CreateRequest, which sets
 * the user agent and credentials, and Read, which buffers the whole answer. Trace logs requests
 * and answers only when debug tracing was switched on in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using SingletonLogger.Logger;

namespace WebserviceInterface.Helpers
{
    /// <summary>
    /// File only changes the output under formData; a url-encoded post sends a File parameter's
    /// path text as an ordinary field value.
    /// </summary>
    public enum PostDataParamType
    {
        Field,
        File
    }

    /// <summary>
    /// The two-argument GetWebResponseAsXml always uses formUrlencoded.
    /// </summary>
    public enum TransmissionMethod
    {
        formUrlencoded,
        formData
    }

    /// <summary>
    /// One posted field; a File parameter's value is the path of the file whose content is sent.
    /// </summary>
    public class PostDataParam
    {
        public string Name;
        public object Value;
        public PostDataParamType Type;

        public PostDataParam(string _name, object _value)
            : this(_name, _value, PostDataParamType.Field)
        {
        }

        public PostDataParam(string _name, object _value, PostDataParamType _type)
        {
            Name = _name;
            Value = _value;
            Type = _type;
        }

        /// <summary>
        /// The value as posted: enums by name, numbers invariant, null as empty.
        /// </summary>
        public string ValueText
        {
            // Convert.ToString on a bool gives "True" or "False", so a bool field is posted with a
            // capital first letter.
            get { return Convert.ToString(Value, CultureInfo.InvariantCulture); }
        }
    }

    /// <summary>
    /// HTTP to the extranet: form posts answered with XML, and plain downloads.
    /// </summary>
    public class GenericWebConnection
    {
        /// <summary>
        /// An empty or null user name means requests carry no credentials at all, whatever the
        /// password holds.
        /// </summary>
        private string m_userName;
        private string m_password;
        private string m_callingProjectName;
        private bool m_debugTracing;

        public GenericWebConnection(string _userName, string _password, string _callingProjectName, bool _debugTracing)
        {
            m_userName = _userName;
            m_password = _password;
            m_callingProjectName = _callingProjectName;
            m_debugTracing = _debugTracing;
        }

        public XmlDocument GetWebResponseAsXml(string _url, List<PostDataParam> _postData)
        {
            return GetWebResponseAsXml(_url, _postData, TransmissionMethod.formUrlencoded);
        }

        /// <summary>
        /// Posts the parameters (in order, repeated names kept) and parses the answer as XML.
        /// </summary>
        public XmlDocument GetWebResponseAsXml(string _url, List<PostDataParam> _postData, TransmissionMethod _method)
        {
            HttpWebRequest request = CreateRequest(_url);
            request.Method = "POST";
            byte[] body;
            if (_method == TransmissionMethod.formData)
            {
                // The boundary is the current tick count in hex after ten dashes, so each post
                // gets a new one; the same string must appear in the Content-Type header and in
                // every delimiter below.
                string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                MemoryStream stream = new MemoryStream();
                foreach (PostDataParam param in _postData)
                {
                    // Each part opens with "--" plus the boundary, its header lines are joined by
                    // CRLF, and a blank line (the "\r\n\r\n" written below) separates headers from
                    // content.
                    string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + param.Name + "\"";
                    byte[] content;
                    if (param.Type == PostDataParamType.File)
                    {
                        // Only the last path segment is sent as the filename, so
                        // "C:\data\report.xml" goes out as "report.xml"; ReadAllBytes loads the
                        // whole file and throws if it is missing, before anything is sent.
                        head += "; filename=\"" + Path.GetFileName(param.ValueText) + "\"\r\nContent-Type: application/octet-stream";
                        content = File.ReadAllBytes(param.ValueText);
                    }
                    else
                    {
                        content = Encoding.UTF8.GetBytes(param.ValueText);
                    }
                    Write(stream, Encoding.UTF8.GetBytes(head + "\r\n\r\n"));
                    Write(stream, content);
                    // The CRLF ends this part's content so the next delimiter starts on its own
                    // line.
                    Write(stream, Encoding.UTF8.GetBytes("\r\n"));
                }
                // The closing delimiter carries a trailing "--", which tells the server that no
                // parts follow.
                Write(stream, Encoding.UTF8.GetBytes("--" + boundary + "--\r\n"));
                body = stream.ToArray();
            }
            else
            {
                request.ContentType = "application/x-www-form-urlencoded";
                List<string> pairs = new List<string>();
                foreach (PostDataParam param in _postData)
                {
                    // EscapeDataString turns "a&b c" into "a%26b%20c", so an ampersand or equals
                    // sign in a value cannot split a pair; pairs keep list order and duplicate
                    // names.
                    pairs.Add(Uri.EscapeDataString(param.Name) + "=" + Uri.EscapeDataString(param.ValueText));
                }
                // An empty parameter list gives an empty body, so ContentLength becomes 0.
                body = Encoding.UTF8.GetBytes(string.Join("&", pairs));
            }
            // Field values and file paths appear in the log in plain text when tracing is on.
            Trace("POST " + _url + " " + string.Join(", ", _postData.ConvertAll(p => p.Name + "=" + p.ValueText)));
            // ContentLength has to be set before GetRequestStream and must match the bytes written
            // next.
            request.ContentLength = body.Length;
            // Disposing the request stream finishes the upload, which must happen before Read asks
            // for the response.
            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(body, 0, body.Length);
            }
            // The answer is decoded as UTF-8 whatever charset the server declares.
            string answer = Encoding.UTF8.GetString(Read(request));
            Trace("Response " + answer);
            XmlDocument xml = new XmlDocument();
            // LoadXml throws XmlException when the answer is not well-formed XML, for example an
            // HTML error page.
            xml.LoadXml(answer);
            return xml;
        }

        /// <summary>
        /// The body of a GET of the URL.
        /// </summary>
        public byte[] GetWebResponse(string _url)
        {
            Trace("GET " + _url);
            // A new request defaults to GET, so no method is set here.
            return Read(CreateRequest(_url));
        }

        private HttpWebRequest CreateRequest(string _url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_url);
            // The calling project name becomes the User-Agent header of every request.
            request.UserAgent = m_callingProjectName;
            if (!string.IsNullOrEmpty(m_userName))
            {
                // The password is passed as given and may be null.
                request.Credentials = new NetworkCredential(m_userName, m_password);
            }
            return request;
        }

        private static byte[] Read(HttpWebRequest _request)
        {
            // GetResponse throws WebException on a failed connection or an error status such as
            // 404 or 500; the usings dispose the response on every path.
            using (WebResponse response = _request.GetResponse())
            using (MemoryStream data = new MemoryStream())
            {
                // The whole body is copied into memory before anything is returned.
                response.GetResponseStream().CopyTo(data);
                return data.ToArray();
            }
        }

        private static void Write(Stream _stream, byte[] _bytes)
        {
            _stream.Write(_bytes, 0, _bytes.Length);
        }

        private void Trace(string _msg)
        {
            // When tracing is off the message is dropped, though callers have already built it.
            if (m_debugTracing)
            {
                Log.Instance.LogMsg(_msg, Log.Level.Debug);
            }
        }
    }
}
