using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace PhoneSwapper.Tools
{
    /// <summary>
    /// Packs one file into a zip archive and back. With a password the entry is AES-256 encrypted,
    /// and opening it with any other password fails; a null password leaves it unencrypted.
    /// </summary>
    public static class FileSystem
    {
        public static void CompressFile(string sourceFile, string destinationFile, string password)
        {
            using (var source = File.OpenRead(sourceFile))
            using (var zip = new ZipOutputStream(File.Create(destinationFile)))
            {
                zip.Password = password;
                var entry = new ZipEntry(Path.GetFileName(sourceFile));
                if (password != null)
                    entry.AESKeySize = 256;
                zip.PutNextEntry(entry);
                source.CopyTo(zip);
                zip.CloseEntry();
            }
        }

        public static void DecompressFile(string sourceFile, string destinationFile, string password)
        {
            using (var zip = new ZipFile(sourceFile))
            {
                zip.Password = password;
                if (zip.Count == 0)
                    throw new InvalidDataException("The archive holds no file");
                using (var source = zip.GetInputStream(0))
                using (var destination = File.Create(destinationFile))
                    source.CopyTo(destination);
            }
        }
    }
}
