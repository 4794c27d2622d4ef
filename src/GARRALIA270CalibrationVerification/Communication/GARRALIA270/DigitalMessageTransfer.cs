/*
 * Exchanges request and reply messages with a GARRALIA270 unit over TCP. It reads and writes
 * blocks of the unit's EEPROM and pages of its DS2438 chip, reads its DS2431 ID and DS18B20
 * temperature, and uploads a key, converting those bytes to and from the program's info objects.
 * The DigitalMessages instance m_tm builds and parses the message bytes; this class sends them,
 * receives replies into the shared 1024-byte buffer and checks each handler's result. Every public
 * method that talks to the device opens its own socket into the shared client field, runs one or
 * more private exchanges, and closes the socket in a finally block. The private helpers use client
 * as they find it, so OpenConnection has to run before them.
 */
namespace GARRALIA270CalibrationVerification.Communication.GARRALIA270
{
    using System;
    using System.Collections;
    using System.Net;
    using System.Net.Sockets;
    using GARRALIA.SharedClasses;
    using GARRALIA270CalibrationVerification.Communication.GARRALIA270.Messages;
    using WeldeTor.Synchronisation.Base.Messages;

    // DigitalMessageTransfer: is used for transferring messages to digital server.
    internal class DigitalMessageTransfer
    {
        /// <summary>
        /// Socket.ReceiveTimeout counts in milliseconds, so each helper waits up to one second for
        /// a reply before Receive throws a SocketException.
        /// </summary>
        private const int TIMEOUT = 1000;
        /// <summary>
        /// TCP port used by every connection; the address comes from m_ipAddress.
        /// </summary>
        private const int REMOTE_PORT = 3491;
        /// <summary>
        /// The calibration block covers EEPROM addresses 48 to 119 (48 + 72). It starts directly
        /// after the statistics block, which covers 32 to 47 (32 + 16).
        /// </summary>
        private const int ADDR_CALIBRATION_START = 48;
        private const int ADDR_CALIBRATION_SIZE = 72;
        private const int ADDR_STATISTICS_START = 32;
        private const int ADDR_STATISTICS_SIZE = 16;
        /// <summary>
        /// Part 2 covers addresses 287 to 302 and ends exactly where the baseband block begins at
        /// 303. The baseband block runs to 414 (303 + 112).
        /// </summary>
        private const int ADDR_CALIBRATION_PART2_START = 287;
        private const int ADDR_CALIBRATION_PART2_SIZE = 16;
        private const int ADDR_CALIBRATION_BASEBAND_START = 303;
        private const int ADDR_CALIBRATION_BASEBAND_SIZE = 112;
        /// <summary>
        /// Replaced by each OpenConnection call, so only one connection per instance can be open at
        /// a time. Overlapping calls on the same instance would overwrite each other's socket.
        /// </summary>
        private Socket client;
        /// <summary>
        /// Shared receive buffer for every reply. The helpers declare a local array also named data
        /// for outgoing messages, so this.data always means the reply, and a reply of more than
        /// 1024 bytes is cut to what fits in one Receive.
        /// </summary>
        private byte[] data = new byte[1024];
        /// <summary>
        /// Builds each outgoing message and parses each reply. Its Handle methods return 0 when a
        /// reply is accepted, and any other value is turned into an exception here.
        /// </summary>
        private DigitalMessages m_tm;
        private string m_ipAddress;
        /// <summary>
        /// Queue of ParameterInfo requests filled by the Add methods and run in insertion order by
        /// ReadParameterQueue.
        /// </summary>
        private ArrayList m_paramlist;

        /// <summary>
        /// Only stores the address and creates the helpers. No socket is opened until a transfer
        /// method runs, so an invalid address is reported at the first connection attempt.
        /// </summary>
        public DigitalMessageTransfer(string ipAddress)
        {
            m_tm = new DigitalMessages();
            m_ipAddress = ipAddress;
            m_paramlist = new ArrayList();
        }

        /// <summary>
        /// Queues a read of length bytes starting at the EEPROM address. The flag true makes
        /// ReadParameterQueue take the read branch, and the bytes read end up in the queued
        /// ParameterInfo's p_data.
        /// </summary>
        public void AddReadParameterRequest(int address, int length)
        {
            ParameterInfo par = new ParameterInfo(address, length, true);
            m_paramlist.Add(par);
        }

        /// <summary>
        /// Queues a write with its own copy of the bytes. Changing the caller's array after this
        /// call does not change what gets written. length is passed on separately and is not
        /// compared with parameters.Length.
        /// </summary>
        public void AddWriteParameterRequest(int address, int length, byte[] parameters)
        {
            ParameterInfo par = new ParameterInfo(address, length, false);
            // The copy is sized from parameters itself, so a null array throws here and the
            // request is not queued.
            par.p_data = new byte[parameters.Length];
            int index = 0;
            foreach (byte b in parameters)
            {
                par.p_data[index++] = b;
            }

            m_paramlist.Add(par);
        }

        /// <summary>
        /// Processes each queued request over its own connection. Any exception is reported and
        /// rethrown, and ends the loop, so requests after a failing one are not run. The queue is
        /// not cleared afterwards.
        /// </summary>
        public void ReadParameterQueue()
        {
            try
            {
                for (int listindex = 0; listindex < m_paramlist.Count; listindex++)
                {
                    // A fresh connection for every queued entry. The request is sent on it and the
                    // connection is closed again before the next entry.
                    OpenConnection(m_ipAddress);
                    ParameterInfo par = (ParameterInfo)m_paramlist[listindex];
                    // p_readAction was set by whichever Add method queued the entry: true for
                    // reads, false for writes.
                    if (par.p_readAction == true)
                    {
                        // Fills par.p_data with the reply bytes. ParameterInfo is passed by ref
                        // here, but because the list holds the same instance, the queued entry
                        // also sees the result if ParameterInfo is a class.
                        ReadParameters(ref par);

                        foreach (byte b in par.p_data)
                        {
                        }
                    }
                    else
                    {
                        foreach (byte b in par.p_data)
                        {
                        }

                        // Sends par.p_data to the address and length stored when the request was
                        // queued.
                        WriteParameters(ref par);
                    }

                    // Closes this entry's socket so that the next OpenConnection starts from a new
                    // one.
                    CloseConnection();
                    ReportProcessInfo("User request to cancel transfer.");
                }
            }
            catch (Exception excpt)
            {
                ReportProcessInfo(excpt.Message);
                throw;
            }
            finally
            {
                // The closing attempt runs even after a failure, when a connection was opened. An
                // exception from closing is reported and rethrown as a plain Exception carrying
                // only the message.
                try
                {
                    if (client != null)
                        CloseConnection();
                }
                catch (Exception e)
                {
                    ReportProcessInfo(e.Message);
                    throw new Exception(e.Message);
                }
            }
        }

