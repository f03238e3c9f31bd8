using System;

namespace ICSharpCode.SharpZipLib.Zip
{
    /// <summary>
    /// This class contains compression methods supported by this library
    /// </summary>
    public enum CompressionMethod
    {
        /// <summary>
        /// The file is stored using no compression
        /// </summary>
        Stored            = 0,
        
        /// <summary>
        /// The file is Deflated.
        /// </summary>
        Deflated          = 8,

        /// <summary>
        /// File is compressed using Enhanced Deflater.
        /// </summary>
        Deflate64         = 9,

        /// <summary>
        /// The file is BZip2 compressed.
        /// </summary>
        BZip2          = 11,

        /// <summary>
        /// An AES Encrypted entry.
        /// </summary>
        WinZipAES          = 99,
    }

    /// <summary>
    /// Defines internal values used for processing handling of Zip64 options
    /// within a <see cref="ZipOutputStream">ZipOutputStream</see>
    /// </summary>
   public enum UseZip64
   {
        /// <summary>
        /// Zip64 extensions will never be used.
        /// This option is used for compatability when interfacing with older programs.
        /// </summary>
        Off,

        /// <summary>
        /// Zip64 extensions are always used.
        /// </summary>
        On,

        /// <summary>
        /// If required Zip64 extensions are used.
        /// </summary>
        Dynamic,
    }

    /// <summary>
    /// Operational test to be applied to Zip files.
    /// </summary>
    /// <seealso cref="ZipFile.TestArchive(bool, TestStrategy, ZipTestResultHandler)">TestArchive</seealso>
    public enum TestStrategy
    {
        /// <summary>
        /// Find the first error only
        /// </summary>
        FindFirstError,

        /// <summary>
        /// Find all possible errors.
        /// </summary>
        FindAllErrors,
    }

    /// <summary>
    /// Status returned returned by <see cref="ZipTestResultHandler">test result handler</see> during <see cref="ZipFile.TestArchive(bool, TestStrategy, ZipTestResultHandler)">testing</see>.
    /// </summary>
    public enum TestOperation
    {
        /// <summary>
        /// Setting up testing.
        /// </summary>
        Initialising,

        /// <summary>
        /// A test on an <see cref="ZipEntry"/> is starting
        /// </summary>
        EntryHeader,

        /// <summary>
        /// A test on an <see cref="ZipEntry"/>'s data is starting
        /// </summary>
        EntryData,

        /// <summary>
        /// A test on an <see cref="ZipEntry"/> has completed.
        /// </summary>
        EntryComplete,

        /// <summary>
        /// Running miscelaneous tests
        /// </summary>
        MiscellaneousTests,

        /// <summary>
        /// Testing is complete
        /// </summary>
        Complete,
    }

    /// <summary>
    /// The operation in progress reported by a <see cref="ZipFile.ZipUpdate"/> during update operations.
    /// </summary>
    public enum FileUpdateMode
    {
        /// <summary>
        /// Files are updated by creating a copy of the original file and updating the  temporary file before replacing the original.
        /// This is the default behaviour and is most safe..
        /// </summary>
        Safe,

        /// <summary>
        /// Files are updated directly without creating a copy.
        /// </summary>
        Direct,
    }

    /// <summary>
    /// Identifies the encryption algorithm used for an entry
    /// </summary>
    public enum EncryptionAlgorithm
    {
        /// <summary>
        /// No encryption has been used.
        /// </summary>
        None = 0,

        /// <summary>
        /// Encrypted using PKZIP 2.0 or 'classic' encryption.
        /// </summary>
        PkzipClassic = 1,

        /// <summary>
        /// DES encryption has been used.
        /// </summary>
        Des = 0x6601,

        /// <summary>
        /// RC2 encryption has been used for encryption.
        /// </summary>
        RC2 = 0x6602,

        /// <summary>
        /// Triple DES encryption with 168 bit keys has been used for this entry.
        /// </summary>
        TripleDes168 = 0x6603,

        /// <summary>
        /// Triple DES with 112 bit keys has been used for this entry.
        /// </summary>
        TripleDes112 = 0x6609,

        /// <summary>
        /// AES 128 has been used for encryption.
        /// </summary>
        Aes128 = 0x660e,

        /// <summary>
        /// AES 192 has been used for encryption.
        /// </summary>
        Aes192 = 0x660f,

        /// <summary>
        /// AES 256 has been used for encryption.
        /// </summary>
        Aes256 = 0x6610,

        /// <summary>
        /// RC2 corrected has been used for encryption.
        /// </summary>
        RC2Corrected = 0x6702,

        /// <summary>
        /// Blowfish has been used for encryption.
        /// </summary>
        Blowfish = 0x6720,

        /// <summary>
        /// Twofish has been used for encryption.
        /// </summary>
        Twofish = 0x6721,

        /// <summary>
        /// RC4 has been used for encryption.
        /// </summary>
        RC4 = 0x6801,

        /// <summary>
        /// An unknown algorithm has been used for encryption.
        /// </summary>
        Unknown = 0xffff,
    }

    /// <summary>
    /// Defines the contents of the general bit flags field for an archive entry.
    /// </summary>
    [Flags]
    public enum GeneralBitFlags
    {
        /// <summary>
        /// Bit 0 if set indicates that the file is encrypted
        /// </summary>
        Encrypted       = 0x0001,

