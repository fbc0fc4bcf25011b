using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;

namespace Obrefen.MivaLix.PluginApp.PreviewManager
{
    /// <summary>
    /// Class to request snippet analysis of an image, retrieve generated snippet
    /// images, convert image files to their URIs, and provide an object enumeration
    /// that feeds back the snippet images.
    /// 
    /// Create a class instance for every different image to be analyzed.
    /// </summary>
    public class SnippetRequestManager
    {
        // Turns a "Z:\svc\Inbox\u\p\f.tif" to "u\p\f.tif" for use as a URI component.
        //
        private static Regex s_snippetPathPattern = new Regex(@"[^\/]+\/[^\/]+\/[^\/]+$");

        /// <summary>
        /// List of snippet image URI strings (valid URIs to be presented to browser)
        /// </summary>
        public ArrayList SnippetUriList
        {
            // Returns the live list, not a copy; a later RequestSnippets replaces it with a new
            // list.
            get
            {
                return _imageUriList;
            }
        }

        // List of image URIs
        ArrayList _imageUriList    = new ArrayList();
        /// <summary>
        /// -1 means the enumerator sits before the first snippet, as after a reset.
        /// </summary>
        int       _currentIx       = -1;

        /// <summary>
        /// Initialize a Snippet Manager instance
        /// </summary>
        public SnippetRequestManager()
        {
        }


        /// <summary>
        /// Snippet에 대한 요청 조회
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="srcImgUri"></param>
        /// <param name="pageNum"></param>
        /// <param name="horizScale"></param>
        /// <param name="vertSize"></param>
        /// <returns></returns>		
        public bool RequestSnippets(string jobId, string srcImgUri, int pageNum, int horizScale, int vertSize, string websiteUrl, string inboxRdir)
        {
			string moduleName = "SnippetRequestManager.RequestSnippets";

			try
            {
                // Settings object provides the app settings using the db
                // DBProperties instance
                //
                Settings st = new Settings();
                string snippetGenToolPath = st.SnippetGenToolPath;

                if (snippetGenToolPath == null || snippetGenToolPath.Length == 0)
                {
                    throw new DBConfigurationException("SnippetGenToolPath");
                }


                // We've got a tool path and a source image Uri. Create a directory 
                // to write snippets images for this source image in respective inbox
                // directory.
                //
                string snippetSubdirPath = st.PreviewInboxPath +
                                           Path.DirectorySeparatorChar +
                                           jobId +
                                           Path.DirectorySeparatorChar + 
                                           "Page" +
                                           pageNum.ToString() +
                                           "Snippets";

                // The folder sits under the job folder, so the inbox cleanup deletes snippets
                // together with the job. Creating it again for the same page reuses the folder and
                // any older files in it.
                Directory.CreateDirectory(snippetSubdirPath);
                

                // Create a process with a startinfo object initialized with the
                // snippet tool command line
                //
                Process snippeterProc = new Process();
                snippeterProc.StartInfo.FileName = snippetGenToolPath;

                // Snippet tool expects its working directory to be set to its own directory
                //
                snippeterProc.StartInfo.WorkingDirectory = Path.GetDirectoryName(snippetGenToolPath);

                // Shell execution is turned off so the tool runs directly from the configured path
                // with these arguments.
                snippeterProc.StartInfo.UseShellExecute = false;
                string commandLine = String.Format("{0} {1} {2} {3} {4}",
                                                    QuoteArgument(srcImgUri), pageNum, horizScale, vertSize, QuoteArgument(snippetSubdirPath));
                snippeterProc.StartInfo.Arguments = commandLine;

                // Start the snippet tool and wait to exit, then check exit code.
                //
                Logger.LogInfo(moduleName, "Starting process with arguments: {0} {1}", snippetGenToolPath, commandLine);

                try
                {
                    snippeterProc.EnableRaisingEvents = true;
                    snippeterProc.Start();
                    // Waits with no timeout, so a tool that hangs blocks this request
                    // indefinitely.
                    snippeterProc.WaitForExit();

                    if (snippeterProc.ExitCode != 0)
                    {
                        throw new Exception("Snippet Proc returned non-zero exit code: " + snippeterProc.ExitCode);
                    }
                }
                catch (System.ComponentModel.Win32Exception win32Error)
                {
                    Logger.LogError(moduleName, 
									"Caught Win32Exception.  Error code: " + win32Error.ErrorCode + "; Exception: " + win32Error.Message);
                    return false;
                }

                // Read back image urls (to be converted from absolute file paths
                // to the necessary Uri)
                //
                string sourceFilename = Path.GetFileNameWithoutExtension(new Uri(srcImgUri).LocalPath);
                ArrayList dirListing = new ArrayList();
                string[] snippetFileList = Directory.GetFiles(snippetSubdirPath);
                // An empty output folder counts as failure even when the tool exited with 0.
                if (snippetFileList == null || snippetFileList.Length == 0)
                {
                    throw new Exception("No snippet files were generated");
                }

                foreach (string fileName in snippetFileList)
                {
                    dirListing.Add(new Uri(fileName).AbsoluteUri);
                }
                // sort the list alphabetically
                dirListing.Sort();

                string[] snippetFileUrlList = (string[]) dirListing.ToArray(typeof(string));

                // Break the returned file:// Uris into URL format.
                //
                string[] snippetImgUriList = 
                    ImageUtil.ConvertFileImageUris(snippetFileUrlList, websiteUrl, inboxRdir, s_snippetPathPattern);

                // The new list is swapped in and the position reset together under the lock, so
                // the index never points into a list it was not set for.
                lock (this)
                {
                    _imageUriList = new ArrayList(snippetImgUriList);
                    EnumeratorReset();
                } // end lock(this)
            } // end try
            catch (Exception e)        
            {
                Logger.LogError(moduleName, "Caught: " + e);
                return false;
            }

            return true;

        } // end RequestSnippets()

