// Stand-in for the AccessType, AceFlags and SECURITY_INFORMATION enums of Microsoft.Win32.Security
// (not served by any package registry). Values are the Win32 ACCESS_MASK, ACE flag and
// SECURITY_INFORMATION bits.
using System;

namespace Microsoft.Win32.Security
{
    /// <summary>
    /// Rights an ACE grants. On POSIX they become mode bits: GenericRead = r, GenericWrite = w,
    /// GenericExecute = x, GenericAll = rwx, Delete = w (removing entries from a folder is the
    /// folder's write right).
    /// </summary>
    [Flags]
    public enum AccessType : uint
    {
        Delete = 0x00010000,
        GenericAll = 0x10000000,
        GenericExecute = 0x20000000,
        GenericWrite = 0x40000000,
        GenericRead = 0x80000000
    }

    /// <summary>
    /// Inheritance flags of an ACE. They are kept with the ACE; POSIX mode bits have no
    /// inheritance, so only the folder itself is changed.
    /// </summary>
    [Flags]
    public enum AceFlags : byte
    {
        ObjectInherit = 0x1,
        ContainerInherit = 0x2
    }

    /// <summary>
    /// Parts of a security descriptor to read or write.
    /// </summary>
    [Flags]
    public enum SECURITY_INFORMATION : uint
    {
        DaclSecurityInformation = 0x4
    }
}
