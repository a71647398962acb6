// Stand-in for the trading server, which is outside code: it serves ticks from a file, one a
// "TICK" request, answers "END" once they are spent, and prints the orders it receives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Alg_CLIENT_Sample.Stubs
{
    public class TradeServer
    {
        // Usage: TradeServer PORT TICK_FILE
        public static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Serve(listener, File.ReadAllLines(args[1]));
        }

        // Takes one client; every line it sends other than "TICK" is an order.
        public static List<string> Serve(TcpListener listener, string[] ticks)
        {
            List<string> orders = new List<string>();
            int next = 0;
            using (TcpClient client = listener.AcceptTcpClient())
            {
                StreamReader reader = new StreamReader(client.GetStream());
                StreamWriter writer = new StreamWriter(client.GetStream());
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line != "TICK")
                    {
                        orders.Add(line);
                        Console.WriteLine("ORDER " + line);
                    }
                    else if (next < ticks.Length)
                    {
                        writer.WriteLine(ticks[next++]);
                        writer.Flush();
                    }
                    else
                    {
                        writer.WriteLine("END");
                        writer.Flush();
                        break;
                    }
                }
            }
            listener.Stop();
            return orders;
        }
    }
}
