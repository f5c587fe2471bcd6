// Stand-in for Microsoft SQL Server: the TDS 7.4 wire protocol as System.Data.SqlClient speaks it
// (PRELOGIN without encryption, LOGIN7, SQL batch, RPC with typed parameters, transaction manager requests,
// attention) and the tokens sent back (LOGINACK, ENVCHANGE, COLMETADATA, ROW, DONE*, ERROR, RETURNVALUE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    enum CT { Int, BigInt, SmallInt, TinyInt, Bit, Float, Decimal, DateTime, NVarChar, VarBinary, Guid }

    class Column { public string Name; public CT Type; public int Scale; }

    class ResultSet { public List<Column> Cols = new List<Column>(); public List<object[]> Rows = new List<object[]>(); }

    class Param { public string Name; public object Value; public CT Type; public int Scale; public bool Output; public int Ordinal; }

    class SqlError : Exception
    {
        public int Number;
        public SqlError(string msg, int number = 50000) : base(msg) { Number = number; }
    }

    // Builds the tokens of one response message.
    class Tw
    {
        MemoryStream ms = new MemoryStream();
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public void U8(int v) { ms.WriteByte((byte)v); }
        public void U16(int v) { U8(v); U8(v >> 8); }
        public void U32(uint v) { U16((int)(v & 0xFFFF)); U16((int)(v >> 16)); }
        public void I64(long v) { U32((uint)v); U32((uint)(v >> 32)); }
        public void Bytes(byte[] b) { ms.Write(b, 0, b.Length); }
        public void BVar(string s) { s = s ?? ""; U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsVar(string s) { s = s ?? ""; U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public byte[] ToArray() { return ms.ToArray(); }

        public void Done(int token, int status, int curCmd, long count) { U8(token); U16(status); U16(curCmd); I64(count); }

        public void Message(bool error, int number, string msg, string proc = "")
        {
            msg = msg ?? ""; string server = "SQLSTANDIN";
            U8(error ? 0xAA : 0xAB);
            U16(4 + 1 + 1 + 2 + 2 * msg.Length + 1 + 2 * server.Length + 1 + 2 * proc.Length + 4);
            U32((uint)number); U8(1); U8(error ? 16 : 0); UsVar(msg); BVar(server); BVar(proc); U32(1);
        }

        public void Env(int type, string nv, string ov)
        {
            U8(0xE3); U16(1 + 1 + 2 * nv.Length + 1 + 2 * ov.Length); U8(type); BVar(nv); BVar(ov);
        }

        public void EnvBin(int type, byte[] nv, byte[] ov)
        {
            U8(0xE3); U16(1 + 1 + nv.Length + 1 + ov.Length); U8(type); U8(nv.Length); Bytes(nv); U8(ov.Length); Bytes(ov);
        }

        public void LoginAck()
        {
            string prog = "Microsoft SQL Server";
            // Always reports TDS 7.4 and the same server version, whatever TDS version the client
            // asked for in LOGIN7, where SQL Server answers with a version both sides support.
            U8(0xAD); U16(1 + 4 + 1 + 2 * prog.Length + 4); U8(1);
            U8(0x74); U8(0x00); U8(0x00); U8(0x04);
            BVar(prog); U8(15); U8(0); U8(0x07); U8(0xD0);
        }

        public void TypeInfo(CT t, int scale)
        {
            switch (t)
            {
                case CT.Int: U8(0x26); U8(4); break;
                case CT.BigInt: U8(0x26); U8(8); break;
                case CT.SmallInt: U8(0x26); U8(2); break;
                case CT.TinyInt: U8(0x26); U8(1); break;
                case CT.Bit: U8(0x68); U8(1); break;
                case CT.Float: U8(0x6D); U8(8); break;
                case CT.Decimal: U8(0x6A); U8(17); U8(38); U8(scale); break;
                case CT.DateTime: U8(0x6F); U8(8); break;
                case CT.Guid: U8(0x24); U8(16); break;
                // Strings and binaries are always described as max-length PLP types with one fixed
                // collation, decimals always with precision 38, and whole numbers as INTN, where
                // SQL Server describes each column by its declared type, length, precision and
                // collation.
                case CT.NVarChar: U8(0xE7); U16(0xFFFF); Bytes(Collation); break;
                case CT.VarBinary: U8(0xA5); U16(0xFFFF); break;
            }
        }

        void Plp(byte[] b)
        {
            if (b == null) { I64(-1); return; }
            I64(b.Length);
            if (b.Length > 0) { U32((uint)b.Length); Bytes(b); }
            U32(0);
        }

        // v is already coerced to the column type (see Engine.Coerce) or null.
        public void Value(CT t, int scale, object v)
        {
            switch (t)
            {
                case CT.Int: if (v == null) U8(0); else { U8(4); U32((uint)(int)(long)v); } break;
                case CT.BigInt: if (v == null) U8(0); else { U8(8); I64((long)v); } break;
                case CT.SmallInt: if (v == null) U8(0); else { U8(2); U16((int)(long)v); } break;
                case CT.TinyInt: if (v == null) U8(0); else { U8(1); U8((int)(long)v); } break;
                case CT.Bit: if (v == null) U8(0); else { U8(1); U8((bool)v ? 1 : 0); } break;
                case CT.Float: if (v == null) U8(0); else { U8(8); Bytes(BitConverter.GetBytes((double)v)); } break;
                case CT.Decimal:
                    if (v == null) { U8(0); break; }
                    decimal d = (decimal)v; U8(17); U8(d < 0 ? 0 : 1);
                    decimal un = decimal.Truncate(Math.Round(Math.Abs(d) * Pow10(scale)));
                    int[] bits = decimal.GetBits(un);
                    U32((uint)bits[0]); U32((uint)bits[1]); U32((uint)bits[2]); U32(0);
                    break;
                case CT.DateTime:
                    if (v == null) { U8(0); break; }
                    DateTime dt = (DateTime)v; U8(8);
                    U32((uint)(int)(dt.Date - new DateTime(1900, 1, 1)).TotalDays);
                    U32((uint)Math.Min(25919999, Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3)));
                    break;
                case CT.Guid: if (v == null) U8(0); else { U8(16); Bytes(((Guid)v).ToByteArray()); } break;
                case CT.NVarChar: Plp(v == null ? null : Encoding.Unicode.GetBytes((string)v)); break;
                case CT.VarBinary: Plp((byte[])v); break;
            }
        }

        static decimal Pow10(int n) { decimal r = 1; while (n-- > 0) r *= 10; return r; }

        public void Result(ResultSet rs)
        {
            U8(0x81); U16(rs.Cols.Count);
            // Every column is marked nullable with user type 0, where SQL Server sends each
            // column's real nullability and flags.
            foreach (var c in rs.Cols) { U32(0); U16(0x0001); TypeInfo(c.Type, c.Scale); BVar(c.Name); }
            foreach (var row in rs.Rows)
            {
                U8(0xD1);
                for (int i = 0; i < rs.Cols.Count; i++) Value(rs.Cols[i].Type, rs.Cols[i].Scale, row[i]);
            }
        }

        public void ReturnValue(Param p)
        {
            U8(0xAC); U16(p.Ordinal); BVar(p.Name); U8(0x01); U32(0); U16(0x0001);
            TypeInfo(p.Type, p.Scale); Value(p.Type, p.Scale, p.Value);
        }
    }

    // Reads a request message.
    class Rd
    {
        byte[] b; public int Pos;
        public Rd(byte[] data) { b = data; }
        public bool End { get { return Pos >= b.Length; } }
        public int Peek { get { return b[Pos]; } }
        public int U8() { return b[Pos++]; }
        public int U16() { int v = b[Pos] | (b[Pos + 1] << 8); Pos += 2; return v; }
        public uint U32() { uint v = BitConverter.ToUInt32(b, Pos); Pos += 4; return v; }
        public long I64() { long v = BitConverter.ToInt64(b, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var r = new byte[n]; Array.Copy(b, Pos, r, 0, n); Pos += n; return r; }
        public string Ucs2(int chars) { string s = Encoding.Unicode.GetString(b, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVar() { return Ucs2(U8()); }
        public void SkipHeaders()
        {
            if (b.Length < 4) return;
            uint total = BitConverter.ToUInt32(b, 0);
            // Skips the ALL_HEADERS block without reading it, so a transaction descriptor or
            // outstanding-request count sent by the client has no effect, unlike SQL Server, which
            // checks them.
            if (total >= 4 && total <= b.Length) Pos = (int)total;
        }

        byte[] Plp()
        {
            long total = I64();
            if (total == -1) return null;
            var ms = new MemoryStream();
            while (true) { int n = (int)U32(); if (n == 0) break; ms.Write(b, Pos, n); Pos += n; }
            return ms.ToArray();
        }

        static Encoding Ansi()
        {
            try { return Encoding.GetEncoding(1252); } catch { return Encoding.UTF8; }
        }

        static long Le(byte[] x) { long v = 0; for (int i = x.Length - 1; i >= 0; i--) v = (v << 8) | x[i]; return v; }

        static decimal Dec(byte[] mag, bool pos, int scale)
        {
            var m = new byte[16]; Array.Copy(mag, m, Math.Min(16, mag.Length));
            return new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), !pos, (byte)scale);
        }

        static DateTime Dt2(byte[] x, int scale, int timeLen)
        {
            long t = 0; for (int i = timeLen - 1; i >= 0; i--) t = (t << 8) | x[i];
            int days = x[timeLen] | (x[timeLen + 1] << 8) | (x[timeLen + 2] << 16);
            for (int i = scale; i < 7; i++) t *= 10;
            return new DateTime(1, 1, 1).AddDays(days).AddTicks(t);
        }

        static int TimeLen(int scale) { return scale <= 2 ? 3 : scale <= 4 ? 4 : 5; }

        // Reads TYPE_INFO and the value of one RPC parameter.
        public object TypedValue(out CT ct, out int scale)
        {
            int t = U8(); scale = 0; ct = CT.NVarChar; int len;
            switch (t)
            {
                case 0x30: ct = CT.TinyInt; return (long)U8();
                case 0x34: ct = CT.SmallInt; return (long)(short)U16();
                case 0x38: ct = CT.Int; return (long)(int)U32();
                case 0x7F: ct = CT.BigInt; return I64();
                case 0x32: ct = CT.Bit; return U8() != 0;
                case 0x26:
                    len = U8(); ct = len == 1 ? CT.TinyInt : len == 2 ? CT.SmallInt : len == 4 ? CT.Int : CT.BigInt;
                    len = U8(); if (len == 0) return null;
                    { byte[] x = Bytes(len); return len == 1 ? x[0] : len == 2 ? BitConverter.ToInt16(x, 0) : len == 4 ? BitConverter.ToInt32(x, 0) : BitConverter.ToInt64(x, 0); }
                case 0x68: U8(); ct = CT.Bit; len = U8(); if (len == 0) return null; return U8() != 0;
                case 0x3E: ct = CT.Float; return BitConverter.ToDouble(Bytes(8), 0);
                case 0x3B: ct = CT.Float; return (double)BitConverter.ToSingle(Bytes(4), 0);
                case 0x6D:
                    U8(); ct = CT.Float; len = U8(); if (len == 0) return null;
                    return len == 4 ? (double)BitConverter.ToSingle(Bytes(4), 0) : BitConverter.ToDouble(Bytes(8), 0);
                case 0x3C: ct = CT.Decimal; scale = 4; return Money(8);
                case 0x7A: ct = CT.Decimal; scale = 4; return Money(4);
                case 0x6E: U8(); ct = CT.Decimal; scale = 4; len = U8(); if (len == 0) return null; return Money(len);
                case 0x3D: ct = CT.DateTime; return DateTm(8);
                case 0x3A: ct = CT.DateTime; return DateTm(4);
                case 0x6F: U8(); ct = CT.DateTime; len = U8(); if (len == 0) return null; return DateTm(len);
                case 0x6A: case 0x6C: case 0x37: case 0x3F:
                    U8(); U8(); scale = U8(); ct = CT.Decimal; len = U8(); if (len == 0) return null;
                    { bool pos = U8() == 1; return Dec(Bytes(len - 1), pos, scale); }
                case 0x24: U8(); ct = CT.Guid; len = U8(); if (len == 0) return null; return new Guid(Bytes(16));
                case 0x28: ct = CT.DateTime; len = U8(); if (len == 0) return null; { byte[] x = Bytes(3); return new DateTime(1, 1, 1).AddDays(x[0] | (x[1] << 8) | (x[2] << 16)); }
                case 0x29:
                    { int sc = U8(); ct = CT.NVarChar; len = U8(); if (len == 0) return null; long v = Le(Bytes(len)); for (int i = sc; i < 7; i++) v *= 10; return new TimeSpan(v).ToString(); }
                case 0x2A:
                    { int sc = U8(); ct = CT.DateTime; len = U8(); if (len == 0) return null; return Dt2(Bytes(len), sc, TimeLen(sc)); }
                case 0x2B:
                    { int sc = U8(); ct = CT.DateTime; len = U8(); if (len == 0) return null; byte[] x = Bytes(len); return Dt2(x, sc, TimeLen(sc)).AddMinutes(BitConverter.ToInt16(x, len - 2)); }
                case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                    {
                        int max = U16(); Bytes(5); ct = CT.NVarChar; bool uni = t == 0xE7 || t == 0xEF;
                        byte[] x;
                        if (max == 0xFFFF) x = Plp();
                        else { len = U16(); x = len == 0xFFFF ? null : Bytes(len); }
                        if (x == null) return null;
                        return uni ? Encoding.Unicode.GetString(x) : Ansi().GetString(x);
                    }
                case 0xA5: case 0xAD:
                    {
                        int max = U16(); ct = CT.VarBinary;
                        if (max == 0xFFFF) return Plp();
                        len = U16(); return len == 0xFFFF ? null : Bytes(len);
                    }
                case 0x23: case 0x63: case 0x22:
                    {
                        U32(); if (t != 0x22) Bytes(5);
                        ct = t == 0x22 ? CT.VarBinary : CT.NVarChar;
                        int n = (int)U32(); if (n == -1) return null;
                        byte[] x = Bytes(n);
                        if (t == 0x22) return x;
                        return t == 0x63 ? Encoding.Unicode.GetString(x) : Ansi().GetString(x);
                    }
                case 0xF1:
                    { if (U8() != 0) { BVar(); BVar(); Ucs2(U16()); } ct = CT.NVarChar; byte[] x = Plp(); return x == null ? null : Encoding.Unicode.GetString(x).TrimStart('\uFEFF'); }
            }
            throw new SqlError("Unsupported parameter type 0x" + t.ToString("X2"));
        }

        decimal Money(int len)
        {
            long v = len == 4 ? (long)(int)U32() : ((long)(int)U32() << 32) | U32();
            return v / 10000m;
        }

        DateTime DateTm(int len)
        {
            if (len == 4) { int days = U16(); int mins = U16(); return new DateTime(1900, 1, 1).AddDays(days).AddMinutes(mins); }
            int d = (int)U32(); uint ticks = U32();
            return new DateTime(1900, 1, 1).AddDays(d).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
        }
    }

    class TdsSession
    {
        TcpClient client; NetworkStream ns; int packetSize = 4096; byte packetId; Engine eng;

        public TdsSession(TcpClient c) { client = c; }

        public void Run()
        {
            try
            {
                ns = client.GetStream();
                while (true)
                {
                    int type, status;
                    byte[] msg = Read(out type, out status);
                    if (msg == null) break;
                    if ((status & 0x18) != 0 && eng != null) eng.Reset();
                    if (!Handle(type, msg)) break;
                }
            }
            catch (Exception e)
            {
                if (!(e is IOException) && !(e is ObjectDisposedException)) Console.Error.WriteLine(e);
            }
            finally
            {
                if (eng != null) eng.Dispose();
                client.Close();
            }
        }

        bool ReadFull(byte[] buf, int n)
        {
            int got = 0;
            while (got < n) { int r = ns.Read(buf, got, n - got); if (r <= 0) return false; got += r; }
            return true;
        }

        byte[] Read(out int type, out int status)
        {
            var ms = new MemoryStream(); type = 0; status = -1; var h = new byte[8];
            while (true)
            {
                if (!ReadFull(h, 8)) return null;
                type = h[0];
                if (status < 0) status = h[1];
                int len = (h[2] << 8) | h[3];
                var body = new byte[len - 8];
                if (!ReadFull(body, body.Length)) return null;
                ms.Write(body, 0, body.Length);
                if ((h[1] & 1) != 0) return ms.ToArray();
            }
        }

        void Send(int type, byte[] data)
        {
            int max = packetSize - 8, pos = 0;
            do
            {
                int n = Math.Min(max, data.Length - pos);
                bool last = pos + n >= data.Length;
                var p = new byte[n + 8];
                p[0] = (byte)type; p[1] = (byte)(last ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
                // The SPID bytes are a fixed 0x0033 in every packet, where SQL Server writes the
                // session's own SPID. Packet ids count up one per packet and wrap after 255 for
                // the life of the session.
                p[4] = 0; p[5] = 0x33; p[6] = ++packetId; p[7] = 0;
                Array.Copy(data, pos, p, 8, n);
                ns.Write(p, 0, p.Length);
                pos += n;
            } while (pos < data.Length);
        }

        bool Handle(int type, byte[] msg)
        {
            switch (type)
            {
                case 0x12: PreLogin(); return true;
                case 0x10: return Login(msg);
                case 0x06: { var tw = new Tw(); tw.Done(0xFD, 0x20, 0, 0); Send(4, tw.ToArray()); return true; }
            }
            if (eng == null) return false;
            var w = new Tw();
            if (type == 0x01)
            {
                var r = new Rd(msg); r.SkipHeaders();
                string sql = Encoding.Unicode.GetString(msg, r.Pos, msg.Length - r.Pos);
                eng.Batch(sql, w);
            }
            else if (type == 0x03) Rpc(msg, w);
            else if (type == 0x0E) Tm(msg, w);
            else return false;
            Send(4, w.ToArray());
            return true;
        }

        void PreLogin()
        {
            var tw = new Tw();
            // option headers: VERSION, ENCRYPTION, INSTOPT, THREADID, MARS, terminator
            int off = 5 * 5 + 1;
            int[][] opts = { new[] { 0, 6 }, new[] { 1, 1 }, new[] { 2, 1 }, new[] { 3, 4 }, new[] { 4, 1 } };
            foreach (var o in opts) { tw.U8(o[0]); tw.U8(off >> 8); tw.U8(off); tw.U8(0); tw.U8(o[1]); off += o[1]; }
            tw.U8(0xFF);
            tw.Bytes(new byte[] { 15, 0, 0x07, 0xD0, 0, 0 });
            tw.U8(2);          // ENCRYPT_NOT_SUP
            tw.U8(0);
            tw.Bytes(new byte[4]);
            tw.U8(0);
            Send(4, tw.ToArray());
        }

        static string Str(byte[] m, int at)
        {
            int ib = m[at] | (m[at + 1] << 8), cch = m[at + 2] | (m[at + 3] << 8);
            return cch == 0 ? "" : Encoding.Unicode.GetString(m, ib, cch * 2);
        }

        bool Login(byte[] m)
        {
            int req = BitConverter.ToInt32(m, 8);
            string user = Str(m, 40), db = Str(m, 68);
            int ib = m[44] | (m[45] << 8), cch = m[46] | (m[47] << 8);
            var pw = new byte[cch * 2];
            for (int i = 0; i < pw.Length; i++) { int b = m[ib + i] ^ 0xA5; pw[i] = (byte)(((b << 4) | (b >> 4)) & 0xFF); }
            string pass = Encoding.Unicode.GetString(pw);
            var tw = new Tw();
            // Only the one login and password taken from Program is accepted, with the name
            // matched case-insensitively and the password exactly, where SQL Server checks against
            // its configured logins.
            if (!string.Equals(user, Program.Login, StringComparison.OrdinalIgnoreCase) || pass != Program.Password)
            {
                tw.Message(true, 18456, "Login failed for user '" + user + "'.");
                tw.Done(0xFD, 0x02, 0, 0);
                Send(4, tw.ToArray());
                return false;
            }
            // An empty database name opens master, where SQL Server opens the login's default
            // database.
            if (db == "") db = "master";
            try { eng = new Engine(db); }
            catch (Exception e)
            {
                tw.Message(true, 4060, "Cannot open database \"" + db + "\" requested by the login. " + e.Message);
                tw.Done(0xFD, 0x02, 0, 0);
                Send(4, tw.ToArray());
                return false;
            }
            if (req >= 512 && req <= 32767) packetSize = req;
            tw.Env(1, db, "master");
            tw.EnvBin(7, Tw.Collation, new byte[0]);
            tw.Env(2, "us_english", "");
            tw.LoginAck();
            tw.Env(4, packetSize.ToString(), packetSize.ToString());
            tw.Done(0xFD, 0, 0, 0);
            Send(4, tw.ToArray());
            return true;
        }

        void Rpc(byte[] m, Tw w)
        {
            var r = new Rd(m); r.SkipHeaders();
            while (!r.End)
            {
                int nl = r.U16(); string name = null; int procId = 0;
                if (nl == 0xFFFF) procId = r.U16(); else name = r.Ucs2(nl);
                // The RPC option flags are read and ignored, so options such as recompile or
                // no-metadata change nothing here, unlike on SQL Server.
                r.U16();
                var ps = new List<Param>();
                while (!r.End && r.Peek != 0x80 && r.Peek != 0xFE && r.Peek != 0xFF)
                {
                    var p = new Param { Ordinal = ps.Count };
                    p.Name = r.BVar();
                    p.Output = (r.U8() & 1) != 0;
                    p.Value = r.TypedValue(out p.Type, out p.Scale);
                    ps.Add(p);
                }
                if (!r.End) r.U8();
                eng.Rpc(name, procId, ps, w, !r.End);
            }
        }

        void Tm(byte[] m, Tw w)
        {
            var r = new Rd(m); r.SkipHeaders();
            int rt = r.U16();
            // The descriptor is always the same value 1, where SQL Server gives each transaction
            // its own. Request types other than 5, 7 and 8, such as save-point requests, get a
            // plain DONE and do nothing.
            var desc = new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 };
            try
            {
                if (rt == 5) { eng.BeginTran(); w.EnvBin(8, desc, new byte[0]); }
                else if (rt == 7) { eng.CommitTran(); w.EnvBin(9, new byte[0], desc); }
                else if (rt == 8) { eng.RollbackTran(); w.EnvBin(10, new byte[0], desc); }
                w.Done(0xFD, 0, 0, 0);
            }
            catch (Exception e)
            {
                w.Message(true, 3902, e.Message);
                w.Done(0xFD, 0x02, 0, 0);
            }
        }
    }
}
