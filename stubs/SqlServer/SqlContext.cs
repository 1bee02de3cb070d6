// Stand-in for SQL Server as the host of the project's CLR procedure: Microsoft.SqlServer.Server.SqlContext,
// whose pipe sends a procedure's messages to its caller, here the host program's standard output.
namespace Microsoft.SqlServer.Server
{
	public static class SqlContext
	{
		private static readonly SqlPipe pipe = new SqlPipe();

		public static SqlPipe Pipe { get { return pipe; } }
	}

	public sealed class SqlPipe
	{
		public void Send(string message) { System.Console.WriteLine(message); }
	}
}
