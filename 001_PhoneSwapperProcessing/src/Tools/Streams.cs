/*
 * Copies a stream, from its current position, into a file opened with the given FileMode.
 */
using System.IO;

namespace PhoneSwapper.Tools
{
    public static class Streams
    {
        public static void WriteStreamToFile(Stream stream, string path, FileMode mode)
        {
            using (var file = new FileStream(path, mode, FileAccess.Write))
                stream.CopyTo(file);
        }
    }
}
