using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using static LandeTec.XmlParser;

namespace LandeTec {
    /// <summary>
    /// Microsoft Excel Open XML file
    /// </summary>
    public class TXlsxFile {

        /// <summary>
        /// Excel Open XML file
        /// </summary>
        private String              ZipFile;
        private List<XmlTag>        Sheets = new List<XmlTag>();
        private ZipArchive          zip = new ZipArchive();

        /// <summary>
        /// Carica il file excel
        /// </summary>
        /// <param name="cXlsxFile"></param>
        public bool LoadExcelFile( string cXlsxFile ) {

            // Reset 
            ZipFile = null;

            // A missing file leaves ZipFile null, so later reads return null instead of opening a
            // stale file.
            if( !File.Exists( cXlsxFile ) ) {
                return false;
            }

            // Record il file excel
            ZipFile = cXlsxFile;

            // Ottiene il workbook xml
            XmlTag xmlwb = GetXmlFile( "xl/workbook.xml" );

            if( null == xmlwb ) {
                return ( false );
            }

            // Each child of sheets is one sheet; its r:id names the sheet file in workbook.xml.rels.
            Sheets = xmlwb.Item( "workbook" ).Item( "sheets" ).Childs;
            return ( true );
        }

        /// <summary>
        /// Elenca tutti i fogli disponibili
        /// </summary>
        /// <returns></returns>
        public List<string> GetWorksheetList() {

            List<string> ret = new List<string>();

            foreach( XmlTag tag in Sheets ) {
                // A sheet with no name attribute is listed as an empty string.
                ret.Add( tag.GetString( "name", "" ) );
            }

            return ( ret );
        }

        /// <summary>
        /// Ottiene il foglio
        /// </summary>
        /// <param name="cWorksheet"></param>
        /// <returns></returns>
        public Worksheet GetWorksheet( string cWorksheet ) {

            XmlTag xmlws = null;

            // Cerca il nome del foglio
            for( int i = 0; i < Sheets.Count; i++ ) {
                if( Sheets[i].GetString( "name", "" ) == cWorksheet ) {
                    // The sheet file is the Target of the relationship that the sheet's r:id names.
                    XmlTag rel = GetXmlFile( "xl/_rels/workbook.xml.rels" ).Item( "Relationships" ).Items( "Relationship" ).Find( r => r.GetString( "Id" ) == Sheets[i].GetString( "r:id" ) );
                    string cTarget = rel.GetString( "Target" );
                    xmlws = GetXmlFile( cTarget.StartsWith( "/" ) ? cTarget.Substring( 1 ) : "xl/" + cTarget );
                    // If that file is absent xmlws stays null and the method returns null.
                    if( null != xmlws ) {
                        xmlws = xmlws.Item( "worksheet" );
                    }
                    break;
                }
            }

            // A name not found leaves xmlws null and the method returns null.
            if( null != xmlws ) {

                // Legge i testi se non già fatto
                ReadStrings();

                // Carica i dati nel foglio
                return ( new Worksheet( this, xmlws ) );
            }

            return ( null );

        }

        /// <summary>
        /// List di tutti gli strings condivisi nel file
        /// </summary>
        private List<string> Texts = null;

        /// <summary>
        /// Legge il file delle stringhe condivise
        /// </summary>
        private void ReadStrings() {

            // Evita rilettura
            if( Texts != null ) {
                return;
            }

            // Aprile il file delle stringhe condivise
            XmlTag root = GetXmlFile( "xl/sharedStrings.xml" );
            // The list is set before the null check, so a workbook without shared strings is read
            // only once and cells fall back to raw values.
            Texts = new List<string>();

            // Il file delle stringhe condivise può mancare
            if( null == root ) {
                return;
            }

            List<XmlTag> Childs = root.Item( "sst" ).Childs;

            for( Int32 i = 0; i < Childs.Count; i++ ) {

                if( Childs[i].Name == "si" ) {
                    // Only si entries are counted, keeping list positions aligned with the
                    // shared-string indexes cells store. Rich text holds its text in runs (r).
                    string cText = Childs[i].GetString( "t", "" );
                    foreach( XmlTag run in Childs[i].Items( "r" ) ) cText += run.GetString( "t", "" );
                    Texts.Add( cText );
                }
            }
        }

