// Stand-in for the SnmpSharpNet library, which no registry serves: the SNMP value types (SMIv2,
// RFC 2578 and RFC 3416) that a reply may carry, each with the members the SNMP Query Tool reads.
using System;
using System.Linq;
using System.Net;
using System.Text;

namespace SnmpSharpNet
{
    public abstract class AsnType
    {
    }

    public class OctetString : AsnType
    {
        private readonly byte[] _bytes;

        public OctetString(string text) : this(Encoding.UTF8.GetBytes(text))
        {
        }

        internal OctetString(byte[] bytes)
        {
            _bytes = bytes;
        }

        internal byte[] ToArray() => _bytes;

        /// <summary>
        /// The text when every byte is printable ASCII or white space, else the bytes in hex (a
        /// MAC address, say).
        /// </summary>
        public override string ToString()
        {
            bool printable = _bytes.All(b => (b >= 0x20 && b < 0x7F) || b == '\r' || b == '\n' || b == '\t');
            return printable ? Encoding.ASCII.GetString(_bytes) : string.Join(" ", _bytes.Select(b => b.ToString("x2")));
        }
    }

    /// <summary>
    /// A numeric value as the agent sent it.
    /// </summary>
    public abstract class AsnValue<T> : AsnType
    {
        public T Value { get; }
        internal AsnValue(T value) { Value = value; }
    }

    public class Integer32 : AsnValue<int>
    {
        internal Integer32(int value) : base(value) { }
    }

    public class Counter32 : AsnValue<uint>
    {
        internal Counter32(uint value) : base(value) { }
    }

    public class Gauge32 : AsnValue<uint>
    {
        internal Gauge32(uint value) : base(value) { }
    }

    /// <summary>
    /// Hundredths of a second.
    /// </summary>
    public class TimeTicks : AsnValue<uint>
    {
        internal TimeTicks(uint value) : base(value) { }
    }

    public class Counter64 : AsnValue<ulong>
    {
        internal Counter64(ulong value) : base(value) { }
    }

    public class IpAddress : AsnType
    {
        private readonly IPAddress _address;
        internal IpAddress(byte[] bytes) { _address = new IPAddress(bytes); }
        public override string ToString() => _address.ToString();
    }

    public class Oid : AsnType
    {
        private readonly string _text;
        internal Oid(string text) { _text = text; }
        public override string ToString() => _text;
    }

    public class Null : AsnType
    {
        public override string ToString() => "Null";
    }

    /// <summary>
    /// The SNMPv2 exception values that stand in a binding's place: noSuchObject (tag 0x80),
    /// noSuchInstance (0x81) and endOfMibView (0x82).
    /// </summary>
    public class V2Error : AsnType
    {
        private readonly byte _tag;
        internal V2Error(byte tag) { _tag = tag; }

        public override string ToString()
        {
            switch (_tag)
            {
                case 0x80: return "No such object";
                case 0x81: return "No such instance";
                default: return "End of MIB view";
            }
        }
    }
}
