/*
 * Round-trips a settings object through the XML save and load helpers, both to a file and to a
 * string, and checks the hex and file-name helpers on small inputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LandeTec;
using Xunit;

namespace LandeTecTests
{
   public class UtilsTests
   {
      public class TSettings
      {
         public string Name = "default";
         public double Ratio;
         public List<string> Files = new List<string>();
      }

      [Fact]
      public void SavesAndLoadsXmlSettings()
      {
         string cDir = Path.Combine(Path.GetTempPath(), "utilstest_" + Guid.NewGuid().ToString("N"));
         string cFile = Path.Combine(cDir, "sub", "settings.xml");
         TSettings s = new TSettings() { Name = "mine", Ratio = 0.5 };
         s.Files.Add("a.cpf");
         try
         {
            Assert.Equal(1, Utils.SaveXMLParams(cFile, s));   // creates the missing folders
            TSettings r = Utils.LoadXMLParams(cFile, new TSettings());
            Assert.Equal("mine", r.Name);
            Assert.Equal(0.5, r.Ratio);
            Assert.Equal(new string[] { "a.cpf" }, r.Files);
            Assert.Equal("mine", Utils.LoadXMLParamsFromString(Utils.SaveXMLParamsToString(s), new TSettings()).Name);

            TSettings Default = new TSettings();
            // A missing or broken file yields the very default object passed in, not a copy, which
            // Assert.Same checks.
            Assert.Same(Default, Utils.LoadXMLParams(Path.Combine(cDir, "none.xml"), Default));
            File.WriteAllText(cFile, "<TSettings><Name>");
            Assert.Same(Default, Utils.LoadXMLParams(cFile, Default));
         }
         finally
         {
            // RemoveDirectory deletes the folder together with its sub folder and file, and
            // returns true.
            Assert.True(Utils.RemoveDirectory(cDir));
            Assert.False(Directory.Exists(cDir));
         }
      }

      [Fact]
      public void HexAndFileNameHelpers()
      {
         Assert.Equal("0A FF 10", Utils.ByteArrayToHex(new byte[] { 0x0A, 0xFF, 0x10 }));
         // Offset 1 skips 0x0A, length -1 runs to the end, and ':' replaces the default space.
         Assert.Equal("FF:10", Utils.ByteArrayToHex(new byte[] { 0x0A, 0xFF, 0x10 }, 1, -1, ":"));
         // Spaces are skipped and lowercase digits are read; the "|zz" tail adds no bytes.
         Assert.Equal(new byte[] { 0x0A, 0xFF, 0x10 }, Utils.HexToByteArray("0A ff10|zz"));
         Assert.Equal("dir/a.xml", Utils.ReplaceExtension("dir/a.txt", ".xml"));
         Assert.Equal("dir/a.xml", Utils.ReplaceExtension("dir/a", ".xml"));
      }
   }
}
