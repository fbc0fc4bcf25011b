// Stand-in for SQL Server over PostgreSQL: TDS packet framing and the little readers and writers
// of the token stream (MS-TDS 2.2.3 packets, 2.2.4 tokens).
using System;
using System.IO;
using System.Text;

namespace MivaLix.Stubs.SqlServer
{
	/// <summary>TDS packet types used here (MS-TDS 2.2.3.1.1).</summary>
	public static class PacketType
	{
		public const byte SqlBatch = 1;
		public const byte Rpc = 3;
		public const byte TabularResult = 4;
		public const byte Attention = 6;
		public const byte TransactionManager = 14;
		public const byte Login7 = 16;
		public const byte PreLogin = 18;
	}

	/// <summary>One client message: all packets up to end of message joined.</summary>
	public class TdsMessage
	{
		public byte Type;
		public byte Status;
		public byte[] Data;
	}

	/// <summary>Reads and writes whole messages split into packets.</summary>
	public class PacketStream
	{
		private readonly Stream stream;
		private readonly byte[] header = new byte[8];
		private byte packetId;
		public int PacketSize = 4096;
		public int Spid;

		public PacketStream(Stream stream)
		{
			this.stream = stream;
		}

		private bool ReadExact(byte[] buffer, int offset, int count)
		{
			while (count > 0)
			{
				int n = stream.Read(buffer, offset, count);
				if (n <= 0)
					return false;
				offset += n;
				count -= n;
			}
			return true;
		}

		/// <summary>Next message, or null at end of stream.</summary>
		public TdsMessage Read()
		{
			MemoryStream data = new MemoryStream();
			TdsMessage message = null;
			while (true)
			{
				if (!ReadExact(header, 0, 8))
					return null;
				int length = (header[2] << 8) | header[3];
				if (length < 8)
					throw new InvalidDataException("bad TDS packet length " + length);
				byte[] body = new byte[length - 8];
				if (!ReadExact(body, 0, body.Length))
					return null;
				if (message == null)
				{
					message = new TdsMessage();
					message.Type = header[0];
					message.Status = header[1];
				}
				data.Write(body, 0, body.Length);
				if ((header[1] & 0x01) != 0)
					break;
			}
			message.Data = data.ToArray();
			return message;
		}

		/// <summary>Sends one message, split into packets of the negotiated size.</summary>
		public void Write(byte type, byte[] data)
		{
			int chunk = PacketSize - 8;
			int offset = 0;
			do
			{
				int n = Math.Min(chunk, data.Length - offset);
				bool last = offset + n >= data.Length;
				byte[] packet = new byte[n + 8];
				packet[0] = type;
				packet[1] = (byte)(last ? 0x01 : 0x00);
				packet[2] = (byte)((n + 8) >> 8);
				packet[3] = (byte)((n + 8) & 0xFF);
				packet[4] = (byte)(Spid >> 8);
				packet[5] = (byte)(Spid & 0xFF);
				packet[6] = ++packetId;
				packet[7] = 0;
				Buffer.BlockCopy(data, offset, packet, 8, n);
				stream.Write(packet, 0, packet.Length);
				offset += n;
			}
			while (offset < data.Length);
			stream.Flush();
		}
	}

	/// <summary>Reads the little-endian fields of a client message.</summary>
	public class PayloadReader
	{
		private readonly byte[] data;
		public int Position;

		public PayloadReader(byte[] data, int position)
		{
			this.data = data;
			Position = position;
		}

		public bool AtEnd { get { return Position >= data.Length; } }
		public int Remaining { get { return data.Length - Position; } }

		public byte Byte() { return data[Position++]; }
		public byte Peek() { return data[Position]; }

		public ushort UShort()
		{
			ushort v = BitConverter.ToUInt16(data, Position);
			Position += 2;
			return v;
		}

		public int Int()
		{
			int v = BitConverter.ToInt32(data, Position);
			Position += 4;
			return v;
		}

		public uint UInt()
		{
			uint v = BitConverter.ToUInt32(data, Position);
			Position += 4;
			return v;
		}

		public ulong ULong()
		{
			ulong v = BitConverter.ToUInt64(data, Position);
			Position += 8;
			return v;
		}

		public byte[] Bytes(int count)
		{
			byte[] v = new byte[count];
			Buffer.BlockCopy(data, Position, v, 0, count);
			Position += count;
			return v;
		}

		public void Skip(int count) { Position += count; }

		/// <summary>UCS-2 text of the given number of characters.</summary>
		public string Chars(int count)
		{
			string v = Encoding.Unicode.GetString(data, Position, count * 2);
			Position += count * 2;
			return v;
		}

		public string BVarChar() { return Chars(Byte()); }
		public string UsVarChar() { return Chars(UShort()); }

		/// <summary>Partially length-prefixed bytes (varchar(max) and the like); null for NULL.</summary>
		public byte[] Plp()
		{
			ulong total = ULong();
			if (total == 0xFFFFFFFFFFFFFFFF)
				return null;
			MemoryStream ms = new MemoryStream();
			while (true)
			{
				int chunk = Int();
				if (chunk == 0)
					break;
				ms.Write(data, Position, chunk);
				Position += chunk;
			}
			return ms.ToArray();
		}

		/// <summary>Skips ALL_HEADERS (MS-TDS 2.2.5.3) and returns the transaction descriptor it holds, if any.</summary>
		public long AllHeaders()
		{
			long descriptor = 0;
			int start = Position;
			int total = Int();
			while (Position < start + total)
			{
				int headerStart = Position;
				int length = Int();
				ushort type = UShort();
				if (type == 2)
					descriptor = BitConverter.ToInt64(data, Position);
				Position = headerStart + length;
			}
			Position = start + total;
			return descriptor;
		}
	}

	/// <summary>Builds a token stream (the body of a tabular result message).</summary>
	public class TokenWriter
	{
		private readonly MemoryStream ms = new MemoryStream();

		public int Length { get { return (int)ms.Length; } }
		public byte[] ToArray() { return ms.ToArray(); }

		public void Byte(int v) { ms.WriteByte((byte)v); }
		public void UShort(int v) { Byte(v & 0xFF); Byte((v >> 8) & 0xFF); }
		public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
		public void UInt(uint v) { Bytes(BitConverter.GetBytes(v)); }
		public void Long(long v) { Bytes(BitConverter.GetBytes(v)); }
		public void Bytes(byte[] v) { ms.Write(v, 0, v.Length); }

		public void Ucs2(string s) { Bytes(Encoding.Unicode.GetBytes(s)); }
		public void BVarChar(string s) { s = s ?? ""; Byte(s.Length); Ucs2(s); }
		public void UsVarChar(string s) { s = s ?? ""; UShort(s.Length); Ucs2(s); }

		/// <summary>A token whose body starts with its USHORT length.</summary>
		public void LengthPrefixed(byte token, Action<TokenWriter> body)
		{
			TokenWriter inner = new TokenWriter();
			body(inner);
			byte[] b = inner.ToArray();
			Byte(token);
			UShort(b.Length);
			Bytes(b);
		}

		/// <summary>Partially length-prefixed value in one chunk.</summary>
		public void Plp(byte[] value)
		{
			if (value == null)
			{
				Long(-1);
				return;
			}
			Long(value.Length);
			if (value.Length > 0)
			{
				Int(value.Length);
				Bytes(value);
			}
			Int(0);
		}
	}
}
