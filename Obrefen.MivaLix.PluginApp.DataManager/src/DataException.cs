using System;

namespace Obrefen.MivaLix.PluginApp.DataManager {
	/// <summary>
	/// Strongly-typed exception that wraps an underlying exception
	/// </summary>
	public class DataException : System.Exception {
		/// <summary>
		/// Base keeps the cause in InnerException; null means no cause.
		/// </summary>
		public DataException(string message, System.Exception e) : base( message, e ) {  }
	}
}