        /// <summary>
        /// Ottiene un file xml aprendolo dallo zip
        /// </summary>
        /// <param name="cFile"></param>
        /// <returns></returns>
        private XmlTag GetXmlFile( String cFile ) {
            if( null == ZipFile ) {
                return ( null );
            }
            
            byte[] zipdata;

            zip.ExtractZipFile( ZipFile, cFile, out zipdata );
            // Null here means the entry could not be extracted, usually because it is absent from
            // the archive.
            if( zipdata == null ) {
                return ( null );
            }

            // Parts are decoded as UTF-8 regardless of any encoding declared in the XML; a byte
            // order mark is dropped.
            return ( XmlParser.LoadXmlData( new StreamReader( new MemoryStream( zipdata ), Encoding.UTF8 ) ) );
        }

        /// <summary>
        /// Test this class using file ..\\..\\Test\\ExcelForTest.xlsx
        /// </summary>
        private static void TestExcelHelper() {

            TXlsxFile XlsxFile = new TXlsxFile();

            XlsxFile.LoadExcelFile( "..\\..\\Test\\ExcelForTest.xlsx" );

            Worksheet Foglio1 = XlsxFile.GetWorksheet( "Foglio1" );

            // Both bounds are inclusive because MaxRows and MaxCols hold zero-based indexes of the
            // last cell.
            for( int r = 0; r <= Foglio1.MaxRows; r++ ) {
                Console.Write( "R" + ( r + 1 ).ToString( "D2" ) + ": " );
                for( int c = 0; c <= Foglio1.MaxCols; c++ ) {
                    Console.Write( Foglio1.GetCellValueAsString( r, c ) + "\t" );
                }
                Console.WriteLine();
            }
        }

        /// <summary>
        /// Worksheet class
        /// </summary>
        public class Worksheet {
            public int MaxRows = 0;
            public int MaxCols = 0;

            private TXlsxFile   XlsxFile;
            private XmlTag      ws;
            private XmlTag[,]   data;

            // Limiti del formato Open XML per un foglio
            private const int   MaxSheetRows = 1048576;
            private const int   MaxSheetCols = 16384;

            public Worksheet( TXlsxFile XlsxFile, XmlTag ws ) {

                this.XlsxFile = XlsxFile;
                this.ws = ws;

                // Ottiene le dimensioni del foglio
                String cRange = ws.Item( "dimension" ).GetString( "ref", "" );

                int i = cRange.IndexOf( ":" );
                // A single-cell range such as A1 has no colon, so the sheet keeps zero bounds and
                // data stays null.
                if( i < 0 ) {
                    return;
                }

                // The bottom-right corner of the range sets the bounds; "A1:C10" gives MaxRows 9
                // and MaxCols 2.
                SplitRowColFromExcelRef( cRange.Substring( i + 1 ), out MaxRows, out MaxCols );
                // A malformed or over-limit range resets the bounds and leaves data null, making
                // every cell read empty.
                if( MaxRows < 0 || MaxCols < 0 ) {
                    MaxRows = 0;
                    MaxCols = 0;
                    return;
                }

                List<Tuple<int, int, XmlTag>> cells = new List<Tuple<int, int, XmlTag>>();
                int usedRows = 0;
                int usedCols = 0;

                XmlTag sheetData = ws.Item( "sheetData" );

                // Legge tutte le info di celle raggruppate per righe
                foreach( XmlTag xmlrow in sheetData.Childs ) {

                    // Ok e' una row
                    if( xmlrow.Name == "row" ) {
                        foreach( XmlTag xmlcel in xmlrow.Childs ) {

                            // Ok e' una cella
                            if( xmlcel.Name == "c" ) {
                                int r, c;
                                SplitRowColFromExcelRef( xmlcel.GetString( "r", "" ), out r, out c );
                                // Cells outside the declared range or with bad references are
                                // dropped, so the array never exceeds the dimension.
                                if( r < 0 || c < 0 || r > MaxRows || c > MaxCols ) {
                                    continue;
                                }
                                cells.Add( Tuple.Create( r, c, xmlcel ) );
                                usedRows = Math.Max( usedRows, r );
                                usedCols = Math.Max( usedCols, c );
                            }
                        }
                    }
                }

                // The array is sized from the cells actually present, so it can be smaller than
                // the declared range.
                data = new XmlTag[usedRows + 1, usedCols + 1];
                foreach( Tuple<int, int, XmlTag> cell in cells ) {
                    data[cell.Item1, cell.Item2] = cell.Item3;
                }
            }

