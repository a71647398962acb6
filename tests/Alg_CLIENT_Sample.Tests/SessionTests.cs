/*
 * Runs a full client session against TradeServer.Serve on a background task and checks the order
 * lines the server collected. Port 0 lets the system pick a free port, which is read from
 * LocalEndpoint after Start.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Alg_CLIENT_Sample.Stubs;
using Xunit;

namespace Alg_CLIENT_Sample.Tests
{
    public class SessionTests
    {
        // Runs the client against the stand-in server as Main does and returns the orders it sent.
        static List<string> Trade(params string[] ticks)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task<List<string>> server = Task.Run(() => TradeServer.Serve(listener, ticks));
            Manage_Connection network = new Manage_Connection();
            network.Open_Connection("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            network.Send_and_Receive(1);
            network.Wait();
            network.Close_Connection();
            // Result blocks until Serve returns, which happens after it answers END or the client
            // closes the connection.
            return server.Result;
        }

        [Fact]
        public void BuysAfterAFallAndSellsAfterARise()
        {
            // Apart from the B lines, the A ticks drop from 1060 on the first day to 1000 on the
            // second, then reach 1100 on the third.
            List<string> orders = Trade(
                "A/20260105/90000/1000/1000/0", "B/20260105/90000/500/1000/0",
                "A/20260105/100000/1060/1000/0", "A/20260105/110000/1060/1000/0",
                "A/20260106/90000/1000/1000/0", "B/20260106/90000/500/1000/0",
                "A/20260106/100000/1000/1000/0", "A/20260106/110000/1000/1000/0",
                "A/20260107/90000/1100/1000/0", "B/20260107/90000/520/1000/0",
                "A/20260108/90000/1100/1000/0", "B/20260108/90000/520/1000/0");
            Assert.Equal(new[] { "A/B/100", "A/S/100" }, orders);
        }
    }
}
