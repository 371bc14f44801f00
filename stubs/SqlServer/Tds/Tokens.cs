// Part of the stand-in for Microsoft SQL Server: the tokens of the TDS response stream (ENVCHANGE, LOGINACK, ERROR,
// INFO, COLMETADATA, ROW, RETURNSTATUS, RETURNVALUE, DONE/DONEPROC/DONEINPROC).
using System.Collections.Generic;
using System.Data;

namespace SqlServer.Tds
{
    static class Token
    {
        public const byte ReturnStatus = 0x79, ColMetadata = 0x81, Error = 0xAA, Info = 0xAB, ReturnValue = 0xAC,
            LoginAck = 0xAD, Row = 0xD1, EnvChange = 0xE3, Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
        public const byte EnvDatabase = 1, EnvLanguage = 2, EnvPacketSize = 4, EnvCollation = 7, EnvBeginTran = 8,
            EnvCommitTran = 9, EnvRollbackTran = 10;
        public const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
        public const int CmdSelect = 0xC1, CmdInsert = 0xC3;
        public static readonly string ServerName = System.Environment.MachineName;
    }

    static class TokenWriter
    {
        public static void EnvChange(this PacketWriter w, byte type, string newValue, string oldValue)
        {
            w.Byte(Token.EnvChange); w.UShort(3 + 2 * (newValue.Length + oldValue.Length));
            w.Byte(type); w.BVarChar(newValue); w.BVarChar(oldValue);
        }

        public static void EnvChange(this PacketWriter w, byte type, byte[] newValue, byte[] oldValue)
        {
            w.Byte(Token.EnvChange); w.UShort(3 + newValue.Length + oldValue.Length);
            w.Byte(type); w.Byte(newValue.Length); w.Bytes(newValue); w.Byte(oldValue.Length); w.Bytes(oldValue);
        }

        public static void LoginAck(this PacketWriter w)
        {
            const string prog = "Microsoft SQL Server";
            w.Byte(Token.LoginAck); w.UShort(10 + 2 * prog.Length);
            w.Byte(1);                                   // interface: SQL
            // The TDS version is fixed at 7.4 whatever the client asked for in its LOGIN7, unlike
            // SQL Server, which acknowledges the version it negotiated with that client.
            w.Bytes(new byte[] { 0x74, 0, 0, 4 });       // TDS 7.4, high byte first
            w.BVarChar(prog);
            // The server version is always 15.0.2000 in this stub, whereas SQL Server reports its
            // own build.
            w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });   // version 15.0.2000
        }

        /// <summary>An ERROR token (severity 11 and up) or an INFO token.</summary>
        public static void Message(this PacketWriter w, int number, byte state, byte severity, string text, string proc = "", int line = 1)
        {
            text ??= ""; proc ??= "";
            w.Byte(severity > 10 ? Token.Error : Token.Info);
            w.UShort(4 + 1 + 1 + 2 + 2 * text.Length + 1 + 2 * Token.ServerName.Length + 1 + 2 * proc.Length + 4);
            w.Int(number); w.Byte(state); w.Byte(severity);
            w.UsVarChar(text); w.BVarChar(Token.ServerName); w.BVarChar(proc); w.Int(line);
        }

        public static void Done(this PacketWriter w, byte token, int status, int curCmd, long count)
        {
            w.Byte(token); w.UShort(status); w.UShort(curCmd); w.Long(count);
        }

        public static TypeInfo[] ColMetadata(this PacketWriter w, IList<Column> columns)
        {
            var types = new TypeInfo[columns.Count];
            w.Byte(Token.ColMetadata); w.UShort(columns.Count);
            for (int i = 0; i < columns.Count; i++)
            {
                var c = columns[i];
                var t = types[i] = TypeInfo.FromColumn(c);
                w.Int(c.Type == SqlDbType.Timestamp ? 80 : 0);                       // user type
                w.UShort((c.Nullable ? 0x01 : 0) | (c.IsIdentity ? 0x10 : 0x08));   // nullable, identity / updatable unknown
                t.Write(w);
                // The table name is always the one-part name T in this stub, whereas SQL Server
                // sends the real table name of the text, ntext or image column.
                if (t.IsTextPtr) { w.Byte(1); w.UsVarChar("T"); }                     // table name of text/ntext/image
                w.BVarChar(c.Name);
            }
            return types;
        }

        public static void Row(this PacketWriter w, TypeInfo[] types, object[] values)
        {
            w.Byte(Token.Row);
            for (int i = 0; i < types.Length; i++) types[i].WriteValue(w, i < values.Length ? values[i] : null);
        }

        public static void ReturnStatus(this PacketWriter w, int value) { w.Byte(Token.ReturnStatus); w.Int(value); }

        public static void ReturnValue(this PacketWriter w, int ordinal, string name, TypeInfo type, object value)
        {
            w.Byte(Token.ReturnValue); w.UShort(ordinal); w.BVarChar(name);
            w.Byte(1);                  // output parameter
            w.Int(0); w.UShort(0x01);   // user type, flags (nullable)
            type.Write(w);
            type.WriteValue(w, value);
        }
    }
}
