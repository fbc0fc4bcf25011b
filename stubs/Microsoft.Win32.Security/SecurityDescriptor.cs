// Stand-in for SecurityDescriptor of Microsoft.Win32.Security (not served by any package
// registry; Mono has no file ACLs): a file's DACL read from and written to its POSIX owner,
// group and mode bits, through Mono.Posix.
using System;
using System.IO;
using Mono.Unix;

namespace Microsoft.Win32.Security
{
    /// <summary>
    /// Security of one file or folder.
    ///
    /// Reading gives three entries: the owner (user bits), the group (group bits) and World
    /// (other bits). Writing maps the entries back, as Windows grants them:
    /// - World's rights go to the other bits, and to the user and group bits too, since
    ///   everyone includes the owner and the group;
    /// - the newest entry for a user becomes the owner (chown) with the user bits; root is
    ///   left out, as mode bits do not bind it;
    /// - the newest entry for a group becomes the file's group (chgrp) with the group bits;
    /// - an entry granting no more than World has takes no slot.
    /// Rights of an account that loses its slot are dropped: mode bits hold one user and one
    /// group. Nothing is written when owner, group and mode stay the same.
    /// </summary>
    public class SecurityDescriptor : IDisposable
    {
        private Dacl dacl;

        private SecurityDescriptor()
        {
        }

        /// <exception cref="FileNotFoundException">The path does not exist.</exception>
        public static SecurityDescriptor GetFileSecurity(string path, SECURITY_INFORMATION securityInformation)
        {
            UnixFileInfo info = Stat(path);
            SecurityDescriptor sd = new SecurityDescriptor();
            if ((securityInformation & SECURITY_INFORMATION.DaclSecurityInformation) != 0)
            {
                int mode = (int)info.FileAccessPermissions;
                Dacl dacl = new Dacl();
                AceFlags inherit = AceFlags.ObjectInherit | AceFlags.ContainerInherit;
                dacl.AddAce(new AceAccessAllowed(Sid.ForUser(info.OwnerUserId),
                    AceAccessAllowed.FromModeBits(mode >> 6), inherit));
                dacl.AddAce(new AceAccessAllowed(Sid.ForGroup(info.OwnerGroupId),
                    AceAccessAllowed.FromModeBits(mode >> 3), inherit));
                dacl.AddAce(new AceAccessAllowed(Sids.World, AceAccessAllowed.FromModeBits(mode), inherit));
                sd.dacl = dacl;
            }
            return sd;
        }

        public Dacl Dacl
        {
            get { return dacl; }
        }

        public void SetDacl(Dacl dacl)
        {
            this.dacl = dacl;
        }

        public void SetFileSecurity(string path, SECURITY_INFORMATION securityInformation)
        {
            if (((securityInformation & SECURITY_INFORMATION.DaclSecurityInformation) == 0) || (dacl == null))
            {
                return;
            }
            UnixFileInfo info = Stat(path);
            int userBits = 0, groupBits = 0, worldBits = 0;
            foreach (AceAccessAllowed ace in dacl.Aces)
            {
                if (ace.Sid.Kind == Sid.SidKind.World)
                {
                    worldBits |= ace.ModeBits;
                }
            }

            long owner = info.OwnerUserId;
            long group = info.OwnerGroupId;
            foreach (AceAccessAllowed ace in dacl.Aces)
            {
                if ((ace.ModeBits & ~worldBits) == 0)
                {
                    // Everyone has these rights already: no slot needed.
                    continue;
                }
                if ((ace.Sid.Kind == Sid.SidKind.User) && ((ace.Sid.Id != 0) || (info.OwnerUserId == 0)))
                {
                    owner = ace.Sid.Id;
                }
                else if (ace.Sid.Kind == Sid.SidKind.Group)
                {
                    group = ace.Sid.Id;
                }
            }

            foreach (AceAccessAllowed ace in dacl.Aces)
            {
                if ((ace.Sid.Kind == Sid.SidKind.User) && (ace.Sid.Id == owner))
                {
                    userBits |= ace.ModeBits;
                }
                else if ((ace.Sid.Kind == Sid.SidKind.Group) && (ace.Sid.Id == group))
                {
                    groupBits |= ace.ModeBits;
                }
            }
            userBits |= worldBits;
            groupBits |= worldBits;
            FileAccessPermissions mode = (FileAccessPermissions)((userBits << 6) | (groupBits << 3) | worldBits);

            if ((owner != info.OwnerUserId) || (group != info.OwnerGroupId))
            {
                info.SetOwner(owner, group);
                info.Refresh();
            }
            if (mode != info.FileAccessPermissions)
            {
                info.FileAccessPermissions = mode;
            }
        }

        public void Dispose()
        {
            // Nothing native is held.
        }

        private static UnixFileInfo Stat(string path)
        {
            UnixFileInfo info = new UnixFileInfo(path);
            if (!info.Exists)
            {
                throw new FileNotFoundException("Path not found: " + path, path);
            }
            return info;
        }
    }
}
