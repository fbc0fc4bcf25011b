/*
 * Runs a browse session in files mode under the "PRINT" label and sends the selected file location
 * to the device as a print job. GeneratePreviewImages acts only when IsPreviewSession is true: it
 * stores the website URL, registers HandlePreviewEvent under JobID and submits the job. LaunchJob
 * submits the same job and, in a preview session, deletes that registered request afterwards. Both
 * methods log each failure and return it as an OpResult carrying a message key.
 */
using System;
using System.Resources;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection;
using Obrefen.MivaLix.PluginApp.PreviewManager;

namespace Obrefen.MivaLix.PluginApp.BrowseLogic
{
	public class PrintApplication : BrowseApplication
	{
		public const string c_AppID = "Obrefen.EIP.MivaLix.BrowsePrint";

		/// <summary>
		/// IsPreviewSession starts false, so GeneratePreviewImages is ignored and LaunchJob skips
		/// preview cleanup unless the flag is set later.
		/// </summary>
		public PrintApplication() 
			: base (BrowseTypeID.BrowseFiles, "PRINT", c_AppID)
		{
			IsPreviewSession = false;
			Logger.LogInfo("PrintApplication", "Constructor");
		}


		/// <summary>
		/// Returns true for every page ID.
		/// </summary>
		public override bool IsNextPageAvailable
		{
			get
			{
				BrowsePageID currentPageId = pageID;
				return true;
			}
		}

		public override OpResult GeneratePreviewImages( string websiteUrl )
		{
			string methodName = "PrintApplication.GeneratePreviewImages";
			if ( !IsPreviewSession )
			{
				Logger.LogInfo( methodName, "ignoring call to GeneratePreviewImages for job='{0}; user='{1}' since !IsPreviewSession", JobID, username );
				// Returns a default OpResult, the same form the success paths return.
				return new OpResult();
			}

			try
			{
				Logger.LogInfo( methodName, "start method for job='{0}; user='{1}'.", JobID, username );
				OpResult opResult;

				// for PRINT target, must use non-web address
				string deviceAddress = MfdData.DeviceAddress;
            
				// target location
				ILocation loc = SelectedLocation;
            
				// make sure the target location is really a file.
				if ( !loc.IsFile )
				{
					// The accessor's XML is logged so the rejected location can be identified.
					string msg = string.Format("for job='{0}'; user='{1}:  Selected Location is not a file.  Location: {2}.", JobID, username, loc.Accessor.ToXmlString());
					Logger.LogError( methodName, msg );
					opResult = new OpResult( new ApplicationLogicException( msg ), "ERROR_UNKOWN_APP_ERROR", (string[])null );
					return opResult;
				}

				try
				{
					JobSubmitter submitter = new JobSubmitter(credentials);
					WebsiteUrl = websiteUrl;
					// The handler is registered under JobID before the job is sent, and LaunchJob
					// later deletes this entry.
					PreviewRequestManager.Instance.AddRequest(JobID, new PreviewEventHandler( HandlePreviewEvent ));
					// If the accessor is not an SSServiceNodeAccessor, the cast throws and the
					// generic catch below maps it to ERROR_GENERIC_CONFIG.
					submitter.SubmitPrintJob((SSServiceNodeAccessor)loc.Accessor, deviceAddress, JobID, loc.DisplayName);
					Logger.LogInfo( methodName, "For job='{0}'; user='{1}': SubmitPrintJob successful", JobID, username);
					opResult = new OpResult();
					return opResult;
				}
				catch (SSCommunicationException sse)
				{
					Logger.LogError( methodName, sse.ErrorCrossRef, "For job='{0}'; user='{1}': SSCommunicationException: {2}", JobID, username, sse.Message);
					// The cross-reference value is passed as the message argument so the reported
					// error can include it.
					opResult = new OpResult( sse, "ERROR_MIVALIX_PRINT_WITH_REF", sse.ErrorCrossRef.ToString());
					return opResult;
				}
				catch (Exception ex)
				{
					Logger.LogError( methodName, "For job='{0}'; user='{1}': Exception: {2}", JobID, username, ex.Message);
					opResult = new OpResult( ex, "ERROR_GENERIC_CONFIG", (string[])null );
					return opResult;
				}
			}
			catch ( Exception ex )
			{
				Logger.LogError( methodName, "For job='{0}'; user='{1}': Exception: {2}", JobID, username, ex.Message);
				return new OpResult( ex, "ERROR_UNKOWN_APP_ERROR", (string[])null );
			}
		}
	
