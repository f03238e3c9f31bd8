/*
 * Plain data holder pairing a DNS name with an IP, an enable flag and a Platform value.
 */
namespace M1CardClient.Model
{
    public class DnsData
    {
        public string Dns { get; set; }

        public string Ip { get; set; }

        public bool Enable { get; set; }

        public Platform strPlatform { get; set; }
    }
}
