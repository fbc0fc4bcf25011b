using System;
using System.Text.RegularExpressions;


namespace Obrefen.MivaLix.PluginApp.Common
{
	/// <summary>
	/// Collection of image URLs (file:// URLs) that can be navigated back and forth 
	/// from by using GetPreviousImage and GetNextImage.
	/// </summary>
	public class ImageList
	{
		protected string[]	 images;
		private	  int		 currentPageIndex;

		public ImageList( string [] images)
		{		
			// An empty array and an index of -1 mark a list with no images; the other members
			// depend on this.
			this.images		= new string [] {};
			currentPageIndex	= -1;

			if( images == null || images.Length == 0 )
				return;
			
			this.images	= images;
			currentPageIndex		= 0;	// Zero-based
		}

		// Get the url of an image to preview - works with GetPreviewImage...
		public string GetImage( int index )
		{
			// Negative indexes are not checked and will throw IndexOutOfRangeException.
			if( index >= NumberOfImages )
				return null;

			return images[index];
		}

		public int NumberOfImages
		{
			get { return images.Length; }
		}

		public int CurrentImageNumber
		{
			get { return currentPageIndex; }
		}

		public string GetNextImage
		{
			get
			{
				if( NumberOfImages == 0 )
					return null;

				// Moving past the last image wraps back to the first. For example, with 3 images
				// the index goes 2 -> 0.
				currentPageIndex++;
				// This getter changes state: each read moves the current position forward.
				currentPageIndex %= images.Length;
				
				return images[currentPageIndex];
			}
		}

		public string GetPreviousImage
		{
			get
			{
				if( NumberOfImages == 0 )
					return null;

				currentPageIndex--;
				// Moving back from the first image wraps to the last. For example, with 3 images
				// the index goes 0 -> 2.
				if( -1 == currentPageIndex || currentPageIndex >= images.Length )
					currentPageIndex = images.Length - 1;

				return images[currentPageIndex];
			}
		}
	}

    /// <summary>
    /// Extends the ImageList to include a preview of the source image from which the thumbnais were made.
    /// </summary>
    public class ThumbnailList : ImageList
    {
        public int SourceImagePageCount
        {
            get { return srcImagePageCount; }
        }

        public string SourceImageUri
        {
            get { return srcImageUri; }
        }

        private int srcImagePageCount = 0;
        private string srcImageUri = "";

        public ThumbnailList( string[] thumbnailImages, string srcImgUri, int srcImgPageCount )
            : base( thumbnailImages )
        {
            srcImagePageCount = srcImgPageCount;
            srcImageUri = srcImgUri;
        }

        /// <summary>
        /// Convert images to be http:// Uris based on the file:// Uri it currently holds.  
        /// </summary>
        public void ConvertFileImageUris( string websiteUrl, string inboxRDir )
        {
            // This replaces the array in place; URIs that fail to convert are dropped, so
            // NumberOfImages can shrink. The current index is not reset and can end up out of
            // range.
            images = ImageUtil.ConvertFileImageUris( images, websiteUrl, inboxRDir, s_previewFilePattern );
        }
        /// <summary>
        /// This keeps the last two path segments. For example, ".../Preview/12-3/page_1.png" gives
        /// "12-3/page_1.png".
        /// </summary>
        static Regex s_previewFilePattern = new Regex( @"[^\/]+\/[^\/]+$" );
    }

    /// <summary>
    /// Utility methods for operating on images (in Uri form)
    /// </summary>
    public class ImageUtil
    {
        /// <summary>
        /// Convert fileUris (deviceDrivenTemplateProgramServerData ImageUriList) 
        /// to http:// Uris that point to the user images directory in MivaLix.
        /// </summary>
        /// <param name="imgFileUris"></param>
        /// <param name="websiteUrl">inetpub\wwwroot</param>
        /// <param name="inboxRDir">(e.g.) "MivaLix/Scan/Inbox"</param>
        /// <param name="previewPathPattern">Pattern selecting the trailing path to keep</param>
        /// <returns></returns>
        public static string[] ConvertFileImageUris( string[] imgFileUris, string websiteUrl,
                                                     string inboxRDir, Regex previewPathPattern )
        {
            if( imgFileUris == null )
                return null;

             Logger.LogVerbose(
                "ImageUtil.ConvertFileImageUris",
                "converting {0} image Uris",
                new string[] {imgFileUris.Length.ToString() } );

            // Make begin and end slashes are present and correct 
            if( websiteUrl.EndsWith("/") )
                websiteUrl = websiteUrl.Substring( 0, websiteUrl.Length - 1 );
            if( !inboxRDir.StartsWith("/") )
                inboxRDir = "/" + inboxRDir;
            if( !inboxRDir.EndsWith("/") )
                inboxRDir = inboxRDir + "/";

            System.Collections.ArrayList httpUris = new System.Collections.ArrayList();
            // The lock is on the caller's array, so it only excludes other code that locks that
            // same array.
            lock( imgFileUris ) 
            {
                foreach( string fileUri in imgFileUris ) 
                {
                    // We might already have http:// Uris; these Uris correspond
                    // to URN subscription uris; just add these straight away.
                    if( !fileUri.StartsWith( System.Uri.UriSchemeFile ) ) 
                    {
                        Logger.LogVerbose( 
                            "ImageUtil.ConvertFileImageUris",
                            "Found fileUri not starting with file:///; " +
                            "just adding it to the list as is.  Uri = " + fileUri );

                        httpUris.Add( fileUri );
                        continue;
                    }

                    // Find the string:   PluginName/"Preview"|"Border"/##-##/images/page_*.png      < Preview
                    //                    PluginName/##-#/page_#.png                                 < Border
                    
                    string previewPath = previewPathPattern.Match( fileUri ).Value;
                    // A URI that does not match is logged and left out of the result, so the
                    // output can be shorter than the input.
                    if( previewPath == null || previewPath.Length == 0 )
                    {
                        Logger.LogError( 
                            "ImageUtil.ConvertFileImageUris",
                            "Failed to find previewPathPattern in the file uri; uri not converted.");

                        continue;
                    }
                    string httpUri = (websiteUrl + inboxRDir + previewPath);

                    Logger.LogVerbose( "ImageUtil.ConvertFileImageUris",
                        "Updating Uri from '{0}' to '{1}'",
                        new string[] { fileUri, httpUri } );

                    httpUris.Add( httpUri );	
                }
            }

            return (string[]) httpUris.ToArray( typeof( string ) );
        }
    }

}