		public override OpResult LaunchJob ()
		{
			string methodName = "PrintApplication.LaunchJob";
			Logger.LogInfo( methodName, "start method for job='{0}; user='{1}'.", JobID, username );
			OpResult opResult;
			try
			{
				// for PRINT target, must use non-web address
				string deviceAddress = MfdData.DeviceAddress;

				// target location
				ILocation loc = SelectedLocation;

				// make sure the target location is really a file.
				if ( !loc.IsFile )
				{
					string msg = string.Format("for job='{0}'; user='{1}:  Selected Location is not a file.  Location: {2}.", JobID, username, loc.Accessor.ToXmlString());
					Logger.LogError( methodName, msg );
					opResult = new OpResult( new ApplicationLogicException( msg ), "ERROR_UNKOWN_APP_ERROR", (string[])null );
					return opResult;
				}

				Logger.LogInfo( methodName, "Launch print job for location: {0}", loc.Accessor.ToXmlString());

				// This constructor call is outside the inner try, so a failure here reaches the
				// outer catch as ERROR_UNKOWN_APP_ERROR instead of ERROR_GENERIC_CONFIG.
				JobSubmitter submitter = new JobSubmitter(credentials);
				try
				{
					submitter.SubmitPrintJob((SSServiceNodeAccessor)loc.Accessor, deviceAddress, JobID, loc.DisplayName);
					Logger.LogInfo( methodName, "For job='{0}'; user='{1}': SubmitPrintJob successful", JobID, username);
				}
				catch (SSCommunicationException sse)
				{
					Logger.LogError( methodName, sse.ErrorCrossRef, "For job='{0}'; user='{1}': SSCommunicationException: {2}", JobID, username, sse.Message);
					// Uses the job-submit key, unlike the print key used when submitting from
					// GeneratePreviewImages.
					opResult = new OpResult( sse, "ERROR_MIVALIX_JOB_SUBMIT_WITH_REF", sse.ErrorCrossRef.ToString() );
					return opResult;
				}
				catch (Exception ex)
				{
					Logger.LogError( methodName, "For job='{0}'; user='{1}': Exception: {2}", JobID, username, ex.Message);
					opResult = new OpResult( ex, "ERROR_GENERIC_CONFIG", (string[])null );
					return opResult;
				}
				// Cleanup runs only after a successful submission. A failed deletion still returns
				// an error even though the print job was already submitted.
				if (IsPreviewSession)
				{
					try
					{
						PreviewRequestManager.Instance.DeleteRequest(JobID);
					}
					catch ( ApplicationLogicException e )
					{
						Logger.LogError( methodName, "For job='{0}'; user='{1}': unable to Delete PreviewRequest.  ApplicationLogicException: {2}", JobID, username, e.Message);
						opResult = new OpResult( e, "ERROR_UNKOWN_APP_ERROR", new string[0] );
						return opResult;
					}
				}
				Logger.LogInfo( methodName, "Successful for job='{0}'; user='{1}'", JobID, username );
				opResult = new OpResult();
			}
			catch ( Exception ex )
			{
				Logger.LogError( methodName, "For job='{0}'; user='{1}': Exception: {2}", JobID, username, ex.Message);
				opResult = new OpResult( ex, "ERROR_UNKOWN_APP_ERROR", (string[])null );
			}

			return opResult;
		}
		/// <summary>
		/// Filtering of locations is left entirely to Printable.PruneLocations.
		/// </summary>
		public override ILocation[] PruneLocations(ILocation[] locations)
		{
			return Printable.PruneLocations(locations);
		}
	}
}
