/*
 * EncryptString is the only entry point. It splits the UTF-8 bytes into blocks, transforms each
 * block with the fixed exponent and modulus below, and joins one fixed-width uppercase hex field
 * per block.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// RSA 私钥加密(不加随机填充, 同一明文总得同一密文, 所以密码可以按密文比对): UTF-8 明文每 100 字节一段,
    /// 段前加字节 0x01, 按大端整数 m 算 m^D mod N, 每段写成 256 位十六进制. 服务端用公钥(N, 65537)还原.
    /// </summary>
    public class RSAEncrypt
    {
        private static readonly BigInteger N = BigInteger.Parse("0E40AEC6D3351A065026E8953B2BB7C85CA7F5B766DD98EB1659ABB2217D3D771492AFBFFA9DE866C35BD403A308F341914E2DB29EBBC3C28CE1EAA92DAB3A57C3FC818B0A8CE10197B44DDCA79947BEEEB1F141E48C467993DF9FEB86BEBE142CF3CA42461802E27E8DE50271799AE83DE7232A7E3E5877A755D5FC02521B651", NumberStyles.HexNumber);
        private static readonly BigInteger D = BigInteger.Parse("0AFD94091C0B61C32681AA6E914F580C386F088AE1D6D5B9CAE561021ED2FDD7DAD476945B04F39672E557EB6A0857D4E2E0DF5A530F4598BB9CE6A088E7F6386A4B37553D88B6726EF89C3BB9F091C85EDA742B2A43BF1145FA0A63BEB06047BF4E93B475C6333CAB1E5567F26FEDFA28EC8E58348B69CDEE04FEDE8ED174C01", NumberStyles.HexNumber);

        public static string EncryptString(string source)
        {
            byte[] data = Encoding.UTF8.GetBytes(source ?? "");
            StringBuilder sb = new StringBuilder();
            // The i == 0 test makes the loop run at least once. An empty or null input therefore
            // still yields one block holding only 0x01. For example, 250 bytes give blocks at 0,
            // 100 and 200, which produce 768 hex characters.
            for (int i = 0; i == 0 || i < data.Length; i += 100)
            {
                byte[] block = new byte[] { 1 }.Concat(data.Skip(i).Take(100)).ToArray();
                // BigInteger reads bytes little-endian, so the block is reversed to be read as
                // big-endian. The appended 0 byte keeps the value positive.
                BigInteger m = new BigInteger(block.Reverse().Concat(new byte[] { 0 }).ToArray());
                // ToString("X") can add a leading 0 to mark the sign. Trimming and then padding
                // fix every block at exactly 256 hex digits.
                sb.Append(BigInteger.ModPow(m, D, N).ToString("X").TrimStart('0').PadLeft(256, '0'));
            }
            return sb.ToString();
        }
    }
}
