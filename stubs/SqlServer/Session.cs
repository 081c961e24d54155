// Stand-in for SQL Server's side of one TDS connection (MS-TDS, TDS 7.4): pre-login without
// encryption, login with SQL Server authentication, and RPC requests.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServer
{
    /// <summary>
    /// One client connection: reads request messages and writes the token streams that answer them.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// SQL_Latin1_General_CP1_CI_AS.
        /// </summary>
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private TcpClient mClient;
        private NetworkStream mStream;
        private string mUser;
        private string mPassword;
        private TrackingData mData;
        private int mPacketSize = 4096;
        private byte mPacketId;
        private BinaryWriter mOut = new BinaryWriter(new MemoryStream());

        public Session(TcpClient client, string user, string password, TrackingData data)
        {
            mClient = client;
            mStream = client.GetStream();
            mUser = user;
            mPassword = password;
            mData = data;
        }

        /// <summary>
        /// Answers messages until the client leaves, a login fails or a message is not understood.
        /// </summary>
        public void Run()
        {
            using (mClient)
            {
                try
                {
                    byte type;
                    byte[] message;
                    bool open = true;
                    while (open && (message = Read(out type)) != null)
                    {
                        // Only pre-login, login and RPC messages are answered here. Any other
                        // type, such as a SQL batch or an attention, ends the connection, whereas
                        // SQL Server would run the batch or acknowledge the cancel.
                        if (type == 0x12)
                            PreLogin();
                        else if (type == 0x10)
                            open = Login(message);
                        else if (type == 0x03)
                            Rpc(message);
                        else
                            return;
                        Flush();
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Reads the packets of one message and returns their data joined, or null at the end of
        /// the stream.
        /// </summary>
        private byte[] Read(out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                if (!ReadFully(header))
                {
                    type = 0;
                    return null;
                }
                byte[] data = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(data))
                {
                    type = 0;
                    return null;
                }
                message.Write(data, 0, data.Length);
                type = header[0];
            }
            while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private bool ReadFully(byte[] buffer)
        {
            for (int at = 0, read; at < buffer.Length; at += read)
            {
                if ((read = mStream.Read(buffer, at, buffer.Length - at)) == 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Sends what was written to mOut as one tabular result message, cut into packets.
        /// </summary>
        private void Flush()
        {
            byte[] data = ((MemoryStream)mOut.BaseStream).ToArray();
            mOut = new BinaryWriter(new MemoryStream());
            int at = 0;
            do
            {
                int length = Math.Min(mPacketSize - 8, data.Length - at);
                byte last = (byte)(at + length == data.Length ? 1 : 0);
                // Every packet of every connection carries SPID 51, whereas SQL Server gives each
                // session its own SPID.
                byte[] header = { 0x04, last, (byte)((length + 8) >> 8), (byte)(length + 8), 0, 51, ++mPacketId, 0 };
                mStream.Write(header, 0, 8);
                mStream.Write(data, at, length);
                at += length;
            }
            while (at < data.Length);
        }

        /// <summary>
        /// Options VERSION, ENCRYPTION (not supported, so nothing is encrypted), INSTOPT and MARS.
        /// </summary>
        private void PreLogin()
        {
            mOut.Write(new byte[] {
                0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF,
                15, 0, 0x07, 0xD0, 0, 0, 0x02, 0, 0 });
        }

        /// <summary>
        /// Checks the LOGIN7 user and password; a wrong one gets error 18456 and the connection is
        /// closed.
        /// </summary>
        private bool Login(byte[] message)
        {
            int packetSize = BitConverter.ToInt32(message, 8);
            if (packetSize == 0)
                packetSize = mPacketSize;
            string user = LoginField(message, 40, false);
            string password = LoginField(message, 44, true);
            // The requested database name is only echoed back in the ENVCHANGE below, with no
            // check, whereas SQL Server refuses a login to a database that does not exist.
            string database = LoginField(message, 68, false);

            if (!string.Equals(user, mUser, StringComparison.OrdinalIgnoreCase) || password != mPassword)
            {
                Error(18456, 1, 14, "Login failed for user '" + user + "'.");
                Done(0xFD, 0x02, 0, 0);
                return false;
            }

            long token = BeginToken(0xE3);
            mOut.Write((byte)1);
            BVarChar(database);
            BVarChar("master");
            EndToken(token);

            token = BeginToken(0xE3);
            mOut.Write((byte)7);
            mOut.Write((byte)5);
            mOut.Write(Collation);
            mOut.Write((byte)0);
            EndToken(token);

            token = BeginToken(0xE3);
            mOut.Write((byte)4);
            BVarChar(packetSize.ToString(CultureInfo.InvariantCulture));
            BVarChar(mPacketSize.ToString(CultureInfo.InvariantCulture));
            EndToken(token);

            token = BeginToken(0xAD);
            mOut.Write((byte)1);
            mOut.Write(new byte[] { 0x74, 0, 0, 0x04 });
            BVarChar("SqlServer");
            mOut.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            EndToken(token);

            Done(0xFD, 0, 0, 0);
            mPacketSize = packetSize;
            return true;
        }

        /// <summary>
        /// A LOGIN7 text field from its offset and length (in characters) at the given place; the
        /// password's bytes are XORed with 0xA5 and their nibbles swapped.
        /// </summary>
        private static string LoginField(byte[] message, int at, bool password)
        {
            int offset = BitConverter.ToUInt16(message, at);
            byte[] text = new byte[BitConverter.ToUInt16(message, at + 2) * 2];
            for (int i = 0; i < text.Length; i++)
            {
                int b = message[offset + i];
                if (password)
                {
                    b ^= 0xA5;
                    b = ((b << 4) | (b >> 4)) & 0xFF;
                }
                text[i] = (byte)b;
            }
            return Encoding.Unicode.GetString(text);
        }

        /// <summary>
        /// One RPC request: the procedure's name and its nvarchar parameters, answered with its
        /// result sets, or with the error it raised.
        /// </summary>
        private void Rpc(byte[] message)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(message));
            reader.ReadBytes(reader.ReadInt32() - 4);
            string procedure = Unicode(reader, reader.ReadUInt16());
            reader.ReadUInt16();

            Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            while (reader.BaseStream.Position < message.Length)
            {
                string name = Unicode(reader, reader.ReadByte());
                reader.ReadByte();
                // A parameter of any other type throws here, and Run swallows the IOException and
                // drops the connection without an error token, whereas SQL Server accepts all
                // parameter types.
                if (reader.ReadByte() != 0xE7)
                    throw new IOException("Only nvarchar parameters are understood.");
                bool plp = reader.ReadUInt16() == 0xFFFF;
                reader.ReadBytes(Collation.Length);
                parameters[name] = plp ? Plp(reader) : Value(reader);
            }

            List<DataTable> results;
            try
            {
                results = mData.Call(procedure, parameters);
            }
            catch (Exception e)
            {
                TrackingData.ProcedureError error = e as TrackingData.ProcedureError;
                Error(error != null ? error.Number : 50000, error != null ? error.State : (byte)1, 16, e.Message);
                Done(0xFE, 0x02, 0, 0);
                return;
            }

            foreach (DataTable table in results)
                Table(table);
            // The RETURNSTATUS token always carries 0 here, whereas SQL Server sends the value the
            // procedure returned.
            mOut.Write((byte)0x79);
            mOut.Write(0);
            Done(0xFE, 0, 0, 0);
        }

        private static string Unicode(BinaryReader reader, int characters)
        {
            return Encoding.Unicode.GetString(reader.ReadBytes(characters * 2));
        }

        private static string Value(BinaryReader reader)
        {
            int length = reader.ReadUInt16();
            return length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length));
        }

        /// <summary>
        /// An nvarchar(max) value: a total length, then chunks up to one of length 0.
        /// </summary>
        private static string Plp(BinaryReader reader)
        {
            if (reader.ReadUInt64() == ulong.MaxValue)
                return null;
            MemoryStream text = new MemoryStream();
            for (int length; (length = reader.ReadInt32()) != 0; )
                text.Write(reader.ReadBytes(length), 0, length);
            return Encoding.Unicode.GetString(text.ToArray());
        }

        /// <summary>
        /// COLMETADATA, a ROW for each row, then DONEINPROC with the row count.
        /// </summary>
        private void Table(DataTable table)
        {
            byte[][] types = new byte[table.Columns.Count][];
            mOut.Write((byte)0x81);
            mOut.Write((ushort)table.Columns.Count);
            for (int i = 0; i < types.Length; i++)
            {
                types[i] = TypeInfo(table.Columns[i].DataType);
                mOut.Write(0);
                // Every column is flagged nullable whatever the DataColumn allows, whereas SQL
                // Server reports each column's actual nullability.
                mOut.Write((ushort)0x0001);
                mOut.Write(types[i]);
                BVarChar(table.Columns[i].ColumnName);
            }

            foreach (DataRow row in table.Rows)
            {
                mOut.Write((byte)0xD1);
                for (int i = 0; i < types.Length; i++)
                    Cell(types[i], row[i]);
            }

            Done(0xFF, 0x11, 0xC1, table.Rows.Count);
        }

        /// <summary>
        /// INTN, BITN, FLTN or DATETIMN with its length; anything else goes as nvarchar(4000).
        /// </summary>
        private static byte[] TypeInfo(Type type)
        {
            if (type == typeof(int))
                return new byte[] { 0x26, 4 };
            if (type == typeof(long))
                return new byte[] { 0x26, 8 };
            if (type == typeof(bool))
                return new byte[] { 0x68, 1 };
            // A decimal column goes out as an 8-byte float here, whereas SQL Server sends a
            // decimal column as DECIMALN with its precision and scale.
            if (type == typeof(double) || type == typeof(decimal))
                return new byte[] { 0x6D, 8 };
            if (type == typeof(DateTime))
                return new byte[] { 0x6F, 8 };
            return new byte[] { 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 };
        }

        private void Cell(byte[] typeInfo, object value)
        {
            if (typeInfo[0] == 0xE7)
            {
                if (value is DBNull)
                {
                    mOut.Write((ushort)0xFFFF);
                    return;
                }
                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                mOut.Write((ushort)text.Length);
                mOut.Write(text);
                return;
            }

            if (value is DBNull)
            {
                mOut.Write((byte)0);
                return;
            }

            mOut.Write(typeInfo[1]);
            if (typeInfo[0] == 0x26 && typeInfo[1] == 4)
                mOut.Write(Convert.ToInt32(value));
            else if (typeInfo[0] == 0x26)
                mOut.Write(Convert.ToInt64(value));
            else if (typeInfo[0] == 0x68)
                mOut.Write((bool)value);
            else if (typeInfo[0] == 0x6D)
                mOut.Write(Convert.ToDouble(value));
            else
            {
                DateTime date = (DateTime)value;
                mOut.Write((date.Date - new DateTime(1900, 1, 1)).Days);
                mOut.Write((int)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
            }
        }

        /// <summary>
        /// ERROR token with this server's name and no procedure name.
        /// </summary>
        private void Error(int number, byte state, byte severity, string text)
        {
            long token = BeginToken(0xAA);
            mOut.Write(number);
            mOut.Write(state);
            mOut.Write(severity);
            mOut.Write((ushort)text.Length);
            mOut.Write(Encoding.Unicode.GetBytes(text));
            BVarChar(Environment.MachineName);
            BVarChar("");
            mOut.Write(1);
            EndToken(token);
        }

        private void Done(byte token, ushort status, ushort command, long rows)
        {
            mOut.Write(token);
            mOut.Write(status);
            mOut.Write(command);
            mOut.Write(rows);
        }

        private void BVarChar(string text)
        {
            mOut.Write((byte)text.Length);
            mOut.Write(Encoding.Unicode.GetBytes(text));
        }

        /// <summary>
        /// Writes a token byte and room for its length; EndToken fills the length in.
        /// </summary>
        private long BeginToken(byte token)
        {
            mOut.Write(token);
            mOut.Write((ushort)0);
            return mOut.BaseStream.Position;
        }

        private void EndToken(long start)
        {
            long end = mOut.BaseStream.Position;
            mOut.BaseStream.Position = start - 2;
            mOut.Write((ushort)(end - start));
            mOut.BaseStream.Position = end;
        }
    }
}
