/*
 * Finds cameras either by pinging one address taken from the settings or by a Zeroconf browse for
 * the _cupola360._tcp service. The browse results are kept in a list that the name and address
 * lookups read, so ProbeForCupola360Cameras must finish first; until then the list is null.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Zeroconf;

namespace DalteLio
{
    internal class CupolaCameraFinder
    {
        public bool TryPingDirectModeCamera()
        {
            IPAddress direct_mode_gateway = IPAddress.Parse(Properties.Settings.Default.direct_mode_camera_address);
            const int timeout = 1000;
            PingReply reply;
            using (Ping pingSender = new Ping())
            {
                reply = pingSender.Send(direct_mode_gateway, timeout);
            }
            if (reply.Status != IPStatus.Success)
            {
                return false;
            }
            else
            {
                return true;
            }             
        }

        public async Task ProbeForCupola360Cameras()
        {
            cupola_list = await ZeroconfResolver.ResolveAsync("_cupola360._tcp.local.");
        }

        public List<string> GetCupolaNameList()
        {
            List<string> name_list = new List<string>();
            foreach (var cupola in cupola_list)
            {
                name_list.Add(cupola.DisplayName);
            }
            return name_list;
        }

        public string GetIPByName(string name)
        {
            string IpAddr = "";
            foreach (var cupola in cupola_list)
            {
                // The match is exact and case-sensitive. With duplicate names the first host wins,
                // and no match returns the empty string.
                if (cupola.DisplayName.Equals(name))
                {
                    IpAddr = cupola.IPAddress;
                    break;
                }
            }
            
            return IpAddr;
        }

        /// <summary>
        /// Static, so every instance shares the last probe's results; each probe replaces the whole
        /// list.
        /// </summary>
        private static IReadOnlyList<IZeroconfHost> cupola_list;
    }
}
