#region using

using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Threading;

#endregion using

namespace LandeTec
{
    /// <summary>
    /// Various Utilities
    /// </summary>
    public class Utils
    {
        #region Load & Save XML
        
        /// <summary>
        /// Loads an object from XML File. If a file name error occurs returns Default.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cFileName">Name of the file to read.</param>
        /// <returns></returns>
        public static T LoadXMLParams<T>(string cFileName) where T : new()
        {
            return LoadXMLParams(cFileName, new T());
        }

        /// <summary>
        /// Loads an object from XML File. If a file name error occurs returns Default.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cFileName">Name of the file to read.</param>
        /// <param name="Default">Default value in case of file errors.</param>
        /// <returns></returns>
        public static T LoadXMLParams<T>(string cFileName, T Default)
        {
            return (T)Utils.LoadXMLParams2(cFileName, Default);
        }
        /// <summary>
        /// Loads an object from XML File. If a file name error occurs returns Default.
        /// </summary>
        /// <param name="cFileName">Name of the file to read.</param>
        /// <param name="Default">Default value in case of file errors.</param>
        /// <returns></returns>
        public static object LoadXMLParams(string cFileName, object Default)
        {
            return LoadXMLParams2(cFileName, Default);
        }

        /// <summary>
        /// This is the shared worker for the file-based loads. A missing file returns Default
        /// without touching the thread culture. Default must not be null because its runtime type
        /// selects the serializer.
        /// </summary>
        private static object LoadXMLParams2(string cFileName, object Default)
        {
            object result = Default;
            if (!File.Exists(cFileName))
            {
                return Default;
            }
            // Deserialization runs under the invariant culture so that numbers and dates parse the
            // same regardless of the user's regional settings. The previous culture is kept in tmp
            // and restored afterwards.
            CultureInfo tmp = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            XmlTextReader xtr = null;
            try
            {
                xtr = new XmlTextReader(cFileName);
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched while reading.
                xtr.XmlResolver = null;
                XmlSerializer xs = new XmlSerializer(Default.GetType());
                // Any exception (malformed XML or a type mismatch) leaves result at Default, so
                // callers cannot tell a bad file from a missing one.
                result = xs.Deserialize(xtr);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (xtr != null)
                {
                    xtr.Close();
                }
            }
            // The culture is restored only after the finally block. An exception escaping before
            // this line, such as one from XmlTextReader creation outside the try, would leave the
            // thread on the invariant culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = tmp;
            return result;
        }

        /// <summary>
        /// Loa an object from TextReader.
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="Default"></param>
        /// <returns></returns>
        public static object LoadXMLParams(TextReader Data, object Default)
        {
            // A null reader returns Default unchanged. Otherwise the same rules apply as for the
            // file load: invariant culture, no resolver, and errors are swallowed.
            object result = Default;
            if (Data != null)
            {
                CultureInfo tmp = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                XmlTextReader xtr = null;
                try
                {
                    xtr = new XmlTextReader(Data);
                    xtr.XmlResolver = null;
                    XmlSerializer xs = new XmlSerializer(Default.GetType());
                    result = xs.Deserialize(xtr);
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (xtr != null)
                    {
                        xtr.Close();
                    }
                }
                System.Threading.Thread.CurrentThread.CurrentCulture = tmp;
            }
            return result;
        }

