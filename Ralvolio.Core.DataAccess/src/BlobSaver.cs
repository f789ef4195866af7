using System.IO;
using Ralvolio.Core.DataAccess;

namespace Ralvolio.Core.DataAccess
{
    public static class BlobSaver
    {
        /// <summary>
        /// Overwrites any existing file of that name. Always returns true; failures surface as
        /// exceptions, and the streams are closed either way.
        /// </summary>
        public static bool Save(byte[] data, string fileName)
        {
            FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            BinaryWriter w = new BinaryWriter(fs);
            try
            {
                w.Write(data);
                w.Flush();
            }
            finally
            {
                w.Close();
                fs.Close();
            }
            return true;
        }
    }
}
