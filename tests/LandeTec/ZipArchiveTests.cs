/*
 * Round-trips a temp folder, with one file at the top and one in a subfolder, through ZipArchive:
 * create, list, test, extract one entry to memory, extract all to disk, then create again with a
 * password and check that the entries carry 256-bit AES. The methods report success as 1 and a
 * missing entry as -1.
 */
using System;
using System.IO;
using System.Linq;
using LandeTec;
using Xunit;

namespace LandeTecTests
{
   public class ZipArchiveTests
   {
      [Fact]
      public void ZipsAndUnzipsAFolder()
      {
         // A fresh GUID-named folder under the temp path keeps runs apart, and the finally block
         // deletes it with all its contents.
         string cDir = Path.Combine(Path.GetTempPath(), "ziptest_" + Guid.NewGuid().ToString("N"));
         string cSrc = Path.Combine(cDir, "src");
         Directory.CreateDirectory(Path.Combine(cSrc, "sub"));
         File.WriteAllText(Path.Combine(cSrc, "a.txt"), "alpha");
         // 20000 bytes of the repeating 0..6 pattern give a binary file to compare byte for byte
         // after the round trip.
         File.WriteAllBytes(Path.Combine(cSrc, "sub", "b.bin"), Enumerable.Range(0, 20000).Select(i => (byte)(i % 7)).ToArray());
         try
         {
            ZipArchive Zip = new ZipArchive();
            // The out folder is not created here, so CreateZip has to create it.
            string cZip = Path.Combine(cDir, "out", "test.zip");
            Assert.Equal(1, Zip.CreateZip(cZip, cSrc));
            // Entry names are relative to the source folder and use a forward slash.
            Assert.Equal(new string[] { "a.txt", "sub/b.bin" }, Zip.GetDirectory(cZip).Select(e => e.Name).OrderBy(n => n).ToArray());
            Assert.Equal(1, Zip.TestZip(cZip));

            byte[] Content;
            Assert.Equal(1, Zip.ExtractZipFile(cZip, "sub/b.bin", out Content));
            Assert.Equal(File.ReadAllBytes(Path.Combine(cSrc, "sub", "b.bin")), Content);

            string cOut = Path.Combine(cDir, "unzip");
            Assert.Equal(1, Zip.ExtractZip(cZip, cOut));
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(cOut, "a.txt")));
            Assert.Equal(Content, File.ReadAllBytes(Path.Combine(cOut, "sub", "b.bin")));
            Assert.Equal(1.0f, Zip.ProgressPercent);
            Assert.Equal(-1, Zip.ExtractZipFile(cZip, "none.txt", out Content));

            // with a password, as the stream overload: AES entries, read back with the password
            ZipArchive Locked = new ZipArchive() { Password = "secret" };
            string cLocked = Path.Combine(cDir, "out", "locked.zip");
            Assert.Equal(1, Locked.CreateZip(cLocked, cSrc));
            // SharpZipLib reads the archive directly to check each entry's AES key size.
            using (ICSharpCode.SharpZipLib.Zip.ZipFile zf = new ICSharpCode.SharpZipLib.Zip.ZipFile(cLocked))
               Assert.All(zf.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>(), e => Assert.Equal(256, e.AESKeySize));
            Assert.Equal(1, Locked.ExtractZipFile(cLocked, "sub/b.bin", out Content));
            Assert.Equal(File.ReadAllBytes(Path.Combine(cSrc, "sub", "b.bin")), Content);
         }
         finally
         {
            Directory.Delete(cDir, true);
         }
      }
   }
}
