// Stand-in for Sid and Sids of Microsoft.Win32.Security (not served by any package registry):
// an account is a POSIX user or group, or World (the "other" class of the mode bits).
using System;
using Mono.Unix;
using Mono.Unix.Native;

namespace Microsoft.Win32.Security
{
    /// <summary>
    /// A user, a group or everyone.
    /// </summary>
    public class Sid
    {
        internal enum SidKind
        {
            User,
            Group,
            World
        }

        private SidKind kind;
        private long id;
        private string name;

        /// <summary>
        /// Looks up an account by name, a user first, then a group. A "DOMAIN\account" name
        /// (as Windows account lookups give) names the account after the backslash.
        /// </summary>
        /// <exception cref="ArgumentException">No user or group has that name.</exception>
        public Sid(string accountName)
        {
            if (accountName == null)
            {
                throw new ArgumentNullException("accountName");
            }
            string strName = accountName.Substring(accountName.LastIndexOf('\\') + 1);
            try
            {
                UnixUserInfo user = new UnixUserInfo(strName);
                kind = SidKind.User;
                id = user.UserId;
                name = user.UserName;
                return;
            }
            catch (ArgumentException)
            {
                // Not a user: try the groups.
            }
            try
            {
                UnixGroupInfo group = new UnixGroupInfo(strName);
                kind = SidKind.Group;
                id = group.GroupId;
                name = group.GroupName;
            }
            catch (ArgumentException)
            {
                throw new ArgumentException("No user or group named '" + accountName + "'.", "accountName");
            }
        }

        internal Sid(SidKind kind, long id, string name)
        {
            this.kind = kind;
            this.id = id;
            this.name = name;
        }

        /// <summary>
        /// The user with that uid, named from the user database when it has an entry.
        /// </summary>
        internal static Sid ForUser(long uid)
        {
            string strName = uid.ToString();
            try
            {
                strName = new UnixUserInfo(uid).UserName;
            }
            catch (ArgumentException)
            {
                // No passwd entry: the uid names it.
            }
            return new Sid(SidKind.User, uid, strName);
        }

        /// <summary>
        /// The group with that gid, named from the group database when it has an entry.
        /// </summary>
        internal static Sid ForGroup(long gid)
        {
            string strName = gid.ToString();
            try
            {
                strName = new UnixGroupInfo(gid).GroupName;
            }
            catch (ArgumentException)
            {
                // No group entry: the gid names it.
            }
            return new Sid(SidKind.Group, gid, strName);
        }

        internal SidKind Kind
        {
            get { return kind; }
        }

        /// <summary>
        /// uid of a user, gid of a group, -1 for World.
        /// </summary>
        internal long Id
        {
            get { return id; }
        }

        internal bool SameAccount(Sid other)
        {
            return (other != null) && (other.kind == kind) && (other.id == id);
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Well-known accounts.
    /// </summary>
    public sealed class Sids
    {
        private Sids()
        {
        }

        /// <summary>
        /// Everyone: the "other" class of the mode bits.
        /// </summary>
        public static Sid World
        {
            get { return new Sid(Sid.SidKind.World, -1, "Everyone"); }
        }

        /// <summary>
        /// The account the web app runs as, i.e. the effective user of this process (the
        /// folder settings are made from inside the web app).
        /// </summary>
        public static Sid NetworkService
        {
            get
            {
                return Sid.ForUser(Syscall.geteuid());
            }
        }
    }
}
