/*
 * Compresses a file into gzip format and expands a gzip file back into a plain file, using
 * GZipStream. Compress loads the whole source into memory and writes it through a gzip stream.
 * DeCompress reads the stored size from the gzip trailer, inflates into a memory buffer capped by
 * that size, then writes the buffer out.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace DorsaNor
{
    public class Zip
    {
        public void Compress(string inFilename, string outFilename)
        {

            //we actually GZIP the file here..
            FileStream sourceFile = new FileStream(inFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            //reade the source file into a byte array
            byte[] bytes = new byte[sourceFile.Length];
            sourceFile.Read(bytes, 0, (int)sourceFile.Length);
            // The data is already in memory, so the output path may be the input path.
            sourceFile.Close();
            sourceFile = new FileStream(outFilename, FileMode.Create);

            //create a file for us to compress the data into
            GZipStream zippedFile = new GZipStream(sourceFile, CompressionMode.Compress, false);


            //zip the data and close the file
            zippedFile.Write(bytes, 0, bytes.Length);
            // Closing the gzip stream writes the gzip trailer and also closes the output file.
            zippedFile.Close();

        }


        public void DeCompress(string inFilename, string outFilename)
        {
            FileStream sourcefile = new FileStream(inFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            // The gzip stream leaves the file open, so the file is closed explicitly below.
            GZipStream zipstream = new GZipStream(sourcefile, CompressionMode.Decompress, true);
           
            byte[] quartetBuffer = new byte[4];

            // A gzip file ends with the uncompressed length modulo 2^32 in four bytes.
            int position = (int)sourcefile.Length - 4;

            sourcefile.Position = position;

            sourcefile.Read(quartetBuffer, 0, 4);

            // Rewind so decoding starts at the gzip header.
            sourcefile.Position = 0;

            int checkLenth = BitConverter.ToInt32(quartetBuffer, 0);

            if (checkLenth < 0)
            {
                sourcefile.Close();
                throw new InvalidDataException("The stored length of the compressed file is not valid.");
            }

            // The stored size plus 100 caps the output; for example, a stored 1000 stops reading
            // after 1100 bytes.
            long limit = (long)checkLenth + 100;

            byte[] buffer = new byte[100];

            MemoryStream output = new MemoryStream();

            long total = 0;

            while (total < limit)
            {
                int toRead = (int)Math.Min(buffer.Length, limit - total);

                int bytesRead;
                // A corrupt file throws here: the source file is closed before the error goes on.
                try { bytesRead = zipstream.Read(buffer, 0, toRead); }
                catch (Exception) { sourcefile.Close(); throw; }

                if (bytesRead == 0)
                {
                    break;
                }

                output.Write(buffer, 0, bytesRead);

                total += bytesRead;

            }

            sourcefile.Close();

            sourcefile = new FileStream(outFilename, FileMode.Create);

            // GetBuffer can be longer than the data, so only Length bytes are written.
            sourcefile.Write(output.GetBuffer(), 0, (int)output.Length);

            sourcefile.Flush();

            sourcefile.Close();

            zipstream.Flush();

            zipstream.Close();

        }
    }
}