        /// <summary>
        /// Wraps a value in quotes so it is passed to the snippet tool as a single argument.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Follows the Windows command-line rules: backslashes count only before a quote or at
            // the end. For example a\"b becomes "a\\\"b", and C:\dir\ becomes "C:\dir\\" so the
            // closing quote is not escaped.
            if (value == null)
            {
                return "\"\"";
            }

            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                backslashes = 0;
                sb.Append(ch);
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }


        /// <summary>
        /// Reset the ImageUri enumerator
        /// </summary>
        public void EnumeratorReset()
        {
            _currentIx = -1;
        }

        /// <summary>
        /// Returns true if Current is set to a valid image URI.
        /// </summary>
        public bool EnumeratorMoveNext()
        {
            // The index stops at Count, one past the end, so repeated calls past the end keep
            // returning false without growing.
            _currentIx = Math.Min(_imageUriList.Count, 1 + _currentIx);
            if (_currentIx == _imageUriList.Count)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true if Current is set to a valid image URI.
        /// </summary>
        public bool EnumeratorMovePrevious()
        {
            // The index stops at -1, so moving back from the first item returns false and leaves
            // it before the start.
            _currentIx = Math.Max(-1, _currentIx - 1);
            if (_currentIx < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the current image URI, if one exists
        /// </summary>
        public string EnumeratorCurrent
        {
            get
            {
                if (_currentIx < 0 || _currentIx >= _imageUriList.Count)
                {
                    return null;
                }

                return (String)_imageUriList[_currentIx];
            }
        }

        /// <summary>
        /// Is this the first snippet?
        /// </summary>
        public bool IsFirstSnippet
        {
            get
            {
                if (_currentIx == 0)
                    return true;
                return false;
            }
        }
        

        /// <summary>
        /// Is this the last snippet?
        /// </summary>
        public bool IsLastSnippet
        {
            get
            { 
                // With an empty list Count - 1 is -1, so this is true right after a reset.
                if (_currentIx == _imageUriList.Count - 1)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Returns the count of snippets.
        /// </summary>
        public int SnippetCount
        {
            get
            {
                if (_imageUriList != null)
                    return _imageUriList.Count;
                // The list is always assigned in the shown code, so -1 does not occur here; an
                // empty result gives 0.
                return -1;
            }
        }


        /// <summary>
        /// Get the current index of our position in the array of snippet images (for
        /// outside observers and testers).
        /// </summary>
        public int CurrentSnippetIx
        {
            get
            {
                return _currentIx;
            }
            }
	}
}
