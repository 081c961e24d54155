// Stand-in for the SQL Server that holds the tracking database: a TDS listener on 127.0.0.1 that
// answers p_revit_getMark and p_revit_getMarkBatch from a DataSet XML file.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServer
{
    /// <summary>
    /// SqlServer.exe port user password trackingData.xml: serves each connection on its own
    /// thread until the process is stopped.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            TrackingData data = new TrackingData(args[3]);
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1," + args[0]);

            while (true)
            {
                Session session = new Session(listener.AcceptTcpClient(), args[1], args[2], data);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }
}
