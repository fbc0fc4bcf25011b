// Stand-in for the FreeImage .NET wrapper (FreeImageAPI): only the members PreviewGenerator
// and SnippetGenerator call, handing on to Debian's libfreeimage3 (libfreeimage.so.3).
// The callers hold bitmaps as 32-bit uint handles, 0 meaning none; native pointers are 64-bit
// here, so each handle is an entry in a table of native pointers, dropped on Unload and
// UnlockPage.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace FreeImageAPI
{
	/// <summary>
	/// Image formats, with the values of the C library's FREE_IMAGE_FORMAT.
	/// </summary>
	public enum FREE_IMAGE_FORMAT
	{
		FIF_UNKNOWN = -1,
		FIF_JPEG = 2,
		FIF_TIFF = 18,
		FIF_GIF = 25
	}

	/// <summary>
	/// Rescaling filters, with the values of the C library's FREE_IMAGE_FILTER.
	/// </summary>
	public enum FREE_IMAGE_FILTER
	{
		FILTER_BOX = 0
	}

	/// <summary>
	/// Flags for Load, Save and OpenMultiBitmap; Default lets each plugin use its own default.
	/// </summary>
	public enum LoadSaveFlags
	{
		Default = 0
	}

	public class FreeImage
	{
		private const string dllName = "libfreeimage.so.3";

		#region Handle table

		private static Hashtable handles = new Hashtable();
		private static uint lastHandle = 0;

		/// <summary>
		/// Gives a native pointer a handle; a null pointer gives 0.
		/// </summary>
		private static uint AddHandle(IntPtr ptr)
		{
			if (ptr == IntPtr.Zero)
				return 0;
			lock (handles)
			{
				do
				{
					lastHandle++;
				} while (lastHandle == 0 || handles.ContainsKey(lastHandle));
				handles[lastHandle] = ptr;
				return lastHandle;
			}
		}

		/// <summary>
		/// The native pointer of a handle; 0 and unknown handles give null.
		/// </summary>
		private static IntPtr Ptr(uint handle)
		{
			lock (handles)
			{
				object ptr = handles[handle];
				return ptr == null ? IntPtr.Zero : (IntPtr)ptr;
			}
		}

		private static void RemoveHandle(uint handle)
		{
			lock (handles)
			{
				handles.Remove(handle);
			}
		}

		#endregion

		#region Native calls

		[DllImport(dllName, EntryPoint = "FreeImage_GetFileType")]
		private static extern FREE_IMAGE_FORMAT NativeGetFileType(string filename, int size);

		[DllImport(dllName, EntryPoint = "FreeImage_Load")]
		private static extern IntPtr NativeLoad(FREE_IMAGE_FORMAT fif, string filename, int flags);

		[DllImport(dllName, EntryPoint = "FreeImage_Save")]
		private static extern bool NativeSave(FREE_IMAGE_FORMAT fif, IntPtr dib, string filename, int flags);

		[DllImport(dllName, EntryPoint = "FreeImage_Unload")]
		private static extern void NativeUnload(IntPtr dib);

		[DllImport(dllName, EntryPoint = "FreeImage_MakeThumbnail")]
		private static extern IntPtr NativeMakeThumbnail(IntPtr dib, int max_pixel_size, bool convert);

		[DllImport(dllName, EntryPoint = "FreeImage_OpenMultiBitmap")]
		private static extern IntPtr NativeOpenMultiBitmap(FREE_IMAGE_FORMAT fif, string filename, bool create_new, bool read_only, bool keep_cache_in_memory, int flags);

		[DllImport(dllName, EntryPoint = "FreeImage_GetPageCount")]
		private static extern int NativeGetPageCount(IntPtr bitmap);

		[DllImport(dllName, EntryPoint = "FreeImage_LockPage")]
		private static extern IntPtr NativeLockPage(IntPtr bitmap, int page);

		[DllImport(dllName, EntryPoint = "FreeImage_UnlockPage")]
		private static extern void NativeUnlockPage(IntPtr bitmap, IntPtr page, bool changed);

		[DllImport(dllName, EntryPoint = "FreeImage_GetBPP")]
		private static extern uint NativeGetBPP(IntPtr dib);

		[DllImport(dllName, EntryPoint = "FreeImage_GetWidth")]
		private static extern uint NativeGetWidth(IntPtr dib);

		[DllImport(dllName, EntryPoint = "FreeImage_GetHeight")]
		private static extern uint NativeGetHeight(IntPtr dib);

		[DllImport(dllName, EntryPoint = "FreeImage_ConvertTo8Bits")]
		private static extern IntPtr NativeConvertTo8Bits(IntPtr dib);

		[DllImport(dllName, EntryPoint = "FreeImage_Rescale")]
		private static extern IntPtr NativeRescale(IntPtr dib, int dst_width, int dst_height, FREE_IMAGE_FILTER filter);

		[DllImport(dllName, EntryPoint = "FreeImage_Copy")]
		private static extern IntPtr NativeCopy(IntPtr dib, int left, int top, int right, int bottom);

		#endregion

		/// <summary>
		/// The format of a file, found from its first bytes; FIF_UNKNOWN if none fits.
		/// </summary>
		public static FREE_IMAGE_FORMAT GetFileType(string filename, int size)
		{
			return NativeGetFileType(filename, size);
		}

		public static uint Load(FREE_IMAGE_FORMAT fif, string filename, int flags)
		{
			return AddHandle(NativeLoad(fif, filename, flags));
		}

		public static bool Save(FREE_IMAGE_FORMAT fif, uint dib, string filename, int flags)
		{
			return NativeSave(fif, Ptr(dib), filename, flags);
		}

		public static void Unload(uint dib)
		{
			IntPtr ptr = Ptr(dib);
			RemoveHandle(dib);
			if (ptr != IntPtr.Zero)
				NativeUnload(ptr);
		}

		/// <summary>
		/// A copy scaled so that its longer side is max_pixel_size.
		/// </summary>
		public static uint MakeThumbnail(uint dib, int max_pixel_size, bool convert)
		{
			return AddHandle(NativeMakeThumbnail(Ptr(dib), max_pixel_size, convert));
		}

		public static uint OpenMultiBitmap(FREE_IMAGE_FORMAT fif, string filename, bool create_new, bool read_only, bool keep_cache_in_memory, int flags)
		{
			return AddHandle(NativeOpenMultiBitmap(fif, filename, create_new, read_only, keep_cache_in_memory, flags));
		}

		public static int GetPageCount(uint bitmap)
		{
			return NativeGetPageCount(Ptr(bitmap));
		}

		/// <summary>
		/// The page (0-based) of a multi-page bitmap, until UnlockPage gives it back.
		/// </summary>
		public static uint LockPage(uint bitmap, int page)
		{
			return AddHandle(NativeLockPage(Ptr(bitmap), page));
		}

		public static void UnlockPage(uint bitmap, uint page, bool changed)
		{
			IntPtr ptr = Ptr(page);
			RemoveHandle(page);
			if (ptr != IntPtr.Zero)
				NativeUnlockPage(Ptr(bitmap), ptr, changed);
		}

		public static uint GetBPP(uint dib)
		{
			return NativeGetBPP(Ptr(dib));
		}

		public static uint GetWidth(uint dib)
		{
			return NativeGetWidth(Ptr(dib));
		}

		public static uint GetHeight(uint dib)
		{
			return NativeGetHeight(Ptr(dib));
		}

		public static uint ConvertTo8Bits(uint dib)
		{
			return AddHandle(NativeConvertTo8Bits(Ptr(dib)));
		}

		public static uint Rescale(uint dib, int dst_width, int dst_height, FREE_IMAGE_FILTER filter)
		{
			return AddHandle(NativeRescale(Ptr(dib), dst_width, dst_height, filter));
		}

		/// <summary>
		/// The part of a bitmap from left, top up to (not including) right, bottom.
		/// </summary>
		public static uint Copy(uint dib, int left, int top, int right, int bottom)
		{
			return AddHandle(NativeCopy(Ptr(dib), left, top, right, bottom));
		}
	}
}
