using System;
using System.Resources;

using Obrefen.MivaLix.PluginApp.PluginAppResources;


namespace Obrefen.MivaLix.PluginApp.Common
{
	/// <summary>
	/// The type of OCR that should be performed (if any)
	/// </summary>
	public enum OcrFormat
	{
		AdobePDF,
		AdobePDFwithimageontext,
		AdobePDFwithimagesubstitutes,
		Unknown,
		ocrfObrefen
	};

	/// <summary>
	/// Converts OcrFormat values to their sring representations expected 
	/// by Microsoft OCR XOD file API.
	/// </summary>
	public class OcrFormatUtil 
	{
		public static string Convert( OcrFormat ocrFmt )
		{
			// The strings returned must match exactly what the OCR API expects.
			switch ( ocrFmt )
			{
				case OcrFormat.AdobePDF:
					return "Adobe PDF";
				case OcrFormat.AdobePDFwithimageontext:
					return "Adobe PDF with image on text";
				case OcrFormat.AdobePDFwithimagesubstitutes:
					return "Adobe PDF with image substitutes";
			}
			// Unknown and any value not listed give null, not an empty string.
			return null;
		}
	}
}
