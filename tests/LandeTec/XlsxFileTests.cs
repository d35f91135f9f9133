/*
 * Builds a small workbook as a zip of XML parts and checks that TXlsxFile lists its sheets, finds
 * each sheet's file through its relationship ID and resolves shared-string cells.
 */
using System;
using System.IO;
using System.Text;
using LandeTec;
using Xunit;

namespace LandeTecTests
{
   public class XlsxFileTests
   {
      /// <summary>
      /// One zip entry holding the XML as UTF-8 bytes.
      /// </summary>
      static ZipArchive.ZipArchiveEntry Part(string cName, string cXml)
      {
         return new ZipArchive.ZipArchiveEntry(cName) { DateTime = DateTime.Now, Content = Encoding.UTF8.GetBytes(cXml) };
      }

      static string Sheet(string cCells)
      {
         // Wraps the given cells in row 1 of a minimal worksheet.
         return "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><dimension ref=\"A1:B1\"/><sheetData><row r=\"1\">" + cCells + "</row></sheetData></worksheet>";
      }

      [Fact]
      public void ReadsSheetsByTheirRelationshipAndSharedStrings()
      {
         // "First" is stored in sheet2.xml and "Second" in sheet1.xml, as Excel does after a reorder;
         // the shared strings start with a byte order mark, as some tools write them
         string cFile = Path.Combine(Path.GetTempPath(), "xlsxtest_" + Guid.NewGuid().ToString("N") + ".xlsx");
         using (FileStream fs = File.Create(cFile))
         {
            // CreateZip is expected to return 1 for these five entries.
            Assert.Equal(1, new ZipArchive().CreateZip(fs, new ZipArchive.ZipArchiveEntry[] {
               Part("xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets>"
                  + "<sheet name=\"First\" sheetId=\"1\" r:id=\"rId2\"/><sheet name=\"Second\" sheetId=\"2\" r:id=\"rId1\"/></sheets></workbook>"),
               Part("xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                  + "<Relationship Id=\"rId1\" Target=\"worksheets/sheet1.xml\"/><Relationship Id=\"rId2\" Target=\"/xl/worksheets/sheet2.xml\"/></Relationships>"),
               Part("xl/sharedStrings.xml", "\uFEFF<sst xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><si><t>plain</t></si><si><r><t>ri</t></r><r><rPr/><t>ch</t></r></si></sst>"),
               Part("xl/worksheets/sheet1.xml", Sheet("<c r=\"A1\" t=\"s\"><v>1</v></c>")),
               Part("xl/worksheets/sheet2.xml", Sheet("<c r=\"A1\" t=\"s\"><v>0</v></c><c r=\"B1\"><v>42.5</v></c>")),
            }));
         }

         try
         {
            TXlsxFile Xlsx = new TXlsxFile();
            Assert.True(Xlsx.LoadExcelFile(cFile));
            // Names come in workbook order, not in the order of the sheet files.
            Assert.Equal(new string[] { "First", "Second" }, Xlsx.GetWorksheetList());

            TXlsxFile.Worksheet First = Xlsx.GetWorksheet("First");
            // Row and column are zero-based, so (0, 1) is B1. A1 has t="s", so its value 0 indexes
            // the first shared string; B1 has no type and gives its number as text.
            Assert.Equal("plain", First.GetCellValueAsString(0, 0));
            Assert.Equal("42.5", First.GetCellValueAsString(0, 1));
            // The second shared string is split into the rich-text runs "ri" and "ch", which are
            // joined.
            Assert.Equal("rich", Xlsx.GetWorksheet("Second").GetCellValueAsString(0, 0));
            // An unknown sheet name gives null.
            Assert.Null(Xlsx.GetWorksheet("Third"));
         }
         finally
         {
            File.Delete(cFile);
         }
      }
   }
}
