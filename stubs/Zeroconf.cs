// Stand-in for the Zeroconf library, which no package registry serves (and Makaretu.Dns does not
// restore for net48): only the members CupolaCameraFinder calls. ResolveAsync really resolves a
// DNS-SD service type: it sends a multicast DNS query for the PTR records of the type and reads
// the PTR, SRV and A records of the answers that arrive within the scan time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Zeroconf
{
    public interface IZeroconfHost
    {
        string DisplayName { get; }
        string IPAddress { get; }
    }

    public static class ZeroconfResolver
    {
        class Host : IZeroconfHost
        {
            public string DisplayName { get; set; }
            public string IPAddress { get; set; }
        }

        const int PTR = 12, SRV = 33, A = 1;

        /// <summary>
        /// The library's ResolveAsync takes its scan time as a TimeSpan; this stub takes
        /// milliseconds, sends its one query once from one socket, and gives each host a single
        /// address.
        /// </summary>
        public static async Task<IReadOnlyList<IZeroconfHost>> ResolveAsync(string protocol, int scan_ms = 2000)
        {
            string service = protocol.TrimEnd('.');
            Dictionary<string, Host> hosts = new Dictionary<string, Host>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> addresses = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (UdpClient udp = new UdpClient(new IPEndPoint(System.Net.IPAddress.Any, 0)))
            {
                byte[] query = Query(service);
                await udp.SendAsync(query, query.Length, new IPEndPoint(System.Net.IPAddress.Parse("224.0.0.251"), 5353));
                DateTime until = DateTime.Now.AddMilliseconds(scan_ms);
                while (DateTime.Now < until)
                {
                    Task<UdpReceiveResult> receive = udp.ReceiveAsync();
                    if (await Task.WhenAny(receive, Task.Delay(until - DateTime.Now)) != receive)
                    {
                        break;
                    }
                    try
                    {
                        Read(receive.Result.Buffer, service, receive.Result.RemoteEndPoint.Address.ToString(), hosts, addresses);
                    }
                    catch (IndexOutOfRangeException)
                    {
                        // A truncated or foreign packet adds nothing.
                    }
                }
            }
            // An instance's SRV record names its host, whose A record gives the address; without
            // them the address the answer came from is used.
            foreach (KeyValuePair<string, Host> host in hosts)
            {
                string target, address;
                if (addresses.TryGetValue("srv:" + host.Key, out target) && addresses.TryGetValue(target, out address))
                {
                    host.Value.IPAddress = address;
                }
            }
            return hosts.Values.ToList<IZeroconfHost>();
        }

        static byte[] Query(string name)
        {
            List<byte> packet = new List<byte> { 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0 };
            packet.AddRange(EncodeName(name));
            packet.AddRange(new byte[] { 0, PTR, 0, 1 });
            return packet.ToArray();
        }

        static IEnumerable<byte> EncodeName(string name)
        {
            foreach (string label in name.Split('.'))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(label);
                yield return (byte)bytes.Length;
                foreach (byte b in bytes) yield return b;
            }
            yield return 0;
        }

        /// <summary>
        /// Reads a possibly compressed name at pos and moves pos past it.
        /// </summary>
        static string ReadName(byte[] data, ref int pos)
        {
            List<string> labels = new List<string>();
            int at = pos;
            bool jumped = false;
            for (int hops = 0; hops < 64; hops++)
            {
                int length = data[at];
                if (length == 0)
                {
                    at++;
                    break;
                }
                if ((length & 0xC0) == 0xC0)
                {
                    if (!jumped) pos = at + 2;
                    jumped = true;
                    at = ((length & 0x3F) << 8) | data[at + 1];
                    continue;
                }
                labels.Add(Encoding.UTF8.GetString(data, at + 1, length));
                at += length + 1;
            }
            if (!jumped) pos = at;
            return string.Join(".", labels);
        }

        static int U16(byte[] data, int pos)
        {
            return (data[pos] << 8) | data[pos + 1];
        }

        static void Read(byte[] data, string service, string sender, Dictionary<string, Host> hosts, Dictionary<string, string> addresses)
        {
            int pos = 12;
            for (int q = U16(data, 4); q > 0; q--)
            {
                ReadName(data, ref pos);
                pos += 4;
            }
            int records = U16(data, 6) + U16(data, 8) + U16(data, 10);
            for (int r = 0; r < records; r++)
            {
                string name = ReadName(data, ref pos);
                int type = U16(data, pos);
                int length = U16(data, pos + 8);
                int rdata = pos + 10;
                pos = rdata + length;
                if (type == PTR && string.Equals(name, service, StringComparison.OrdinalIgnoreCase))
                {
                    int at = rdata;
                    string instance = ReadName(data, ref at);
                    if (!hosts.ContainsKey(instance))
                    {
                        hosts[instance] = new Host { DisplayName = instance.Split('.')[0], IPAddress = sender };
                    }
                }
                else if (type == SRV)
                {
                    int at = rdata + 6;
                    addresses["srv:" + name] = ReadName(data, ref at);
                }
                else if (type == A && length == 4)
                {
                    addresses[name] = string.Join(".", data.Skip(rdata).Take(4));
                }
            }
        }
    }
}
