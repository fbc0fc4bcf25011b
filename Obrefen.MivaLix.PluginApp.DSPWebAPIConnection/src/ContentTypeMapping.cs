namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection
{
    using System;

    /// <summary>
    /// This class provides a static utility to map file extension to
    /// MIME Content Type.
    /// </summary>
    public class ContentTypeMapping
    {
        /// <summary>
        /// This method is a utility that maps an image format and its
        /// file extension to MIME Content Type
        /// </summary>
        /// <returns>MIME Content Type</returns>
        public static string ImageFileExtension2MimeType(string fileExtension)
        {
            // Accepts extensions with or without a leading dot. A null extension throws here, and
            // "" reaches the default case.
            if (fileExtension.StartsWith("."))
            {
                fileExtension = fileExtension.Substring(1);
            }
            // else well done

            switch(fileExtension.ToLower())
            {
                case "jpg":
                case "jpeg":
                    return "image/jpeg";
                case "jfif":
                    // "jfif" maps to progressive JPEG, unlike "jpg" and "jpeg".
                    return "image/pjpeg";
                case "tif":
                case "tiff":
                    return "image/tiff";
                case "gif":
                    return "image/gif";
                case "png":
                    return "image/png";
                case "pdf":
                    return "application/pdf";
                default:
                    // Any unlisted extension throws instead of returning a generic type. The
                    // extension is the one after any leading dot was removed.
                    throw new UnknownImageException("Unknown image format: " + fileExtension);
            }
        }

		public class UnknownImageException : Exception
		{
            private string _unknownExtension;
            public UnknownImageException(string unknownExtension)
            {
                this._unknownExtension = unknownExtension;
            }
            /// <summary>
            /// Message returns the full text built by the caller, including the "Unknown image
            /// format" prefix.
            /// </summary>
            public override string Message
            {
                get
                {
                    return _unknownExtension;
                }
            }
        }
    }
}
