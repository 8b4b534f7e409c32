// Stand-in for SQL Server: a small TDS server that takes the web application's SqlClient requests
// and runs each one on MariaDB. This file: settings, the listener, and one session per TDS connection.
//
// Settings (environment variables):
//   SQLSERVER_PORT      TCP port, default 1433; bound to 127.0.0.1 only.
//   MARIADB_CONNECTION  MySqlConnector connection string, default
//                       Server=127.0.0.1;Port=3307;User ID=vet;Password=vet;Database=VetHospital;AllowUserVariables=true;ConvertZeroDateTime=true
//                       These options are always forced on top of it:
//                         AllowUserVariables=true  (procedure arguments travel as @user variables)
//                         ConvertZeroDateTime=true (0000-00-00 is read, then sent to the client as 1900-01-01)
//                         GuidFormat=None          (CHAR(36) stays a string)
//                         TreatTinyAsBoolean=true  (TINYINT(1) is sent as bit)
//                         UseAffectedRows=false    (UPDATE counts matched rows, as SQL Server does)
//                         Pooling=false            (one MariaDB connection per TDS connection, closed with it)
//                       Each MariaDB session starts with SET NAMES utf8mb4 COLLATE utf8mb4_general_ci, sql_mode=''.
//   SQLSERVER_TRACE     1 = print every statement sent to MariaDB (after translation) on stdout.
//
// The application connects with: Data Source=127.0.0.1,1433;Initial Catalog=VetHospital;User ID=vet;Password=vet;Encrypt=false;
// User name and password of the login are not checked; the MariaDB credentials above are used.
using System.Net;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

static class Program
{
    public static string MariaDb = "";
    public static bool Trace;

    static void Main()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        int port = int.Parse(Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433");
        var csb = new MySqlConnectionStringBuilder(Environment.GetEnvironmentVariable("MARIADB_CONNECTION")
            ?? "Server=127.0.0.1;Port=3307;User ID=vet;Password=vet;Database=VetHospital;AllowUserVariables=true;ConvertZeroDateTime=true")
        {
            AllowUserVariables = true, ConvertZeroDateTime = true, GuidFormat = MySqlGuidFormat.None,
            TreatTinyAsBoolean = true, UseAffectedRows = false, Pooling = false,
        };
        MariaDb = csb.ConnectionString;
        Trace = Environment.GetEnvironmentVariable("SQLSERVER_TRACE") == "1";

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, MariaDB at {csb.Server}:{csb.Port}/{csb.Database}");
        int next = 51;
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            var session = new Session(client, next++);
            new Thread(session.Run) { IsBackground = true }.Start();
        }
    }
}
