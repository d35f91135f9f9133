/*
 * Shares a named block of memory between processes through a Windows file mapping, guarded by a
 * named mutex called the same name plus "_mutex". CreateSharedMemory opens or creates both, and
 * the process that creates the mapping zeroes it. Each attaching process updates an attach count
 * at offset 0; the data size sits at offset 4 of an 8-byte header. The typed Read and Write
 * helpers address the data area after that header, and callers bracket related accesses with
 * LockRW and UnLock to make them atomic across processes. Free undoes the attach and releases the
 * handles, and also runs from the finalizer.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;


namespace LandeTec
{
    public class TSharedMemory
    {
        //Shared MEMORY class

        //Private Members
        private IntPtr lpvMem = IntPtr.Zero;      // pointer to shared memory 
        /// <summary>
        /// Non-zero while attached; isConnected, GetMaxSize, GetAttachedProcesses and Free all use
        /// it as the test for being attached.
        /// </summary>
        private IntPtr hMapObject = IntPtr.Zero;  //FileMapping Handler
        /// <summary>
        /// Data-area size in bytes, not counting the header; after attaching to an existing mapping
        /// it holds the size the creating process stored, not the one this process asked for.
        /// </summary>
        private int MaxSize;
        private UnmanagedMutex Mutex = new UnmanagedMutex();
        /// <summary>
        /// Bytes before the data area: an Int32 attach count at offset 0 and an Int32 data size at
        /// offset 4.
        /// </summary>
        private const int TSharedMemoryHeaderSize = 8;
        private const int ERROR_ALREADY_EXISTS = 183;
        private const int FILE_MAP_WRITE = 0x0002;

        //Import Windows API 

        [DllImport("kernel32", EntryPoint = "CreateFileMapping", CharSet = CharSet.Auto, SetLastError = true)] //CreateFileMapping
        static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpAttributes, int flProtect, int dwMaximumSizeLow, int dwMaximumSizeHigh, string lpName);

        [DllImport("kernel32", EntryPoint = "MapViewOfFile", SetLastError = true)] // MapViewOfFile
        static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, int dwDesiredAccess, int dwFileOffsetHigh, int dwFileOffsetLow, int dwNumBytesToMap);

        [DllImport("kernel32", EntryPoint = "UnmapViewOfFile", SetLastError = true)] // UnmapViewOfFile
        static extern bool UnmapViewOfFile(IntPtr lpBaseAddress);

        [DllImport("kernel32", EntryPoint = "CloseHandle", SetLastError = true)] // CloseHandle
        static extern bool CloseHandle(IntPtr handle);


        //PUBLIC	
        ~TSharedMemory()
        {
            Free();
        }

        public bool isConnected()
        {
            return hMapObject != IntPtr.Zero;
        }

        public void CreateSharedMemory( string cName, int iSize )	//create shared memory 
        {
            // Detaches from any earlier mapping first, so a second call moves the object to the
            // new name instead of keeping two views.
            Free();
            MaxSize = iSize;
            // The mapping is made header-plus-data long, e.g. a request for 100 bytes creates a
            // 108-byte mapping.
            iSize = iSize + TSharedMemoryHeaderSize; // put for future
            Mutex.Create( cName + "_mutex", false );
            // Holding the mutex from before creation until the attach count is written stops two
            // processes from both seeing themselves as first, or losing an increment.
            LockRW();
            //Create the new shared memory
            hMapObject = CreateFileMapping( new IntPtr( -1 ), IntPtr.Zero, 0x4, 0, iSize, cName );
            if (hMapObject != IntPtr.Zero)
            {
                //Check if the share memory was already open
                bool first = (Marshal.GetLastWin32Error() != ERROR_ALREADY_EXISTS);

                //Map the new shared memory and lock it for this instance
                lpvMem = MapViewOfFile( hMapObject, FILE_MAP_WRITE, 0, 0, 0 );
                if (lpvMem != IntPtr.Zero)
                {
                    int iNowAttached = 0;
                    if (first)
                    {  //If first initialize the memory 
                        // Zeroes header and data, then records the size; e.g. the creator asks for
                        // 100, a second process asks for 50 and still ends up with MaxSize 100
                        // read from offset 4.
                        for (int i = 0; i < iSize; i++) Marshal.WriteByte( lpvMem, i, 0 );
                        Marshal.WriteInt32( lpvMem, 4, MaxSize );
                    }
                    else
                    { //Else read it! 
                        iNowAttached = GetAttachedProcesses();
                        MaxSize = Marshal.ReadInt32( lpvMem, 4 );
                    }
                    // The creator writes 1; each later attach adds one to the count it read.
                    iNowAttached++;
                    Marshal.WriteInt32( lpvMem, 0, iNowAttached );
                }
            }
            UnLock();
        }

        public void Free() //Free allocate memory
        {
            // Quick exit without touching the mutex when nothing is attached; the test is repeated
            // below under the lock.
            if (hMapObject == IntPtr.Zero)
            {
                return;
            }
            LockRW();

            if (hMapObject == IntPtr.Zero)
            {
                UnLock();
                return;
            }

            //Unallocate and close the mapping
            int iNowAttached = GetAttachedProcesses();
            // Removes this process from the shared count while the view is still mapped and
            // writable.
            iNowAttached--;          // One less Attaached Process	
            Marshal.WriteInt32( lpvMem, 0, iNowAttached );               // Save
            iNowAttached = GetAttachedProcesses();

            //Free and Close Handle 
            UnmapViewOfFile( lpvMem ); 	  //Free memory
            CloseHandle( hMapObject );    //Close handle
            hMapObject = IntPtr.Zero;

            // The lock is released before the mutex handle is dropped so the other processes are
            // not left waiting on it.
            UnLock();

            Mutex.Free();
        }

        public int GetMaxSize()
        {
            if (hMapObject == IntPtr.Zero) return 0;
            return MaxSize;
        }

        /// <summary>
        /// Reads the live count from the header, so it reflects attaches and frees by every
        /// process, not just this one.
        /// </summary>
        public int GetAttachedProcesses() //Return attached processes
        {
            if (hMapObject == IntPtr.Zero) return 0;
            return Marshal.ReadInt32( lpvMem, 0 );
        }
        /// <summary>
        /// Blocks with no timeout until the named mutex is owned; each call must be matched by
        /// UnLock on the same thread, because a Windows mutex can only be released by its owning
        /// thread.
        /// </summary>
        public void LockRW()
        {
            Mutex.Lock();
        }

        public void UnLock()
        {
            Mutex.Release();
        }

        /// <summary>
        /// Addresses are offsets into the data area, so 0 is the first byte after the header;
        /// callers keep iAddr plus the value width within GetMaxSize, e.g. ReadInt32(96) is the
        /// last whole Int32 of a 100-byte area.
        /// </summary>
        public int ReadInt32( int iAddr ) { return Marshal.ReadInt32( lpvMem, TSharedMemoryHeaderSize + iAddr ); }
        public Int16 ReadInt16( int iAddr ) { return Marshal.ReadInt16( lpvMem, TSharedMemoryHeaderSize + iAddr ); }
        public sbyte ReadInt8( int iAddr ) { return (sbyte)ReadUInt8( iAddr ); }
        /// <summary>
        /// The unsigned readers reinterpret the signed bits, e.g. a stored Int16 of -1 reads back
        /// as 65535 from ReadUInt16.
        /// </summary>
        public uint ReadUInt32( int iAddr ) { return (uint)ReadInt32( iAddr ); }
        public UInt16 ReadUInt16( int iAddr ) { return (UInt16)ReadInt16( iAddr ); }
        public byte ReadUInt8( int iAddr ) { return Marshal.ReadByte( lpvMem, TSharedMemoryHeaderSize + iAddr ); }
        public void WriteInt32( int iAddr, int iVal ) { Marshal.WriteInt32( lpvMem, TSharedMemoryHeaderSize + iAddr, iVal ); }
        /// <summary>
        /// Only the low 16 bits are stored, e.g. 70000 is written as 4464.
        /// </summary>
        public void WriteInt16( int iAddr, int iVal ) { Marshal.WriteInt16( lpvMem, TSharedMemoryHeaderSize + iAddr, (Int16)iVal ); }
        public void WriteInt8( int iAddr, int iVal ) { WriteUInt8( iAddr, (byte)iVal ); }
        public void WriteUInt32( int iAddr, uint iVal ) { WriteInt32( iAddr, (int)iVal ); }
        public void WriteUInt16( int iAddr, int iVal ) { WriteInt16( iAddr, (Int16)iVal ); }
        public void WriteUInt8( int iAddr, int iVal ) { Marshal.WriteByte( lpvMem, TSharedMemoryHeaderSize + iAddr, (byte)iVal ); }

    }


    /// <summary>
    /// Thin wrapper over a named Windows mutex, so separate processes that use the same name share
    /// one lock.
    /// </summary>
    internal class UnmanagedMutex
    {
        // This class exposes SystemMutex.
        // This class is the closest parallel to Mutex, but uses
        // the underlying Windows Mutex directly.
        // The handle is unmanaged

        private SafeWaitHandle handleValue;

        [DllImport("kernel32", EntryPoint = "CloseHandle", SetLastError = true)] // CloseHandle
        static extern bool CloseHandle(IntPtr handle);

        [DllImport("kernel32.dll", EntryPoint = "CreateMutex", CharSet = CharSet.Unicode)]
        private static extern SafeWaitHandle CreateMutex(
                                             IntPtr lpMutexAttributes,
                                             bool bInitialOwner,
                                             string lpName);

        [DllImport("kernel32.dll")]
        private static extern bool ReleaseMutex(SafeWaitHandle hMutex);

        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        internal extern static uint WaitForSingleObject(IntPtr hHandle, int dwMilliseconds);

        ~UnmanagedMutex()
        {
            Free();
        }

        /// <summary>
        /// With a name already in use, CreateMutex opens the existing mutex instead of making a new
        /// one; iLock true asks for the caller to own it at once.
        /// </summary>
        public void Create( string cName, bool iLock )
        {
            // A null or empty name throws, so every mutex made here is named.
            if (cName == null || cName.Length == 0) throw new System.ArgumentNullException( "nameValue" );
            Free();
            handleValue = CreateMutex( IntPtr.Zero, iLock, cName );
            if (handleValue.IsInvalid)
            {
                Marshal.ThrowExceptionForHR( Marshal.GetHRForLastWin32Error() );
            }
        }

        public void Release()
        {
            if (handleValue != null) ReleaseMutex( handleValue );
        }

        public void Lock()
        {
            if (handleValue != null && !handleValue.IsInvalid)
            {
                // A timeout of -1 waits with no limit.
                WaitForSingleObject( handleValue.DangerousGetHandle(), -1 );
            }
        }

        /// <summary>
        /// Releases once before dropping the handle reference, so a lock held by this thread is
        /// given up when the object is freed or re-created.
        /// </summary>
        public void Free()
        {
            Release();
            if (handleValue != null) handleValue = null;
        }

    }
}
