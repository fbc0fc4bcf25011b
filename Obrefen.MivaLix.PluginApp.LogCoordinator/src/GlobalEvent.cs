using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Obrefen.MivaLix.PluginApp.LogCoordinator
{
	/// <summary>
	/// A set of static routines used to control global events.
	/// 
	/// Concept of operations:
	/// Each application that is shared between managed and unmanaged code should create and retain an instance of this class. 
	/// Each instance must have a name unique from all other instances. NOTE: Global name spaces such as this need a special
	/// prefix to operate between users. To work around this deficiency, simply use the Global\ prefix for all event objects
	/// created as global
	/// </summary>
	public class GlobalEvent
	{
		// Useful globals and imports
		[Flags]
		public enum SecurityDescriptorControlFlags : ushort {
			SE_OWNER_DEFAULTED = 0x0001,     // The security identifier for the object's owner or processes owner
			SE_GROUP_DEFAULTED = 0x0002,     // The security identifier for the object's group or processes group
			SE_DACL_PRESENT    = 0x0004,     // The discretionary ACL is valid
			SE_DACL_DEFAULTED  = 0x0008,     // The ACL pointed to by the discretionary ACL pointer was specified by a process default mechanism
			SE_SACL_PRESENT    = 0x0010,     // The system ACL is valid
			SE_SACL_DEFAULTED  = 0x0020,     // The ACL pointed to by the system ACL pointer was specified by a process default mechanism
			SE_DACL_AUTO_INHERIT_REQ = 0x0100, // For CreateSecurityDescriptor() only -- automatically inherits the DACL attribute for an object
			SE_SACL_AUTO_INHERIT_REQ = 0x0200, // For CreateSecurityDescriptor() only -- automatically inherits the SACL attribute for an object
			SE_DACL_AUTO_INHERITED   = 0x0400, // For SetSecurityDescriptorControl()
			SE_SACL_AUTO_INHERITED   = 0x0800, // For SetSecurityDescriptorControl()
			SE_DACL_PROTECTED = 0x1000,     // For SetSecurityDescriptorControl()
			SE_SACL_PROTECTED = 0x2000,      // For SetSecurityDescriptorControl()
			SE_RM_CONTROL_VALID = 0x4000, // The SBZ1 field of SECURITY_DESCRIPTOR structure contains a resource manager control bit
			SE_SELF_RELATIVE = 0x8000           // The security descriptor is in the self-relative form
		};
		
		public enum SecurityDescriptorRevision : int {
			SECURITY_DESCRIPTOR_REVISION = 1,        // The value of Revision to be specified in SECURITY_DESCRIPTOR
		}
		
		[StructLayout(LayoutKind.Sequential)]
		public struct SECURITY_ATTRIBUTES {
			public UInt32 nLength;
			public IntPtr lpSecurityDescriptor;
			public bool bInheritHandle;
			public static readonly int SizeOf = Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES));
		}
		
		[StructLayout(LayoutKind.Sequential)]
		public struct SECURITY_DESCRIPTOR {
			private byte Revision;
			private byte Sbz1;
			private SecurityDescriptorControlFlags Control;
			private IntPtr Owner; 
			private IntPtr Group;
			private IntPtr Sacl;
			private IntPtr Dacl;
			public static readonly int SizeOf = Marshal.SizeOf(typeof(SECURITY_DESCRIPTOR));
		}
		
		const int WAIT_TIMEOUT = 0x00000102;
		
		[DllImport("Kernel32.dll")] static extern bool CloseHandle(IntPtr handle);
		[DllImport("kernel32.dll")] static extern IntPtr CreateEvent(IntPtr eventAttributes, bool manualReset, bool initialState, string name);
		[DllImport("Kernel32.dll")] static extern int WaitForSingleObject(IntPtr handle, int milliseconds);
		[DllImport("Kernel32.dll")] static extern int WaitForMultipleObjects(int count, IntPtr[] handles, bool waitAll, int milliseconds);
		[DllImport("advapi32.dll")] static extern bool InitializeSecurityDescriptor(IntPtr securityDescriptor, UInt32 revision);
		[DllImport("advapi32.dll")] public static extern bool SetSecurityDescriptorDacl(IntPtr pSecurityDescriptor, bool bDaclPresent, IntPtr pDacl, bool bDaclDefaulted);
		[DllImport("kernel32.dll", SetLastError=true)] static extern IntPtr OpenEvent (int desiredAccess, bool inheritHandle, string name);
		[DllImport("Kernel32.dll")] static extern bool SetEvent(IntPtr handle);

		// Without kernel32 (Mono on Linux) a named event is a process-wide managed event, kept by name
		static readonly bool noKernel32 = Environment.OSVersion.Platform == PlatformID.Unix;
		static readonly System.Collections.Hashtable namedEvents = new System.Collections.Hashtable();
		class HandleWaiter : System.Threading.WaitHandle {
			public HandleWaiter(IntPtr handle) { SafeWaitHandle = new Microsoft.Win32.SafeHandles.SafeWaitHandle(handle, false); }
		}
		static System.Threading.EventWaitHandle NamedEvent(string eventName) {
			lock (namedEvents) {
				if (namedEvents[eventName] == null)
					namedEvents[eventName] = new System.Threading.AutoResetEvent(false);
				return (System.Threading.EventWaitHandle)namedEvents[eventName];
			}
		}
		
		/// <summary>
		/// Create a new global event
		/// </summary>
		/// <param name="eventName">Name of the global event</param>
		/// <returns>handle to the global event</returns>
		public static IntPtr CreateEvent(string eventName) {
			if (noKernel32)
				return NamedEvent(eventName).Handle;
			IntPtr pSD = Marshal.AllocHGlobal(SECURITY_DESCRIPTOR.SizeOf);
			IntPtr pSA = Marshal.AllocHGlobal(SECURITY_ATTRIBUTES.SizeOf);
			IntPtr pDacl = IntPtr.Zero;
			IntPtr handle = IntPtr.Zero;

			try {
				// Full access for SYSTEM, Administrators and this process's account; other signed-in
				// users may only wait on the event and set it (SYNCHRONIZE | EVENT_MODIFY_STATE)
				RawAcl dacl = new RawSecurityDescriptor("D:(A;;0x1f0003;;;SY)(A;;0x1f0003;;;BA)(A;;0x1f0003;;;" + WindowsIdentity.GetCurrent().User.Value + ")(A;;0x100002;;;AU)").DiscretionaryAcl;
				byte[] daclBytes = new byte[dacl.BinaryLength];
				dacl.GetBinaryForm(daclBytes, 0);
				pDacl = Marshal.AllocHGlobal(daclBytes.Length);
				Marshal.Copy(daclBytes, 0, pDacl, daclBytes.Length);
				InitializeSecurityDescriptor(pSD, (UInt32)SecurityDescriptorRevision.SECURITY_DESCRIPTOR_REVISION);
				SetSecurityDescriptorDacl(pSD, true, pDacl, false);
				SECURITY_ATTRIBUTES sa = new SECURITY_ATTRIBUTES();
				sa.bInheritHandle = false;
				sa.lpSecurityDescriptor = pSD;
				sa.nLength = (UInt32)SECURITY_ATTRIBUTES.SizeOf;
				Marshal.StructureToPtr(sa, pSA, false);
				// Create NAMED auto-reset event
				handle = CreateEvent(pSA, false, false, eventName);
			}
			catch(Exception) {
				handle = IntPtr.Zero;
			}
			finally {
				Marshal.FreeHGlobal(pSA);
				Marshal.FreeHGlobal(pSD);
				Marshal.FreeHGlobal(pDacl);
			}
			return handle;
		}
		
		/// <summary>
		/// Wait for a global event to be triggered
		/// </summary>
		/// <param name="globalEvent">Event handle</param>
		/// <param name="timeout">timeout in ms, -1 for INFINITE</param>
		/// <returns>True if event was triggered</returns>
		public static bool Wait(IntPtr globalEvent, int timeout) {
			if (noKernel32)
				return new HandleWaiter(globalEvent).WaitOne(timeout);
			int ret = WaitForSingleObject(globalEvent, timeout);
			if (ret == WAIT_TIMEOUT) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Wait on multiple global events. NOTE: The return value should be valid in this example but might not be in some
		/// systems. WAIT_OBJECT_0 = 0 will always return the event handle that was triggered.
		/// </summary>
		/// <param name="events">Events that are valid to wait on</param>
		/// <param name="timeout">timeout value, 0xffffffff for INFINITY, WAIT_TIMEOUT is the index next to the end of the events
		/// array</param>
		/// <returns></returns>
		public static int WaitAny(IntPtr[] events, int timeout) {
			if (noKernel32) {
				System.Threading.WaitHandle[] waiters = new System.Threading.WaitHandle[events.Length];
				for (int i = 0; i < events.Length; i++)
					waiters[i] = new HandleWaiter(events[i]);
				return System.Threading.WaitHandle.WaitAny(waiters, timeout);
			}
			int ret = WaitForMultipleObjects(events.Length, events, false, timeout);
			return ret;
		}
		
		/// <summary>
		/// Close the event
		/// </summary>
		/// <param name="globalEvent"></param>		
		public static void CloseEvent(IntPtr globalEvent) {
			if (noKernel32)
				return;
			try {
				CloseHandle(globalEvent);
			}
			catch {}
		}
		
		/// <summary>
		/// Set an event given its name
		/// </summary>
		/// <param name="eventName">Event's name</param>
		public static void SetEvent(string eventName) {
			if (noKernel32) {
				NamedEvent(eventName).Set();
				return;
			}
			try {
				IntPtr globalEvent;
				globalEvent = OpenEvent(0x00000002, false, eventName);			
				if (globalEvent != IntPtr.Zero) {
					SetEvent(globalEvent);
					CloseHandle((IntPtr) globalEvent);
				}
			}
			catch {
			}
		}
	}
}
