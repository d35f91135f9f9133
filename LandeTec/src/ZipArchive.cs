/*
 * Wraps SharpZipLib to pack files from disk or in-memory entries into a zip, unpack or test an
 * archive, read single entries into byte arrays, and list file entries. Settings are shared
 * through public fields: ComprLevel and Password are read when creating, and Password also when
 * reading. ExtractZip with a stream first totals the file sizes, then progress_handler adds the
 * bytes copied to ProgressBase, so ProgressPercent can be polled and Cancel set while it runs.
 * Most methods catch exceptions and return 1 for success or -1 for failure.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace LandeTec
{
	public class ZipArchive
	{
		/// <summary>
		/// Pairs archive metadata with Content, the uncompressed bytes; CreateZip(Stream, ...)
		/// reads Content.Length, so Content must be set there.
		/// </summary>
		public class ZipArchiveEntry
		{
			private ZipEntry z;

			public byte[] Content;

			/// <summary>
			/// Builds an entry to write; only Name, DateTime, IsUnicodeText and Content are copied
			/// into the output archive.
			/// </summary>
			public ZipArchiveEntry(string cName) 
			{
				z = new ZipEntry(cName);
			}

			/// <summary>
			/// Wraps an entry read from an archive, so Size and CompressedSize come from its
			/// header.
			/// </summary>
			internal ZipArchiveEntry(ZipEntry z)
			{
				this.z = z;
			}

			public DateTime DateTime { get { return z.DateTime; }  set { z.DateTime=value; } }
			public string Name { get { return z.Name; } }
			public long Size { get { return z.Size; } }
			public long CompressedSize { get { return z.CompressedSize; } }
			public CompressionMethod CompressionMethod { get { return z.CompressionMethod; } }
			public bool IsDirectory { get { return z.IsDirectory; } }
			public bool IsCrypted { get { return z.IsCrypted; } }
			public bool IsUnicodeText { get { return z.IsUnicodeText; } set { z.IsUnicodeText = value; } }
			public bool IsFile { get { return z.IsFile; } }

			public override string ToString() { return Name; }
		}

		public int ComprLevel = 3;                          // 0 - store only to 9 - means best compression

		/// <summary>
		/// When non-empty, written entries get 256-bit AES, and on reading, an entry whose
		/// encryption state differs from this is rejected or skipped.
		/// </summary>
		public string Password;
		public string ProgressDescr;
		/// <summary>
		/// Reset at the start of ExtractZip(Stream, string); progress_handler turns it into a stop
		/// request for the running copy.
		/// </summary>
		public bool Cancel;

		/// <summary>
		/// Returns a fraction from 0 to 1, not 0 to 100; e.g. max 2000 and pos 500 give 0.25.
		/// </summary>
		public float ProgressPercent
		{
			get
			{
				long max = ProgressMax;
				long pos = ProgressPos;

				// long.MaxValue means no extraction has sized the work yet.
				if( max == long.MaxValue )
				{
					return 0.0f;
				}

				// Also covers an archive whose files total 0 bytes: pos 0 >= max 0 gives 1 and
				// avoids dividing by zero.
				if( pos >= max )
				{
					return 1.0f;
				}

				if( pos < 0 )
				{
					return 0.0f;
				}

				return ((float)pos) / (max);
			}
		}

		/// <summary>
		/// ProgressBase sums the sizes of finished entries; ProgressPos adds the bytes copied from
		/// the current one.
		/// </summary>
		private long ProgressPos, ProgressBase;
		private long ProgressMax = long.MaxValue;



		/// <summary>
		/// A null FileList takes every file under cBasePath recursively; files that no longer exist
		/// are skipped.
		/// </summary>
		public int CreateZip(string cZipFileName, string cBasePath, string[] FileList=null)
		{
			try
			{
				if (string.IsNullOrEmpty(cBasePath)) cBasePath = "";

				if (FileList == null)
				{
					// create a zip file of the entire directory
					FileList = Directory.GetFiles(cBasePath, "*", SearchOption.AllDirectories);
				}

				Utils.EnsureFilePathExist(cZipFileName);

				using (FileStream fs = File.Create(cZipFileName))
				{
					using (ZipOutputStream z = new ZipOutputStream(fs))
					{
						z.SetLevel(ComprLevel);
						z.Password = Password;

						// Skips the base folder plus its separator: base "C:\data" (7 chars) gives
						// start 8, so "C:\data\sub\a.txt" becomes "sub\a.txt" before
						// ZipEntry.CleanName.
						int start = cBasePath.Length + (cBasePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? 0 : 1);
						// With no base, StartsWith("") is true and Substring(0) keeps the whole
						// path.
						if (string.IsNullOrEmpty(cBasePath)) start = 0;

						foreach (string cPath in FileList)
						{
							FileInfo fi = new FileInfo(cPath);
							if (!fi.Exists) continue;
							string cShortName;
							if (cPath.StartsWith(cBasePath))
							{
								cShortName = cPath.Substring(start);
							}
							else
							{
								cShortName = cPath; 
							}
							cShortName = ZipEntry.CleanName(cShortName);

							ZipEntry ze = new ZipEntry(cShortName);
							ze.DateTime = fi.LastWriteTime;
							if (!string.IsNullOrEmpty(Password))
							{
								ze.AESKeySize = 256;
							}
							// Size is set before PutNextEntry so the entry header carries it.
							ze.Size = fi.Length;
							z.PutNextEntry(ze);

							byte[] buffer = new byte[4096];
							using (FileStream fs2 = File.OpenRead(cPath) )
							{
								StreamUtils.Copy(fs2, z, buffer);
							}
							z.CloseEntry();
						}

						z.IsStreamOwner = true;   //so that Close also closes the underlying stream
						z.Close();
					}
				}
			}
			catch
			{
				return -1;
			}
				
			return 1;
		}


		/// <summary>
		/// Closes the given stream when finished because IsStreamOwner is set.
		/// </summary>
		public int CreateZip(Stream zip, ZipArchiveEntry[] FileList)
		{
			try
			{
					using (ZipOutputStream z = new ZipOutputStream(zip))
					{
						z.SetLevel(ComprLevel);
						z.Password = Password;

						foreach (ZipArchiveEntry zDir in FileList)
						{
							ZipEntry ze = new ZipEntry(ZipEntry.CleanName(zDir.Name) );
							ze.DateTime = zDir.DateTime;
							ze.IsUnicodeText = zDir.IsUnicodeText;		// support russian file names
							if (!string.IsNullOrEmpty(Password))
							{
								ze.AESKeySize = 256;
							}
							ze.Size = zDir.Content.Length;
							z.PutNextEntry(ze);

							byte[] buffer = new byte[4096];
							using (MemoryStream fs2 = new MemoryStream(zDir.Content) )
							{
								StreamUtils.Copy(fs2, z, buffer);
							}
							z.CloseEntry();
						}

						z.IsStreamOwner = true;   //so that Close also closes the underlying stream
						z.Close();
					}
			}
			catch
			{
				return -1;
			}
				
			return 1;
		}


		public int ExtractZip(string cZipFileName, string cOutputPath)
		{
			try
			{
				// Deletes any existing output folder with all its contents before extracting; a
				// null path only tests.
				if (cOutputPath != null && Directory.Exists(cOutputPath)) Directory.Delete(cOutputPath, true);
				using (FileStream fs = File.OpenRead(cZipFileName))
				{
					return ExtractZip(fs, cOutputPath);
				}
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// Rejects entry names that would land outside the output folder: output "out" with entry
		/// "../x.txt" resolves beside "out" and throws, which callers turn into -1.
		/// </summary>
		private static string ResolveEntryPath(string cOutputPath, string cEntryName)
		{
			string cBase = Path.GetFullPath(cOutputPath.Length == 0 ? "." : cOutputPath);
			// The trailing separator stops a sibling such as "out2" from passing the prefix check
			// for "out".
			if (!cBase.EndsWith(Path.DirectorySeparatorChar.ToString())) cBase += Path.DirectorySeparatorChar;
			string cFull = Path.GetFullPath(Path.Combine(cOutputPath, cEntryName));
			if (!cFull.StartsWith(cBase, StringComparison.OrdinalIgnoreCase))
			{
				throw new IOException("entry outside output folder: " + cEntryName);
			}
			return cFull;
		}

		/// <summary>
		/// Called by StreamUtils.Copy during each entry; Args.Processed counts bytes of that entry
		/// only.
		/// </summary>
		void progress_handler(object zip, ICSharpCode.SharpZipLib.Core.ProgressEventArgs Args)
		{
			ProgressPos = ProgressBase + Args.Processed;

			if (Cancel) Args.ContinueRunning = false;
		}

		/// <returns>-1:fail, 1:done or cancel</returns>
		public int ExtractZip(Stream zip, string cOutputPath)
		{
			// The ZipFile is closed in finally, which also closes the caller's stream, even on
			// failure.
			ZipFile zf = null;
			Cancel = false;
			int result;

			try
			{
				zf = new ZipFile(zip);
				if (!string.IsNullOrEmpty(Password)) zf.Password = Password;

				// Example: files of 300 and 700 bytes give max 1000; while the second is 350 bytes
				// in, pos is 300 + 350 and the fraction 0.65.
				long Total = 0;
				foreach (ZipEntry zn in zf)
				{
					if (!zn.IsFile)
					{
						continue;
					}
					Total += zn.Size;
				}
				ProgressMax = Total;
				ProgressBase = 0;
				result = 1;

				foreach (ZipEntry zn in zf)
				{
					if (!zn.IsFile)
					{
						// Ignore directories
						if (cOutputPath != null)
						{
							// A directory entry such as "sub/" resolves to a path ending in a
							// separator, so GetDirectoryName yields the folder itself.
							string cPath = Path.GetDirectoryName(ResolveEntryPath(cOutputPath, zn.Name));
							if (cPath.Length > 0)
							{
								Directory.CreateDirectory(cPath);
							}
						}
						continue;
					}

					// A mismatch stops the whole run with -1; files already written stay on disk.
					if (zn.IsCrypted != (!string.IsNullOrEmpty(Password)) )
					{
						ProgressDescr = "wrong password for " + zn.Name;
						result = -1;
						break;
					}

					String entryFileName = zn.Name;

					byte[] buffer = new byte[4096];     // 4K is optimum
					Stream zipStream = zf.GetInputStream(zn);

					String fullZipToPath = null;
					// Manipulate the output filename here as desired.
					if (cOutputPath != null)
					{
						fullZipToPath = ResolveEntryPath(cOutputPath, entryFileName);
						string cPath = Path.GetDirectoryName(fullZipToPath);
						if (cPath.Length > 0) Directory.CreateDirectory(cPath);
					}

					if (cOutputPath != null)
					{
						ProgressDescr = "extracting " + zn.Name + "...";
						using (FileStream fs = File.Create(fullZipToPath))
						{
							// A TimeSpan of 1000 ticks is 0.1 ms, so progress is reported very
							// frequently.
							StreamUtils.Copy(zipStream, fs, buffer, progress_handler, new TimeSpan(1000), this, "ExtractZip");
						}
					}
					else
					{
						ProgressDescr = "testing " + zn.Name + "...";
						using (MemoryStream fs = new MemoryStream())
						{
							StreamUtils.Copy(zipStream, fs, buffer, progress_handler, new TimeSpan(1000), this, "TestZip");
						}
					}

					ProgressDescr = "done " + zn.Name + ".";
					ProgressBase += zn.Size;

					// Cancel ends the loop with result -1 after the interrupted entry.
					if (Cancel)
					{
						result = -1;
						break;
					}

					// Set the file's datetime to that from the archive.
					if (cOutputPath != null)
					{
						// Runs after the file stream is disposed, so the timestamp is not
						// overwritten by the write.
						File.SetLastWriteTime(fullZipToPath, zn.DateTime);
					}
				}

				ProgressDescr = "done.";
			}
			catch
			{
				return -1;
			}
			finally
			{
				if (zf != null)
				{
					zf.IsStreamOwner = true;     // Makes close also shut the underlying stream
					zf.Close();			         // Ensure we release resources
				}
			}

			return result;
		}

		/// <summary>
		/// Lazy: nothing is read until enumerated, mismatched encrypted entries are skipped
		/// silently, and exceptions reach the caller.
		/// </summary>
		public IEnumerable<ZipArchiveEntry> ExtractZip(Stream zip)
		{
			ZipFile zf = null;

			zf = new ZipFile(zip);
			if (!string.IsNullOrEmpty(Password)) zf.Password = Password;

			foreach (ZipEntry zn in zf)
			{
				if (!zn.IsFile)
				{
					continue;
				}

				if (zn.IsCrypted != (!string.IsNullOrEmpty(Password)) )
				{
					continue;
				}

				// The buffer is sized from the header's uncompressed size.
				byte[] buffer = new byte[zn.Size];
				Stream zipStream = zf.GetInputStream(zn);
				StreamUtils.ReadFully(zipStream, buffer);
				try
				{
					// Closes only the entry stream; NotImplementedException from it is ignored.
					zipStream.Close();
				}
				catch(NotImplementedException)
				{ } // can occur with s_StreamClosingInterceptor

				ZipArchiveEntry b = new ZipArchiveEntry(zn);
				b.Content = buffer;
				yield return b;
			}
		}


		/// <summary>
		/// Decompresses every entry into memory via ExtractZip with a null output path, so nothing
		/// is written or deleted.
		/// </summary>
		public int TestZip(string cZipFileName)
		{
			return ExtractZip(cZipFileName, null);
		}


		public int TestZip(Stream zip)
		{
			return ExtractZip(zip, null);
		}

		/// <summary>
		/// If the entry is missing, b stays null, reading b.Content throws and the catch returns
		/// -1.
		/// </summary>
		public int ExtractZipFile(string cZipFileName, string cFileName, out byte[] Content)
		{
			Content = null;
			try
			{
				using (FileStream fs = File.OpenRead(cZipFileName))
				{
					ZipArchiveEntry b;
					int r = ExtractZipFile(fs, cFileName, out b);
					Content = b.Content;
					return r;
				}
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// Matches the first file entry whose stored name equals cFileName exactly, case-sensitive
		/// and with the archive's own separators.
		/// </summary>
		public int ExtractZipFile(Stream zip, string cFileName, out ZipArchiveEntry DirItem)
		{
			DirItem = null;

			ZipFile zf = null;

			try
			{
				zf = new ZipFile(zip);
				if (!string.IsNullOrEmpty(Password)) zf.Password = Password;

				foreach (ZipEntry zn in zf)
				{
					if (!zn.IsFile)
					{
						continue;       // Ignore directories
					}

					if (zn.Name != cFileName)
					{
						continue;
					}
						
					if (zn.IsCrypted != (!string.IsNullOrEmpty(Password)) )
					{
						ProgressDescr = "wrong password for " + zn.Name;
						return -1;
					}

					byte[] buffer = new byte[zn.Size];
					Stream zipStream = zf.GetInputStream(zn);
					StreamUtils.ReadFully(zipStream, buffer);
					try
					{
						zipStream.Close();
					}
					catch(NotImplementedException)
					{ } // can occur with s_StreamClosingInterceptor

					DirItem = new ZipArchiveEntry(zn);
					DirItem.Content = buffer;
					break;
				}

				// No matching file entry means -1.
				if (DirItem == null)
				{
					return -1;
				}
			}
			catch (Exception)
			{
				return -1;
			}

			return 1;
		}

		/// <summary>
		/// Wraps the bytes in a MemoryStream for the stream overload.
		/// </summary>
		public int ExtractZipFile(byte[] zip, string cFileName, out ZipArchiveEntry DirItem)
		{
			using (MemoryStream ms = new MemoryStream(zip))
			{
				return ExtractZipFile(ms, cFileName, out DirItem);
			}
		}

		/// <summary>
		/// Lists file entries without reading contents; if opening fails the list is empty, and
		/// entries gathered before a later error are still returned.
		/// </summary>
		public List<ZipArchiveEntry> GetDirectory(string cZipFileName)
		{
			List<ZipArchiveEntry> Dir = new List<ZipArchiveEntry>();
			ZipFile zf = null;

			try
			{
				zf = new ZipFile(cZipFileName);

				foreach (ZipEntry zn in zf)
				{
					if (!zn.IsFile)
					{
						continue;		// Ignore directories
					}
						
					Dir.Add(new ZipArchiveEntry(zn) );
				}
				return Dir;
			}
			catch
			{
			}
			finally
			{
				if (zf != null)
				{
					zf.IsStreamOwner = true;     // Makes close also shut the underlying stream
					zf.Close();			         // Ensure we release resources
				}
			}
			return Dir;
		}
	}

}
