/*
 * Encodes requests and decodes replies for the device's EEPROM, DS2431, DS2438, key upload and
 * DS18B20 commands. Every Create* call goes through Create, which sums the payload parts, reuses
 * or replaces the caller's buffer, and writes the header and then the parts in order. Every
 * Handle* call first validates the received frame with Handle and reads its payload only when that
 * returns 0. The class keeps no state.
 */
using System;
using System.Text;

namespace GARRALIA270CalibrationVerification.Communication.GARRALIA270.Messages
{
    /// <summary>
    /// Builds the requests of the device's digital message protocol (DMTP, TCP port 3491) and
    /// checks its replies. A request is [0xD7, command, payload length (2 bytes), payload]; a reply
    /// is [0xD7, command | 0x80, status (0 = OK), payload length (2 bytes), payload]. Numbers are
    /// little-endian. Create* grows a buffer that is too small. Handle* returns 0 for a whole OK
    /// reply to its command, 1 for a short or foreign frame, 2 for the reply to another command,
    /// 3 + status when the device refuses.
    /// </summary>
    internal class DigitalMessages
    {
        private const byte MAGIC = 0xD7;
        private const int REQUEST_HEADER = 4;
        /// <summary>
        /// The status byte pushes reply payloads to offset 5, and the reply's length sits at bytes
        /// 3 and 4.
        /// </summary>
        private const int REPLY_HEADER = 5;

        private const byte EEPROM_READ = 0x01;
        private const byte EEPROM_READ_DATA = 0x02;
        private const byte EEPROM_WRITE = 0x03;
        private const byte EEPROM_WRITE_DATA = 0x04;
        private const byte DS2431_ID_READ = 0x05;
        private const byte DS2438_WRITE_PAGE = 0x06;
        private const byte DS2438_READ_PAGE = 0x07;
        private const byte KEY_SIZE_UPLOAD = 0x08;
        private const byte KEY_UPLOAD = 0x09;
        private const byte DS18B20_READ = 0x0A;

        public void CreateDS2431IDReadMessage(ref byte[] data, out int size) => Create(ref data, out size, DS2431_ID_READ);

        public int HandleDS2431IDReadMessage(byte[] data, int rcv, out long id)
        {
            // The reply must carry exactly 8 payload bytes, which are read as one 64-bit id. The
            // id is 0 whenever the result is not 0.
            int result = Handle(data, rcv, DS2431_ID_READ, 8);
            id = result == 0 ? BitConverter.ToInt64(data, REPLY_HEADER) : 0;
            return result;
        }

        public void CreateEepromReadMessage(ref byte[] data, out int size) => Create(ref data, out size, EEPROM_READ);

        public int HandleEepromReadAckMessage(byte[] data, int rcv) => Handle(data, rcv, EEPROM_READ, 0);

        public void CreateEepromReadDataMessage(int address, int length, ref byte[] data, out int size) => Create(ref data, out size, EEPROM_READ_DATA, Word(address), Word(length));

        /// <summary>Copies the bytes read to the start of retData.</summary>
        public int HandleEepromReadDataReplyMessage(byte[] data, int rcv, ref byte[] retData)
        {
            // Any payload length is accepted. Only as many bytes as retData holds are copied, and
            // retData is never enlarged.
            int result = Handle(data, rcv, EEPROM_READ_DATA, -1);
            if (result == 0)
            {
                Array.Copy(data, REPLY_HEADER, retData, 0, Math.Min(PayloadLength(data), retData.Length));
            }
            return result;
        }

        public void CreateEepromWriteMessage(ref byte[] data, out int size) => Create(ref data, out size, EEPROM_WRITE);

        public int HandleEepromWriteAckMessage(byte[] data, int rcv) => Handle(data, rcv, EEPROM_WRITE, 0);

        /// <summary>Sends length bytes: those of payload, zeros past its end.</summary>
        public void CreateEepromWriteDataMessage(int address, int length, byte[] payload, ref byte[] data, out int size)
        {
            // Example: length 4 with payload {1, 2} sends {1, 2, 0, 0}, and length 2 with payload
            // {1, 2, 3} sends {1, 2}.
            byte[] bytes = new byte[length];
            Array.Copy(payload, bytes, Math.Min(length, payload.Length));
            // The payload is the address (2 bytes), the length (2 bytes) and then the data, so the
            // request is length + 8 bytes long.
            Create(ref data, out size, EEPROM_WRITE_DATA, Word(address), Word(length), bytes);
        }

        public int HandleEepromWriteDataReplyMessage(byte[] data, int rcv) => Handle(data, rcv, EEPROM_WRITE_DATA, 0);

        public void CreateDS2438WritePageMessage(ref byte[] data, out int size, int page, byte[] pageData) => Create(ref data, out size, DS2438_WRITE_PAGE, new[] { (byte)page }, pageData);

        public int HandleDS2438WritePageMessage(byte[] data, int rcv) => Handle(data, rcv, DS2438_WRITE_PAGE, 0);

