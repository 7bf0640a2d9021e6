using System;
using System.IO;
using System.Linq;

namespace SFTPUploader
{
    public static class Tools
    {
        /// <summary>
        /// Method to split a file - taken from: http://stackoverflow.com/questions/3569729/splitting-a-file-into-chunks-in-c-sharp-without-re-doing-linq-queries
        /// </summary>
        /// <param name="chunkSize">Maximum bytes per file after the split</param>
        public static byte[][] SplitFile(string filePath, int chunkSize)
        {
            // Whole file is held in memory.
            byte[] allBytes = File.ReadAllBytes(filePath);

            // Chunk k holds bytes k*chunkSize up to the next boundary; e.g. 250000 bytes with
            // 102400 gives 102400, 102400, 45200. An empty file yields no chunks; zero chunkSize
            // throws.
            byte[][] splitted = allBytes.Select((s, i) => new { Value = s, Index = i }).GroupBy(x => x.Index / chunkSize).Select(grp => grp.Select(x => x.Value).ToArray()).ToArray();
            return splitted;
        }
    }
}
