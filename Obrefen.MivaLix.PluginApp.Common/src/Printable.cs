using System;

namespace Obrefen.MivaLix.PluginApp.Common
{

	/// <summary>
	/// Static helper class for knowing if a document can be printed
	/// </summary>
	public class Printable
	{
		// Currently supported by print applet
		private static string printableTypes = "|" + ".pdf" + "|" + ".tif" + "|" + ".txt" + "|" + ".doc" + "|" + ".xls" + "|" + ".ppt" + "|"+"|";

		/// <summary>
		/// Static function for determining whether a data file packaged with a container 
		/// is printable.
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public static bool IsFilePrintable(string filename) 
		{
			bool fileIsPrintable = false;

			try
			{
				// Wrapping the extension in bars makes the match exact, so ".pd" cannot match
				// inside "|.pdf|". A name with no extension gives "||", which the closing bars of
				// the list contain, so such a file counts as printable.
				string fileExt = "|" + System.IO.Path.GetExtension( filename ) + "|";
				// The match ignores case, so ".PDF" is treated as printable.
				fileIsPrintable = (printableTypes.IndexOf( fileExt, StringComparison.OrdinalIgnoreCase ) >= 0);
			}
			catch( Exception e )
			{
				// A filename with characters illegal in a path makes GetExtension throw; the
				// exception is logged and the file is reported as not printable.
				Logger.LogException( "IsFilePrintable", e, "Parsing filename" );
			}

			return fileIsPrintable;
		}

		/// <summary> 
        /// Function to prune non-printable documents from location list
        /// </summary>
        /// <param name="locations"></param>
        /// <returns></returns>
        public static ILocation[] PruneLocations( ILocation[] locations )
        {
			// A null list gives back null, not an empty array.
			if( locations == null )
				return null;

			// Iterate through each document
			System.Collections.ArrayList	filteredLocations	= new System.Collections.ArrayList();
			
			// Only entries with IsFile set are checked; folders and other locations always pass
			// through, in their original order.
			foreach( ILocation location in locations )
			{
				// Is this a non-printable document?
				if( location.IsFile && !IsFilePrintable( location.DisplayFullName ) )
					continue;

				// Add printable document (or folders, scanners, etc.)
				filteredLocations.Add( location );
			}
 
			// Return the filtered list...
 			return (ILocation[]) filteredLocations.ToArray( typeof( ILocation ) );
        }   
	}
}
