using System;
using System.IO;

namespace A
{
    static class Mover
    {
        /// <summary>
        /// Reads the stream from where it stands to its end.
        /// </summary>
        internal static Byte[] ReadStream(Stream stream)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
