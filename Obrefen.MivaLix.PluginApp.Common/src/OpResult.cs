using System;
using System.Resources;

using Obrefen.MivaLix.PluginApp.PluginAppResources;


namespace Obrefen.MivaLix.PluginApp.Common
{
	/// <summary>
	/// Represents the result of an operation.  This is intended for runtime errors or warnings,
	/// but is not meant to hide exceptions caused by unanticipated runtime errors.
	/// </summary>
	public enum OpStatus
		{
			Succeeded,
			Failed,
			CompletedWithWarnings,
		}

	/// <summary>
	/// Captures the error info for an operation.
	/// </summary>
	public class OpResult
	{
		/// <summary>
		/// A default-constructed result means success, with no exception and an empty message.
		/// </summary>
		private Exception _internalException			= null;
		private OpStatus _opStatus						= OpStatus.Succeeded;
		private string _localizedErrorMsg				= "";

		// Get a resource manager for looking up localized strings...
		private static ResourceManager ResourceMgr = null;

		public OpResult()
		{
		}

		public OpResult( Exception internalExc, string errorResId, params string [] errorFmtArgs )
		{
			_opStatus = OpStatus.Failed;
			_internalException = internalExc;

			// The resource manager is created the first time it is needed and then shared by every
			// instance. The check-then-set is not locked.
			if( ResourceMgr == null )
				ResourceMgr = ClassFactory.CreateResourceManager();

			string errorMsg = ResourceMgr.GetString( errorResId );

			// If the resource id is missing, the result still counts as Failed but its message
			// stays empty.
			if( errorMsg == null || errorMsg.Length == 0 )
				return;

			if( errorFmtArgs == null )
				_localizedErrorMsg = errorMsg;
			else
				_localizedErrorMsg = String.Format( errorMsg, errorFmtArgs );
		}

		/// <summary>
		/// The chained constructor sets Failed first; this body then replaces it with the status
		/// the caller gave.
		/// </summary>
		public OpResult( OpStatus opStatus, Exception internalExc, string errorResId, params string [] errorFmtArgs ) : this( internalExc, errorResId, errorFmtArgs )
		{
			// Just add the override to opStatus field...		
			_opStatus = opStatus;
		}



		public OpStatus OpStatus
		{
			get { return _opStatus; }
		}

		public string LocalizedErrorMessage
		{
			get { return _localizedErrorMsg; }
		}

		public Exception InternalException
		{
			get { return _internalException; }
		}

		public bool Succeeded()
		{
			// Warnings still count as success; only Failed returns false.
			return ( OpStatus != OpStatus.Failed );
		}

	}
}
