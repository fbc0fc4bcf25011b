using System;

namespace Obrefen.MivaLix.PluginApp.Common
{
	/// <summary>
	/// Resource ids of the error and warning texts an OpResult is built from.
	/// </summary>
	public class ErrorCodes
	{
		public const string ERROR_GENERIC_CONFIG					= "ERROR_GENERIC_CONFIG";
		public const string ERROR_MFD_TEMPLATE_POOL_PUSH			= "ERROR_MFD_TEMPLATE_POOL_PUSH";
		public const string ERROR_MIVALIX_GET_TEMPLATE_WITH_REF	= "ERROR_MIVALIX_GET_TEMPLATE_WITH_REF";
		public const string ERROR_MIVALIX_PUBLISH_WITH_REF		= "ERROR_MIVALIX_PUBLISH_WITH_REF";
		public const string ERROR_MIVALIX_STORE_WITH_REF			= "ERROR_MIVALIX_STORE_WITH_REF";
		public const string ERROR_UNKOWN_APP_ERROR				= "ERROR_UNKOWN_APP_ERROR";
		public const string WARN_MFD_TEMPLATE_POOL_DELETE			= "WARN_MFD_TEMPLATE_POOL_DELETE";
	}
}
