#region using Directives

#endregion using Directives

namespace Obrefen.MivaLix.PluginApp.DataManager
{
	/// <summary>
	/// Named location table record sort fields
	/// </summary>
    public enum NamedLocationOrderBy { DisplayName, ServiceName };

	/// <summary>
	/// Plugin registration sort fields
	/// </summary>
    public enum RegistrationsOrderBy { DeviceName, DeviceAddress };
}
