using System;
using System.IO;

namespace ReminderSystem.EmbeddedResources
{
    static class StreamHelper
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
