/*
 * Parses an XML string into a tag tree and reads attributes and child elements through it. It then
 * saves the tree to a file, reloads it and compares the text of both trees.
 */
using System;
using System.IO;
using LandeTec;
using Xunit;

namespace LandeTecTests
{
   public class XmlParserTests
   {
      [Fact]
      public void ReadsAndWritesAnXmlTree()
      {
         XmlParser.XmlTag Root = XmlParser.LoadXmlData("<?xml version=\"1.0\"?><cfg ver=\"2\"><item id=\"1\">a &amp; b</item><item id=\"2\"><x>1.5</x></item><n>-7</n></cfg>");
         XmlParser.XmlTag Cfg = Root.Item("cfg");
         // GetInt reads the attribute ver and the child element n alike.
         Assert.Equal(2, Cfg.GetInt("ver"));
         Assert.Equal(-7, Cfg.GetInt("n"));
         Assert.Equal(2, Cfg.Items("item").Count);
         Assert.Equal("a & b", Cfg.Item("item").Value);
         Assert.Equal(1.5, Cfg.Items("item")[1].GetDouble("x"));
         // Item on a missing name gives something that IsNullOrEmpty accepts.
         Assert.True(XmlParser.IsNullOrEmpty(Cfg.Item("missing")));

         string cFile = Path.Combine(Path.GetTempPath(), "xmltest_" + Guid.NewGuid().ToString("N") + ".xml");
         try
         {
            XmlParser.SaveXmlData(cFile, Root);
            XmlParser.XmlTag Again = XmlParser.LoadXmlFile(cFile).Item("cfg");
            Assert.Equal(Cfg.ToString(), Again.ToString());
            Assert.Equal("2", Again.Items("item")[1].GetString("id"));
            File.WriteAllText(cFile, "<a><b></a>");
            // An unbalanced document loads as null.
            Assert.Null(XmlParser.LoadXmlFile(cFile));
         }
         finally
         {
            File.Delete(cFile);
         }
      }
   }
}
