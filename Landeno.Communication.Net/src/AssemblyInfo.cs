#region Using Directives

using System;
using System.Runtime.InteropServices;
using System.Windows;

#endregion

[assembly: Guid( "591fb68b-6c45-4583-a0b7-35454bbb4136" )]
#if DEBUG
[assembly: System.Reflection.AssemblyConfiguration( "Debug" )]
#else
[assembly: System.Reflection.AssemblyConfiguration( "Release" )]
#endif
[assembly: System.Reflection.AssemblyCompany( "" )]
[assembly: System.Reflection.AssemblyProduct( "Dial.Communication.Net" )]
[assembly: System.Reflection.AssemblyCopyright( "Copyright © 2017" )]
[assembly: System.Reflection.AssemblyTrademark( "" )]
[assembly: System.Reflection.AssemblyCulture( "" )]
[assembly: System.Runtime.InteropServices.ComVisible( false )]
[assembly: System.Reflection.AssemblyVersion( "1.3.1.215" )]
[assembly: System.Reflection.AssemblyFileVersion( "1.3.1.215" )]