        /// <summary>
        /// Bits 1 and 2 - Two bits defining the compression method (only for Method 6 Imploding and 8, 9 Deflating)
        /// </summary>
        Method          = 0x0006, // 2 bits

        /// <summary>
        /// Bit 3 if set indicates a trailing data descriptor is appended to the entry data
        /// </summary>
        Descriptor      = 0x0008,
        
        /// <summary>
        /// Bit 4 is reserved for use with method 8 for enhanced deflation.
        /// </summary>
        ReservedPKware4  = 0x0010,

        /// <summary>
        /// Bit 5 if set indicates the file contains Pkzip compressed patched data.
        /// Requires version 2.7 or greater.
        /// </summary>
        Patched         = 0x0020,

        /// <summary>
        /// Bit 6 if set indicates strong encryption has been used for this entry.
        /// </summary>
        StrongEncryption= 0x0040,

        /// <summary>
        /// Bit 7 is currently unused
        /// </summary>
        Unused7         = 0x0080,

        /// <summary>
        /// Bit 8 is currently unused
        /// </summary>
        Unused8         = 0x0100,

        /// <summary>
        /// Bit 9 is currently unused
        /// </summary>
        Unused9         = 0x0200,

        /// <summary>
        /// Bit 10 is currently unused
        /// </summary>
        Unused10        = 0x0400,

        /// <summary>
        /// Bit 11 if set indicates the filename and
        /// comment fields for this file must be encoded using UTF-8.
        /// </summary>
        UnicodeText     = 0x0800,
        
        /// <summary>
        /// Bit 12 is documented as being reserved by PKware for enhanced compression.
        /// </summary>
        EnhancedCompress= 0x1000,

        /// <summary>
        /// Bit 13 if set indicates that values in the local header are masked to hide
        /// their actual values, and the central directory is encrypted.
        ///
        /// Used when encrypting the central directory contents.
        /// </summary>
        HeaderMasked    = 0x2000,

        /// <summary>
        /// Bit 14 is documented as being reserved for use by PKware
        /// </summary>
        ReservedPkware14 = 0x4000,

        /// <summary>
        /// Bit 15 is documented as being reserved for use by PKware
        /// </summary>
        ReservedPkware15 = 0x8000       
    }

    /// <summary>
    /// Constants that identify the versions of PKZip or Unix operating system that CreatorVersion and VersionMadeBy represent.
    /// Original Dos values are still used in archives that made with Windows potentially due to backwards compatability concerns.
    /// </summary>
    public enum HostSystemID
    {
        /// <summary>
        /// Windows Dos based/Pkzip version is held in high byte
        /// </summary>
        Msdos           = 0,

        /// <summary>
        /// Amiga based/Pkzip version is held in high byte
        /// </summary>
        Amiga     = 1,

        /// <summary>
        /// OpenVms based/Pkzip version is held in high byte
        /// </summary>
        OpenVms   = 2,

        /// <summary>
        /// Unix/Pkzip version is held in high byte
        /// </summary>
        Unix            = 3,

        /// <summary>
        /// VMCms/Pkzip version is held in high byte
        /// </summary>
        VMCms   = 4,

        /// <summary>
        /// Atari based/Pkzip version is held in high byte
        /// </summary>
        AtariST         = 5,
        
        /// <summary>
        /// OS2 based/Pkzip version is held in high byte
        /// </summary>
        OS2             = 6,

        /// <summary>
        /// OSX based/Pkzip version is held in high byte
        /// </summary>
        Macintosh       = 7,

        /// <summary>
        /// Z-System based/Pkzip version is held in high byte
        /// </summary>
        ZSystem   = 8,

        /// <summary>
        /// CPM based/Pkzip version is held in high byte
        /// </summary>
        Cpm             = 9,

        /// <summary>
        /// Windows NTFS based/Low byte is version made by
        /// </summary>
        WindowsNT       = 10,

        /// <summary>
        /// MVS based/Pkzip version is held in high byte
        /// </summary>
        MVS = 11,

        /// <summary>
        /// VSE based/Pkzip version is held in high byte
        /// </summary>
        Vse = 12,

        /// <summary>
        /// Acorn Risc based/Pkzip version is held in high byte
        /// </summary>
        AcornRisc = 13,

        /// <summary>
        /// VFAT based/Pkzip version is held in high byte
        /// </summary>
        Vfat = 14,

        /// <summary>
        /// Alternate MVS/Pkzip version is held in high byte
        /// </summary>
        AlternateMvs = 15,

        /// <summary>
        /// BeOS based/Pkzip version is held in high byte
        /// </summary>
        BeOS     = 16,

        /// <summary>
        /// Tandem based/Pkzip version is held in high byte
        /// </summary>
        Tandem = 17,

        /// <summary>
        /// OS400 based/Pkzip version is held in high byte
        /// </summary>
        OS400 = 18,

        /// <summary>
        /// OSX/Darwin based/Pkzip version is held in high byte
        /// </summary>
        OSX = 19,

        /// <summary>
        /// WinZip AES based/<see cref="CompressionMethod.WinZipAES"/> is used for the compression method
        /// </summary>
        WinZipAES = 99,        
	}
}
