using System;
using System.Text;

namespace Obrefen.MivaLix.PluginApp.Common
{
	/// <summary>
	/// Certain MivaLix plug-in app exceptions are error-coded. this class implements
    /// an ErrorCode abstraction by generating unique error codes, based on timestamps.
	/// </summary>
	
	public class ErrorRef
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        public ErrorRef()
            : base()
        {
            // Local clock ticks in 100-nanosecond units. ToString prints the same raw number, so a
            // message and a log entry can be matched on it.
            this._errorRef = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Local overload.
        /// </summary>
        /// <param name="val">theErrorRef</param>
        protected ErrorRef(long val)
        {
            // Protected, so only subclasses and NullErrorRef choose the value instead of the
            // clock.
            this._errorRef = val;
        }

        /// <summary>
        /// Property: Value.
        /// </summary>
        public long Value
        {
            get
            {
                return this._errorRef;
            }
        }

        /// <summary>
        /// Overloaded version of ToString()
        /// </summary>
        /// <returns>_errorRef as string.</returns>
        public override string ToString()
        {
            // InvariantInfo keeps the text identical whatever the current culture is.
            return _errorRef.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        // Private interfaces
        internal static Common.ErrorRef NullErrorRef
        {
            get
            {
                // Returns a new instance on every read with Value 0. Two of them are never the
                // same reference, so test Value == 0 instead of comparing references.
                return new ErrorRef(0);
            }
        }

        // Attributes
        protected long _errorRef;
	}

    /// <summary>
    /// UninitializedException is the exception thrown to indicate that an object which implements
    /// this exception as a method return value has not been initialized. Such cases include uninitialized
    /// subcomponents, out of initialized data, or similar.
    /// </summary>
    public class UninitializedException : Exception
    {
        /// <summary>
        /// Constructor (message payload overload)
        /// </summary>
        /// <param name="msg">See base class.</param>
        public UninitializedException(string msg) : base (msg)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public UninitializedException() : base ()
        {
        }
    }

    /// <summary>
    /// UnavailException is the exception thrown to indicate that an object which implements
    /// this exception as a method return value is unavailable for use.
    /// </summary>
    public class UnavailException : Exception
    {
        /// <summary>
        /// Constructor (message payload overload)
        /// </summary>
        /// <param name="msg">See base class.</param>
        public UnavailException(string msg) : base (msg)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public UnavailException() : base ()
        {
        }
    }

    /// <summary>
    /// AccessDeniedException is the exception thrown to indicate that an object which implements
    /// this exception as a method return value has refused access on logic grounds (no resource contention).
    /// </summary>
    public class AccessDeniedException : Exception
    {
        /// <summary>
        /// Constructor (message payload overload)
        /// </summary>
        /// <param name="msg">See base class.</param>
        public AccessDeniedException(string msg) : base (msg)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AccessDeniedException() : base ()
        {
        }
    }

    /// <summary>
    /// ApplicationLogicException is the exception thrown to indicate that an object which implements
    /// this exception as a method returns a rule or logic based error with a developer-supplied message.
    /// </summary>
    public class ApplicationLogicException : Exception
    {
        /// <summary>
        /// Constructor (message payload overload)
        /// </summary>
        /// <param name="msg">See base class.</param>
        public ApplicationLogicException(string msg) : base (msg)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ApplicationLogicException() : base ()
        {
        }
    }

	/// <summary>
	/// DBException is the "catch all" exception for all data access errors
	/// </summary>
	public class DBException : Exception
	{
		/// <summary>
		/// There is only a message constructor; a DBException always carries the caller's text.
		/// </summary>
		public DBException(string msg) : base(msg)
		{
		}
	}

	/// <summary>
	/// ConfigurationException: change dependency of configured value causes error.
	/// </summary>
	public class ConfigurationException : Exception
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ConfigurationException ()
		{
		}

		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="msg">See base class.</param>
		public ConfigurationException (String msg) : base(msg)
		{
		}
	}

