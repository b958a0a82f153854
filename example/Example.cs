/*
 * Command-line client that logs in to the application server at the address in the first argument,
 * using the user and password in the next two arguments. It sends the remaining arguments as rows
 * to the Empleados provider and reads them back. It then prints the records, the provider names,
 * the server date and the echo of an EjecutarSQL call.
 */
using System;
using System.Linq;
using System.Text;
using KNmRnienBD;

namespace Example
{
    static class Program
    {
        static int Main(string[] args)
        {
            KNmRnien server = new KNmRnien();
            server.Set_Appserver(args[0], "KNmRnienWCF");
            object dataOut;
            string error;
            // A result of 1 means the login failed: the error text is printed and the process
            // exits with 1.
            if (server.ProgramLogin(new object[] { args[1], args[2] }, out dataOut, out error) == 1)
            {
                Console.WriteLine(error);
                return 1;
            }

            object[] rows = args.Skip(3).ToArray<object>();
            object ownerData = null;
            int errorCount;
            // The rows travel as a single UTF-8 block, one row per line.
            server.AS_ApplyUpdates("Empleados", Encoding.UTF8.GetBytes(string.Join("\n", rows)), -1, out errorCount, ref ownerData);
            int recsOut;
            object parameters = DBNull.Value;
            object records = server.AS_GetRecords("Empleados", -1, out recsOut, 0, null, ref parameters, ref ownerData);
            Console.WriteLine(Encoding.UTF8.GetString((byte[])records));
            Console.WriteLine("RecsOut: " + recsOut);
            Console.WriteLine("Proveedores: " + server.AS_GetProviderNames());
            Console.WriteLine("Fecha del servidor: " + server.BuscarFechaServidor());
            server.EjecutarSQL(rows, out dataOut, out error);
            Console.WriteLine("EjecutarSQL: " + string.Join(", ", (object[])dataOut));
            server.Dispose();
            return 0;
        }
    }
}
