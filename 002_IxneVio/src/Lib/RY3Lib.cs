/*
 * Exposes functions exported by the native Rockey3.dll as static extern methods through P/Invoke,
 * each returning a UInt32 whose meaning the native library defines. RY3_Find takes a vendor ID
 * string and reports a count by reference. RY3_Open takes an index and writes a handle by
 * reference, and every other function takes that handle as its first argument. Nothing on the
 * managed side checks results or holds state, so callers deal with return values and buffer sizes
 * themselves.
 */
using System;
using System.Runtime.InteropServices; 

 namespace IxneVio.Lib
{
      

 	/// <summary>
 	///  RY3AF算法封装.
 	/// </summary>
 	public class RY3Lib
 	{
 
 		/// <summary>
 		/// No EntryPoint is given, so the exported name is taken from the method name; the byte
 		/// array is pinned and passed as a pointer, so any native writes into pInBuf are visible
 		/// after the call.
 		/// </summary>
 		[DllImport("Rockey3.dll")]
 		public static extern  UInt32 RY3_3DES(UInt32 handle, int kid, int flag, byte[] pInBuf , int len); 
 
 		[DllImport("Rockey3.dll")]
 		public static extern  UInt32 RY3_ChangeDevPin(UInt32 handle, string pOldPin, string pNewPin, int TryCount); 
 
 		/// <summary>
 		/// The bool marshals as a four-byte Win32 BOOL by default.
 		/// </summary>
 		[DllImport("Rockey3.dll")]
 		public static extern  UInt32 RY3_Close(UInt32 hHandle, bool bIsReset); 
 
 		[DllImport("Rockey3.dll")]
 		public static extern  UInt32 RY3_CreateFile(UInt32 handle, UInt16 FileID, int Size, int Type); 
 
 		[DllImport("Rockey3.dll")]
 		public static extern  UInt32 RY3_EraseAllFile(UInt32 handle); 
 
 		/// <summary>
 		/// pOutBuf must be allocated by the caller; pOutSize is passed by reference so the native
 		/// side can report a size back.
 		/// </summary>
 		[DllImport("Rockey3.dll")]
 		public static extern  UInt32 RY3_ExecuteFile(UInt32 handle, UInt16 FileID, byte[] pInBuf, int InSize, byte[] pOutBuf, ref int pOutSize); 
 
		  /// <summary>
		  /// EntryPoint here equals the method name, so it behaves the same as omitting it; strings
		  /// default to ANSI marshaling.
		  /// </summary>
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_Find")]
		  public static extern UInt32 RY3_Find(String strVendorID, ref int iCount);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_GenRandom")]
		  public static extern UInt32 RY3_GenRandom(UInt32 handle, int len_need, byte[] pOutbuf);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_GenRsaKey")]
		  public static extern UInt32 RY3_GenRsaKey(UInt32 handle, int kid, byte[] pPubBakup, byte[] pPriBakup);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_GenUpdatePacket")]
		  public static extern UInt32 RY3_GenUpdatePacket(UInt32 handle, string pLicSN, int type, int kid_offset, byte[] pbuf, int len, byte[] pUPubKey, byte[] pOutData, ref int pOutLen);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_GetFreeSize")]
		  public static extern UInt32 RY3_GetFreeSize(UInt32 handle, ref int pSize);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_GetHardID")]
		  public static extern UInt32 RY3_GetHardID(UInt32 handle, byte[] pbuf);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_LEDControl")]
		  public static extern UInt32 RY3_LEDControl(UInt32 handle, int flag);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_MD5")]
		  public static extern UInt32 RY3_MD5(UInt32 handle, byte[] pBuf, int len, byte[] pMD5);
 
		  /// <summary>
		  /// The handle is written through the ref parameter; the other methods take it by value.
		  /// </summary>
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_Open")]
		  public static extern UInt32 RY3_Open(ref UInt32 hHandle, int iIndex);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_PrivateDecrypt")]
		  public static extern UInt32 RY3_PrivateDecrypt(UInt32 handle, int kid, byte[] pBuf, int len);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_PublicEncrypt")]
		  public static extern UInt32 RY3_PublicEncrypt(UInt32 handle, int kid, byte[] pBuf, int len);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_Read")]
		  public static extern UInt32 RY3_Read(UInt32 handle, int offset, byte[] pOutbuf, int len);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_ReadShare")]
		  public static extern UInt32 RY3_ReadShare(UInt32 handle, int offset, byte[] pbuf, int len);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_Set3DESKey")]
		  public static extern UInt32 RY3_Set3DESKey(UInt32 handle, int kid, byte[] pKey);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_SetRsaKey")]
		  public static extern UInt32 RY3_SetRsaKey(UInt32 handle, int kid, byte[] pPubKey, byte[] pPriKey);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_SetVendorID")]
		  public static extern UInt32 RY3_SetVendorID(UInt32 handle, string pSeed, int len, byte[] pOutVendorID);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_SHA1")]
		  public static extern UInt32 RY3_SHA1(UInt32 handle, byte[] pBuf, int len, byte[] pSHA1);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_Update")]
		  public static extern UInt32 RY3_Update(UInt32 handle, byte[] pbuf, int len);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_VendorWrite")]
		  public static extern UInt32 RY3_VendorWrite(UInt32 handle, int offset, byte[] pInbuf, int len);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_VerifyDevPin")]
		  public static extern UInt32 RY3_VerifyDevPin(UInt32 handle, string pInPin, ref int pRemainCount);
 
		  /// <summary>
		  /// Unlike VendorWrite and WriteShare, the input is a string, marshaled as a
		  /// null-terminated ANSI copy, with len passed separately.
		  /// </summary>
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_Write")]
		  public static extern UInt32 RY3_Write(UInt32 handle, int offset, string pInbuf, int len);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_WriteFile")]
		  public static extern UInt32 RY3_WriteFile(UInt32 handle, UInt16 FileID, int offset, byte[] pbuf, int Size);
 
		  [DllImport("Rockey3.dll", EntryPoint = "RY3_WriteShare")]
		  public static extern UInt32 RY3_WriteShare(UInt32 handle, int offset, byte[] pbuf, int len);
	}
}