        /// <summary>
        /// Creates an IPv4 TCP socket in client and connects it synchronously to ipAddress on
        /// REMOTE_PORT. The Connect call blocks without the one-second receive timeout used later.
        /// </summary>
        private void OpenConnection(string ipAddress)
        {
            client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            ReportProcessInfo("Connecting..");
            try
            {
                // IPAddress.Parse throws a FormatException, not a SocketException, for a string
                // that is not an address. That exception passes through the catch below unchanged.
                IPEndPoint ipep = new IPEndPoint(IPAddress.Parse(ipAddress), REMOTE_PORT);
                client.Connect(ipep);
                ReportProcessInfo("Connected to GARRALIA270.");
            }
            catch (SocketException e)
            {
                // On a failed connect the socket is closed before the exception leaves, and client
                // still refers to that closed socket.
                client.Close();
                throw new Exception("Could not connect to GARRALIA270:\r\n" + e.Message);
            }
        }

        /// <summary>
        /// Disconnect(false) is only attempted while the socket reports Connected, then Close
        /// releases it. A SocketException from either call becomes a plain Exception with the
        /// socket message appended.
        /// </summary>
        private void CloseConnection()
        {
            try
            {
                if (client.Connected == true)
                {
                    client.Disconnect(false);
                }

                client.Close();
            }
            catch (SocketException socEx)
            {
                throw new Exception("Could close connection:\r\n" + socEx.Message);
            }
        }

