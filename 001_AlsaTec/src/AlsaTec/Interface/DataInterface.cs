/*
 * Exposes a shared instance that forwards raw SQL queries and statements to DataManager.Instance
 * with null parameters, and RSA-encrypts strings through RSAEncrypt.
 */
namespace AlsaTec.Interface
{
    public class DataInterface
    {
        public static DataInterface Instance = new DataInterface();
        public string executeQuery(string sql)
        {
            return  DataManager.Instance.executeQuery(sql, null);
        }
        public bool executeNonQuery(string sql)
        {
            return DataManager.Instance.ExecuteNonQuery(sql, null);
        }

        public string rsaEncrypt(string source)
        {
            return RSAEncrypt.EncryptString(source);
        }
    }
}