        public void CreateDS2438ReadPageMessage(ref byte[] data, out int size, int page) => Create(ref data, out size, DS2438_READ_PAGE, new[] { (byte)page });

        public int HandleDS2438ReadPageMessage(byte[] data, int rcv, out byte[] pageData)
        {
            // pageData is a fresh 8-byte array even on failure, so callers get zeros rather than
            // null.
            pageData = new byte[8];
            int result = Handle(data, rcv, DS2438_READ_PAGE, 8);
            if (result == 0)
            {
                Array.Copy(data, REPLY_HEADER, pageData, 0, 8);
            }
            return result;
        }

        public void CreateKeySizeUploadMessage(int keySize, ref byte[] data, out int size) => Create(ref data, out size, KEY_SIZE_UPLOAD, BitConverter.GetBytes(keySize));

        public int HandleKeySizeUploadReply(byte[] data, int rcv) => Handle(data, rcv, KEY_SIZE_UPLOAD, 0);

        public void CreateKeyUploadMessage(byte[] key, ref byte[] data, out int size) => Create(ref data, out size, KEY_UPLOAD, key);

        /// <summary>The device answers a key with a code and a text, also when it refuses the key.</summary>
        public int HandleKeyReplyMessage(ref string replyMsg, ref int replyCode, byte[] data, int rcv)
        {
            // Uses -1 because the text after the 4-byte code has no fixed length.
            int result = Handle(data, rcv, KEY_UPLOAD, -1);
            // Results of 3 and above have passed the frame checks, so a refusal's code and text
            // are read as well. Results 1 and 2, and payloads shorter than 4 bytes, leave both
            // refs unchanged.
            if ((result == 0 || result >= 3) && PayloadLength(data) >= 4)
            {
                replyCode = BitConverter.ToInt32(data, REPLY_HEADER);
                replyMsg = Encoding.ASCII.GetString(data, REPLY_HEADER + 4, PayloadLength(data) - 4);
            }
            return result;
        }

        public void CreateDS18B20ReadMessage(ref byte[] data, out int size) => Create(ref data, out size, DS18B20_READ);

        public int HandleDS18B20ReplyMessage(byte[] data, int rcv, out float temperature)
        {
            int result = Handle(data, rcv, DS18B20_READ, 4);
            // The 4 payload bytes are read as a single-precision float. The temperature is 0 when
            // the result is not 0.
            temperature = result == 0 ? BitConverter.ToSingle(data, REPLY_HEADER) : 0;
            return result;
        }

        private static byte[] Word(int value)
        {
            // Writes the low byte first and keeps only the low 16 bits, so 0x1234 gives {0x34,
            // 0x12}.
            return new[] { (byte)value, (byte)(value >> 8) };
        }

        private static void Create(ref byte[] data, out int size, byte command, params byte[][] parts)
        {
            int length = 0;
            foreach (byte[] part in parts)
            {
                length += part.Length;
            }
            // Example: address 0x0120 and length 16 for EEPROM_READ_DATA make 4 payload bytes, so
            // size is 8 and the frame is D7 02 04 00 20 01 10 00.
            size = REQUEST_HEADER + length;
            // A large enough buffer is reused, with bytes past size left as they were. A shorter
            // buffer is replaced, which is why data is passed by ref.
            if (data.Length < size)
            {
                data = new byte[size];
            }
            data[0] = MAGIC;
            data[1] = command;
            data[2] = (byte)length;
            data[3] = (byte)(length >> 8);
            int offset = REQUEST_HEADER;
            foreach (byte[] part in parts)
            {
                Array.Copy(part, 0, data, offset, part.Length);
                offset += part.Length;
            }
        }

        private static int PayloadLength(byte[] data)
        {
            // Reads the reply's payload length from bytes 3 and 4, low byte first. Callers use it
            // only once the frame is known to hold at least the 5 header bytes.
            return data[3] | (data[4] << 8);
        }

        /// <summary>expectedLength is the payload length the reply must have, -1 for any.</summary>
        private static int Handle(byte[] data, int rcv, byte command, int expectedLength)
        {
            // The rcv check runs before PayloadLength reads bytes 3 and 4. rcv must equal the
            // header plus the declared payload, so a truncated or over-long frame gives 1.
            if (rcv < REPLY_HEADER || data[0] != MAGIC || rcv != REPLY_HEADER + PayloadLength(data))
            {
                return 1;
            }
            // Example: a reply to DS2431_ID_READ (0x05) must carry 0x85 here.
            if (data[1] != (command | 0x80))
            {
                return 2;
            }
            if (data[2] != 0)
            {
                // Example: status 2 returns 5. The payload-length check below is skipped for
                // refusals.
                return 3 + data[2];
            }
            // A whole OK reply whose payload length differs from the expected one also counts as
            // 1.
            return expectedLength < 0 || PayloadLength(data) == expectedLength ? 0 : 1;
        }
    }
}
