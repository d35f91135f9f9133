/*
 * Runs file and disk operations on a connected device through a request/reply exchange inherited
 * from the base class. Each operation sends a numbered request with MyK_WriteCommand, waits for
 * the reply with the same number through WaitResponse, reads fields from ReceiveBuffer and then
 * drops the consumed bytes with RemoveFromBuffer. Replies carry the result code at byte 7, where
 * zero counts as success, a big-endian payload length at bytes 8 and 9, and the payload from byte
 * 12. Directory listing, recursive copies in both directions and the firmware update are built on
 * open, read, write and close calls that move files in 200-byte chunks. The public entry points
 * reset the shared ProgressPos, ProgressMax and ProgressDescr fields, and UpdateProgress reports
 * them through the ReportProgress event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace VelneLin
{
    public class MyKClass : MyKClass_VCAN
    {

        #region "Progress update"

        /// <summary>
        /// Raised from UpdateProgress with the current fraction from ProgressPercent, in the range
        /// 0 to 1, and the current ProgressDescr text.
        /// </summary>
        public event ReportProgressEventHandler ReportProgress;
        public delegate void ReportProgressEventHandler(float Perc, string Descr);

        public string ProgressDescr;
        /// <summary>
        /// Bytes or steps completed so far. The transfer loops advance it, and in UpdateBios it
        /// also serves as the loop counter for the seconds spent waiting.
        /// </summary>
        private long ProgressPos;
        /// <summary>
        /// Chunk size in bytes for each write request and each read request. For example, a
        /// 450-byte file moves as chunks of 200, 200 and 50 bytes.
        /// </summary>
        private const int MaxFileTransferSize = 200;

        /// <summary>
        /// Gives the completed fraction ProgressPos / ProgressMax, clamped to the range 0 to 1. For
        /// example, 50 of 200 bytes gives 0.25.
        /// </summary>
        public float ProgressPercent
        {
            get
            {
                long max = ProgressMax;
                long pos = ProgressPos;

                // long.MaxValue is the idle marker that UpdateProgress sets after an operation, so
                // an idle object reports 0 rather than a tiny fraction.
                if (max == long.MaxValue)
                {
                    return 0f;
                }
                else if (pos >= max)
                {
                    return 1f;
                }
                else if (pos < 0)
                {
                    return 0f;
                }
                else
                {
                    return (float)pos / (float)max;
                }
            }
        }

        /// <summary>
        /// Starts at the idle marker, so ProgressPercent reads 0 until an operation sets a real
        /// total.
        /// </summary>
        private long ProgressMax = long.MaxValue;

        #endregion

        #region "Overriding constructor to force 'StartConnectedToVCAN' to 'false'"

        public MyKClass() : base(false) { }

        #endregion

        #region "Get free space on disk"

        /// <summary>
        /// Returns free space in bytes for disk 0 or disk 1, or -1 when the request fails, the
        /// reply payload is 16 bytes or shorter, disk 1 is not flagged as present, or DiskID is any
        /// other value.
        /// </summary>
        public long GetFreeDiskSpace(int DiskID)
        {
            //Send the request
            if (!MyK_WriteCommand(6, 0, 0)) return -1;

            //Wait for the response
            if (!WaitResponse(6)) return -1;

            //Extract lenght
            int len = (ReceiveBuffer[8] << 8) | ReceiveBuffer[9];

            long FreeKB = -1;
            // The reply payload holds a status word at bytes 12 to 15, then big-endian KB counts
            // for disk 0 at bytes 16 to 19 and for disk 1 at bytes 20 to 23.
            if (len > 16)
            {
                //Extract information
                uint Stat = ((uint)ReceiveBuffer[12] << 24) | ((uint)ReceiveBuffer[13] << 16) | ((uint)ReceiveBuffer[14] << 8) | ReceiveBuffer[15];

                if (DiskID == 0)
                {
                    FreeKB = (ReceiveBuffer[16] << 24) | (ReceiveBuffer[17] << 16) | (ReceiveBuffer[18] << 8) | ReceiveBuffer[19];
                }
                else if (DiskID == 1)
                {
                    // Bit 0 of the status word must be set before the disk 1 count is read;
                    // otherwise the result stays -1.
                    if ((Stat & 0x00000001) != 0)
                    {
                        FreeKB = (ReceiveBuffer[20] << 24) | (ReceiveBuffer[21] << 16) | (ReceiveBuffer[22] << 8) | ReceiveBuffer[23];
                    }
                    else
                    {
                        FreeKB = -1;
                    }
                }
            }

            //Remove the result form the Buffer
            RemoveFromBuffer(12 + len);

            //Return the value in bytes
            if (FreeKB >= 0)
            {
                // The device counts in kilobytes. For example, bytes 00 00 04 00 give 1024 KB,
                // returned as 1048576 bytes.
                return FreeKB * 1024;
            }
            else
            {
                return FreeKB;
            }
        }

        #endregion

        public bool ResetFactoryPassword()
        {
            //Send the request
            if (!MyK_WriteCommand(4, 0, 0)) return false;

            //Wait for the response
            if (!WaitResponse(4)) return false;

            //Extract the result
            bool ret = (ReceiveBuffer[7] == 0); //Result

            //Remove the packet from the Buffer
            RemoveFromBuffer(12);

            return ret;
        }

        /// <summary>
        /// Sends the request without waiting for a reply. UpdateBios afterwards polls
        /// GetFreeDiskSpace to find out when the device answers again.
        /// </summary>
        private bool SendUpdateBiosTrigger()
        {
            //Send the request
            if (!MyK_WriteCommand(5, 0, 0)) return false;

            return true;
        }

        /// <summary>
        /// UpdateBios calls this on disk 0 before writing the firmware file and ignores its result.
        /// </summary>
        public bool FormatDisk(int DiskID)
        {
            //Send the request
            if (!MyK_WriteCommand(264, DiskID, 0)) return false;

            //Wait for the response
            if (!WaitResponse(264)) return false;

            //Extract the result
            bool ret = (ReceiveBuffer[7] == 0); //Result

            //Remove the packet from the Buffer
            RemoveFromBuffer(12);

            return ret;
        }

        /// <summary>
        /// One listing entry built by GetDir. SubItems is filled only for directories in a
        /// recursive listing and is otherwise null.
        /// </summary>
        public class DirEntryInfo
        {
            public string Name;
            public FileAttributes Attributes;
            public long Length;
            public DateTime LastWriteTime;
            public List<DirEntryInfo> SubItems;
            public bool IsDirectory
            {
                get
                {
                    return (Attributes & FileAttributes.Directory) != 0;
                }
            }
        }

        #region "Open dir and read it"
        /// <summary>
        /// Opens cPath on the device and calls ReadDir until it fails or returns an empty name.
        /// Each entry's type byte is mapped onto FileAttributes flags.
        /// </summary>
        public List<DirEntryInfo> GetDir(string cPath, bool Recursive = false)
        {
            List<DirEntryInfo> ret = new List<DirEntryInfo>();

            //First Open the directory
            if (OpenDir(cPath))
            {
                //Now we must read all the directory contents
                while (ReadDir(out string name, out uint type, out long size))
                {
                    //Check if it's a valid list
                    if (name == "")
                    {
                        break;
                    }
                    else
                    {
                        //Add the item
                        DirEntryInfo E = new DirEntryInfo();
                        E.Name = name;
                        E.Length = size;


                        //Checkin if it contains something to work with
                        if ((type & 15) != 15 && (type & 8) == 0)
                        {
                            //Directory
                            if ((type & 16) != 0)
                            {
                                E.Attributes |= FileAttributes.Directory;
                            }
                            //Read Only
                            if ((type & 1) != 0)
                            {
                                E.Attributes |= FileAttributes.ReadOnly;
                            }
                            //Hidden
                            if ((type & 2) != 0)
                            {
                                E.Attributes |= FileAttributes.Hidden;
                            }
                            //System
                            if ((type & 4) != 0)
                            {
                                E.Attributes |= FileAttributes.System;
                            }
                            //Archive
                            if ((type & 32) != 0)
                            {
                                E.Attributes |= FileAttributes.Archive;
                            }

                            ret.Add(E);
                        }
                    }
                }
            }

            //Recurse if needed
            if (Recursive)
            {
                // Recursion runs only after the listing of this directory is complete, because
                // each nested GetDir opens a new listing on the device. Child paths are joined
                // with '/'.
                for (int i = 0; i < ret.Count; i++)
                {
                    if (ret[i].IsDirectory)
                    {
                        ret[i].SubItems = GetDir(cPath + '/' + ret[i].Name, true);
                    }
                }
            }

            return ret;
        }
        #endregion
        #region "Open dir"

        /// <summary>
        /// Sends the path as ASCII with a terminating zero, so the length argument is cPath.Length
        /// + 1.
        /// </summary>
        private bool OpenDir(string cPath)
        {

            //Send the request
            if (!MyK_WriteCommand(256, 0, cPath.Length + 1, System.Text.Encoding.ASCII.GetBytes(cPath + "\0"))) return false;

            //Wait for the response
            if (!WaitResponse(256)) return false;

            //Extract the result
            bool ret = (ReceiveBuffer[7] == 0); //Result

            //Remove the packet from the Buffer
            RemoveFromBuffer(12);

            return ret;
        }

        /// <summary>
        /// Reads the next entry of the listing opened by OpenDir. It returns false when the request
        /// fails or the payload is shorter than 13 bytes, and in those cases the out values keep
        /// their empty defaults.
        /// </summary>
        private bool ReadDir(out string name, out uint type, out long size)
        {
            name = "";
            type = 0;
            size = 0;

            //Send the request
            if (!MyK_WriteCommand(257, 0, 0)) return false;

            //Wait for the response
            if (!WaitResponse(257)) return false;

            //Extract the result
            bool ret = (ReceiveBuffer[7] == 0); //Result
            int len = (ReceiveBuffer[8] << 8) | ReceiveBuffer[9];

            if (len < 13)
            {
                return false;
            }

            //Extract the information
            size = (ReceiveBuffer[25] << 24) | (ReceiveBuffer[26] << 16) | (ReceiveBuffer[27] << 8) | ReceiveBuffer[28];
            type = ReceiveBuffer[6];

            //Extract the name
            for (int i = 12; i < 12 + 13; i++)
            {
                if (ReceiveBuffer[i] == 0)
                {
                    break;
                }
                else
                {
                    name += ((char)ReceiveBuffer[i]).ToString();
                }
            }

            //Remove the packet from the Buffer
            RemoveFromBuffer(12 + len);

            return ret;
        }

        #endregion

        public bool MakeDir(string cPath)
        {
            //Send the request
            if (!MyK_WriteCommand(262, 0, cPath.Length + 1, System.Text.Encoding.ASCII.GetBytes(cPath + "\0"))) return false;

            //Wait for the response
            if (!WaitResponse(262)) return false;

            //Extract the result
            bool ret = (ReceiveBuffer[7] == 0); //Result

            //Remove the packet from the Buffer
            RemoveFromBuffer(12);

            return ret;
        }

        /// <summary>
        /// Lists cPath and deletes every listed entry first through recursive calls, so a directory
        /// is emptied before its own delete request is sent.
        /// </summary>
        public bool DeleteEntry(string cPath)
        {

            //Check if it's a Dir
            foreach (DirEntryInfo DE in GetDir(cPath))
            {
                //Delete actual entry
                DeleteEntry(cPath + '/' + DE.Name);
            }

            //Reset directory listing
            OpenDir("0:/");
            // Short pause after reopening the root listing, before the delete request is sent.
            Thread.Sleep(100);

            //Send the request
            if (!MyK_WriteCommand(263, 0, cPath.Length, System.Text.Encoding.ASCII.GetBytes(cPath + "\0"))) return false;

            //Wait for the response
            if (!WaitResponse(263)) return false;

            //Extract the result
            bool ret = (ReceiveBuffer[7] == 0); //Result

            //Remove the packet from the Buffer
            RemoveFromBuffer(12);

            return ret;
        }

        #region "Write a file using multiple messages"

        /// <summary>
        /// Sets the progress total to the content length, writes the data in chunks, then returns
        /// progress to the idle marker whatever the outcome.
        /// </summary>
        public bool WriteAllBytes(string cPath, byte[] Content)
        {
            ProgressPos = 0;
            ProgressMax = Content.Length;

            bool ret = WriteAllBytes2(cPath, Content);

            UpdateProgress(long.MaxValue);

            return ret;
        }

        /// <summary>
        /// Opens or truncates the target with Write | CreateAlways and sends Content in chunks of
        /// MaxFileTransferSize. It stops at the first failed chunk but still closes the handle, and
        /// returns false if either the write or the close failed.
        /// </summary>
        private bool WriteAllBytes2(string cPath, byte[] Content)
        {

            bool ret = true;

            int FileH;
            if (!OpenFile(cPath, OpenFileMode.Write | OpenFileMode.CreateAlways, out FileH))
            {
                return false;
            }
            ProgressDescr = "writing " + cPath;


            long ContentPos = 0;

            while (ContentPos < Content.Length)
            {
                int PartLen = (int)Math.Min(MaxFileTransferSize, Content.Length - ContentPos);
                byte[] Part = new byte[PartLen];

                Array.Copy(Content, ContentPos, Part, 0, PartLen);

                if (!WriteFile(FileH, Part))
                {
                    ret = false;
                    break;
                }

                ContentPos += PartLen;

                // Adds to the shared position rather than setting it, so copies of several files
                // in a row accumulate towards one total.
                UpdateProgress(ProgressPos + PartLen);

                Thread.Sleep(1);
            }

            if (!CloseFile(FileH))
            {
                return false;
            }

            return ret;

        }

        #endregion

        #region "Read a file using multiple messages"

        /// <summary>
        /// Looks up the file size through a listing of its parent folder to set the progress total.
        /// It fails before opening the file when the name is not found.
        /// </summary>
        public bool ReadAllBytes(string cPath, out byte[] Content)
        {
            Content = null;

            long FileSize = GetFileSize(cPath);
            if (FileSize < 0)
            {
                return false;
            }

            ProgressPos = 0;
            ProgressMax = FileSize;

            bool ret = ReadAllBytes2(cPath, out Content);

            UpdateProgress(long.MaxValue);

            return ret;
        }

        /// <summary>
        /// Reads chunks until a reply reports zero bytes, keeping each chunk buffer, then joins
        /// them into one array of exactly the total bytes received.
        /// </summary>
        private bool ReadAllBytes2(string cPath, out byte[] Content)
        {
            Content = null;

            bool ret = true;

            int FileH;
            if (!OpenFile(cPath, OpenFileMode.Read, out FileH))
            {
                return false;
            }
            ProgressDescr = "reading " + cPath;


            List<byte[]> All = new List<byte[]>();

            int len = 1;
            int TotalLength = 0;
            while (len > 0)
            {
                byte[] Part = new byte[MaxFileTransferSize];
                if (!ReadFile(FileH, ref Part, out len))
                {
                    ret = false;
                    break;
                }
                // A zero length from ReadFile marks the end of the file.
                if (len <= 0)
                {
                    break;
                }
                All.Add(Part);
                TotalLength += len;

                UpdateProgress(ProgressPos + len);

                Thread.Sleep(0);
            }

            if (!CloseFile(FileH))
            {
                return false;
            }

            // Each stored part is a full 200-byte buffer, so the copy length is capped by the
            // space left. For example, a 450-byte file takes 200, 200 and then min(200, 50) = 50
            // bytes.
            Content = new byte[TotalLength];
            TotalLength = 0;
            foreach (byte[] Part in All)
            {
                len = Math.Min(Part.Length, Content.Length - TotalLength);
                Array.Copy(Part, 0, Content, TotalLength, len);
                TotalLength += len;
            }

            return ret;
        }

        #endregion

        #region "File management functions"

        /// <summary>
        /// Combinable flags sent as the open request's argument. For example, Write | CreateAlways
        /// is sent as 10.
        /// </summary>
        [Flags()]
        public enum OpenFileMode
        {
            Read = 1,
            Write = 2,
            CreateNew = 4,
            CreateAlways = 8
        }


        /// <summary>
        /// On success, FileH is the handle from header byte 6, to be passed to ReadFile, WriteFile
        /// and CloseFile. It stays -1 if the request or the wait fails.
        /// </summary>
        private bool OpenFile(string cPath, OpenFileMode Mode, out int FileH)
        {
            FileH = -1;
            bool ret;

            //Send the request
            if (!MyK_WriteCommand(258, (int)Mode, cPath.Length + 1, System.Text.Encoding.ASCII.GetBytes(cPath + "\0"))) return false;

            //Wait for the response
            if (!WaitResponse(258)) return false;

            //Extract the result
            ret = (ReceiveBuffer[7] == 0); //Result
            FileH = ReceiveBuffer[6]; //File Handler

            //Remove the packet from the Buffer
            RemoveFromBuffer(12);

            return ret;
        }

        /// <summary>
        /// A negative handle means the open never produced one, so no request is sent.
        /// </summary>
        private bool CloseFile(int FileH)
        {
            if (FileH < 0)
            {
                return false;
            }

            //Send the request
            if (!MyK_WriteCommand(261, FileH, 0)) return false;

            //Wait for the response
            if (!WaitResponse(261)) return false;

            //Extract the result
            bool ret = (ReceiveBuffer[7] == 0); //Result

            //Remove the packet from the Buffer
            RemoveFromBuffer(12);

            return ret;
        }

        private bool WriteFile(int FileH, byte[] data)
        {
            if (FileH < 0)
            {
                return false;
            }

            //Send the request
            if (!MyK_WriteCommand(259, FileH, data.Length, data)) return false;

            //Wait for the response
            if (!WaitResponse(259)) return false;

            //Extract the result
            bool ret = (ReceiveBuffer[7] == 0); //Result

            //Remove the packet from the Buffer
            RemoveFromBuffer(12);

            return ret;
        }

        /// <summary>
        /// Asks for up to buff.Length bytes and copies the payload length reported in the reply
        /// into buff from offset 0. It returns true when the result code is zero, with len set to
        /// the byte count.
        /// </summary>
        private bool ReadFile(int FileH, ref byte[] buff, out int len)
        {
            len = 0;

            if (FileH < 0)
            {
                return false;
            }

            //Send the request
            if (!MyK_WriteCommand(260, FileH, buff.Length)) return false;

            //Wait for the response
            if (!WaitResponse(260)) return false;

            //Extract the result
            byte Ret = ReceiveBuffer[7];

            //Get the length
            len = (ReceiveBuffer[8] << 8) | ReceiveBuffer[9];

            //Get the content
            Array.Copy(ReceiveBuffer, 12, buff, 0, len);

            //Remove the packet from the Buffer
            RemoveFromBuffer(12 + len);

            return Ret == 0;
        }

        #endregion

        /// <summary>
        /// Splits at the last '/'. For example, "0:/a.bin" gives folder "0:" and name "a.bin". A
        /// separator at index 0, or none at all, yields -1, as does a name that is not found.
        /// </summary>
        private long GetFileSize(string cFileName)
        {
            int LastSepIndex = cFileName.LastIndexOf('/');
            if (LastSepIndex < 1)
            {
                return -1;
            }
            string BaseFolder = cFileName.Substring(0, LastSepIndex);
            string fName = cFileName.Substring(LastSepIndex + 1);

            List<DirEntryInfo> CurrentDir = GetDir(BaseFolder);

            foreach (DirEntryInfo DE in CurrentDir)
            {
                if (DE.Name == fName)
                {
                    return DE.Length;
                }
            }

            return -1;
        }

        /// <summary>
        /// Estimates total capacity as free space plus the sum of all file lengths, found by
        /// walking the disk from its root ("0:" for disk 0).
        /// </summary>
        public long GetDiskSize(int DiskID)
        {
            //Find free space
            long FreeSpace = GetFreeDiskSpace(DiskID);

            if (FreeSpace < 0)
            {
                return -1;
            }

            //Find Used space
            string cDiskPath = ((char)('0' + DiskID)) + ":";
            long UsedSpace = GetMyKFolderSize(cDiskPath);

            //Compute cluster roundup
            UsedSpace = ((UsedSpace + 1023) / 1024) * 1024;

            return UsedSpace + FreeSpace;
        }

        /// <summary>
        /// Adds file lengths recursively across the device folder tree. Every directory level costs
        /// one listing exchange.
        /// </summary>
        private long GetMyKFolderSize(string cPath)
        {
            long Ret = 0;

            //Check if it's a Dir
            foreach (DirEntryInfo DE in GetDir(cPath))
            {
                if (!DE.IsDirectory)
                {
                    Ret += DE.Length;
                }
                else
                {
                    Ret += GetMyKFolderSize(cPath + '/' + DE.Name);
                }
            }

            return Ret;
        }

        /// <summary>
        /// Local counterpart used for the progress total of CopyDirToMyK. A missing folder counts
        /// as 0 bytes.
        /// </summary>
        private long GetPCFolderSize(string cPath)
        {
            long Ret = 0;

            DirectoryInfo d = new DirectoryInfo(cPath);

            if (d.Exists)
            {
                //Check files
                string[] Files = Directory.GetFiles(cPath);

                foreach (string Name in Files)
                {
                    FileInfo fi = new FileInfo(Name);
                    Ret += fi.Length;
                }

                //Check Dirs
                string[] Folders = Directory.GetDirectories(cPath);

                foreach (string Name in Folders)
                {
                    Ret += GetPCFolderSize(Name);
                }
            }

            //Return the value in bytes
            return Ret;
        }

        /// <summary>
        /// Expects the firmware file in the given local folder, formats disk 0 and writes the file
        /// to its root, then sends the trigger. It then waits for the device to answer again before
        /// deleting the file and reading the version.
        /// </summary>
        public bool UpdateBios(string cBiosPath)
        {
            //Make the transfer
            string cBiosLocalFile = "mmimyk.bin";

            //Get content
            if (!File.Exists(cBiosPath + "\\" + cBiosLocalFile))
            {
                return false;
            }

            byte[] cBiosData = File.ReadAllBytes(cBiosPath + "\\" + cBiosLocalFile);

            //Format hard disk
            FormatDisk(0);

            //Send it to the device
            ProgressPos = 0;
            ProgressMax = cBiosData.Length;

            if (!WriteAllBytes2("0:/" + cBiosLocalFile, cBiosData))
            {
                return false;
            }

            //Send the "update bios" trigger message
            if (!SendUpdateBiosTrigger())
            {
                return false;
            }
            ProgressDescr = "Waiting reboot...";
            UpdateProgress(0);

            Thread.Sleep(1000);

            // From here the progress counts seconds instead of bytes: up to 40 polls one second
            // apart.
            ProgressMax = 40; //40s

            ProgressPos = 0;
            bool DeviceBack = false;
            while (ProgressPos++ < ProgressMax)
            {
                // A non-negative free-space reply is taken as the device being back after reboot.
                if (GetFreeDiskSpace(0) >= 0) //Device ok
                {
                    DeviceBack = true;
                    break;
                }
                else
                {
                    UpdateProgress(ProgressPos);
                    //Wait a second
                    Thread.Sleep(1000);
                }
            }

            //Delete the firmware file
            DeleteEntry("0:/" + cBiosLocalFile);

            //Parse new version
            ReadMyKVersion();

            UpdateProgress(long.MaxValue);

            // True only when the device answered within the polling window; the cleanup steps
            // above run either way.
            return DeviceBack;
        }

        /// <summary>
        /// Passing long.MaxValue ends an operation by setting the total to the idle marker instead
        /// of moving the position, so listeners then receive 0.
        /// </summary>
        private void UpdateProgress(long Pos)
        {
            if (Pos == long.MaxValue)
            {
                ProgressMax = long.MaxValue;
            }
            else
            {
                ProgressPos = Pos;
            }

            LandeTec.Utils.CallDelegateThreadSafeAsync(ReportProgress, ProgressPercent, ProgressDescr);
        }

        #region "Copy dir recursively from PC to MyK"

        /// <summary>
        /// Sets the progress total from the local folder's byte size, then mirrors it under
        /// cDestPath, creating folders on the device with '/' separators.
        /// </summary>
        public bool CopyDirToMyK(string cSourcePath, string cDestPath, bool Recurse = true)
        {
            if (!Directory.Exists(cSourcePath))
            {
                return false;
            }

            ProgressPos = 0;
            ProgressMax = GetPCFolderSize(cSourcePath);

            bool ret = CopyDirToMyK2(cSourcePath, cDestPath, Recurse);
            UpdateProgress(long.MaxValue);

            return ret;
        }

        private bool CopyDirToMyK2(string cSourcePath, string cDestPath, bool Recurse)
        {
            bool ret = true;

            //Create dir
            MakeDir(cDestPath);

            string[] Files = Directory.GetFiles(cSourcePath);
            foreach (string fileName in Files)
            {
                //Copy the bytes form the PC
                byte[] Content = File.ReadAllBytes(fileName);

                string cDestFile = cDestPath + '/' + Path.GetFileName(fileName);

                //Transfer the bytes in multiple messages to the MyK
                if (!WriteAllBytes2(cDestFile, Content))
                {
                    ret = false;
                    break;
                }
            }

            // Subfolders are processed only when every file at this level was written. The first
            // failure stops the remaining copies.
            if (ret && Recurse)
            {
                string[] Folders = Directory.GetDirectories(cSourcePath);
                foreach (string folderName in Folders)
                {
                    if (!CopyDirToMyK2(folderName, cDestPath + '/' + Path.GetFileName(folderName), true))
                    {
                        ret = false;
                        break;
                    }
                }
            }

            return ret;
        }

        #endregion

        #region "Copy dir recursively from MyK to PC"

        /// <summary>
        /// Sets the progress total from the device folder size, then rebuilds the tree locally,
        /// joining local paths with '\\'.
        /// </summary>
        public bool CopyDirToPC(string cSourcePath, string cDestPath, bool Recurse = true)
        {
            ProgressMax = GetMyKFolderSize(cSourcePath);
            ProgressPos = 0;
            bool ret = CopyDirToPC2(cSourcePath, cDestPath, Recurse);
            UpdateProgress(long.MaxValue);

            return ret;
        }

        private bool CopyDirToPC2(string cSourcePath, string cDestPath, bool Recurse)
        {
            bool ret = true;

            //Create dir
            Directory.CreateDirectory(cDestPath);

            //Enumerate files and folders
            foreach (DirEntryInfo DE in GetDir(cSourcePath))
            {
                // Every device entry name must resolve inside the destination folder before it is
                // used. Otherwise the whole copy stops and returns false.
                if (!IsPathInsideFolder(cDestPath, DE.Name))
                {
                    ret = false;
                    break;
                }

                if (DE.IsDirectory)
                {
                    if (Recurse)
                    {
                        if (!CopyDirToPC2(cSourcePath + '/' + DE.Name, cDestPath + '\\' + DE.Name, true))
                        {
                            ret = false;
                            break;
                        }
                    }
                }
                else
                {
                    //Read the file
                    byte[] Content;
                    // Each file is read fully into memory before it is written locally.
                    if (!ReadAllBytes2(cSourcePath + '/' + DE.Name, out Content))
                    {
                        ret = false;
                        break;
                    }

                    //Try to create a file in PC with the same name
                    try
                    {
                        File.WriteAllBytes(cDestPath + '\\' + DE.Name, Content);
                    }
                    catch
                    {
                        ret = false;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Resolves both paths fully and checks that the combined path starts with the folder plus
        /// a trailing separator, ignoring case. A name such as ".." fails this check, and path
        /// errors count as outside.
        /// </summary>
        private static bool IsPathInsideFolder(string cFolder, string cName)
        {
            try
            {
                string cRoot = Path.GetFullPath(cFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string cFull = Path.GetFullPath(cFolder + '\\' + cName);
                return cFull.StartsWith(cRoot, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
