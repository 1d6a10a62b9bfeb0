/*
 * Compresses bytes with SharpZipLib's deflater and carries the result as Base64 text, then
 * reverses both steps to give the bytes back as a string or a stream. Text is encoded as UTF-8 in
 * both directions.
 */
using System.IO;
using System.Text;

using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace MyPersistance.FW.Persistance.Helper
{
    public static class CompressionHelper
    {
        #region Méthodes Publiques

        public static string Compresser(string text)
        {
            using (var entree = new MemoryStream(Encoding.UTF8.GetBytes(text)))
            {
                return Compresser(entree);
            }
        }

        /// <summary>
        /// WriteTo copies the whole buffer of entree whatever its position. The deflater is
        /// disposed before ToArray so that its final block is written out; ToArray still works once
        /// the MemoryStream is closed.
        /// </summary>
        public static string Compresser(MemoryStream entree)
        {
            using (var resultat = new MemoryStream())
            {
                using (var z = new DeflaterOutputStream(resultat))
                {
                    entree.WriteTo(z);
                }
                return System.Convert.ToBase64String(resultat.ToArray());
            }
        }

        public static string DecompresserToString(string compressedText)
        {
            var data = DecompresserToArray(compressedText);
            return Encoding.UTF8.GetString(data);
        }

        public static Stream DecompresserToStream(string compressedText)
        {
            return new MemoryStream(DecompresserToArray(compressedText));
        }

        #endregion

        #region Méthodes Privées

        /// <summary>
        /// Text that is not valid Base64 makes FromBase64String throw FormatException before any
        /// inflating starts.
        /// </summary>
        private static byte[] DecompresserToArray(string compressedText)
        {
            var gZipBuffer = System.Convert.FromBase64String(compressedText);
            using (var memoryStream = new MemoryStream(gZipBuffer))
            {
                using (var outputMemoryStream = new MemoryStream())
                {
                    using (var inputStream = new InflaterInputStream(memoryStream))
                    {
                        inputStream.CopyTo(outputMemoryStream);
                        outputMemoryStream.Position = 0;
                        return outputMemoryStream.ToArray();
                    }
                }
            }
        }

        #endregion
    }
}
