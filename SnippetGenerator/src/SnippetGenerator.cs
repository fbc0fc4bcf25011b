/*
 * Splits one page of a multipage TIFF into horizontal JPEG strips. The page is first scaled to a
 * requested width. Main reads five positional arguments in order: the file URI, the 1-based page
 * number, the output width, the slice height and the output folder URI. It then ensures the output
 * folder exists, opens the TIFF read-only with FreeImage, locks the chosen page and rescales it.
 * It cuts the scaled page top to bottom into strips of at most the slice height and saves each
 * strip as a numbered JPEG. Each failure ends the process through Environment.Exit with a
 * ReturnTypes code, so callers read the result only from the exit code and the rotating log.
 */
using System;
using System.IO;
using Obrefen.MivaLix.PluginApp.LogCoordinator;
using FreeImageAPI;


/// <summary>
/// This class is to generate Snippet preview images.
/// </summary>
namespace SnippetGenerator
{
    class SnippetGenerator
    {
        /// <summary>
        /// Return types by the SnippetGenerator.exe
        /// </summary>
        public enum ReturnTypes 
        { 
            /// <summary>
            /// Each value is passed to Environment.Exit as the process exit code. UNKNOWN_ERROR
            /// matches the -1 used by the final catch.
            /// </summary>
            UNKNOWN_ERROR=-1,
            SUCCESS=0,
            CREATE_FOLDER_FAILED=1,
            FILE_NOT_FOUND=2,
            INPUT_IMAGE_NOT_SUPPORTED=3,
            SAVE_FILE_FAILED=4,
            INVALID_ARGUMENT_PASSED=5,
            INVALID_PAGE_NUMBER=6,
            LOAD_FILE_FAILED=7,
            LOCK_IMAGE_PAGE_FAILED=8
        };
        [STAThread]
        static void Main(string[] args)
        {
            // Logging starts before any argument check, so even a missing-argument exit leaves a
            // log entry.
            RotatingLog.StartLogging("Snippet", LogInfo.LogPath, LogInfo.NumDaysToKeepLogs, LogInfo.IsLoggingEnabled, LogInfo.LogLevel);
            int success = System.Convert.ToInt32(ReturnTypes.UNKNOWN_ERROR);
            string strFilePath = string.Empty;
            string strOutputFolderPath = string.Empty;
            int outputWidth = 0;
            int sliceHeight = 0; 
            int pageNumber = 0;

            // Five arguments are required; any extra arguments are ignored.
            if (args.Length < 5)
            {
                RotatingLog.Error("SnippetGenerator", "Not all mandatory arguments are passed.");
                Environment.Exit(System.Convert.ToInt32(ReturnTypes.INVALID_ARGUMENT_PASSED));
            }

            RotatingLog.Info("Preview Generator", "Starting Snippet Generator");

            try
            {
                strFilePath = args[0].ToString().Trim();

                //We need to convert the file URI in to local URI.
                Uri FileUri =new Uri(strFilePath);
                strFilePath=FileUri.LocalPath;

                pageNumber = Convert.ToInt32(args[1].ToString().Trim());
                outputWidth = Convert.ToInt32(args[2].ToString().Trim());
                sliceHeight = Convert.ToInt32(args[3].ToString().Trim());
                // The slicing loop advances by sliceHeight, so zero or a negative value would keep
                // it from ever reaching the bottom of the image.
                if (sliceHeight <= 0)
                {
                    RotatingLog.Error("SnippetGenerator", "The slice height must be greater than 0.");
                    Environment.Exit(System.Convert.ToInt32(ReturnTypes.INVALID_ARGUMENT_PASSED));
                }

                strOutputFolderPath = args[4].ToString().Trim();

                //We need to convert the folder URI in to local URI.
                Uri OpFolderUri =new Uri(strOutputFolderPath);
                strOutputFolderPath=OpFolderUri.LocalPath;

                RotatingLog.Info("SnippetGenerator", "Input File Url = '{0}'", strFilePath);
                RotatingLog.Info("SnippetGenerator", "Page Number = '{0}'", pageNumber.ToString());
                RotatingLog.Info("SnippetGenerator", "Output Folder Path = '{0}'", strOutputFolderPath);
                RotatingLog.Info("SnippetGenerator", "Horizontal Scale (X)  = {0} ", outputWidth.ToString());
                RotatingLog.Info("SnippetGenerator", "Vertical Scale (Y)  = {0} ", sliceHeight.ToString());
            }
            catch (Exception ex)
            {
                // Non-numeric page, width or height values and unparsable URIs all end up here
                // with exit code 5.
                RotatingLog.Error("SnippetGenerator", "The arguments passed are not proper: " + ex.Message);
                Environment.Exit(System.Convert.ToInt32(ReturnTypes.INVALID_ARGUMENT_PASSED));
            }

            try 
            {
                // DirectoryInfo.Create also creates any missing parent folders. An existing folder
                // is used as it is, and nothing in it is deleted at this step.
                DirectoryInfo FolderInfo = new DirectoryInfo(strOutputFolderPath);
                if (!FolderInfo.Exists)
                {
                    RotatingLog.Info("SnippetGenerator", "Creating Folder '{0}'", strOutputFolderPath);
                    FolderInfo.Create();
                }
                else
                {
                    RotatingLog.Info("SnippetGenerator", " Folder '{0}' already exists. Overwriting the Folder.", strOutputFolderPath);
                }
            }
            catch (Exception ex)
            {
                RotatingLog.Error("SnippetGenerator", "Folder creation failed: " + ex.Message);
                Environment.Exit(System.Convert.ToInt32(ReturnTypes.CREATE_FOLDER_FAILED));
            }

            try
            {
                if (!File.Exists(strFilePath))
                {
                    RotatingLog.Error("SnippetGenerator", "The file "+strFilePath +" does not exists. Please provide a valid file URI.");
                    Environment.Exit(System.Convert.ToInt32(ReturnTypes.FILE_NOT_FOUND));
                }
                FREE_IMAGE_FORMAT FifFileType = 0;
                int PageCount = 0;
                
                // read the file type
                FifFileType = FreeImage.GetFileType(strFilePath, 0);
                // Only TIFF is accepted, judged by the file content that GetFileType inspects
                // rather than by the extension.
                if (FifFileType != FREE_IMAGE_FORMAT.FIF_TIFF)
                {
                    RotatingLog.Error("SnippetGenerator", "This file type is not supported.");
                    Environment.Exit(System.Convert.ToInt32(ReturnTypes.INPUT_IMAGE_NOT_SUPPORTED));
                }
                else
                {
                    uint Bitmap = 0; //The handle of the multipage bitmap
                    // The arguments open the existing file read-only without caching pages in
                    // memory. A zero handle means the open failed.
                    Bitmap = FreeImage.OpenMultiBitmap(FREE_IMAGE_FORMAT.FIF_TIFF, strFilePath, false, true, false, 0);

                    if (Bitmap == 0)
                    {
                        RotatingLog.Error("SnippetGenerator", "Failed to Load the image " + strFilePath);
                        Environment.Exit(System.Convert.ToInt32(ReturnTypes.LOAD_FILE_FAILED));
                    }

                    PageCount = FreeImage.GetPageCount(Bitmap);

                    // The page number is checked as 1-based against the page count. For a 3-page
                    // file, only 1, 2 and 3 pass.
                    if (pageNumber < 1 || pageNumber > PageCount)
                    {
                        RotatingLog.Error("SnippetGenerator", "The page number can not be less than 1 and can not be more than the total page count.");
                        Environment.Exit(System.Convert.ToInt32(ReturnTypes.INVALID_PAGE_NUMBER));
                    }
                    
                    //Locks a page in memory for editing. 
                    // To finally unlock this page use the UnlockPage function. 
                    uint LockedPage = 0;
                    // LockPage takes a 0-based index, so page 1 maps to index 0.
                    LockedPage = FreeImage.LockPage(Bitmap, pageNumber-1); 
                    if (LockedPage == 0)
                    {
                        RotatingLog.Error("SnippetGenerator", "Failed to lock the page number " + pageNumber.ToString()+ " in " + strFilePath);
                        Environment.Exit(System.Convert.ToInt32(ReturnTypes.LOCK_IMAGE_PAGE_FAILED));
                    }
                
                    uint ThresholdBitmap = 0; 
                    int BPP = Convert.ToInt32(FreeImage.GetBPP(LockedPage));
                    // Pages with 1 or 4 bits per pixel are converted into a new 8-bit bitmap. Any
                    // other depth is used through the locked page handle directly.
                    if ( BPP == 1 || BPP == 4)
                    {
                        ThresholdBitmap =FreeImage.ConvertTo8Bits(LockedPage);
                        RotatingLog.Info("SnippetGenerator", " Converting the input image to 8 bit image", strOutputFolderPath);
                    }
                    else
                    {
                        ThresholdBitmap = LockedPage;
                    }

                    int i=0;
                    int y2 = 0;
                    uint CopiedBitmap = 0;
                    int Snippet =0;
                    // Image Properties
                      int imHeight = Convert.ToInt32(FreeImage.GetHeight(ThresholdBitmap)); 
	                  int imWidth = Convert.ToInt32(FreeImage.GetWidth(ThresholdBitmap));
	                  // Keeps the aspect ratio at the new width. For example, a 2000 x 3000 page
	                  // with outputWidth 800 gives 3000*800/2000 = 1200 rows.
	                  int finalHeight = Convert.ToInt32(Math.Round((double)(imHeight*outputWidth/imWidth)));
	              
                      RotatingLog.Info("SnippetGenerator", "Scaling the image from {0} x {1} to {2} x {3}",imWidth.ToString(),imHeight.ToString(),outputWidth.ToString(),finalHeight.ToString());
                      // Rescale returns a new bitmap and the handle is reassigned to it. Every
                      // later copy is therefore taken from the scaled image, not from the locked
                      // page.
                      ThresholdBitmap =FreeImage.Rescale(ThresholdBitmap, outputWidth,finalHeight,FREE_IMAGE_FILTER.FILTER_BOX);

                      // With finalHeight 1200 and sliceHeight 500, the loop copies rows 0–500,
                      // 500–1000 and 1000–1200, producing three snippets.
                      while (i < finalHeight)
                      {
                            Snippet = Snippet + 1;
                            // The last strip is clipped to the image bottom, so it can be shorter
                            // than sliceHeight.
                            if ((i + sliceHeight) > finalHeight)
                            {
                                y2 = finalHeight;
                            }
                            else
                            {
                                y2 = i + sliceHeight;
                            }

                            try
                            {
                                // Copy takes left, top, right and bottom edges, so this takes the
                                // full width between rows i and y2.
                                CopiedBitmap = FreeImage.Copy(ThresholdBitmap, 0, i, outputWidth, y2);

                                RotatingLog.Info("SnippetGenerator", " Copied the snippet range {0} to {1} from the original Image.", i.ToString(), y2.ToString());
                            }
                            catch (Exception ex)
                            {
                                RotatingLog.Error("SnippetGenerator", "Exception Occurred. " + ex.Message);
                                RotatingLog.Error("SnippetGenerator", "Failed to copy the snippet number " + Snippet);
                            }

                            // A failed copy is only logged. The loop moves on and the snippet
                            // counter still advances, so that snippet number has no file.
                            if (CopiedBitmap == 0)
                            {
                                RotatingLog.Error("SnippetGenerator", "Failed to copy the snippet number " + Snippet);
                            }
                            else
                            {
                                // Output names follow input name, page and snippet number padded
                                // to two digits. For example, scan.tif, page 3, first strip
                                // becomes scan-3-01.jpg. Snippet 100 would give 100, because
                                // PadLeft never shortens. Flag 0 saves with the default JPEG
                                // settings.
                                if (!FreeImage.Save(FREE_IMAGE_FORMAT.FIF_JPEG, CopiedBitmap, strOutputFolderPath + Path.DirectorySeparatorChar + System.IO.Path.GetFileNameWithoutExtension(strFilePath) + "-" + pageNumber + "-" + Snippet.ToString().PadLeft(2, '0') + ".jpg", 0))
                                {
                                    RotatingLog.Error("SnippetGenerator", "Failed to save the snippet number " + Snippet);
                                    FreeImage.Unload(CopiedBitmap);
                                    // Before exiting on a save failure, the strip is freed and the
                                    // page is unlocked with the changed flag false, so nothing is
                                    // written back to the TIFF.
                                    FreeImage.UnlockPage(Bitmap, LockedPage, false);
                                    Environment.Exit(System.Convert.ToInt32(ReturnTypes.SAVE_FILE_FAILED));
                                }
                                RotatingLog.Info("SnippetGenerator", " Saved the snippet " + Snippet);

                                //frees an image in memory
                                FreeImage.Unload(CopiedBitmap);
                            }


                            // The next strip starts where this one ended.
                            i = i + sliceHeight;
                      }

                      // The page is unlocked unchanged and the process exits with SUCCESS, even if
                      // some strips failed to copy and were only logged.
                      FreeImage.UnlockPage(Bitmap, LockedPage, false);
                      RotatingLog.Info("SnippetGenerator", " Snippet generated successfully");
                      Environment.Exit(System.Convert.ToInt32(ReturnTypes.SUCCESS));

                }
            }
            catch (Exception ex)
            {
                // Any other exception, such as from FreeImage calls or arithmetic on the image
                // size, exits with -1, the UNKNOWN_ERROR value.
                RotatingLog.Error("SnippetGenerator", "Error.  Caught: " + ex);
                Environment.Exit(-1);
            }

        }
    }
}
