/*
 * Presents a file-system path, either a directory or a single file, as a browsable location.
 * Expand reads the path with System.IO.Directory and wraps each subdirectory, and optionally each
 * file, as a child NetworkLocation whose parent is this one, with an optional leading "[..]"
 * entry. The display name is the last path segment, bracketed for directories. Failures are
 * logged, then rethrown as ConfigurationException for I/O errors and ApplicationLogicException for
 * anything else.
 */
using System;
using System.Net;
using System.IO;
using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.LocationManager
{
    /// <summary>
    /// Summary description for NetWorkLocation.
    /// </summary>
    public class NetworkLocation : Location
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="fullPath"></param>
        /// <param name="isFile"></param>
        public NetworkLocation(Location parent, string fullPath, bool isFile):base(parent,isFile,true)
        {
            // The base call marks every network node as a document folder, but ValuePrefix tests
            // IsFile first, so files still get "|" and directories get "*".
            this.fullPath = fullPath;
        }

        private string fullPath;
        public override string DisplayName
        {
            get
            {
                // For a path such as "\\host\share\docs" this yields "docs", shown as "[docs]"
                // when the node is a directory.
                string tmp1 = Path.GetFileName(this.fullPath);
                if(!this.IsFile)
                {
                    tmp1 = "[" + tmp1 + "]";
                }
                return tmp1;
            }
            
        }

        public override string DisplayFullName
        {
            get { return this.fullPath;}
        }

        /// <summary>
        /// NetworkLocation accessor implementation
        /// </summary>
        public override ServiceNodeAccessor Accessor
        {
            // A new accessor is built on every read, so callers do not share one instance.
            get { return new NetworkLocationAccessor(this.fullPath); }
        }

        /// <summary>
        /// Expand the network location
        /// </summary>
        /// <param name="includeFiles">Whether to expand files</param>
        /// <param name="includeParent">Whether to include a "back" navigation item</param>
        /// <param name="credentials">Credentials</param>
        public override ILocation[] Expand(Boolean includeFiles, Boolean includeParent, ICredentials credentials)
        {
            const string METHOD_NAME = "NetworkLocation.Expand";
            string[] files, directories;

            try
            {
                files = new String[0];
                // When files are not wanted, the empty array leaves the file loop below with
                // nothing to add.
                if(includeFiles)
                {
                    files = Directory.GetFiles(this.fullPath);
                }

                directories = Directory.GetDirectories(this.fullPath);

                // Count parent
                int parentBump =0;
                if(includeParent && this.Parent != null)
                { parentBump = 1;}

                // Expand format is Directory, then Files
                Location[] locations=new Location[directories.Length + files.Length + parentBump];


                // Worked layout with a parent, 2 directories and 3 files: the array holds 6 slots,
                // with the parent entry at 0, the directories at 1 and 2 and, after the offset
                // grows to 3, the files at 3 to 5.
                if(includeParent && this.Parent != null)
                {
                    locations[0] = new ParentLocation(this.Parent);

                }
                for(int c=0;c < directories.Length;c++)
                {
                    locations[c+parentBump] = new NetworkLocation(this, directories[c],false);
                }
                parentBump += directories.Length;
                for(int c=0;c<files.Length;c++)
                {
                    locations[c+parentBump] = new NetworkLocation(this, files[c],true);
                }

                return locations;
            }
            catch(IOException ioeX)
            {
                // IOException is caught before the general handler, and only its message reaches
                // the new exception.
                Logger.LogError(METHOD_NAME, "Caught IOException: " + ioeX, new string[0]);
                throw new ConfigurationException(ioeX.Message);
            }
            catch(Exception eX)
            {
                Logger.LogError(METHOD_NAME, "Caught Exception: " + eX, new string[0]);
                throw new ApplicationLogicException(eX.Message);
            }
        }
    }
}
