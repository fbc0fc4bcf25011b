// Stand-in for Dacl and AceAccessAllowed of Microsoft.Win32.Security (not served by any package
// registry): the access-allowed entries of a file, as SecurityDescriptor reads them from and
// writes them to the POSIX owner, group and mode bits.
using System;
using System.Collections;

namespace Microsoft.Win32.Security
{
    /// <summary>
    /// An entry granting rights to an account.
    /// </summary>
    public class AceAccessAllowed
    {
        private Sid sid;
        private AccessType accessType;
        private AceFlags flags;

        public AceAccessAllowed(Sid sid, AccessType accessType, AceFlags flags)
        {
            if (sid == null)
            {
                throw new ArgumentNullException("sid");
            }
            this.sid = sid;
            this.accessType = accessType;
            this.flags = flags;
        }

        internal Sid Sid
        {
            get { return sid; }
        }

        internal AccessType AccessType
        {
            get { return accessType; }
        }

        /// <summary>
        /// The rights as rwx bits (r = 4, w = 2, x = 1).
        /// </summary>
        internal int ModeBits
        {
            get
            {
                int bits = 0;
                if ((accessType & AccessType.GenericAll) != 0)
                {
                    bits |= 7;
                }
                if ((accessType & AccessType.GenericRead) != 0)
                {
                    bits |= 4;
                }
                if ((accessType & (AccessType.GenericWrite | AccessType.Delete)) != 0)
                {
                    bits |= 2;
                }
                if ((accessType & AccessType.GenericExecute) != 0)
                {
                    bits |= 1;
                }
                return bits;
            }
        }

        internal static AccessType FromModeBits(int bits)
        {
            AccessType access = 0;
            if ((bits & 4) != 0)
            {
                access |= AccessType.GenericRead;
            }
            if ((bits & 2) != 0)
            {
                access |= AccessType.GenericWrite;
            }
            if ((bits & 1) != 0)
            {
                access |= AccessType.GenericExecute;
            }
            return access;
        }
    }

    /// <summary>
    /// Discretionary access list: the access-allowed entries of a file, in the order added.
    /// </summary>
    public class Dacl
    {
        private ArrayList aces = new ArrayList();

        public void AddAce(AceAccessAllowed ace)
        {
            if (ace == null)
            {
                throw new ArgumentNullException("ace");
            }
            aces.Add(ace);
        }

        /// <summary>
        /// Removes every entry naming the account; true when there was one.
        /// </summary>
        public bool RemoveAces(Sid sid)
        {
            bool removed = false;
            for (int i = aces.Count - 1; i >= 0; i--)
            {
                if (((AceAccessAllowed)aces[i]).Sid.SameAccount(sid))
                {
                    aces.RemoveAt(i);
                    removed = true;
                }
            }
            return removed;
        }

        internal IList Aces
        {
            get { return aces; }
        }
    }
}
