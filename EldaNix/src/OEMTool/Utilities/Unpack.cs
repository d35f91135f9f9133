/*
 * Reads zip archives through SharpZipLib and pulls single entries out of them. It can write a
 * bitmap or .pk file to disk, parse a product description into a Package, read an entry's raw
 * bytes, deserialize a .des XML description, or hand a project file to the main form. Each reader
 * opens the archive, applies the password only when one is given, and scans file entries in
 * archive order. It acts on the first entry whose name ends with the wanted suffix, then closes
 * the archive and its file in finally. GetPacakgeInfo chains these readers to import one package
 * into a destination folder and a PackagesList.
 */
using EldaNix.OEMTool.Models;
using EldaNix.OEMTool.Parsers;
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace EldaNix.OEMTool.Utilities
{
    class Unpack
    {
        /// <summary>
        /// Extracts the first .bmp file entry into destPath under its bare file name, overwriting
        /// any file already there. Returns SUCCEED once a match is copied and FAILED when there is
        /// none. Any exception, such as an unreadable archive, a wrong password or a missing
        /// destPath folder, gives ERROR_UNPACK_IMAGE_FILE.
        /// </summary>
        public static ERROR_CODE unpackImageFile(string archivePath, string password, string destPath)
        {
            ZipFile zh = null;
            Stream istream = null;
            ERROR_CODE iResult = ERROR_CODE.FAILED;
            try
            {
                // ZipFile reads the archive directory here, so a missing, locked or non-zip file
                // throws and lands in the catch.
                FileStream fs = File.OpenRead(archivePath);
                zh = new ZipFile(fs);
                // A null or empty password leaves no password set, so encrypted entries cannot be
                // read.
                if (!string.IsNullOrEmpty(password))
                {
                    zh.Password = password;
                }


                foreach (ZipEntry zipEntry in zh)
                {
                    // Directory entries carry no data.
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }
                    string entryFileName = zipEntry.Name;
                    istream = zh.GetInputStream(zipEntry);

                    if (entryFileName.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase))
                    {
                        // Set before copying; if the copy throws, the catch overrides it.
                        iResult = ERROR_CODE.SUCCEED;
                        byte[] buffer = new byte[4096];     // 4K is optimum

                        // GetFileName drops any folder stored in the entry name, so 'res/logo.bmp'
                        // is written as destPath\logo.bmp and stays inside destPath.
                        string filePath = Path.Combine(destPath, Path.GetFileName(entryFileName));
                        using (FileStream streamWriter = File.Create((filePath)))
                        {
                            StreamUtils.Copy(istream, streamWriter, buffer);
                        }
                        // Only the first matching entry is extracted.
                        break;
                    }
                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                iResult = ERROR_CODE.ERROR_UNPACK_IMAGE_FILE;
            }
            finally
            {
                if (zh != null)
                {
                    // With IsStreamOwner set, Close also closes the FileStream opened above,
                    // releasing the archive file.
                    zh.IsStreamOwner = true;
                    zh.Close();
                }
            }
            return iResult;
        }

        /// <summary>
        /// Same extraction as unpackImageFile, for the first entry ending in .pk, with the same
        /// result codes.
        /// </summary>
        public static ERROR_CODE unpackAppFile(string archivePath, string password, string destPath)
        {
            ZipFile zh = null;
            Stream istream = null;
            ERROR_CODE iResult = ERROR_CODE.FAILED;
            try
            {
                FileStream fs = File.OpenRead(archivePath);
                zh = new ZipFile(fs);
                if (!string.IsNullOrEmpty(password))
                {
                    zh.Password = password;
                }


                foreach (ZipEntry zipEntry in zh)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }
                    string entryFileName = zipEntry.Name;
                    istream = zh.GetInputStream(zipEntry);

                    if (entryFileName.EndsWith(".pk", StringComparison.OrdinalIgnoreCase))
                    {
                        iResult = ERROR_CODE.SUCCEED;
                        byte[] buffer = new byte[4096];     // 4K is optimum

                        string filePath = Path.Combine(destPath, Path.GetFileName(entryFileName));
                        using (FileStream streamWriter = File.Create((filePath)))
                        {
                            StreamUtils.Copy(istream, streamWriter, buffer);
                        }
                        break;
                    }
                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                iResult = ERROR_CODE.ERROR_UNPACK_IMAGE_FILE;
            }
            finally
            {
                if (zh != null)
                {
                    zh.IsStreamOwner = true;
                    zh.Close();
                }
            }
            return iResult;
        }

        /// <summary>
        /// Lets EldaNixParser.parse fill packInfo from the first entry ending in endFileName and
        /// returns the parser's code as is. FAILED means no entry matched, and an exception from
        /// opening or parsing gives MCX_PARSE_ERROR.
        /// </summary>
        public static ERROR_CODE GetProductInfoFromMcxsFile(string archivePath, string password, ref Package packInfo, string endFileName)
        {
            ZipFile zh = null;
            Stream istream = null;
            ERROR_CODE iResult = ERROR_CODE.FAILED;

            try
            {
                FileStream fs = File.OpenRead(archivePath);
                zh = new ZipFile(fs);
                if (!string.IsNullOrEmpty(password))
                {
                    zh.Password = password;
                }


                foreach (ZipEntry zipEntry in zh)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }
                    string entryFileName = zipEntry.Name;
                    istream = zh.GetInputStream(zipEntry);

                    if (entryFileName.EndsWith(endFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        // The parser reads straight from the entry stream, which is only valid
                        // until the archive is closed in finally.
                        iResult = EldaNixParser.parse(istream, ref packInfo);
                        break;
                    }
                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                iResult = ERROR_CODE.MCX_PARSE_ERROR;
            }
            finally
            {
                if (zh != null)
                {
                    zh.IsStreamOwner = true;
                    zh.Close();
                }
            }

            return iResult;
        }

        /// <summary>
        /// Copies the whole of the first entry ending in endFileName into a new array. zipStreamCDF
        /// is assigned only after reading completes, so on FAILED or an exception it keeps the
        /// caller's value.
        /// </summary>
        public static ERROR_CODE GetCDFInfoFromCpfFile(string archivePath, string password, ref byte[] zipStreamCDF, string endFileName)
        {
            ZipFile zh = null;
            Stream istream = null;
            ERROR_CODE iResult = ERROR_CODE.FAILED;

            try
            {
                FileStream fs = File.OpenRead(archivePath);
                zh = new ZipFile(fs);
                if (!string.IsNullOrEmpty(password))
                {
                    zh.Password = password;
                }


                foreach (ZipEntry zipEntry in zh)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }
                    string entryFileName = zipEntry.Name;
                    istream = zh.GetInputStream(zipEntry);

                    if (entryFileName.EndsWith(endFileName, StringComparison.OrdinalIgnoreCase))
                    {

                        // Sized from the uncompressed size in the entry header, e.g. a 2048-byte
                        // entry gives a 2048-byte array.
                        byte[] bytes = new byte[zipEntry.Size];
                        iResult = ERROR_CODE.SUCCEED;
                        // ReadFully fills the whole array, so a stream shorter than the header
                        // size throws and is reported as MCX_PARSE_ERROR.
                        StreamUtils.ReadFully(istream, bytes);

                        zipStreamCDF = bytes;
                        break;

                    }


                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                iResult = ERROR_CODE.MCX_PARSE_ERROR;
            }
            finally
            {
                if (zh != null)
                {
                    zh.IsStreamOwner = true;
                    zh.Close();
                }
            }
            return iResult;

        }

        /// <summary>
        /// Deserializes the archive's .des XML entry into a PackageDes. oPackageDes stays null when
        /// no .des entry exists. If an entry fails, the loop tries the next .des entry, and
        /// DES_PARSE_ERROR remains unless a later one succeeds.
        /// </summary>
        public static ERROR_CODE GetPackageDesFile(string archivePath, string password, out PackageDes oPackageDes)
        {
            ZipFile zh = null;
            Stream istream = null;
            ERROR_CODE iResult = ERROR_CODE.FAILED;
            oPackageDes = null;
            try
            {
                FileStream fs = File.OpenRead(archivePath);
                zh = new ZipFile(fs);
                if (!string.IsNullOrEmpty(password))
                {
                    zh.Password = password;
                }

                foreach (ZipEntry zipEntry in zh)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }
                    string entryFileName = zipEntry.Name;
                    istream = zh.GetInputStream(zipEntry);

                    if (entryFileName.EndsWith(".des", StringComparison.OrdinalIgnoreCase))
                    {
                        // A new object is created for each .des entry tried; after a failed
                        // attempt oPackageDes refers to it rather than null, so callers must check
                        // the returned code.
                        oPackageDes = new PackageDes();
                        iResult = UtilityXml.deserialize<PackageDes>(istream, ref oPackageDes);
                        if (iResult == ERROR_CODE.SUCCEED)
                        {
                            break;
                        }
                        iResult = ERROR_CODE.DES_PARSE_ERROR;
                    }

                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                iResult = ERROR_CODE.DES_PARSE_ERROR;
            }
            finally
            {
                if (zh != null)
                {
                    zh.IsStreamOwner = true;
                    zh.Close();
                }
            }
            return iResult;
        }

        /// <summary>
        /// Passes the first entry ending in endFile to mainForm.LoadProjectFile and reports SUCCEED
        /// only after that call returns. LoadProjectFile must read all it needs before returning,
        /// because the stream closes right after. Any exception it throws becomes
        /// LOAD_CTRL_DEF_ERROR.
        /// </summary>
        public static ERROR_CODE LoadEldaNixFile(string archivePath, string password, ref frmOne mainForm, string endFile)
        {
            ZipFile zh = null;
            Stream istream = null;
            ERROR_CODE iResult = ERROR_CODE.FAILED;
            try
            {
                FileStream fs = File.OpenRead(archivePath);
                zh = new ZipFile(fs);
                if (!string.IsNullOrEmpty(password))
                {
                    zh.Password = password;
                }


                foreach (ZipEntry zipEntry in zh)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }
                    string entryFileName = zipEntry.Name;
                    istream = zh.GetInputStream(zipEntry);

                    if (entryFileName.EndsWith(endFile, StringComparison.OrdinalIgnoreCase))
                    {
                        mainForm.LoadProjectFile(istream);
                        iResult = ERROR_CODE.SUCCEED;
                        break;
                    }
                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                iResult = ERROR_CODE.LOAD_CTRL_DEF_ERROR;
            }
            finally
            {
                if (zh != null)
                {
                    zh.IsStreamOwner = true;
                    zh.Close();
                }
            }
            return iResult;

        }

        /// <summary>
        /// Imports one package file by reading its product info from the entry ending in endFile
        /// and its .des description. It then extracts its bitmap into destpath\images and copies
        /// the archive into destpath under a name built from the package. Finally it adds the
        /// package to packageList. The first failing step's code is returned, and the list changes
        /// only on full success.
        /// </summary>
        public static ERROR_CODE GetPacakgeInfo(string filepath, string destpath, ref Package pack, ref PackagesList packageList, string endFile)
        {
            ERROR_CODE iResult = ERROR_CODE.FAILED;

            // An empty password is passed to every reader, so encrypted entries make the import
            // fail.
            iResult = Unpack.GetProductInfoFromMcxsFile(filepath, "", ref pack, endFile);
            if (iResult == ERROR_CODE.SUCCEED)
            {
                PackageDes myPackageDes;
                // A failure here, including FAILED for an archive without a .des entry, stops the
                // import before any file is written.
                iResult = Unpack.GetPackageDesFile(filepath, "", out myPackageDes);
                if (iResult == ERROR_CODE.SUCCEED)
                {

                    string folderPathImages = Path.Combine(destpath, "images");
                    // The result is not checked, so a package without a bitmap still imports.
                    Unpack.unpackImageFile(filepath, "", folderPathImages);
                    // Stored as text in the current culture's date format.
                    string fileDate = File.GetLastWriteTime(filepath).ToString();
                    pack._fileDate = fileDate;
                    iResult = ERROR_CODE.SUCCEED;


                    pack._softwareVersion = UtilityConverter.convertVersionString(pack._softwareVersion);
                    // E.g. _appName 'Pump' with a converted version '1.2' gives 'Pump_1.2.cpf'.
                    string newFileName = pack._appName + "_" + pack._softwareVersion + ".cpf";
                    // A directory separator in the built name makes GetFileName return a shorter
                    // string, which stops the import, so the copy never lands outside destpath.
                    if (Path.GetFileName(newFileName) != newFileName)
                    {
                        return ERROR_CODE.COPY_FILE_ERROR;
                    }
                    string newfile = Path.Combine(destpath, newFileName);
                    // Set before the copy, so _file holds the target path even if copying fails.
                    pack._file = newfile;
                    // Plain string comparison: only an identical path string skips the copy,
                    // avoiding copying a file onto itself when it already has its target name.
                    if (newfile != filepath)
                    {
                        try
                        {
                            File.Copy(filepath, newfile, true);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex);
                            iResult = ERROR_CODE.COPY_FILE_ERROR;
                        }
                    }
                    if (iResult == ERROR_CODE.SUCCEED)
                    {
                        packageList._packages.Add(pack);
                        if (myPackageDes != null)
                        {
                            // Codes from the description are appended only if pack does not
                            // already contain them.
                            foreach (string item in myPackageDes._productCode)
                            {
                                if (pack._productCode.Contains(item) == false)
                                {
                                    pack._productCode.Add(item);
                                }
                            }
                        }
                    }

                    return iResult;
                }
            }
            return iResult;

        }
    }
}
