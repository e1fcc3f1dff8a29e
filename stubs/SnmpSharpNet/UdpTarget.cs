// Stand-in for the SnmpSharpNet library, which no registry serves: a community-based SNMP client
// (v1, RFC 1157; v2c, RFC 1901 and RFC 3416) that sends a GetRequest over UDP and decodes the
// Response, with only the members the SNMP Query Tool calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace SnmpSharpNet
{
    /// <summary>
    /// The values are those of the version field on the wire.
    /// </summary>
    public enum SnmpVersion
    {
        Ver1 = 0,
        Ver2 = 1,
        Ver3 = 3
    }

    public enum PduType
    {
        Get = 0xA0,
        Response = 0xA2
    }

    public class AgentParameters
    {
        internal SnmpVersion Version { get; }
        internal OctetString Community { get; }

        public AgentParameters(SnmpVersion version, OctetString community)
        {
            Version = version;
            Community = community;
        }
    }

    public class Vb
    {
        internal string Oid { get; }
        public AsnType Value { get; }

        internal Vb(string oid, AsnType value)
        {
            Oid = oid;
            Value = value;
        }
    }

    public class VbCollection
    {
        private readonly List<Vb> _list = new List<Vb>();

        /// <summary>
        /// Adds a binding of the OID with a Null value, as a request carries it.
        /// </summary>
        public void Add(string oid) => _list.Add(new Vb(oid, new Null()));

        internal void Add(Vb vb) => _list.Add(vb);

        internal IEnumerable<Vb> Items => _list;

        public Vb this[int index] => _list[index];
    }

    public class Pdu
    {
        internal PduType Type { get; }
        internal int RequestId { get; set; }
        public int ErrorStatus { get; internal set; }
        public VbCollection VbList { get; } = new VbCollection();

        public Pdu(PduType type)
        {
            Type = type;
        }
    }

    public class SnmpPacket
    {
        public Pdu Pdu { get; }

        internal SnmpPacket(Pdu pdu)
        {
            Pdu = pdu;
        }
    }

    public class UdpTarget
    {
        private static readonly Random RequestIds = new Random();
        private readonly IPEndPoint _agent;
        private readonly int _retry;
        private readonly Socket _socket;

        /// <summary>
        /// How long, in milliseconds, each attempt waits for the reply.
        /// </summary>
        public int Timeout { get; set; }

        public UdpTarget(IPAddress peer, int port, int timeout, int retry)
        {
            _agent = new IPEndPoint(peer, port);
            Timeout = timeout;
            _retry = retry;
            _socket = new Socket(peer.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
        }

        /// <summary>
        /// Sends the request up to retry + 1 times and returns the first reply from the agent
        /// whose request id matches. Throws when no such reply comes, and for SNMPv3, which needs
        /// user and security parameters that community parameters do not carry.
        /// </summary>
        public SnmpPacket Request(Pdu pdu, AgentParameters parameters)
        {
            if (parameters.Version == SnmpVersion.Ver3)
                throw new NotSupportedException("SNMPv3 needs a user and security parameters; a community serves SNMPv1 and SNMPv2c only.");

            int requestId;
            lock (RequestIds)
                requestId = RequestIds.Next(1, int.MaxValue);
            byte[] message = Ber.Tlv(Ber.Sequence,
                Ber.EncodeInteger((int)parameters.Version),
                Ber.Tlv(Ber.OctetString, parameters.Community.ToArray()),
                Ber.Tlv((byte)pdu.Type,
                    Ber.EncodeInteger(requestId),
                    Ber.EncodeInteger(0),
                    Ber.EncodeInteger(0),
                    Ber.Tlv(Ber.Sequence, pdu.VbList.Items.Select(vb => Ber.Tlv(Ber.Sequence, Ber.EncodeOid(vb.Oid), Ber.Tlv(Ber.Null))).ToArray())));

            byte[] buffer = new byte[65535];
            for (int attempt = 0; attempt <= _retry; attempt++)
            {
                _socket.SendTo(message, _agent);
                DateTime deadline = DateTime.UtcNow.AddMilliseconds(Timeout);
                int left;
                while ((left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds) > 0 && _socket.Poll(left * 1000, SelectMode.SelectRead))
                {
                    EndPoint from = new IPEndPoint(_agent.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                    int length = _socket.ReceiveFrom(buffer, ref from);
                    if (!from.Equals(_agent))
                        continue;
                    SnmpPacket reply = Decode(buffer, length);
                    if (reply.Pdu.RequestId == requestId)
                        return reply;
                }
            }
            throw new TimeoutException("No reply from " + _agent + " after " + (_retry + 1) + " attempts of " + Timeout + " ms.");
        }

        private static SnmpPacket Decode(byte[] buffer, int length)
        {
            var message = new BerReader(new BerReader(buffer, length).Read(Ber.Sequence));
            message.Read(Ber.Integer);
            message.Read(Ber.OctetString);
            var body = new BerReader(message.Read((byte)PduType.Response));
            var pdu = new Pdu(PduType.Response)
            {
                RequestId = (int)Ber.DecodeInteger(body.Read(Ber.Integer)),
                ErrorStatus = (int)Ber.DecodeInteger(body.Read(Ber.Integer))
            };
            body.Read(Ber.Integer);
            var bindings = new BerReader(body.Read(Ber.Sequence));
            while (bindings.HasMore)
            {
                var binding = new BerReader(bindings.Read(Ber.Sequence));
                string oid = Ber.DecodeOid(binding.Read(Ber.ObjectId));
                byte[] content = binding.Read(out byte tag);
                pdu.VbList.Add(new Vb(oid, Ber.DecodeValue(tag, content)));
            }
            return new SnmpPacket(pdu);
        }

        public void Close()
        {
            _socket.Close();
        }
    }
}
