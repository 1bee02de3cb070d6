using System.Reflection;

[assembly: AssemblyVersion("6.2.0.0")]
