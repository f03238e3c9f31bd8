/*
 * Holds a public key and a private key as two settable strings.
 */
using System.Security.Cryptography;
using System.Web;

namespace AlsaTec
{
    //RSA密钥结构
    public struct RSAKey
    {
        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }
    }
}