        /// <summary>
        /// One request and one reply on the already open connection. It puts the DS2431 ID code, as
        /// decoded by m_tm, into id and throws if no reply arrives or the reply is rejected.
        /// </summary>
        private void ReadIDCode(out long id)
        {
            // Send buffer only. The reply goes into the shared this.data field, which this local
            // hides.
            byte[] data = new byte[100];
            string s;

            client.ReceiveTimeout = TIMEOUT;
            try
            {
                ReportProcessInfo("Sending read DS2431 read request");
                int size;
                m_tm.CreateDS2431IDReadMessage(ref data, out size);
                client.Send(data, size, SocketFlags.None);
                int rcv;
                try
                {
                    // A timeout after TIMEOUT ms arrives as a SocketException and is reported with
                    // its socket text appended.
                    rcv = client.Receive(this.data, SocketFlags.None);
                }
                catch (SocketException socEx)
                {
                    s = "No DS2431 read ack message received ";
                    ReportProcessInfo(s);
                    throw new Exception(s + socEx.Message);
                }

                // rcv limits the handler to the bytes actually received in this call rather than
                // the whole 1024-byte buffer.
                if (m_tm.HandleDS2431IDReadMessage(this.data, rcv, out id) != 0)
                {
                    s = "No read DS2431 id message ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                s = "DS2431 ID read completed.";
                ReportProcessInfo(s);
            }
            catch (SocketException socEx)
            {
                throw new Exception(socEx.Message);
            }
        }

        /// <summary>
        /// Reads pi.p_length bytes at pi.p_address in two exchanges on the open connection. First a
        /// read request that must be acknowledged, then a data request naming the address and
        /// length, whose reply is decoded into a new array. On success pi.p_data is replaced and
        /// p_valid is set; on any failure pi is left unchanged and an Exception is thrown.
        /// </summary>
        private void ReadParameters(ref ParameterInfo pi)
        {
            byte[] data = new byte[100];
            string s;

            client.ReceiveTimeout = TIMEOUT;
            try
            {
                int size;
                int rcv;

                ReportProcessInfo("Sending read parameter request");

                // First exchange: a request that carries no address, used only to get the
                // acknowledgement checked below.
                m_tm.CreateEepromReadMessage(ref data, out size);
                client.Send(data, size, SocketFlags.None);
                try
                {
                    rcv = client.Receive(this.data, SocketFlags.None);
                }
                catch (SocketException socEx)
                {
                    s = "No read eeprom ack message received ";
                    ReportProcessInfo(s);
                    throw new Exception(s + socEx.Message);
                }

                // The acknowledgement must be accepted before the data request goes out. A
                // rejected one stops the read here.
                if (m_tm.HandleEepromReadAckMessage(this.data, rcv) != 0)
                {
                    s = "No read eeprom ack message ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                // Second exchange: the address and length of the wanted block go into this
                // message.
                m_tm.CreateEepromReadDataMessage(pi.p_address, pi.p_length, ref data, out size);
                client.Send(data, size, SocketFlags.None);
                // This Receive has no inner handler. A timeout surfaces as a SocketException,
                // which the outer catch turns into a plain Exception with only the socket message.
                rcv = client.Receive(this.data, SocketFlags.None);
                // Receive returns 0 when the remote side has closed the connection, so fewer than
                // one byte means nothing arrived.
                if (rcv < 1)
                {
                    s = "socket error/closed when waiting for CreateEepromReadDataMessage ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                // Ten bytes larger than requested. Callers index the block from 0 up to p_length -
                // 1, and the extra bytes are left at whatever the handler writes or zero.
                byte[] retData = new byte[pi.p_length + 10];
                if (m_tm.HandleEepromReadDataReplyMessage(this.data, rcv, ref retData) != 0)
                {
                    s = "No correct eeprom data reply message ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                // The old p_data of a queued read is dropped and replaced by this new array.
                pi.p_data = retData;
                pi.p_valid = true;
                s = "Parameter synchronisation completed.";
                ReportProcessInfo(s);
            }
            catch (SocketException socEx)
            {
                throw new Exception(socEx.Message);
            }
        }

        /// <summary>
        /// Same two-exchange pattern as ReadParameters, but the data message carries pi.p_data for
        /// pi.p_address and pi.p_length, and the reply only has to be accepted. pi is not changed.
        /// </summary>
        private void WriteParameters(ref ParameterInfo pi)
        {
            byte[] data = new byte[200];
            string s;

            client.ReceiveTimeout = TIMEOUT;
            try
            {
                int size;
                int rcv;

                ReportProcessInfo("Sending write parameter request");

                // First exchange only asks for the write acknowledgement. No data is sent until it
                // is accepted.
                m_tm.CreateEepromWriteMessage(ref data, out size);
                client.Send(data, size, SocketFlags.None);
                try
                {
                    rcv = client.Receive(this.data, SocketFlags.None);
                }
                catch (SocketException socEx)
                {
                    s = "No write eeprom ack message received ";
                    ReportProcessInfo(s);
                    throw new Exception(s + socEx.Message);
                }

                if (m_tm.HandleEepromWriteAckMessage(this.data, rcv) != 0)
                {
                    s = "No write eeprom ack message ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                // Address, length and payload go out in one message. The length is taken from
                // pi.p_length, not from the size of pi.p_data.
                m_tm.CreateEepromWriteDataMessage(pi.p_address, pi.p_length, pi.p_data, ref data, out size);
                client.Send(data, size, SocketFlags.None);
                rcv = client.Receive(this.data, SocketFlags.None);
                if (rcv < 1)
                {
                    s = "socket error/closed when waiting for CreateEepromWriteDataMessage ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                // The device's reply to the data message is the only confirmation that the write
                // was accepted.
                if (m_tm.HandleEepromWriteDataReplyMessage(this.data, rcv) != 0)
                {
                    s = "No correct eeprom write data reply message ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                s = "Parameter write synchronisation completed.";
                ReportProcessInfo(s);
            }
            catch (SocketException socEx)
            {
                throw new Exception(socEx.Message);
            }
        }

        /// <summary>
        /// Writes battery data to page 3 of the DS2438 in one exchange on the open connection.
        /// </summary>
        private void StoreBatteryInformation(BatteryInfo bi)
        {
            byte[] data = new byte[200];
            string s;

            client.ReceiveTimeout = TIMEOUT;
            try
            {
                int size;
                int rcv;

                ReportProcessInfo("Sending write parameter request");

                // Page layout: bytes 0 to 3 hold p_serialNr least significant byte first, byte 4
                // holds the low byte of p_version, bytes 5 and 6 hold p_capacity low byte first,
                // and byte 7 stays 0. For example, a capacity of 3000 (0x0BB8) is written as 0xB8,
                // 0x0B.
                byte[] param = new byte[8];
                param[0] = (byte)(bi.p_serialNr & 0xFF);
                param[1] = (byte)((bi.p_serialNr >> 8) & 0xFF);
                param[2] = (byte)((bi.p_serialNr >> 16) & 0xFF);
                param[3] = (byte)((bi.p_serialNr >> 24) & 0xFF);
                param[4] = (byte)(bi.p_version & 0xFF);
                param[5] = (byte)(bi.p_capacity & 0xFF);
                param[6] = (byte)((bi.p_capacity >> 8) & 0xFF);

                // 3 selects the DS2438 page; LoadBatteryInformation reads the same page back.
                m_tm.CreateDS2438WritePageMessage(ref data, out size, 3, param);
                client.Send(data, size, SocketFlags.None);
                try
                {
                    rcv = client.Receive(this.data, SocketFlags.None);
                }
                catch (SocketException socEx)
                {
                    s = "No write ds2438 ack message received ";
                    ReportProcessInfo(s);
                    throw new Exception(s + socEx.Message);
                }

                if (m_tm.HandleDS2438WritePageMessage(this.data, rcv) != 0)
                {
                    s = "No write handle ds2438 message ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                s = "Stored battery parameters.";
                ReportProcessInfo(s);
            }
            catch (SocketException socEx)
            {
                throw new Exception(socEx.Message);
            }
        }

        /// <summary>
        /// Reads page 3 of the DS2438 on the open connection and fills bi with the fields that
        /// StoreBatteryInformation writes, using the same byte order.
        /// </summary>
        private void LoadBatteryInformation(BatteryInfo bi)
        {
            byte[] data = new byte[200];
            string s;

            client.ReceiveTimeout = TIMEOUT;
            try
            {
                int size;
                int rcv;

                ReportProcessInfo("Sending load ds2438 page request");
                byte[] param = new byte[8];

                // Page 3 matches the page written by StoreBatteryInformation.
                m_tm.CreateDS2438ReadPageMessage(ref data, out size, 3);
                client.Send(data, size, SocketFlags.None);
                try
                {
                    rcv = client.Receive(this.data, SocketFlags.None);
                }
                catch (SocketException socEx)
                {
                    s = "No write ds2438 ack message received ";
                    ReportProcessInfo(s);
                    throw new Exception(s + socEx.Message);
                }

                // The handler supplies a new array through out param, so the array allocated above
                // is replaced before it is used.
                if (m_tm.HandleDS2438ReadPageMessage(this.data, rcv, out param) != 0)
                {
                    s = "No write handle read ds2438 message ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                // Rebuilds the little-endian serial number by shifting in bytes from 3 down to 0.
                // Bytes 0x78, 0x56, 0x34, 0x12 give 0x12345678.
                bi.p_serialNr = param[3];
                bi.p_serialNr = (bi.p_serialNr << 8) | param[2];
                bi.p_serialNr = (bi.p_serialNr << 8) | param[1];
                bi.p_serialNr = (bi.p_serialNr << 8) | param[0];
                bi.p_version = param[4];
                // Capacity comes from bytes 5 (low) and 6 (high). Bytes 0xB8, 0x0B give (0x0B <<
                // 8) | 0xB8 = 3000.
                bi.p_capacity = param[6];
                bi.p_capacity = (bi.p_capacity << 8) | param[5];

                s = "Loaded battery parameters.";
                ReportProcessInfo(s);
            }
            catch (SocketException socEx)
            {
                throw new Exception(socEx.Message);
            }
        }

        /// <summary>
        /// Reads the key block at address 143 (a signature byte, then 15 key bytes) and expands the
        /// key bytes into a 128-entry bool array. Only entries 0..119 are filled and the last eight
        /// stay false.
        /// </summary>
        private void LoadKeyBitInformation(KeyBitInfo ki)
        {
            // A 16-byte read at EEPROM address 143, covering addresses 143 to 158.
            ParameterInfo key_fx_param = new ParameterInfo(143, 16, true);
            if (ki == null)
            {
                ki = new KeyBitInfo();
            }

            // The connection stays open only for the read. The bytes are decoded after it is
            // closed.
            OpenConnection(m_ipAddress);
            try
            {
                ReadParameters(ref key_fx_param);
            }
            finally
            {
                CloseConnection();
            }

            // Each key byte index (1 to 15) fills entries (index - 1) * 8 to (index - 1) * 8 + 7.
            ki.p_KeyBit = new bool[128];
            for (int index = 1; index < 16; index++)
            {
                // BitArray places the least significant bit of the byte at position 0. A key byte
                // 0x05 at index 1 sets entries 0 and 2 and clears 1 and 3 to 7.
                BitArray ba = new BitArray(new byte[] { key_fx_param.p_data[index] });
                ba.CopyTo(ki.p_KeyBit, (index - 1) * 8);
            }
        }

        /// <summary>
        /// Writes DS2438 pages 4 and 5 with fixed byte values, over one connection opened here and
        /// closed in the finally block. Page 5 is only sent after page 4 has been acknowledged, so
        /// a failure on page 4 leaves page 5 unchanged.
        /// </summary>
        public void StoreBatteryChargeParameters(BatteryChargeParameters bi)
        {
            byte[] data = new byte[200];
            string s;

            OpenConnection(m_ipAddress);

            client.ReceiveTimeout = TIMEOUT;
            
            try
            {
                int size;
                int rcv;

                ReportProcessInfo("Sending write parameter request");

                // Fixed content of page 4. No field of bi goes into it.
                byte[] param = new byte[8];
                param[0] = 0x00;
                param[1] = 0xAE;
                param[2] = 0x09;
                param[3] = 0x38;
                param[4] = 15;
                param[5] = 120;
                param[6] = 5;
                // ADDR_CALIBRATION_SIZE is 72, which fits in a byte unchanged.
                param[7] = (byte)ADDR_CALIBRATION_SIZE;

                m_tm.CreateDS2438WritePageMessage(ref data, out size, 4, param);
                client.Send(data, size, SocketFlags.None);
                try
                {
                    rcv = client.Receive(this.data, SocketFlags.None);
                }
                catch (SocketException socEx)
                {
                    s = "No write ds2438 ack message received ";
                    ReportProcessInfo(s);
                    throw new Exception(s + socEx.Message);
                }

                // The handler's result is kept here so that the error text can include it.
                int nr = m_tm.HandleDS2438WritePageMessage(this.data, rcv);
                if (nr != 0)
                {
                    s = "No write handle ds2438 message " + nr;
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                // Fixed content of page 5, reusing the same 8-byte array after page 4 has been
                // sent.
                param[0] = 0x54;
                param[1] = 0x46;
                param[2] = 0x28;
                param[3] = 0x58;
                param[4] = 2;
                param[5] = 28;
                param[6] = 14;
                param[7] = 3;

                m_tm.CreateDS2438WritePageMessage(ref data, out size, 5, param);
                client.Send(data, size, SocketFlags.None);
                try
                {
                    rcv = client.Receive(this.data, SocketFlags.None);
                }
                catch (SocketException socEx)
                {
                    s = "No write ds2438 ack message received ";
                    ReportProcessInfo(s);
                    throw new Exception(s + socEx.Message);
                }

                if (m_tm.HandleDS2438WritePageMessage(this.data, rcv) != 0)
                {
                    s = "No write handle ds2438 message ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                s = "Stored battery parameters.";
                ReportProcessInfo(s);
            }
            catch (SocketException socEx)
            {
                throw new Exception(socEx.Message);
            }
            finally
            {
                // Runs after success or failure, including when Send throws, so the socket opened
                // above is released.
                CloseConnection();
            }
        }

        /// <summary>
        /// Receives the progress and error texts of all transfer methods.
        /// </summary>
        private void ReportProcessInfo(string s)
        {
        }

        /// <summary>
        /// Reads the 22-byte identity block at EEPROM address 0 and the DS2431 ID code over one
        /// connection, then checks and decodes the block into devInfo. A null devInfo is replaced
        /// with a new object that the caller receives through ref. The checks run after the
        /// connection has been closed and throw without changing devInfo's fields.
        /// </summary>
        public void ReadDeviceInformation(ref GARRALIA270DeviceInfo devInfo)
        {
            long idcode;
            ParameterInfo par_sig = new ParameterInfo(0, 22, true);
            if (devInfo == null)
            {
                devInfo = new GARRALIA270DeviceInfo();
            }
            
            OpenConnection(m_ipAddress);
            try
            {
                ReadParameters(ref par_sig);
                // The ID read reuses the connection of the block read, so both come from the same
                // session.
                ReadIDCode(out idcode);
            }
            finally
            {
                CloseConnection();
            }

            // Byte 0 must be 'Q' or 'R'. WriteDeviceInformation writes 'R', so blocks written by
            // this class pass the check.
            if (par_sig.p_data[0] != (byte)'Q' &&
                par_sig.p_data[0] != (byte)'R')
            {
                throw new Exception(string.Format("Invalid eeprom signature (id = {0})", par_sig.p_data[0]));
            }

            // Byte 1 must be 0x01, the same value WriteDeviceInformation writes.
            if (par_sig.p_data[1] != 0x01)
            {
                throw new Exception(string.Format("Unknown eeprom memory struture (id = {0})", par_sig.p_data[1]));
            }

            // Bytes 2 to 5 are read most significant first. Each + acts like | because the shift
            // leaves the low byte zero, so bytes 0x00, 0x01, 0x02, 0x03 give 0x00010203.
            devInfo.p_PcbNr = par_sig.p_data[2];
            devInfo.p_PcbNr = (devInfo.p_PcbNr << 8) + par_sig.p_data[3];
            devInfo.p_PcbNr = (devInfo.p_PcbNr << 8) + par_sig.p_data[4];
            devInfo.p_PcbNr = (devInfo.p_PcbNr << 8) + par_sig.p_data[5];
            devInfo.p_DeviceNr = par_sig.p_data[6];
            devInfo.p_DeviceNr = (devInfo.p_DeviceNr << 8) + par_sig.p_data[7];
            devInfo.p_DeviceNr = (devInfo.p_DeviceNr << 8) + par_sig.p_data[8];
            devInfo.p_DeviceNr = (devInfo.p_DeviceNr << 8) + par_sig.p_data[9];
            // PcbId is taken from the DS2431 ID code, not from EEPROM bytes 10 to 17. The low byte
            // of the code is dropped and 32 bits are kept: 0x0011223344556677 becomes 0x33445566.
            devInfo.p_PcbId = (idcode >> 8) & 0x00000000FFFFFFFF;
            // Bytes 18 to 21 each hold a single one-byte field, in the same order
            // WriteDeviceInformation uses.
            devInfo.p_PcbIssue = par_sig.p_data[18];
            devInfo.p_BatchNr = par_sig.p_data[19];
            devInfo.p_BatchMonth = par_sig.p_data[20];
            devInfo.p_BatchYear = par_sig.p_data[21];
        }

        /// <summary>
        /// Overlays a float with its four bytes at the same memory. byte0 is the byte at the lowest
        /// address, so on a little-endian host it is the least significant byte of the IEEE 754
        /// value. Both the readers and writers below use this overlay, so the EEPROM holds floats
        /// in the host's byte order.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
        public struct CnvtFloat
        {
            [System.Runtime.InteropServices.FieldOffset(0)]
            public float fvalue;

            [System.Runtime.InteropServices.FieldOffset(0)]
            public byte byte0;
            [System.Runtime.InteropServices.FieldOffset(1)]
            public byte byte1;
            [System.Runtime.InteropServices.FieldOffset(2)]
            public byte byte2;
            [System.Runtime.InteropServices.FieldOffset(3)]
            public byte byte3;
        }

        /// <summary>
        /// Builds the 22-byte identity block at EEPROM address 0 and writes it over one connection.
        /// Integer fields go most significant byte first. Signature 'R' and layout version 0x01 are
        /// fixed so that ReadDeviceInformation accepts the block.
        /// </summary>
        public void WriteDeviceInformation(GARRALIA270DeviceInfo devInfo)
        {
            ParameterInfo par_sig = new ParameterInfo(0, 22, false);
            par_sig.p_data = new byte[par_sig.p_length];

            par_sig.p_data[0] = (byte)'R';
            par_sig.p_data[1] = 0x01;
            // Keeps the lowest 32 bits of p_PcbNr in bytes 2 to 5. Any higher bits are not stored.
            par_sig.p_data[2] = (byte)((devInfo.p_PcbNr >> 24) & 0x000000FF);
            par_sig.p_data[3] = (byte)((devInfo.p_PcbNr >> 16) & 0x000000FF);
            par_sig.p_data[4] = (byte)((devInfo.p_PcbNr >> 8) & 0x000000FF);
            par_sig.p_data[5] = (byte)(devInfo.p_PcbNr & 0x000000FF);
            par_sig.p_data[6] = (byte)((devInfo.p_DeviceNr >> 24) & 0x000000FF);
            par_sig.p_data[7] = (byte)((devInfo.p_DeviceNr >> 16) & 0x000000FF);
            par_sig.p_data[8] = (byte)((devInfo.p_DeviceNr >> 8) & 0x000000FF);
            par_sig.p_data[9] = (byte)(devInfo.p_DeviceNr & 0x000000FF);
            // All eight bytes of p_PcbId are stored in bytes 10 to 17. ReadDeviceInformation does
            // not read them back; it takes PcbId from the DS2431 ID code instead.
            par_sig.p_data[10] = (byte)((devInfo.p_PcbId >> 56) & 0x00000000000000FF);
            par_sig.p_data[11] = (byte)((devInfo.p_PcbId >> 48) & 0x00000000000000FF);
            par_sig.p_data[12] = (byte)((devInfo.p_PcbId >> 40) & 0x00000000000000FF);
            par_sig.p_data[13] = (byte)((devInfo.p_PcbId >> 32) & 0x00000000000000FF);
            par_sig.p_data[14] = (byte)((devInfo.p_PcbId >> 24) & 0x00000000000000FF);
            par_sig.p_data[15] = (byte)((devInfo.p_PcbId >> 16) & 0x00000000000000FF);
            par_sig.p_data[16] = (byte)((devInfo.p_PcbId >> 8) & 0x00000000000000FF);
            par_sig.p_data[17] = (byte)(devInfo.p_PcbId & 0x00000000000000FF);
            par_sig.p_data[18] = (byte)(devInfo.p_PcbIssue & 0x000000FF);
            par_sig.p_data[19] = (byte)(devInfo.p_BatchNr & 0x000000FF);
            par_sig.p_data[20] = (byte)(devInfo.p_BatchMonth & 0x000000FF);
            par_sig.p_data[21] = (byte)(devInfo.p_BatchYear & 0x000000FF);

            OpenConnection(m_ipAddress);
            try
            {
                WriteParameters(ref par_sig);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// One connection per call. It opens, stores page 3, and closes again, also on failure.
        /// </summary>
        public void WriteBatteryInformation(BatteryInfo batInfo)
        {
            OpenConnection(m_ipAddress);
            try
            {
                StoreBatteryInformation(batInfo);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Opens a connection, reads page 3 into batInfo and closes again, also when the read
        /// fails. The fields are set on the passed object, so the caller must not pass null.
        /// </summary>
        public void ReadBatteryInformation(BatteryInfo batInfo)
        {
            OpenConnection(m_ipAddress);
            try
            {
                LoadBatteryInformation(batInfo);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// LoadKeyBitInformation opens and closes its own connection, so nothing more is done here.
        /// </summary>
        public void ReadKeyBitInformation(KeyBitInfo keyInfo)
        {
            LoadKeyBitInformation(keyInfo);
        }

        /// <summary>
        /// Chooses the EEPROM layout by p_upperFrequency. 0 selects the baseband amplifier block at
        /// address 303. Any other value reads calibration part 1 at 48 and then part 2 at 287, each
        /// over its own connection.
        /// </summary>
        public void ReadCompensationInformation(ref CalibrationData comInfo)
        {
            // Exactly 0 is the only value that selects the amplifier layout;
            // WriteCompensationInformation uses the same test, so both go to the same block.
            if (comInfo.p_upperFrequency == 0)
            {
                this.ReadCompensationInformationAmplifiers(ref comInfo);
            }
            else
            {
                ReadCompensationInformationStandardBandPart1(ref comInfo);
                ReadCompensationInformationStandardBandPart2(ref comInfo);
            }
        }

        /// <summary>
        /// Reads the 112-byte block at address 303 over one connection. It decodes the signature
        /// byte and fourteen floats, which occupy offsets 0 to 56; the pot bytes that
        /// WriteCompensationInformationAmplifiers puts at offsets 57 to 60 are not decoded here.
        /// </summary>
        public void ReadCompensationInformationAmplifiers(ref CalibrationData comInfo)
        {
            ParameterInfo par_compensation = new ParameterInfo(ADDR_CALIBRATION_BASEBAND_START, ADDR_CALIBRATION_BASEBAND_SIZE, true);
            CnvtFloat c;
            int i = 0;
            c.fvalue = 0;
    
            OpenConnection(m_ipAddress);
            try
            {
                ReadParameters(ref par_compensation);
            }
            finally
            {
                CloseConnection();
            }
            // Offset 0 is the signature. Each float that follows takes four bytes, in CnvtFloat
            // byte order.
            comInfo.p_signature = par_compensation.p_data[i++];

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            // i advances by four per float: offsets 1 to 4 for this value, 5 to 8 for the next,
            // and so on.
            comInfo.p_stage1Ch1Amp0dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage1Ch1Amp30dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage1Ch2Amp0dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage1Ch2Amp30dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage1Ch3Amp0dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage1Ch3Amp30dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage2Amp0dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage2Amp10dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage2Amp20dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage2Amp30dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage3Amp0dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage3Amp10dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage3Amp20dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage3Amp30dB = c.fvalue;

            // This layout holds no mixer value, so p_mixer is set to 0 instead of keeping an older
            // value.
            comInfo.p_mixer = 0;
        }

        /// <summary>
        /// Reads the 72-byte block at address 48 over one connection and decodes 69 of its bytes.
        /// These are the signature at offset 0, fourteen floats at 1 to 56, two big-endian pots at
        /// 57 to 60, and two little-endian second counts at 61 to 68 that become the current and
        /// next calibration times.
        /// </summary>
        public void ReadCompensationInformationStandardBandPart1(ref CalibrationData comInfo)
        {
            ParameterInfo par_compensation = new ParameterInfo(ADDR_CALIBRATION_START, ADDR_CALIBRATION_SIZE, true);
            CnvtFloat c;
            int i = 0;
            c.fvalue = 0;
    
            OpenConnection(m_ipAddress);
            try
            {
                ReadParameters(ref par_compensation);
            }
            finally
            {
                CloseConnection();
            }
            // When called from ReadCompensationInformation, part 2 runs next and overwrites
            // p_signature with its own first byte.
            comInfo.p_signature = par_compensation.p_data[i++];

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage1Ch1Amp0dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage1Ch1Amp30dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage1Ch2Amp0dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage1Ch2Amp30dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage1Ch3Amp0dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage1Ch3Amp30dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage2Amp0dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage2Amp10dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage2Amp20dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage2Amp30dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage3Amp0dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage3Amp10dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage3Amp20dB = c.fvalue;

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_stage3Amp30dB = c.fvalue;

            // Pots are two bytes, high byte first: 0x12, 0x34 give 0x1234.
            comInfo.p_pot1 = par_compensation.p_data[i++];
            comInfo.p_pot1 = (comInfo.p_pot1 << 8) | par_compensation.p_data[i++];

            comInfo.p_pot2 = par_compensation.p_data[i++];
            comInfo.p_pot2 = (comInfo.p_pot2 << 8) | par_compensation.p_data[i++];

            // Four bytes, low byte first, give a signed 32-bit count of seconds. Bytes 0x10, 0x0E,
            // 0x00, 0x00 give 3600, one hour after base_time. A top byte of 0x80 or more makes the
            // count negative, which gives a time before base_time.
            int interim_sec = 0;
            interim_sec = par_compensation.p_data[i++];
            interim_sec |= (par_compensation.p_data[i++] << 8);
            interim_sec |= (par_compensation.p_data[i++] << 16);
            interim_sec |= (par_compensation.p_data[i++] << 24);

            DateTime base_time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // AddSeconds throws ArgumentOutOfRangeException if the result falls outside the
            // DateTime range, and the partly filled comInfo is left as it is.
            comInfo.p_current_calibration = base_time.AddSeconds(interim_sec);

            interim_sec = par_compensation.p_data[i++];
            interim_sec |= (par_compensation.p_data[i++] << 8);
            interim_sec |= (par_compensation.p_data[i++] << 16);
            interim_sec |= (par_compensation.p_data[i++] << 24);

            comInfo.p_next_calibration = base_time.AddSeconds(interim_sec);
        }

        /// <summary>
        /// Reads the 16-byte block at address 287 over one connection and decodes the signature and
        /// one float, the mixer value, at offsets 1 to 4.
        /// </summary>
        public void ReadCompensationInformationStandardBandPart2(ref CalibrationData comInfo)
        {
            ParameterInfo par_compensation = new ParameterInfo(ADDR_CALIBRATION_PART2_START, ADDR_CALIBRATION_PART2_SIZE, true);
            CnvtFloat c;
            int i = 0;
            c.fvalue = 0;
    
            OpenConnection(m_ipAddress);
            try
            {
                ReadParameters(ref par_compensation);
            }
            finally
            {
                CloseConnection();
            }
            // Replaces the signature read by part 1 when both parts are read in sequence.
            comInfo.p_signature = par_compensation.p_data[i++];

            // Read float from data array
            c.byte0 = par_compensation.p_data[i++]; c.byte1 = par_compensation.p_data[i++]; c.byte2 = par_compensation.p_data[i++]; c.byte3 = par_compensation.p_data[i++];
            comInfo.p_mixer = c.fvalue;
        }

        /// <summary>
        /// Uses the same p_upperFrequency test as ReadCompensationInformation, so data is written
        /// to the block that the matching read will decode. In the standard case part 1 is written
        /// before part 2, each over its own connection, and a failure in part 1 stops before part
        /// 2.
        /// </summary>
        public void WriteCompensationInformation(CalibrationData comInfo)
        {
            if (comInfo.p_upperFrequency == 0)
            {
                this.WriteCompensationInformationAmplifiers(comInfo);
            }
            else
            {
                this.WriteCompensationInformationStandardBandPart1(comInfo);
                this.WriteCompensationInformationStandardBandPart2(comInfo);
            }
        }

        /// <summary>
        /// Writes the 16-byte part 2 block at address 287: the signature at offset 0, p_mixer at
        /// offsets 1 to 4, and zeros in the remaining eleven bytes.
        /// </summary>
        public void WriteCompensationInformationStandardBandPart2(CompensationInfo comInfo)
        {
            ParameterInfo par_compensation = new ParameterInfo(ADDR_CALIBRATION_PART2_START, ADDR_CALIBRATION_PART2_SIZE, false);
            CnvtFloat c;
            int i = 0;
            par_compensation.p_data = new byte[ADDR_CALIBRATION_PART2_SIZE];

            // Any other signature value on comInfo is changed to 17 before it is copied, so 17 is
            // what is written.
            if (comInfo.p_signature != 17)
            {
                comInfo.p_signature = 17;
            }

            // The value written here is what ReadCompensationInformationStandardBandPart2 later
            // returns as p_signature.
            par_compensation.p_data[i++] = comInfo.p_signature;

            // Write float to data array
            c.byte0 = 0;
            c.byte1 = 0;
            c.byte2 = 0;
            c.byte3 = 0;
            // Assigning fvalue overwrites all four overlaid bytes, so the zeroing just above has
            // no effect on what is copied.
            c.fvalue = comInfo.p_mixer;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            OpenConnection(m_ipAddress);
            try
            {
                WriteParameters(ref par_compensation);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Writes the 72-byte block at address 48 in the layout
        /// ReadCompensationInformationStandardBandPart1 decodes. Bytes 69 to 71 stay zero. The
        /// block is built completely before the connection opens, so an exception while encoding
        /// the fields sends nothing.
        /// </summary>
        public void WriteCompensationInformationStandardBandPart1(CompensationInfo comInfo)
        {
            ParameterInfo par_compensation = new ParameterInfo(ADDR_CALIBRATION_START, ADDR_CALIBRATION_SIZE, false);
            CnvtFloat c;
            int i = 0;
            // Sized to the whole block, so bytes beyond the encoded fields go out as zero.
            par_compensation.p_data = new byte[ADDR_CALIBRATION_SIZE];

            if (comInfo.p_signature != 17)
            {
                comInfo.p_signature = 17;
            }

            par_compensation.p_data[i++] = comInfo.p_signature;

            // Write float to data array
            c.byte0 = 0;
            c.byte1 = 0;
            c.byte2 = 0;
            c.byte3 = 0;
            // Each float is copied in the overlay's byte order, at offsets 1 to 4, 5 to 8 and so
            // on up to 53 to 56 for the fourteenth value.
            c.fvalue = comInfo.p_stage1Ch1Amp0dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage1Ch1Amp30dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage1Ch2Amp0dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage1Ch2Amp30dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage1Ch3Amp0dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage1Ch3Amp30dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage2Amp0dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage2Amp10dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage2Amp20dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage2Amp30dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage3Amp0dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage3Amp10dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage3Amp20dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage3Amp30dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            // Pots go out high byte first and only their lowest 16 bits are kept. 0x1234 becomes
            // 0x12, 0x34.
            par_compensation.p_data[i++] = (byte)((comInfo.p_pot1 >> 8) & 0x00FF);
            par_compensation.p_data[i++] = (byte)(comInfo.p_pot1 & 0x00FF);

            par_compensation.p_data[i++] = (byte)((comInfo.p_pot2 >> 8) & 0x00FF);
            par_compensation.p_data[i++] = (byte)(comInfo.p_pot2 & 0x00FF);

            // The same base_time as on the read side, so a round trip gives back the same time to
            // the whole second.
            DateTime base_time = new DateTime(1970, 1, 1);
            TimeSpan int_sec = comInfo.p_current_calibration - base_time;
            // The cast drops fractional seconds. Times beyond the 32-bit signed range of seconds
            // from base_time do not fit in this field.
            int interim_sec = (int)int_sec.TotalSeconds;

            // Low byte first, the reverse of the pot fields. 3600 seconds are written as 0x10,
            // 0x0E, 0x00, 0x00.
            par_compensation.p_data[i++] = (byte)(interim_sec & 0x00FF);
            par_compensation.p_data[i++] = (byte)((interim_sec >> 8) & 0x00FF);
            par_compensation.p_data[i++] = (byte)((interim_sec >> 16) & 0x00FF);
            par_compensation.p_data[i++] = (byte)((interim_sec >> 24) & 0x00FF);

            int_sec = comInfo.p_next_calibration - base_time;
            interim_sec = (int)int_sec.TotalSeconds;

            par_compensation.p_data[i++] = (byte)(interim_sec & 0x00FF);
            par_compensation.p_data[i++] = (byte)((interim_sec >> 8) & 0x00FF);
            par_compensation.p_data[i++] = (byte)((interim_sec >> 16) & 0x00FF);
            par_compensation.p_data[i++] = (byte)((interim_sec >> 24) & 0x00FF);

            OpenConnection(m_ipAddress);
            try
            {
                WriteParameters(ref par_compensation);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Writes the amplifier block as the signature, fourteen floats and two big-endian pots.
        /// The buffer and the request both take the length ADDR_CALIBRATION_BASEBAND_SIZE.
        /// </summary>
        public void WriteCompensationInformationAmplifiers(CompensationInfo comInfo)
        {
            ParameterInfo par_compensation = new ParameterInfo(ADDR_CALIBRATION_BASEBAND_START, ADDR_CALIBRATION_BASEBAND_SIZE, false);
            CnvtFloat c;
            int i = 0;
            // The unused part of the 112-byte block, offsets 61 to 111, is written as zero.
            par_compensation.p_data = new byte[ADDR_CALIBRATION_BASEBAND_SIZE];

            if (comInfo.p_signature != 17)
            {
                comInfo.p_signature = 17;
            }

            par_compensation.p_data[i++] = comInfo.p_signature;

            // Write float to data array
            c.byte0 = 0;
            c.byte1 = 0;
            c.byte2 = 0;
            c.byte3 = 0;
            c.fvalue = comInfo.p_stage1Ch1Amp0dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage1Ch1Amp30dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage1Ch2Amp0dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage1Ch2Amp30dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage1Ch3Amp0dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage1Ch3Amp30dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage2Amp0dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage2Amp10dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage2Amp20dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage2Amp30dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage3Amp0dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage3Amp10dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage3Amp20dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            c.fvalue = comInfo.p_stage3Amp30dB;
            par_compensation.p_data[i++] = c.byte0;
            par_compensation.p_data[i++] = c.byte1;
            par_compensation.p_data[i++] = c.byte2;
            par_compensation.p_data[i++] = c.byte3;

            // Offsets 57 to 60 hold the two pots, high byte first, as in the standard-band block.
            par_compensation.p_data[i++] = (byte)((comInfo.p_pot1 >> 8) & 0x00FF);
            par_compensation.p_data[i++] = (byte)(comInfo.p_pot1 & 0x00FF);

            par_compensation.p_data[i++] = (byte)((comInfo.p_pot2 >> 8) & 0x00FF);
            par_compensation.p_data[i++] = (byte)(comInfo.p_pot2 & 0x00FF);

            // Everything is encoded before the connection is opened, and the connection is closed
            // even if the write fails.
            OpenConnection(m_ipAddress);
            try
            {
                WriteParameters(ref par_compensation);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Reads the 16-byte statistics block at address 32 over one connection. It decodes the
        /// signature at offset 0 and three 24-bit little-endian counters at offsets 1 to 3, 4 to 6
        /// and 7 to 9.
        /// </summary>
        public void ReadStatisticsInformation(ref StatisticsInfo statInfo)
        {
            ParameterInfo par_stat = new ParameterInfo(ADDR_STATISTICS_START, ADDR_STATISTICS_SIZE, true);
    
            OpenConnection(m_ipAddress);
            try
            {
                ReadParameters(ref par_stat);
            }
            finally
            {
                CloseConnection();
            }
            int i = 0;
            // The signature byte is returned as read, without a check against the value 16 that
            // WriteStatisticsInformation writes.
            statInfo.p_signature = par_stat.p_data[i++];

            // Low byte first: bytes 0x45, 0x23, 0x01 give 0x012345. Counters above 0xFFFFFF cannot
            // be stored in three bytes.
            statInfo.p_bootup = par_stat.p_data[i++];
            statInfo.p_bootup = statInfo.p_bootup | (par_stat.p_data[i++] << 8);
            statInfo.p_bootup = statInfo.p_bootup | (par_stat.p_data[i++] << 16);

            statInfo.p_uptime = par_stat.p_data[i++];
            statInfo.p_uptime = statInfo.p_uptime | (par_stat.p_data[i++] << 8);
            statInfo.p_uptime = statInfo.p_uptime | (par_stat.p_data[i++] << 16);

            statInfo.p_nrMeasurements = par_stat.p_data[i++];
            statInfo.p_nrMeasurements = statInfo.p_nrMeasurements | (par_stat.p_data[i++] << 8);
            statInfo.p_nrMeasurements = statInfo.p_nrMeasurements | (par_stat.p_data[i++] << 16);
        }

        /// <summary>
        /// Writes the statistics block at address 32 over one connection: signature 16 at offset 0,
        /// then the three counters in the layout ReadStatisticsInformation decodes, and zeros at
        /// offsets 10 to 15.
        /// </summary>
        public void WriteStatisticsInformation(StatisticsInfo statInfo)
        {
            ParameterInfo par_stat = new ParameterInfo(ADDR_STATISTICS_START, ADDR_STATISTICS_SIZE, false);
            int i = 0;
            par_stat.p_data = new byte[ADDR_STATISTICS_SIZE];
            // The signature is written as 16 whatever statInfo.p_signature holds.
            par_stat.p_data[i++] = 16;

            // Each counter keeps only its lowest 24 bits: 0x01012345 is written as 0x45, 0x23,
            // 0x01 and reads back as 0x012345.
            par_stat.p_data[i++] = (byte)(statInfo.p_bootup & 0xFF);
            par_stat.p_data[i++] = (byte)((statInfo.p_bootup & 0xFF00) >> 8);
            par_stat.p_data[i++] = (byte)((statInfo.p_bootup & 0xFF0000) >> 16);

            par_stat.p_data[i++] = (byte)(statInfo.p_uptime & 0xFF);
            par_stat.p_data[i++] = (byte)((statInfo.p_uptime & 0xFF00) >> 8);
            par_stat.p_data[i++] = (byte)((statInfo.p_uptime & 0xFF0000) >> 16);

            par_stat.p_data[i++] = (byte)(statInfo.p_nrMeasurements & 0xFF);
            par_stat.p_data[i++] = (byte)((statInfo.p_nrMeasurements & 0xFF00) >> 8);
            par_stat.p_data[i++] = (byte)((statInfo.p_nrMeasurements & 0xFF0000) >> 16);

            OpenConnection(m_ipAddress);
            try
            {
                WriteParameters(ref par_stat);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Sends a key in two steps over one connection. First the key length is sent and must be
        /// accepted, then the key bytes. The device's reply to the key fills replyMsg and
        /// replyCode. The connection is closed in the finally block whichever step fails.
        /// </summary>
        public void UploadKey(byte[] key, ref string replyMsg, ref int replyCode)
        {
            byte[] data = new byte[100];
            string s;

            OpenConnection(m_ipAddress);
            
            client.ReceiveTimeout = TIMEOUT;

            try
            {
                ReportProcessInfo("Sending key to device");
                int size;
                int rcv;

                // key.Length is sent first, so the device learns the size before the key bytes
                // arrive. A null key throws here, before anything is sent.
                m_tm.CreateKeySizeUploadMessage(key.Length, ref data, out size);
                client.Send(data, size, SocketFlags.None);
                try
                {
                    rcv = client.Receive(this.data, SocketFlags.None);
                }
                catch (SocketException socEx)
                {
                    s = "No key size reply message received ";
                    ReportProcessInfo(s);
                    throw new Exception(s + socEx.Message);
                }

                if (m_tm.HandleKeySizeUploadReply(this.data, rcv) != 0)
                {
                    s = "No correct key size reply message ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                s = "Key reply size message successful.";
                ReportProcessInfo(s);

                ReportProcessInfo("Sending key to device");

                // Only sent after the size reply has been accepted by the handler.
                m_tm.CreateKeyUploadMessage(key, ref data, out size);
                client.Send(data, size, SocketFlags.None);
                try
                {
                    rcv = client.Receive(this.data, SocketFlags.None);
                }
                catch (SocketException socEx)
                {
                    s = "No key reply message received ";
                    ReportProcessInfo(s);
                    throw new Exception(s + socEx.Message);
                }

                // replyMsg and replyCode are set by the handler. The return value only decides
                // whether the reply counts as well-formed.
                if (m_tm.HandleKeyReplyMessage(ref replyMsg, ref replyCode, this.data, rcv) != 0)
                {
                    s = "No correct key reply message ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                s = "Key reply message successful.";
                ReportProcessInfo(s);
            }
            catch (SocketException socEx)
            {
                throw new Exception(socEx.Message);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Reads the DS18B20 temperature in one request and reply over its own connection.
        /// temperature is whatever the reply handler decodes, and the connection is closed in the
        /// finally block.
        /// </summary>
        public void ReadTemperature(out float temperature)
        {
            byte[] data = new byte[100];
            string s;
            
            OpenConnection(m_ipAddress);

            client.ReceiveTimeout = TIMEOUT;
            try
            {
                ReportProcessInfo("Sending read DS18B20 request");
                int size;
                m_tm.CreateDS18B20ReadMessage(ref data, out size);
                client.Send(data, size, SocketFlags.None);
                int rcv;

                try
                {
                    rcv = client.Receive(this.data, SocketFlags.None);
                }
                catch (SocketException socEx)
                {
                    s = "No DS18B20 reply message received ";
                    ReportProcessInfo(s);
                    throw new Exception(s + socEx.Message);
                }

                // A non-zero result means the reply was not accepted, and the method throws even
                // though the handler has already assigned temperature.
                if (m_tm.HandleDS18B20ReplyMessage(this.data, rcv, out temperature) != 0)
                {
                    s = "No read DS18B20 message ";
                    ReportProcessInfo(s);
                    throw new Exception(s);
                }

                s = "DS18B20 read completed.";
                ReportProcessInfo(s);
            }
            catch (SocketException socEx)
            {
                throw new Exception(socEx.Message);
            }
            finally
            {
                CloseConnection();
            }
        }
    }
}
