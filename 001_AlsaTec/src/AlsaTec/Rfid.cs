/*
 * Plain settings holder: an integer Type and five string connection properties, with no logic.
 */
using System;

namespace AlsaTec
{
    public class Rfid
    {
        public int Type { get; set; }

        public string Ip { get; set; }

        public string Port { get; set; }

        public string Com { get; set; }

        public string Rate { get; set; }

        public string Frame { get; set; }
    }
}
