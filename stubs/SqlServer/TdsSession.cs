// Stand-in for SQL Server: one client connection. Reads TDS messages, answers PRELOGIN and LOGIN7,
// and runs each RPC request as a PostgreSQL function call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace SqlServer
{
    public class TdsSession
    {
        private const int PacketSize = 4096;
        private const byte PreLogin = 0x12, Login7 = 0x10, Rpc = 0x03, TabularResult = 0x04;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly TcpClient client;
        private readonly Stream stream;
        private readonly string postgres;
        private NpgsqlConnection database;

        public TdsSession(TcpClient client, string postgres)
        {
            this.client = client;
            this.stream = client.GetStream();
            this.postgres = postgres;
        }

        public void Run()
        {
            try
            {
                using (client)
                {
                    while (true)
                    {
                        byte type;
                        var message = Read(out type);
                        if (message == null)
                            return;
                        switch (type)
                        {
                            case PreLogin: Write(PreLoginReply()); break;
                            case Login7: Write(LoginReply()); break;
                            case Rpc: Write(Call(message)); break;
                            // Any other message type ends the session and closes the connection,
                            // whereas SQL Server also runs plain SQL batches and answers other
                            // requests.
                            default: return;
                        }
                    }
                }
            }
            catch (IOException) { }
            finally
            {
                if (database != null)
                    database.Dispose();
            }
        }

        private byte[] Read(out byte type)
        {
            var message = new MemoryStream();
            type = 0;
            byte status;
            do
            {
                var header = ReadExactly(8);
                if (header == null)
                    return null;
                type = header[0];
                status = header[1];
                var body = ReadExactly((header[2] << 8 | header[3]) - 8);
                message.Write(body, 0, body.Length);
            } while ((status & 0x01) == 0);
            return message.ToArray();
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    return null;
                read += n;
            }
            return buffer;
        }

        private void Write(byte[] message)
        {
            byte packet = 1;
            for (int offset = 0; offset < message.Length || offset == 0; offset += PacketSize - 8)
            {
                int length = Math.Min(PacketSize - 8, message.Length - offset);
                bool last = offset + length >= message.Length;
                var header = new byte[] { TabularResult, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packet++, 0 };
                stream.Write(header, 0, 8);
                stream.Write(message, offset, length);
                if (last)
                    break;
            }
            stream.Flush();
        }

        private static byte[] PreLoginReply()
        {
            // Options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off).
            var data = new byte[] { 15, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0, 0, 0, 0, 0x00 };
            var sizes = new[] { 6, 1, 1, 4, 1 };
            var reply = new List<byte>();
            int offset = sizes.Length * 5 + 1;
            for (int i = 0; i < sizes.Length; i++)
            {
                reply.AddRange(new byte[] { (byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)sizes[i] });
                offset += sizes[i];
            }
            reply.Add(0xFF);
            reply.AddRange(data);
            return reply.ToArray();
        }

        /// <summary>
        /// Every LOGIN7 gets a success reply without being read, so any user name and password are
        /// let in, unlike SQL Server, which refuses a bad login.
        /// </summary>
        private static byte[] LoginReply()
        {
            var reply = new TdsWriter();
            reply.EnvChange(4, "4096", "4096");
            reply.EnvChangeBytes(7, Collation);
            var ack = new TdsWriter();
            ack.Byte(0x01);
            ack.Bytes(0x74, 0x00, 0x00, 0x04);
            ack.BVarChar("Microsoft SQL Server");
            ack.Bytes(15, 0, 0x07, 0xD0);
            reply.Byte(0xAD);
            reply.UShort(ack.Length);
            reply.Bytes(ack.ToArray());
            reply.Bytes(Done(0xFD, 0, 0));
            return reply.ToArray();
        }

        private static byte[] Done(byte token, ushort status, long rows)
        {
            var done = new TdsWriter();
            done.Byte(token);
            done.UShort(status);
            done.UShort(0xC1);
            done.Long(rows);
            return done.ToArray();
        }

        private byte[] Call(byte[] message)
        {
            try
            {
                var reader = new TdsReader(message);
                reader.Skip((int)reader.UInt() - 4);
                string procedure = reader.Chars(reader.UShort());
                reader.UShort();

                var arguments = new List<KeyValuePair<string, object>>();
                while (!reader.AtEnd && reader.Peek() != 0xFF && reader.Peek() != 0x80)
                {
                    string name = reader.Chars(reader.Byte()).TrimStart('@');
                    // The parameter's status flags are skipped, and no parameter value is ever
                    // sent back, so output parameters stay unset here, while SQL Server returns
                    // their values.
                    reader.Byte();
                    arguments.Add(new KeyValuePair<string, object>(name, reader.Value()));
                }

                if (database == null)
                {
                    database = new NpgsqlConnection(postgres);
                    database.Open();
                }
                var sql = string.Format("SELECT * FROM {0}({1})", Identifier(procedure),
                    string.Join(", ", arguments.Select((a, i) => Identifier(a.Key) + " => @p" + i)));
                using (var command = new NpgsqlCommand(sql, database))
                {
                    for (int i = 0; i < arguments.Count; i++)
                        command.Parameters.AddWithValue("p" + i, arguments[i].Value ?? DBNull.Value);
                    using (var rows = command.ExecuteReader())
                        return Result(rows);
                }
            }
            catch (PostgresException e)
            {
                return Error(e.MessageText);
            }
            catch (Exception e) when (e is NpgsqlException || e is NotSupportedException || e is InvalidOperationException)
            {
                return Error(e.Message);
            }
        }

        private static string Identifier(string name)
        {
            // Only names made of letters, digits and underscores pass, so a schema-qualified
            // procedure name such as dbo.name is refused here, though SQL Server would run it.
            if (name.Length == 0 || !name.All(c => char.IsLetterOrDigit(c) || c == '_'))
                throw new NotSupportedException("Not a plain name: " + name);
            return name;
        }

        private static byte[] Result(NpgsqlDataReader rows)
        {
            var reply = new TdsWriter();
            bool hasRows = rows.FieldCount > 0 && !(rows.FieldCount == 1 && rows.GetDataTypeName(0) == "void");
            long count = 0;
            if (hasRows)
            {
                var types = Enumerable.Range(0, rows.FieldCount).Select(rows.GetFieldType).ToArray();
                reply.Byte(0x81);
                reply.UShort(types.Length);
                for (int i = 0; i < types.Length; i++)
                {
                    reply.UInt(0);
                    reply.UShort(0x0001);
                    reply.TypeInfo(types[i], Collation);
                    reply.BVarChar(rows.GetName(i));
                }
                while (rows.Read())
                {
                    reply.Byte(0xD1);
                    for (int i = 0; i < types.Length; i++)
                        reply.Value(types[i], rows.IsDBNull(i) ? null : rows.GetValue(i));
                    count++;
                }
            }
            reply.Bytes(Done(0xFF, 0x0010, count));
            reply.Byte(0x79);
            reply.UInt(0);
            reply.Bytes(Done(0xFE, 0x0000, 0));
            return reply.ToArray();
        }

        /// <summary>
        /// A TDS error numbered 50000, as SQL Server numbers an error raised with its text alone.
        /// </summary>
        private static byte[] Error(string message)
        {
            var error = new TdsWriter();
            error.UInt(50000);
            error.Byte(1);
            error.Byte(16);
            error.UShort(message.Length);
            error.Bytes(Encoding.Unicode.GetBytes(message));
            error.BVarChar("SQLSERVER-STANDIN");
            error.BVarChar("");
            error.UInt(1);
            var reply = new TdsWriter();
            reply.Byte(0xAA);
            reply.UShort(error.Length);
            reply.Bytes(error.ToArray());
            reply.Bytes(Done(0xFE, 0x0002, 0));
            return reply.ToArray();
        }
    }
}