	/// <summary>
	/// DBConfigurationException: should be thrown when constructing a plug-in app resource (e.g. database, or database connection) that depends upon
	/// a valid configuration value.
	/// </summary>
	public class DBConfigurationException : ConfigurationException
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="msg">See base class.</param>
		public DBConfigurationException(String msg) : base (msg)
		{}
	}

	/// <summary>
	/// ConfigFileReadException: Fires when the plug-in app Web services tier is unable to read a configured value as expected.
	/// </summary>
	public class ConfigFileReadException : ConfigurationException
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="cfgSetting">Configuration key value.</param>
		public ConfigFileReadException(string cfgSetting) : base (cfgSetting)
		{}
	}

	/// <summary>
	/// ConfiguredLimitExceededException.
	/// </summary>
	public class ConfiguredLimitExceededException : ConfigurationException
	{
		/// <summary>
		/// Constructor (message body overload)
		/// </summary>
		/// <param name="configuredLimitName">The configured Key string.</param>
		/// <param name="limit">The exceeded limit value.</param>
		public ConfiguredLimitExceededException(string configuredLimitName, int limit) 
		{
			// The base constructor gets no message, so Message is the framework default. The
			// details live only in the two properties and in ToString.
			_cfgLimitName = configuredLimitName;
			_cfgLimit = limit; 
		}

		/// <summary>
		/// Getter: integer value of violation.
		/// </summary>
		public int ConfiguredLimit
		{ 
			get { return _cfgLimit; } 
		}

		/// <summary>
		/// Getter: string value of violation.
		/// </summary>
		public string ConfiguredLimitName
		{ 
			get { return _cfgLimitName; } 
		}

		/// <summary>
		/// Overloaded version of ToString()
		/// </summary>
		/// <returns>The formatted string "configuration limit name + '=' + configuration limit value</returns>
		/// <example>MaxAppList=493</example>
		public override String ToString()
		{
			// Replaces Exception.ToString, so logging this exception shows only "name=limit", for
			// example "MaxAppList=493", with no type name or stack trace.
			return _cfgLimitName + "=" + _cfgLimit;
		}

		/// <summary>
		/// These defaults are always overwritten by the only constructor.
		/// </summary>
		protected int _cfgLimit = -1;
		protected String _cfgLimitName = "";
	}

	/// <summary>
	/// FileWatcherStartException: exception fired by plug-in application service file inbox watcher on OS failure to setup file system watcher.
	/// </summary>
	public class FileWatcherStartException : Exception
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="inboxPath">Plug-in application inbox file system path.</param>
		public FileWatcherStartException(string inboxPath)
		{
			// The base is built without a message because Message below returns this path instead.
			_inboxPath = inboxPath;
		}

		/// <summary>
		/// Message is the inbox path alone; a null path gives a null Message.
		/// </summary>
		public override string Message
		{
			get { return _inboxPath;}
		}
		private string _inboxPath;
	}

	/// <summary>
	/// InboxCleanupTimerException: Should be thrown by a plug-in application if unable to create or start a time file inbox cleanup function.
	/// </summary>
	public class InboxCleanupTimerException : Exception
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public InboxCleanupTimerException()
		{
		}
	}

	/// <summary>
	/// BadServerUrlException: Exception fired at MivaLix plug-in callback registration if the URL cannot be used to reach the SS plug-in app service.
	/// </summary>
	public class BadServerUrlException : Exception
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="msg">See base class.</param>
		public BadServerUrlException(String msg):base(msg){}
	}

	/// <summary>
	/// BadCredentialsException: MivaLix device web service callback credential association failure.
	/// </summary>
	public class BadCredentialsException : Exception
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="msg">See base class.</param>
		public BadCredentialsException(String msg):base(msg){}
	}

    /// <summary>
    /// CertificateNotTrustedException: SSL certificate for secure communication to device server is not issued by trusted authority reported from device 
    /// web service.
    /// </summary>
    public class CertificateNotTrustedException : Exception
    {
        /// <summary>
        /// Constructor (payload overload)
        /// </summary>
        /// <param name="msg">See base class.</param>
        public CertificateNotTrustedException(String msg)
            : base(msg)
        { }
    }

	/// <summary>
	/// MissingCredentialsException: caller supplied no or null user credentials.
	/// </summary>
	public class MissingCredentialsException : Exception
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="msg">See base class.</param>
		public MissingCredentialsException(String msg):base(msg){}
	}

	/// <summary>
	/// SSCommunicationException: Exception fired when all attempts by plug-in apps to communicate to SS fail.
	/// </summary>
	public class SSCommunicationException : Exception
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="msg">See base class.</param>
        /// <param name="errorCrossRef">ErrorRef as a link to more detailed information in the error log.</param>
        public SSCommunicationException(string msg, ErrorRef errorCrossRef)
            : base(msg)
        {
            // init cross ref
            _errorCrossRef = errorCrossRef;
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public ErrorRef ErrorCrossRef
        {
            // Holds whatever the constructor was given. The NullErrorRef initializer runs first
            // and is then replaced, so passing null here yields null.
            get
            {
                return _errorCrossRef;
            }
        }

        /// <summary>
        /// Set in constructor - see ctor - final!
        /// </summary>
        protected ErrorRef _errorCrossRef = Common.ErrorRef.NullErrorRef;
    }

	/// <summary>
	/// RegistrationException: Registration exceptions are the "catch all" registration class for all Common.RegistrationInterface Web methods.
	/// </summary>
	public class RegistrationException : Exception
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public RegistrationException(){}

		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="msg">See base class.</param>
		public RegistrationException(String msg):base(msg){}
	}

	/// <summary>
	/// InconsistentRegistrationStateException: Exception fired called when the callback is called when the registration state is not set properly.
	/// </summary>
	public class InconsistentRegistrationStateException : RegistrationException
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="currentState">Current SS Plugin registration state.</param>
		public InconsistentRegistrationStateException(int currentState) 
		{
			// Stored as given, with no range check on the state value.
			this._currentState = currentState;
		}
		public int CurrentState
		{
			get { return this._currentState;}
		}

		// Attributes.
		private int _currentState;
	}

	/// <summary>
	/// RegistrationExistsException: Exception fired when the caller attempts to register an application registered at the device.
	/// </summary>
	public class RegistrationExistsException : RegistrationException
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="badRegID">The existing registration identifier.</param>
		public RegistrationExistsException(string badRegID)
		{
			this._badRegID = badRegID;
		}

		/// <summary>
		/// Message is the registration identifier alone, not a sentence.
		/// </summary>
		public override string Message
		{
			get { return this._badRegID; }
		}
		private string _badRegID;
	}

	/// <summary>
	/// RegistrationNotFoundException: Exception fired when the an unknown registration is identified.
	/// </summary>
	public class RegistrationNotFoundException : RegistrationException
	{
        /// <summary>
        /// Constructor (payload overload)
        /// </summary>
        /// <param name="badRegID">The unrecognized registration identifier.</param>
        public RegistrationNotFoundException(string badRegID)
        {
            _badRegID = badRegID;
        }

        /// <summary>
        /// Message is the unrecognized identifier alone; null in gives null out.
        /// </summary>
        public override string Message
        {
            get { return _badRegID; }
        }
        private string _badRegID;
    }

	/// <summary>
	/// RegistryFullException: Exception fired when the caller attempts to add an additional registration to an already full registration collection.
	/// </summary>
	public class RegistryFullException : RegistrationException
	{}

	/// <summary>
	/// UnsupportedApplicationTypeException: Exception fired when a registration is attempted with an ApplicationType value not supported by the device.
	/// </summary>
	public class UnsupportedApplicationTypeException : RegistrationException
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="unsupportedType">The unsupported type.</param>
		public UnsupportedApplicationTypeException(string unsupportedType) 
		{
			// A single type is wrapped in a one-element array so Message treats both constructors
			// alike.
			this._unsupportedAppTypes = new String[1]{unsupportedType};
		}
		
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="unsupportedTypes">The unsupported types.</param>
		public UnsupportedApplicationTypeException(String[] unsupportedTypes) 
		{
			// The caller's array is kept by reference, so later changes to it show up in Message.
			this._unsupportedAppTypes = unsupportedTypes;
		}

		public override String Message
		{
			get { 
			// A null or empty list gives an empty string, never null.
			if (_unsupportedAppTypes == null || _unsupportedAppTypes.Length == 0)
				{
					return "";
				}
				StringBuilder appTypeStr = new StringBuilder();

				foreach (string str in _unsupportedAppTypes)
				{
					// Every entry is followed by a space, including the last: {"scan","fax"} gives
					// "scan fax ". A null entry adds only the space.
					appTypeStr.Append(str + " ");
				}
				return appTypeStr.ToString();
			}
		}

		private string[] _unsupportedAppTypes;
	}

	/// <summary>
	/// UnknownRegistrationException: Exception fired when a non-registration exception is fired.
	/// </summary>
	public class UnknownRegistrationException : RegistrationException
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="msg">See base class.</param>
		public UnknownRegistrationException(String msg):base(msg){}
	}

	/// <summary>
	/// AuthenticationFailedException: scan application was unable to authenticate with the device.
	/// </summary>
	public class AuthenticationFailedException : RegistrationException
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public AuthenticationFailedException () {}
	}

	/// <summary>
	/// MFDTemplatePoolException.
	/// </summary>
	/// 
	public class MFDTemplatePoolException : Exception
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public MFDTemplatePoolException(){}

		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="msg">See base class.</param>
		public MFDTemplatePoolException(String msg):base(msg){}
	}

	/// <summary>
	/// MFDTemplatePoolFullException: Exception fired by the MFDObrefenTempPool class SetTemplates() callback when the device pool limit cannot support the request.</summary>
	public class MFDTemplatePoolFullException : MFDTemplatePoolException
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public MFDTemplatePoolFullException(){}
	}

	/// <summary>
	/// MFDTemplatePoolAuthorizationException: Exception fired when the caller of a template operation was not provided with the correct credentials.
	/// </summary>
	public class MFDTemplatePoolAuthorizationException : MFDTemplatePoolException
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public MFDTemplatePoolAuthorizationException(){}
	}

	/// <summary>
	/// TemplateExistsException: Duplicate template name exists.
	/// </summary>
	public class TemplateExistsException : MFDTemplatePoolException
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="dupTemplateName">Bad template name.</param>
		public TemplateExistsException(string dupTemplateName)
		{
			this._dupTemplateName = dupTemplateName;
		}

		/// <summary>
		/// Message is the duplicate template name alone.
		/// </summary>
		public override string Message
		{
			get { return this._dupTemplateName;}
		}
		private string _dupTemplateName;
	}

	/// <summary>
	/// BadTemplateException (fired from AddTemplate() or SetTemplates()): Invalid template definition.
	/// </summary>
	public class BadTemplateException : MFDTemplatePoolException
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="badTemplateContent">Template name or Guid of invalid template definition.</param>
		public BadTemplateException(string badTemplateContent)
		{
			this._badTemplateContent = badTemplateContent;
		}

		/// <summary>
		/// Message is the offending name or Guid text alone.
		/// </summary>
		public override string Message
		{
			get { return this._badTemplateContent;}
		}
		private string _badTemplateContent;
	}

	/// <summary>
	/// TemplateNotFoundException: (from  GetTemplate(), IsTemplate(), RemoveTemplate()): Template does not exist.
	/// </summary>
	public class TemplateNotFoundException : MFDTemplatePoolException
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="badTemplateName">Bad/invalid template name.</param>
		public TemplateNotFoundException(string badTemplateName)
		{
			this._badTemplateName = badTemplateName;
		}

		/// <summary>
		/// Message is the missing template name alone.
		/// </summary>
		public override string Message
		{
			get { return this._badTemplateName; }
		}
		private string _badTemplateName;
	}

	/// <summary>
	/// UnknownMFDTemplatePoolException: Unknown back-end exception.
	/// </summary>
	public class UnknownMFDTemplatePoolException : MFDTemplatePoolException
	{
		/// <summary>
		/// Constructor (payload overload)
		/// </summary>
		/// <param name="msg">See base class.</param>
		public UnknownMFDTemplatePoolException(String msg):base(msg){}
	}

	/// <summary>
	/// InconsistentMFDTemplatePoolStateException: Exception that fires when the callback is called and the Internal members are not set.
	/// </summary>
	public class InconsistentMFDTemplatePoolStateException : MFDTemplatePoolException
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="currentState">Current template pool state.</param>
		public InconsistentMFDTemplatePoolStateException(int currentState) 
		{
			// Stored as given, with no range check on the state value.
			this._currentState = currentState;
		}
		public int CurrentState
		{
			get { return this._currentState;}
		}

		// Attributes.
		private int _currentState;
	}
}