            /// <summary>
            /// Split row and col from excel cell reference
            /// </summary>
            /// <param name="xlsref"></param>
            /// <param name="Row"></param>
            /// <param name="Col"></param>
            private void SplitRowColFromExcelRef( string xlsref, out int Row, out int Col ) {

                // e.g. 'A18' --> [Row]=17; [Col]=0;

                Int32 i;
                Int32 x = 0;
                Int32 y = 0;

                // Get latters
                for( i = 0; i < xlsref.Length; i++ ) {
                    if( !char.IsLetter( xlsref[i] ) ) {
                        break;
                    }

                    // A=0; B=1; C=2 ...
                    x = ( x * 26 ) + ( xlsref[i] - 'A' + 1 );

                    // Checked inside the loop so long letter runs are stopped before the value can
                    // overflow.
                    if( x > MaxSheetCols ) {
                        Row = -1;
                        Col = -1;
                        return;
                    }
                }

                // Normalize column
                Col = x - 1;

                // Get numbers
                for( ; i < xlsref.Length; i++ ) {
                    // Any non-digit after the letters rejects the whole reference rather than
                    // truncating it.
                    if( xlsref[i] < '0' || xlsref[i] > '9' ) {
                        Row = -1;
                        Col = -1;
                        return;
                    }

                    y = ( y * 10 ) + ( xlsref[i] - '0' );

                    // Stops at the sheet row limit, which also keeps the value from overflowing.
                    if( y > MaxSheetRows ) {
                        Row = -1;
                        Col = -1;
                        return;
                    }
                }

                // Normalize row
                Row = y - 1;
            }

            /// <summary>
            /// Ottiene il contenuto in forma stringa di una casella
            /// Ritorna una stringa vuota se non esiste la casella
            /// </summary>
            /// <param name="iRow"></param>
            /// <param name="iCol"></param>
            /// <returns></returns>
            public string GetCellValueAsString( int iRow, int iCol ) {

                // Valida parametri e casella
                if( null == data ) {
                    return ( "" );
                }

                if( iRow < 0 || iCol < 0 || iRow > MaxRows || iCol > MaxCols ) {
                    return ( "" );
                }

                // The array may be smaller than the declared bounds, so both limits are checked
                // before indexing.
                if( iRow >= data.GetLength( 0 ) || iCol >= data.GetLength( 1 ) ) {
                    return ( "" );
                }

                // Ottiene casella
                XmlTag xmlcell = data[iRow, iCol];

                if( null == xmlcell ) {
                    return ( "" );
                }

                // E' una stringa
                if( xmlcell.GetString( "t", "" ) == "s" ) {

                    // Cerca riferimento alla stringa in tabella stringhe condivise
                    Int32 ref_text = xmlcell.GetInt( "v", 0 );

                    // An index out of range falls through and the raw index text is returned.
                    if( ref_text >= 0 && ref_text < XlsxFile.Texts.Count ) {

                        // Ok, ritorna riferimento
                        return ( XlsxFile.Texts[ref_text] );
                    }
                }

                // Ritorna puro valore, non stringa
                return ( "" + xmlcell.GetString( "v", "" ) );
            }

            /// <summary>
            /// Get cell in xml format
            /// </summary>
            /// <param name="iRow"></param>
            /// <param name="iCol"></param>
            /// <returns></returns>
            private XmlTag Cell( int iRow, int iCol ) {
                return null;
            }
        }

        /// <summary>
        /// Converte un double in una stringa formato CSV per excel es: -7.08910402E-002 )
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static string DoubleToCSV( double d ) {
            // Format gives an explicit sign and a three-digit exponent using the invariant
            // culture; zero comes out as "+0E+000".
            return d.ToString( "+##############0E+000;-##############0E+000", CultureInfo.InvariantCulture );
        }

    }
}
