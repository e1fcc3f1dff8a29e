// Stand-in for the SnmpSharpNet library, which no registry serves: the BER encoding (X.690) of
// SNMP messages and the decoding of the values a reply carries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SnmpSharpNet
{
    /// <summary>
    /// Builds and reads the BER encoding of SNMP messages: Tlv wraps content in a tag and a
    /// short-form or long-form length, the Encode methods produce the integers and OIDs of a
    /// request, and DecodeValue turns a reply's tag and content into a value object. Only the tags
    /// listed in DecodeValue are decoded. Any other tag, such as an Opaque value (tag 0x44), throws
    /// InvalidDataException in this stub, whereas SnmpSharpNet has an Opaque class for it.
    /// </summary>
    internal static class Ber
    {
        public const byte Integer = 0x02, OctetString = 0x04, Null = 0x05, ObjectId = 0x06, Sequence = 0x30;

        public static byte[] Tlv(byte tag, params byte[][] parts)
        {
            byte[] content = parts.SelectMany(p => p).ToArray();
            var result = new List<byte> { tag };
            if (content.Length < 0x80)
            {
                result.Add((byte)content.Length);
            }
            else
            {
                byte[] length = BitConverter.GetBytes(content.Length).Reverse().SkipWhile(b => b == 0).ToArray();
                result.Add((byte)(0x80 | length.Length));
                result.AddRange(length);
            }
            result.AddRange(content);
            return result.ToArray();
        }

        public static byte[] EncodeInteger(long value)
        {
            // Two's complement in the fewest bytes: stop once the sign bit of the first byte
            // matches what is left.
            var bytes = new List<byte>();
            do
            {
                bytes.Insert(0, (byte)value);
                value >>= 8;
            }
            while (!((value == 0 && bytes[0] < 0x80) || (value == -1 && bytes[0] >= 0x80)));
            return Tlv(Integer, bytes.ToArray());
        }

        public static byte[] EncodeOid(string text)
        {
            string[] arcs = text.Split('.');
            if (arcs.Length < 2)
                throw new FormatException("'" + text + "' is not an object identifier.");
            uint[] values = arcs.Select(uint.Parse).ToArray();
            var content = new List<byte>();
            // The first two arcs share one sub-identifier: 40 * first + second.
            foreach (uint value in new[] { values[0] * 40 + values[1] }.Concat(values.Skip(2)))
            {
                var sub = new Stack<byte>();
                uint rest = value;
                sub.Push((byte)(rest & 0x7F));
                while ((rest >>= 7) > 0)
                    sub.Push((byte)(0x80 | (rest & 0x7F)));
                content.AddRange(sub);
            }
            return Tlv(ObjectId, content.ToArray());
        }

        public static string DecodeOid(byte[] content)
        {
            var values = new List<ulong>();
            ulong value = 0;
            foreach (byte b in content)
            {
                value = (value << 7) | (uint)(b & 0x7F);
                if (b < 0x80)
                {
                    values.Add(value);
                    value = 0;
                }
            }
            ulong first = Math.Min(values[0] / 40, 2);
            return string.Join(".", new[] { first, values[0] - first * 40 }.Concat(values.Skip(1)));
        }

        public static long DecodeInteger(byte[] content) =>
            content.Aggregate(content.Length > 0 && content[0] >= 0x80 ? -1L : 0L, (v, b) => (v << 8) | b);

        public static ulong DecodeUnsigned(byte[] content) =>
            content.Aggregate(0UL, (v, b) => (v << 8) | b);

        public static AsnType DecodeValue(byte tag, byte[] content)
        {
            switch (tag)
            {
                case Integer: return new Integer32((int)DecodeInteger(content));
                case OctetString: return new OctetString(content);
                case Null: return new Null();
                case ObjectId: return new Oid(DecodeOid(content));
                case 0x40: return new IpAddress(content);
                case 0x41: return new Counter32((uint)DecodeUnsigned(content));
                case 0x42: return new Gauge32((uint)DecodeUnsigned(content));
                case 0x43: return new TimeTicks((uint)DecodeUnsigned(content));
                case 0x46: return new Counter64(DecodeUnsigned(content));
                case 0x80:
                case 0x81:
                case 0x82: return new V2Error(tag);
                default: throw new InvalidDataException("The reply holds a value of unsupported type 0x" + tag.ToString("X2") + ".");
            }
        }
    }

    /// <summary>
    /// Reads one TLV after another from a run of bytes.
    /// </summary>
    internal class BerReader
    {
        private readonly byte[] _data;
        private int _position;
        private readonly int _end;

        public BerReader(byte[] data, int length)
        {
            _data = data;
            _end = length;
        }

        public BerReader(byte[] content) : this(content, content.Length)
        {
        }

        public bool HasMore => _position < _end;

        public byte[] Read(out byte tag)
        {
            tag = Next();
            int length = Next();
            if (length >= 0x80)
            {
                int count = length & 0x7F;
                length = 0;
                for (int i = 0; i < count; i++)
                    length = (length << 8) | Next();
            }
            if (length < 0 || _position + length > _end)
                throw new InvalidDataException("The reply is cut short.");
            byte[] content = new byte[length];
            Array.Copy(_data, _position, content, 0, length);
            _position += length;
            return content;
        }

        public byte[] Read(byte expected)
        {
            byte[] content = Read(out byte tag);
            if (tag != expected)
                throw new InvalidDataException("The reply holds type 0x" + tag.ToString("X2") + " where 0x" + expected.ToString("X2") + " belongs.");
            return content;
        }

        private byte Next()
        {
            if (_position >= _end)
                throw new InvalidDataException("The reply is cut short.");
            return _data[_position++];
        }
    }
}