        /// <summary>
        /// Save an object to XML File.
        /// </summary>
        /// <param name="cFileName">Name of Xml File.</param>
        /// <param name="Params">Object to save.</param>
        /// <returns></returns>
        public static int SaveXMLParams(string cFileName, object Params)
        {
            // Returns 1 on success and -1 when serialization or writing failed. The initial 0 is
            // never returned once the try block runs.
            int result = 0;
            FileInfo fi = new FileInfo(cFileName);

            // Missing parent folders are created first. This call and the FileInfo constructor sit
            // outside the try, so bad paths throw rather than returning -1.
            Directory.CreateDirectory(fi.DirectoryName);
            CultureInfo tmp = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            XmlTextWriter xtw = null;
            try
            {
                // On failure, the partially written file is left on disk.
                xtw = new XmlTextWriter(cFileName, Encoding.UTF8);
                xtw.Formatting = Formatting.Indented;
                xtw.Indentation = 4;
                XmlSerializer xs = new XmlSerializer(Params.GetType());
                xs.Serialize(xtw, Params);
                result = 1;
            }
            catch (Exception)
            {
                result = -1;
            }
            finally
            {
                if (xtw != null)
                {
                    xtw.Close();
                }
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = tmp;
            return result;
        }

        /// <summary>
        /// Save an object as XML text.
        /// </summary>
        /// <param name="Params"></param>
        /// <returns></returns>
        public static string SaveXMLParamsToString(object Params)
        {
            // A null object yields null, the same value returned when serialization fails.
            if (Params == null)
            {
                return null;
            }

            CultureInfo tmp = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            string result = null;

            // A plain StringWriter reports UTF-16, which the serializer would write into the XML
            // declaration. This subclass makes the declaration say UTF-8.
            StringWriter sw = new StringWriterUTF8();
            try
            {
                XmlSerializer xs = new XmlSerializer(Params.GetType());
                xs.Serialize(sw, Params);
                result = sw.ToString();
            }
            catch (Exception)
            {
                result = null;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = tmp;
            return result;
        }

        /// <summary>
        /// Load an object from XML Textstring.
        /// </summary>
        /// <typeparam name="T">Type of the object to load.</typeparam>
        /// <param name="cData">Data to Load.</param>
        /// <param name="Default">Default value in case of errors.</param>
        /// <returns></returns>
        public static T LoadXMLParamsFromString<T>(string cData, T Default)
        {
            T result = Default;
            // Null or empty text returns Default without parsing. Unlike the file loads, the
            // serializer type here is the static T and not Default's runtime type.
            if (!string.IsNullOrEmpty(cData))
            {
                CultureInfo tmp = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                StringReader sr = null;
                try
                {
                    sr = new StringReader(cData);
                    XmlSerializer xs = new XmlSerializer(typeof(T));
                    result = (T)xs.Deserialize(sr);
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
                System.Threading.Thread.CurrentThread.CurrentCulture = tmp;
            }
            return result;
        }
        #endregion Load & Save XML

        /// <summary>
        /// The Unix epoch is 1970-01-01 UTC. Subtracting it from a Local or Unspecified DateTime
        /// does no time zone conversion, so t should already be UTC.
        /// </summary>
        private static readonly DateTime time_t_0 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Convert DateTime to C-Unix-Time.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static long DateTimeToUnixTime(DateTime t)
        {
            // Fractional seconds are truncated toward zero, so 1.9 s after the epoch gives 1 and
            // 1.9 s before it gives -1.
            return (long)(t - time_t_0).TotalSeconds;
        }
        /// <summary>
        /// Convert C-Unix-Time to DateTime
        /// </summary>
        /// <param name="time_t_value"></param>
        /// <returns></returns>
        public static DateTime DateTimeFromUnixTime(long time_t_value)
        {
            // The result has Kind Utc. For example, 86400 gives 1970-01-02 00:00:00 UTC.
            return time_t_0.AddSeconds(time_t_value);
        }

        #region Directory Functions

        public static void EnsureFilePathExist(string cFileName)
        {
            FileInfo fi = new FileInfo(cFileName);
            EnsurePathExist(fi.DirectoryName);
        }

        public static void EnsurePathExist(string cPath)
        {
            // Creation is retried up to 5 times, 200 ms apart, because a freshly created folder
            // may not show as existing right away. If it still is not visible after the loop, the
            // method throws.
            for (int i = 0; i < 5; i++)
            {
                if (Directory.Exists(cPath))
                {
                    break;
                }
                Directory.CreateDirectory(cPath);
                Thread.Sleep(200);
            }

            if (!Directory.Exists(cPath))
            {
                throw new DirectoryNotFoundException("Couldn't create folder \"" + cPath + "\"");
            }
        }

        /// <summary>
        /// Returns true when the folder is gone at the end, including when it never existed.
        /// Failures are retried with a 2 s pause; errors are not rethrown.
        /// </summary>
        public static bool RemoveDirectory(string cDir)
        {
            if (!Directory.Exists(cDir))
            {
                return true;
            }
            int iCount = 3;
            while (iCount > 0)
            {
                try
                {
                    // Only the top-level files get their attributes reset here. Subfolders reset
                    // their own files through the recursive call below.
                    string[] files = Directory.GetFiles(cDir);
                    foreach (string cFile in files)
                    {
                        FileInfo fi = new FileInfo(cFile);
                        // Read-only or other attributes would make Directory.Delete fail, so every
                        // file that is not exactly Normal is reset first.
                        if (fi.Attributes != FileAttributes.Normal)
                        {
                            fi.Attributes = FileAttributes.Normal;
                        }
                    }
                    foreach (string d in Directory.GetDirectories(cDir))
                    {
                        RemoveDirectory(d);
                    }
                    Directory.Delete(cDir, true);
                }
                catch (Exception)
                {
                    if (!Directory.Exists(cDir))
                    {
                        break;
                    }
                    // iCount starts at 3 and the loop exits at 0, so this inner check never fires.
                    // In practice there are up to 3 tries and 3 pauses of 2 s.
                    if (--iCount < 0)
                    {
                        break;
                    }
                    Thread.Sleep(2000);
                }
            }

            if (!Directory.Exists(cDir))
            {
                return true;
            }
            return false;
        }

        public static bool RemoveFileOrDirectory(string cFileOrDir)
        {
            if (!Directory.Exists(cFileOrDir))
            {
                // A name with * or ? is treated as a pattern inside its folder, and each match is
                // deleted. The first failure stops the loop and returns false, leaving the
                // remaining matches in place.
                if (cFileOrDir.IndexOf('*') >= 0 || cFileOrDir.IndexOf('?') >= 0)
                {
                    if (!Directory.Exists(Path.GetDirectoryName(cFileOrDir)))
                    {
                        return true;
                    }
                    string[] slist = Directory.GetFiles(Path.GetDirectoryName(cFileOrDir), Path.GetFileName(cFileOrDir));
                    foreach (string f in slist)
                    {
                        if (!Utils.RemoveFileOrDirectory(f))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                else
                {
                    if (!File.Exists(cFileOrDir))
                    {
                        return true;
                    }
                    // Single-file delete follows the same scheme as RemoveDirectory: the read-only
                    // attribute is cleared, up to 3 tries are made 2 s apart, and the result
                    // reflects whether the file still exists.
                    int iCount = 3;
                    while (iCount > 0)
                    {
                        try
                        {
                            FileInfo fi = new FileInfo(cFileOrDir);
                            if (fi.Attributes != FileAttributes.Normal)
                            {
                                fi.Attributes = FileAttributes.Normal;
                            }
                            fi.Delete();
                        }
                        catch (Exception)
                        {
                            if (!File.Exists(cFileOrDir))
                            {
                                break;
                            }
                            if (--iCount < 0)
                            {
                                break;
                            }
                            Thread.Sleep(2000);
                        }
                    }

                    if (!File.Exists(cFileOrDir))
                    {
                        return true;
                    }
                    return false;
                }
            }
            // The path is an existing folder.
            return Utils.RemoveDirectory(cFileOrDir);
        }


        #endregion Directory Functions

        #region Culture

        /// <summary>
        /// Set the current thread's culture to en-US with 24-hour time patterns.
        /// </summary>
        public static void SetStandardCulture()
        {
            CultureInfo ci = new CultureInfo("en-US", false);
            // HH gives a 24-hour clock, so 14:05 is shown instead of 2:05 PM. The false argument
            // keeps user overrides of en-US from applying.
            ci.DateTimeFormat.ShortTimePattern = "HH:mm";
            ci.DateTimeFormat.LongTimePattern = "HH:mm:ss";
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
        }

        #endregion Culture

        #region Array Functions

        /// <summary>
        /// Remove n Elements from Array sourceArray, starting with startIndex.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sourceArray">The source array.</param>
        /// <param name="RemoveStart">Index from inwhich the Remove Count Elements start.</param>
        /// <param name="RemoveCount">Number of Elements to remove.</param>
        /// <returns></returns>
        public static T[] ArrayPartialCopy<T>(T[] sourceArray, int RemoveStart, int RemoveCount)
        {
            // The result is Length - RemoveCount long. For example, {a,b,c,d,e} with start 1 and
            // count 2 gives {a,d,e}. The range must lie inside the array or Array.Copy throws.
            T[] destinationArray = new T[sourceArray.Length - RemoveCount];
            Array.Copy(sourceArray, 0, destinationArray, 0, RemoveStart);
            Array.Copy(sourceArray, RemoveStart + RemoveCount, destinationArray, RemoveStart, destinationArray.Length - RemoveStart);
            return destinationArray;
        }
        /// <summary>
        /// Returns a subrange of an Arry.
        /// </summary>
        /// <typeparam name="T">Array Type.</typeparam>
        /// <param name="sourceArray">Source Array</param>
        /// <param name="Start">Start of Subrange</param>
        /// <param name="Count">Number of Elements to retrieve.</param>
        /// <returns></returns>
        public static T[] GetArraySubRange<T>(T[] sourceArray, int Start, int Count = -1)
        {
            // Arguments are clamped instead of rejected. A negative start becomes 0, a count of -1
            // means the whole array, and a count that runs past the end is cut to what remains.
            // For example, length 5 with start 3 and count -1 gives 2 elements, and start 7 gives
            // an empty array.
            if (Start < 0)
            {
                Start = 0;
            }
            if (Count == -1)
            {
                Count = sourceArray.Length;
            }
            if (Start + Count > sourceArray.Length)
            {
                Count = sourceArray.Length - Start;
            }
            if (Count < 0)
            {
                Count = 0;
            }
            T[] destinationArray = new T[Count];
            if (Count > 0)
            {
                Array.Copy(sourceArray, Start, destinationArray, 0, Count);
            }
            return destinationArray;
        }

        /// <summary>
        /// Merge 2 Arrays.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="a1"></param>
        /// <param name="a2"></param>
        /// <returns></returns>
        public static T[] ArrayMerge<T>(T[] a1, T[] a2)
        {
            // When either input is null, the other array itself is returned without copying. Two
            // nulls yield null.
            if (a2 == null)
            {
                return a1;
            }
            if (a1 == null)
            {
                return a2;
            }
            T[] Combined = new T[a1.Length + a2.Length];
            Array.Copy(a1, 0, Combined, 0, a1.Length);
            Array.Copy(a2, 0, Combined, a1.Length, a2.Length);
            return Combined;
        }

        /// <summary>
        /// Get Files In Directory with pattern.
        /// </summary>
        /// <param name="cPath">Directory</param>
        /// <param name="cPattern">Seach Pattern.</param>
        /// <param name="bRecurse">Include all Subdirectories.</param>
        /// <returns></returns>
        public static string[] GetFilesInDir(string cPath, string cPattern, bool bRecurse)
        {
            // A missing folder yields an empty array rather than an exception.
            if (Directory.Exists(cPath))
            {
                if (bRecurse)
                {
                    return Directory.GetFiles(cPath, cPattern, SearchOption.AllDirectories);
                }
                return Directory.GetFiles(cPath, cPattern);
            }
            return new string[0];
        }

        /// <summary>
        /// Get Files in Directory with pattern without recursing.
        /// </summary>
        /// <param name="cPath"></param>
        /// <param name="cPattern"></param>
        /// <returns></returns>
        public static string[] GetFilesInDir(string cPath, string cPattern)
        {
            return GetFilesInDir(cPath, cPattern, false);
        }

        #endregion Array Functions

        #region Filename Convenience Functions

        /// <summary>
        /// Replace File Extension of FileName with a new extension.
        /// </summary>
        /// <param name="cFileName">FileName.</param>
        /// <param name="cNewExt">New Extension.</param>
        /// <returns></returns>
        public static string ReplaceExtension(string cFileName, string cNewExt)
        {
            FileInfo fi = new FileInfo(cFileName);
            string cNewFileName = cFileName;
            // FileInfo.Extension includes the dot, so cNewExt should include it too. For example,
            // "a.txt" with ".xml" gives "a.xml", and a name without an extension just has cNewExt
            // appended.
            if (fi.Extension.Length > 0)
            {
                cNewFileName = cNewFileName.Substring(0, cNewFileName.Length - fi.Extension.Length);
            }
            cNewFileName = cNewFileName + cNewExt;
            return cNewFileName;
        }

        #endregion Filename Convenience Functions

        #region String Extensions

        /// <summary>
        /// The method is completely equivalent to String.IsNullOrWhiteSpace because Microsoft forgot to port this to .NET 2.0
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsNullOrWhiteSpace(string value)
        {
            if (value == null)
            {
                return true;
            }
            // Trim removes the same Unicode white space that String.IsNullOrWhiteSpace checks.
            if (value.Trim().Length == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if FullPathName is a Subpath of BasePath. If so get a relative path. Otherwise return original FullPathName.
        /// </summary>
        /// <param name="BasePath"></param>
        /// <param name="FullPathName"></param>
        /// <returns></returns>
        public static string GetRelativePathTo(string BasePath, string FullPathName)
        {
            if (String.IsNullOrEmpty(BasePath))
            {
                return FullPathName;
            }
            BasePath = Path.GetFullPath(BasePath);
            FullPathName = Path.GetFullPath(FullPathName);

            // A trailing backslash is added so that "C:\ab" is not treated as a parent of
            // "C:\abc\x". Comparison is ordinal and case-sensitive, so paths that differ only in
            // case are not matched.
            if (!BasePath.EndsWith("\\"))
            {
                BasePath += "\\";
            }

            if (FullPathName.StartsWith(BasePath))
            {
                // For example, base "C:\a" and path "C:\a\b\c.txt" gives "b\c.txt". Paths outside
                // the base come back in full form, not as they were passed in.
                return FullPathName.Substring(BasePath.Length);
            }
            return FullPathName;
        }

        #endregion String Extensions

        #region Dictionary Update

        /// <summary>
        /// Update Dictionary Item. If No Item with that key is present a new item will be added.
        /// </summary>
        /// <typeparam name="T1">Key Type.</typeparam>
        /// <typeparam name="T2">Data Type.</typeparam>
        /// <param name="Dictionary">Dictionary object.</param>
        /// <param name="Key">Key.</param>
        /// <param name="Data">New Data.</param>
        /// <returns>True if the element was newly added, false if an exisiting element has been replaced.</returns>
        public static bool UpdateDictionary<T1, T2>(Dictionary<T1, T2> Dictionary, T1 Key, T2 Data)
        {
            if (Dictionary.ContainsKey(Key))
            {
                Dictionary[Key] = Data;
                return false;
            }
            else
            {
                Dictionary.Add(Key, Data);
                return true;
            }
        }
        #endregion Dictionary Update

        #region List Extensions

        /// <summary>
        /// Remove Items in List.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="lst"></param>
        /// <param name="ItemsToRemove"></param>
        public static void RemoveRange<T>(List<T> lst, List<T> ItemsToRemove)
        {
            foreach (T t in ItemsToRemove)
            {
                // List.Remove drops only the first equal entry per item, so duplicates in lst stay
                // unless they are also repeated in ItemsToRemove.
                lst.Remove(t);
            }
        }
        #endregion List Extensions

        #region Task Extensions

        /// <summary>
        /// Wait for all Tasks to exit. Throws AggregateException with child expections if present.
        /// </summary>
        /// <param name="Tasks">List of Tasks</param>
        /// <param name="iTimeout">Maximum Time in Millisceonds.</param>
        /// <returns>
        /// True if all Tasks exited, False if timeout has been reached.
        /// </returns>
        public static bool TaskWaitAllWithException(IEnumerable<Task> Tasks, int iTimeout = -1)
        {
            Task<bool> t = TaskWaitAllWithException_i(Tasks, iTimeout);
            #pragma warning disable CC0022

            // This blocks the calling thread until the async helper finishes. On a UI thread with
            // a synchronization context, it can deadlock if the awaited tasks need that thread.
            t.Wait();
            return t.Result;

            #pragma warning restore CC0022
        }

        /// <summary>
        /// Waiting for a Task with Timeout
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t">Task to wait for completion</param>
        /// <param name="iTimeout">Timeout in Milliseconds</param>
        /// <returns>The result of the task; throws TimeoutException if timeout was reached</returns>
        public static async Task<T> Wait<T>(Task<T> t, int iTimeout)
        {
            #pragma warning disable CC0022
            Task delayTask = Task.Delay(iTimeout);
            // The outer await picks whichever task finished first. The inner await rethrows t's
            // exception when t won. When the delay won, nothing is thrown and the IsCompleted
            // check below reports the timeout.
            await await Task.WhenAny(t, delayTask);
            #pragma warning restore CC0022
            if (!t.IsCompleted)
            {
                throw new TimeoutException();
            }
            // The task t is not cancelled on timeout and keeps running.
            return t.Result;
        }

        /// <summary>
        /// Waiting for a sync Task with Timeout
        /// </summary>
        /// <param name="t">Task to wait for completion</param>
        /// <param name="iTimeout">Timeout in Milliseconds</param>
        /// <returns>A task that throws TimeoutException if timeout was reached</returns>
        public static async Task Wait(Task t, int iTimeout)
        {
            #pragma warning disable CC0022
            Task delayTask = Task.Delay(iTimeout);
            await await Task.WhenAny(t, delayTask);
            #pragma warning restore CC0022
            if (!t.IsCompleted)
            {
                throw new TimeoutException();
            }
        }

        /// <summary>
        /// Waits on all Task objects to finish. Uses WhenAny on each Task to check for Exceptions.
        /// </summary>
        /// <param name="Tasks">List of Tasks</param>
        /// <param name="iTimeout">Maximum Time in Millisceonds.</param>
        /// <returns>
        /// True if all Tasks exited, False if timeout has been reached.
        /// </returns>
        private static async Task<bool> TaskWaitAllWithException_i(IEnumerable<Task> Tasks, int iTimeout = -1)
        {
            // A negative timeout means no limit. Int32.MaxValue ms is about 24.8 days.
            if (iTimeout < 0)
            {
                iTimeout = Int32.MaxValue;
            }
            // A single delay covers all tasks, so the timeout caps the total wait, not each task.
            // Once it has elapsed, the remaining tasks are only checked for completion.
            Task cancelTask = Task.Delay(iTimeout);

            List<Exception> lst = new List<Exception>();
            bool completed = true;
            // Every task is awaited even after one fails, so all exceptions are collected into one
            // AggregateException. Timeouts are reported as false only when no task threw.
            foreach (Task t in Tasks)
            {
                try
                {
                    #pragma warning disable CC0022
                    await await Task.WhenAny(t, cancelTask);
                    #pragma warning restore CC0022
                    if (!t.IsCompleted)
                    {
                        completed = false;
                    }
                }
                catch (AggregateException ex)
                {
                    lst.AddRange(ex.InnerExceptions);
                }
                catch (Exception ex)
                {
                    lst.Add(ex);
                }
            }
            if (lst.Count > 0)
            {
                throw new AggregateException(lst);
            }
            return completed;
        } 
        #endregion Task Extensions


        #region Byte Arrays
        /// <summary>
        /// HexString from Data
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="Offset"></param>
        /// <param name="Length"></param>
        /// <param name="cSep"></param>
        /// <returns></returns>
        public static string ByteArrayToHex(byte[] Data, int Offset = 0, int Length = -1, string cSep = " ")
        {
            if (Data == null)
            {
                return "";
            }
            if (Length < 0)
            {
                // A negative length means everything from Offset to the end. For example,
                // {0x0A,0xFF} gives "0A FF". No separator is placed before the first byte.
                Length = (Data.Length - Offset);
            }
            StringBuilder buf = new StringBuilder();
            for (int i = Offset; i < Offset + Length; i++)
            {
                if (i > Offset)
                {
                    buf.Append(cSep);
                }
                buf.Append(Data[i].ToString("X2"));
            }

            return buf.ToString();
        }

        /// <summary>
        /// ByteArray from Hex String
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static byte[] HexToByteArray(string s)
        {
            List<byte> buf = new List<byte>();
            byte b;
            int i = 0;
            while (i < s.Length)
            {
                // A '|' ends parsing, and anything after it is ignored. Spaces are skipped one at
                // a time. Each other position must begin exactly two hex digits, or byte.Parse
                // throws. A trailing single digit makes Substring throw.
                if (s[i] == '|')
                {
                    break;
                }
                if (s[i] == ' ')
                {
                    i++;
                    continue;
                }
                b = byte.Parse(s.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                buf.Add(b);
                i = i + 2;
            }

            return buf.ToArray();
        }
        #endregion

        #region LINQ extensions

        /// <summary>
        /// Collects all instances of type T in a sequence.
        /// </summary>
        /// <typeparam name="T">The type of in instances to look for.</typeparam>
        /// <param name="lst">The objects sequence.</param>
        /// <returns></returns>
        public static IEnumerable<T> GetAll<T>(IEnumerable<object> lst)
        {
            if (lst == null)
            {
                yield break;
            }
            foreach (object o in lst)
            {
                // Nulls are skipped because a null never matches the is check.
                if (o is T)
                {
                    yield return (T)o;
                }
            }
        }
        #endregion LINQ extensions

        #region Windows Utility Functions

        #region Context Menu Handling

        /// <summary>
        /// Get Target Control if a context menu is opened.
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        public static Control GetContextMenuTarget(object sender)
        {
            if (sender is ContextMenuStrip)
            {
                return ((ContextMenuStrip)sender).SourceControl;
            }
            if (sender is ToolStripItem)
            {
                ToolStripItem tsi = (ToolStripItem)sender;
                // A nested menu item climbs its owner chain until it reaches the top-level
                // ContextMenuStrip.
                if (tsi.OwnerItem != null)
                {
                    return GetContextMenuTarget(tsi.OwnerItem);
                }
                if (tsi.Owner is ContextMenuStrip)
                {
                    ContextMenuStrip cms = (ContextMenuStrip)tsi.Owner;
                    // With no SourceControl, the focused control is found by descending through
                    // ActiveControl from the active form. It may be null when no form of this
                    // application is active.
                    if (cms.SourceControl == null)
                    {
                        //wins Menu
                        Control mSub;
                        mSub = Form.ActiveForm;
                        while (mSub is ContainerControl)
                        {
                            mSub = ((ContainerControl)mSub).ActiveControl;
                        }
                        return mSub;
                    }
                    return cms.SourceControl;
                }
            }
            return null;
        }

        /// <summary>
        /// Remove duplicate separators in a Context Menu so that menus look more sleek.
        /// </summary>
        /// <param name="mnu"></param>
        public static void HideMultipleSeparators(ToolStripItemCollection mnu)
        {
            // bSep is true when a visible item has appeared since the last separator. A separator
            // is shown only in that case, which hides leading and repeated separators.
            bool bSep = false;
            int iLastSep = -1;
            for (int i = 0; i < mnu.Count; i++)
            {
                if (mnu[i] is ToolStripSeparator)
                {
                    mnu[i].Visible = bSep;
                    bSep = false;
                    iLastSep = i;
                }
                else if (mnu[i].Available)
                {
                    bSep = true;
                }
            }

            // A trailing separator with nothing visible after it is hidden as well.
            if (!bSep && iLastSep >= 0)
            {
                mnu[iLastSep].Visible = bSep;
            }
        }

        /// <summary>
        /// Sets Visibility 
        /// </summary>
        /// <param name="mnu"></param>
        /// <param name="bVisible"></param>
        public static void SetMenuVisibility(ToolStripItem mnu, bool bVisible)
        {
            mnu.Visible = bVisible;
            if (mnu.OwnerItem is ToolStripMenuItem)
            {
                HideMultipleSeparators(((ToolStripMenuItem)mnu.OwnerItem).DropDownItems);
            }
            else if (mnu.Owner is ContextMenuStrip)
            {
                HideMultipleSeparators(((ContextMenuStrip)mnu.Owner).Items);
            }
        }

        /// <summary>
        /// Find Menu Item with Name in a Control
        /// </summary>
        /// <param name="mnuMenu"></param>
        /// <param name="cName"></param>
        public static ToolStripItem GetMenuItemByName(ToolStripItemCollection mnuMenu, string cName)
        {
            // Search is depth-first through the drop-down submenus, and the first match by Name is
            // returned.
            foreach (ToolStripItem item in mnuMenu)
            {
                if (item.Name == cName)
                {
                    return item;
                }
                if (item is ToolStripMenuItem)
                {
                    var tmp = GetMenuItemByName(((ToolStripMenuItem)item).DropDownItems, cName);
                    if (tmp != null)
                    {
                        return tmp;
                    }
                }
            }
            return null;
        }
        #endregion Context Menu Handling

        #region Control Invocation

        /// <summary>
        /// Invoke a Control if it's running in a Thread.
        /// </summary>
        /// <param name="control">Parent Control to Execute action.</param>
        /// <param name="action">Fn to execute.</param>
        public static void InvokeIfRequired(Control control, MethodInvoker action)
        {
            try
            {
                // Checking Disposing does not cover a control that is already disposed. Invoke on
                // such a control, or any exception thrown by the action, is caught and ignored.
                if (control.Disposing)
                {
                    return;
                }
                if (control.InvokeRequired)
                {
                    #pragma warning disable CC0022
                    control.Invoke(action);
                    #pragma warning restore CC0022
                }
                else
                {
                    action();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Call a Delegate in a GUI Thread safe Manner
        /// </summary>
        /// <param name="method"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static object CallDelegateThreadSafe(Delegate method, params object[] args)
        {
            if (method == null)
            {
                return null;
            }
            // On Unix no marshalling is attempted, and the delegate runs on the calling thread.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                return method.Method.Invoke(method.Target, args);
            }
            return internal_CallDelegateThreadSafe(method, args);
        }

        /// <summary>
        /// Call all entries in a Delegate-List asynchronously.
        /// </summary>
        /// <param name="method_list"></param>
        /// <param name="args"></param>
        public static void CallDelegateThreadSafeAsync(Delegate method_list, params object[] args)
        {
            if (method_list == null)
            {
                return;
            }
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                foreach (Delegate method in method_list.GetInvocationList())
                {
                    method.Method.Invoke(method.Target, args);
                }
                return;
            }
            internal_CallDelegateThreadSafeAsync(method_list, args);
        }

        private static void internal_CallDelegateThreadSafeAsync(Delegate method_list, params object[] args)
        {
            foreach (Delegate method in method_list.GetInvocationList())
            {
                // Marshalling only happens for targets that are Forms. Any other target, including
                // a plain Control, runs on the calling thread. Static handlers have a null Target
                // and run directly.
                if (method.Target is Form)
                {
                    Form f = (Form)method.Target;
                    if (f.InvokeRequired)
                    {
                        // BeginInvoke queues the call without waiting. Handlers that are not
                        // marshalled run synchronously here, so the method as a whole is only
                        // partly asynchronous.
                        f.BeginInvoke(method, args);
                    }
                    else
                    {
                        method.Method.Invoke(method.Target, args);
                    }
                }
                else
                {
                    method.Method.Invoke(method.Target, args);
                }
            }
        }

        private static object internal_CallDelegateThreadSafe(Delegate method, params object[] args)
        {
            if (method.Target is Form)
            {
                Form f = (Form)method.Target;
                if (f.InvokeRequired)
                {
                    // Invoke blocks until the UI thread runs the delegate and returns its result.
                    return f.Invoke(method, args);
                }
                return method.Method.Invoke(method.Target, args);
            }
            return method.Method.Invoke(method.Target, args);
        }
        #endregion Control Invocation

        #region File Handling

        /// <summary>
        /// Read an Image from File and then release File Lock.
        /// </summary>
        /// <param name="fname">image file name</param>
        /// <returns>an Image Object on success, null otherwise.</returns>
        public static System.Drawing.Image LoadImageFromFile(string fname)
        {
            try
            {
                if (File.Exists(fname))
                {
                    // Image.FromFile keeps the file locked while the image lives. Drawing onto a
                    // new Bitmap and disposing the original releases the file. The copy uses the
                    // default 32-bit ARGB format.
                    System.Drawing.Image img = System.Drawing.Image.FromFile(fname);
                    System.Drawing.Bitmap result = new System.Drawing.Bitmap(img.Width, img.Height);
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(result))
                    {
                        // DrawImage at a point scales by DPI, so an image with a non-screen
                        // resolution may not fill the new bitmap exactly.
                        g.DrawImage(img, 0, 0);
                    }

                    img.Dispose();
                    img = null;
                    return result;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        #endregion File Handling

        #region Windows Handling

        /// <summary>
        /// Bring an App to the front.
        /// </summary>
        /// <param name="prc"></param>
        public static void BringAppToTop(System.Diagnostics.Process prc)
        {
            WinAPIFn.BringWindowToTop((int)prc.MainWindowHandle);
        }

        /// <summary>
        /// Adjust a forms location if it's not visible on any screen.
        /// </summary>
        /// <param name="frm">Form to Check</param>
        public static void AdjustPositionIfNotInScreen(Form frm)
        {
            System.Drawing.Rectangle rec = Screen.FromControl(frm).WorkingArea;
            // Any edge touching or past the working area counts as off-screen, even a partial
            // overlap. The form is then centred, or pinned to the top-left when it is larger than
            // the area.
            if (frm.Left < rec.Left || frm.Top < rec.Top || frm.Left + frm.Width >= rec.Right || frm.Top + frm.Height >= rec.Bottom)
            {
                frm.Location = new System.Drawing.Point()
                {
                    X = Math.Max(rec.X, rec.X + (rec.Width - frm.Width) / 2),
                    Y = Math.Max(rec.Y, rec.Y + (rec.Height - frm.Height) / 2)
                };
            }
        }
        #endregion Windows Handling

        #endregion Windows Utility Functions

        #region Nested Classes
        #region UnicodeStringWriter
        /// <summary>
        /// A string Writer who always uses UTF-8 encoding.
        /// </summary>
        private sealed class StringWriterUTF8 : StringWriter
        {
            public StringWriterUTF8() : base()
            {
                Encoding = System.Text.Encoding.UTF8;
            }
            /// <summary>
            /// Always return UTF-8 Encoding
            /// </summary>
            public override Encoding Encoding { get; }
        }
        #endregion UnicodeStringWriter

        #region TCheckUpdateFile
        /// <summary>
        /// A ressource for checking file updates based on windows service.
        /// </summary>
        public class TCheckUpdateFile : FileSystemWatcher
        {
            private bool FileHaveBeenChanged;

            /// <summary>
            /// Set target filename.
            /// </summary>
            /// <param name="cFileName"></param>
            public void SetFileName(string cFileName)
            {
                FileInfo fi = new FileInfo(cFileName);
                // The flag starts as true, so the first HaveBeenChanged call after setup reports a
                // change.
                FileHaveBeenChanged = true;
                Path = fi.DirectoryName;
                Filter = fi.Name;
                NotifyFilter = NotifyFilters.LastWrite;
                // Each call adds another handler, so calling SetFileName repeatedly subscribes
                // OnChanged more than once.
                Changed += new FileSystemEventHandler(OnChanged);
                EnableRaisingEvents = true;
            }
            /// <summary>
            /// Check if File has been changed since the initialisation.
            /// </summary>
            /// <returns></returns>
            public bool HaveBeenChanged()
            {
                // Reading the flag also clears it, so each change is reported once. Watcher events
                // arrive on a thread-pool thread, and the flag is not synchronized.
                if (FileHaveBeenChanged)
                {
                    FileHaveBeenChanged = false;
                    return true;
                }
                return false;
            }

            private static void OnChanged(object source, FileSystemEventArgs e)
            {
                TCheckUpdateFile watcher = (TCheckUpdateFile)source;
                watcher.FileHaveBeenChanged = true;
            }

        }
        #endregion TCheckUpdateFile

        #endregion Nested Classes
    }
}
