// Example: does a COM caller's part. Usage: Client.exe HOST PORT USER PASSWORD [PROVIDER ROW...]
using System;
using KNmLisfeBD;

namespace Client
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            KNmLisfe server = new KNmLisfe();
            server.Set_Appserver(args[0], args[1]);
            object dataOut;
            string error;
            // A lost connection comes back as 0 with a non-empty error, as LoginTests expects, so
            // both the return code and the error are checked.
            if (server.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error) == 1 || !string.IsNullOrEmpty(error))
            {
                Console.WriteLine(error);
                return 1;
            }
            Console.WriteLine("Server date: " + server.BuscarFechaServidor());
            object ownerData = null;
            int count;
            // Each argument after the provider name args[4] is written as one row of that
            // provider; with five or fewer arguments nothing is written.
            for (int i = 5; i < args.Length; i++)
                server.AS_ApplyUpdates(args[4], args[i], 0, out count, ref ownerData);
            Console.WriteLine("Providers: " + server.AS_GetProviderNames());
            if (args.Length > 4)
            {
                // DBNull.Value filters nothing and -1 sets no limit, so every row of the provider
                // is printed.
                object parameters = DBNull.Value;
                object records = server.AS_GetRecords(args[4], -1, out count, 0, null, ref parameters, ref ownerData);
                Console.WriteLine(count + " records:");
                Console.WriteLine(records);
            }
            server.Dispose();
            return 0;
        }
    }
}
