/*
 * Holds the Secno, Blkno, BlkLen, Verifylen and Verifybklno bytes and the Ifencrypt flag.
 * RfidManager fills them from appSettings and passes the five bytes, in that order, to tag-config
 * initialization.
 */
namespace AlsaTec
{
    public class RFIDTagConfig
    {
        public byte Secno
        {
            get;
            set;
        }

        public byte Blkno
        {
            get;
            set;
        }

        public byte BlkLen
        {
            get;
            set;
        }

        public byte Verifylen
        {
            get;
            set;
        }

        public byte Verifybklno
        {
            get;
            set;
        }

        public bool Ifencrypt
        {
            get;
            set;
        }
    }

}
