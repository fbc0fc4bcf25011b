using System;
using System.Reflection;
using System.Runtime.CompilerServices;

//
// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
//

#region Build dependencies

[assembly: AssemblyTitle("MivaLixPluginApp")]
[assembly: AssemblyProduct("MivaLix")]
[assembly: AssemblyCompany("Obrefen Corporation")]
[assembly: AssemblyCopyright("Copyright © Obrefen Corporation 2003-2012.  All rights reserved.")]
[assembly: AssemblyVersion("1.0.19.1")]
[assembly: AssemblyFileVersion("1.0.19.1")]
[assembly: CLSCompliant(true)]

#endregion Build dependencies
