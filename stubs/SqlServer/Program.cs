// Stand-in for SQL Server over PostgreSQL: entry point. Listens for TDS (SQL Server wire protocol)
// clients and serves each connection on its own thread, handing the statements to PostgreSQL.
//   SqlServerStandIn --listen 127.0.0.1 --port 1433 --pg-host <socket dir or host> --pg-port 5432
//                    [--master-database postgres]
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace MivaLix.Stubs.SqlServer
{
	public class StandInOptions
	{
		public string ListenAddress = "127.0.0.1";
		public int Port = 1433;
		public string PgHost;
		public int PgPort = 5432;
		public string MasterDatabase = "postgres";
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			StandInOptions options = new StandInOptions();
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--listen": options.ListenAddress = args[i + 1]; break;
					case "--port": options.Port = int.Parse(args[i + 1]); break;
					case "--pg-host": options.PgHost = args[i + 1]; break;
					case "--pg-port": options.PgPort = int.Parse(args[i + 1]); break;
					case "--master-database": options.MasterDatabase = args[i + 1]; break;
					default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
				}
			}
			if (string.IsNullOrEmpty(options.PgHost))
			{
				Console.Error.WriteLine("usage: SqlServerStandIn --pg-host <socket dir or host> [--pg-port 5432] [--listen address] [--port 1433] [--master-database postgres]");
				return 2;
			}

			TcpListener listener = new TcpListener(IPAddress.Parse(options.ListenAddress), options.Port);
			listener.Start();
			Console.WriteLine("SQL Server stand-in listening on {0}:{1}, PostgreSQL at {2}:{3}", options.ListenAddress, options.Port, options.PgHost, options.PgPort);
			int next = 0;
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				client.NoDelay = true;
				int spid = 51 + (Interlocked.Increment(ref next) % 30000);
				Thread thread = new Thread(() => new TdsSession(client, options, spid).Run());
				thread.IsBackground = true;
				thread.Start();
			}
		}
	}
}
