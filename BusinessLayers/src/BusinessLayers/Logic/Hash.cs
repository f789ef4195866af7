using System.Security.Cryptography;
using System.Text;

namespace BusinessLayers.Logic
{
    /// <summary>
    /// Produces an MD5 digest as uppercase hex text.
    /// </summary>
    public class Hash
    {
        public string CalculateMd5(string input)
        {
            MD5 md5Hash = MD5.Create();

            // UTF-8 keeps every character, so texts that differ only in accented letters hash
            // differently.
            byte[] bytBuff = Encoding.UTF8.GetBytes(input);
            byte[] data = md5Hash.ComputeHash(bytBuff);
            md5Hash.Dispose();
            StringBuilder builder = new StringBuilder();

            foreach (byte t in data)
            {
                // Two hex digits per byte give a 32-character string.
                builder.Append(t.ToString("X2"));
            }

            return builder.ToString();
        }
    }
}
