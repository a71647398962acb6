/*
 * Runs a trading client over TCP. Main reads the settings file, connects, then polls the server
 * for ticks, routes each to a per-code Company tracker, and writes buy or sell orders from the
 * signals those trackers return. Each request is the line TICK and each reply a slash-separated
 * tick, until the server answers END or closes the stream. Cash is one pool shared by all codes,
 * while held shares are kept per code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Alg_CLIENT_Sample
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Manage_FileInOut FileInOut = new Manage_FileInOut("Alg_CLIENT_DATA/BasicInformation.txt");
            Manage_Connection network = new Manage_Connection();
            network.Open_Connection(FileInOut.IPaddressSERVER, FileInOut.PortNumberSERVER);
            // Blocks until polling ends, pausing between requests by the millisecond value from
            // the settings file.
            network.Send_and_Receive(FileInOut.Frequency);
            // Waits for one final server line before the socket is closed.
            network.Wait();
            network.Close_Connection();
        }
    }
    
    /// <summary>
    /// Holds the socket with its line reader and writer; Open_Connection must run before any member
    /// that uses these fields.
    /// </summary>
    public class Manage_Connection
    {
        // Internal variables for connection
        private NetworkStream NetStream;
        private StreamReader READ_Stream;
        private StreamWriter WRITE_Stream;
        private IPEndPoint SERVER_Address;
        private Socket SERVER_Socket;

        // Open Connection to SERVER
        public Manage_Connection() { }
        
        public void Open_Connection(string SERVER_IP_Address, int SERVER_PortNumber)
        {
            SERVER_Address = new IPEndPoint(IPAddress.Parse(SERVER_IP_Address), SERVER_PortNumber);
            SERVER_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            SERVER_Socket.Connect(SERVER_Address);

            this.NetStream = new NetworkStream(SERVER_Socket);
            this.WRITE_Stream = new StreamWriter(NetStream);
            this.READ_Stream = new StreamReader(NetStream);

            Console.WriteLine("connected");
        }

        /// <summary>
        /// One parsed tick; reply fields arrive as code, date, time, price, volume, X.
        /// </summary>
        public struct TICKdata
        {
            public string CODE;
            public int DATE;
            public int TIME;
            public int VOLUME;
            public int PRICE;
            public int X;
        }

        // Function for sending a request and receiving a meesage from the server
        public void Send_and_Receive(int Freq)
        {
            // local variable
            int j;
            // Starts as "TICK" so the loop runs at least once; an "END" reply or a closed connection
            // ends the loop.
            string str = "TICK";
            char[] splitStr = { '/' };
            int check_DATE = 0;
            // Shares held per code, indexed like Company and Company_tick; the three lists grow
            // together, so index j names the same code in each.
            List<int> leftshare = new List<int>();
            // Starting cash, shared by every code.
            int seedMoney = 10000000;
            // Codes in order of first appearance; a code's index here is its key into the other
            // two lists.
            ArrayList Company = new ArrayList();
            // Reused for every reply; as a struct, each Add stores a copy.
            TICKdata tick = new TICKdata();
            List<Company> Company_tick = new List<Company>();
       

            while (str.Equals("END") != true)                                            //  while loop
            {
                if (SERVER_Socket.Connected == true)
                {
                    WRITE_Stream.WriteLine("TICK");
                    WRITE_Stream.Flush();
                    
                    str = READ_Stream.ReadLine();

                    // A closed stream makes ReadLine return null, which ends polling like END.
                    if (str == null || str.Equals("END") == true) break;
 
                    //data divide
                    String[] temptick = str.Split(splitStr, StringSplitOptions.RemoveEmptyEntries);
                    tick.CODE = temptick[0];
                    tick.DATE = int.Parse(temptick[1]);
                    tick.TIME = int.Parse(temptick[2]);
                    tick.PRICE = int.Parse(temptick[3]);
                    tick.VOLUME = int.Parse(temptick[4]);
                    tick.X = int.Parse(temptick[5]);

                    //free array
                    Array.Clear(temptick, 0, 6);


                    // Linear search by code; every branch inside a match ends with break, so j
                    // stays below Company.Count only when the code was found.
                    for (j = 0; j < Company.Count; j++)                                  //for loop
                    {
                        string Comp_name = Company[j] as string;

                        if (String.Compare(tick.CODE, Comp_name) == 0)                   //if1
                        {
                            // The tick is stored first because CompareDate compares it with the
                            // tick before it.
                            Company_tick.ElementAt(j).Add(tick);
                          if (Company_tick.ElementAt(j).CompareDate(tick) == 1)
                          {
                              // A new date: NewDate opens the day and returns a trade code, and
                              // the matching order goes out as CODE/B/count or CODE/S/count.
                              check_DATE = Company_tick.ElementAt(j).NewDate(tick, seedMoney, leftshare.ElementAt(j));
                              if (check_DATE == 1)
                              {
                                  WRITE_Stream.WriteLine(tick.CODE + "/B/100");
                                  WRITE_Stream.Flush();
                                  leftshare[j] += 100;
                                  // The fee is 0.33% of 100 shares: at price 30,000 cash drops by
                                  // 3,000,000 plus 9,900.
                                  seedMoney = seedMoney - (tick.PRICE * 100) - (int)(tick.PRICE * 0.33);
                                  break;
                              }
                              else if (check_DATE == 3)
                              {
                                  // The whole number of shares the cash covers with the 0.33% fee
                                  // on top, e.g. 1,000,000 at 30,000 gives 33.
                                  int buy_share = (int)(seedMoney / (tick.PRICE * 1.0033));
                                  WRITE_Stream.WriteLine(tick.CODE + "/B/" + buy_share);
                                  WRITE_Stream.Flush();
                                  leftshare[j] += buy_share;
                                  // Same fee rate for any count: 33 shares at 30,000 cost 990,000
                                  // plus 3,267.
                                  seedMoney = seedMoney - (tick.PRICE * buy_share) - (int)(tick.PRICE * buy_share) * 33 / 10000;
                                  break;
                              }
                              else if (check_DATE == 2)
                              {
                                  WRITE_Stream.WriteLine(tick.CODE + "/S/100");
                                  WRITE_Stream.Flush();
                                  leftshare[j] -= 100;
                                  // Sales add the proceeds with no fee deducted.
                                  seedMoney += tick.PRICE * 100;
                                  break;
                              }
                              else if (check_DATE == 4)
                              {
                                  // The holding is sold whole and zeroed only after its proceeds
                                  // are counted, so these steps must stay in this order.
                                  WRITE_Stream.WriteLine(tick.CODE + "/S/" + leftshare[j]);
                                  WRITE_Stream.Flush();
                                  seedMoney += tick.PRICE * leftshare[j];
                                  leftshare[j] = 0;
                                  break;
                              }
                              else if (check_DATE == 5)
                              {
                                  // The latest letter gave no direct signal, so the letter history
                                  // is matched against the stored patterns; its codes map to the
                                  // same orders.
                                  int LCScheck = Company_tick.ElementAt(j).startLCS(tick, seedMoney, leftshare.ElementAt(j));
                                  if (LCScheck == 1)
                                  {
                                      WRITE_Stream.WriteLine(tick.CODE + "/B/100");
                                      WRITE_Stream.Flush();
                                      leftshare[j] += 100;
                                      seedMoney = seedMoney - (tick.PRICE * 100) - (int)(tick.PRICE * 0.33);
                                      break;
                                  }
                                  else if (LCScheck == 3)
                                  {
                                      int buy_share = (int)(seedMoney / (tick.PRICE * 1.0033));
                                      WRITE_Stream.WriteLine(tick.CODE + "/B/" + buy_share);
                                      WRITE_Stream.Flush();
                                      leftshare[j] += buy_share;
                                      seedMoney = seedMoney - (tick.PRICE * buy_share) - (int)(tick.PRICE * buy_share) * 33 / 10000;
                                      break;
                                  }
                                  else if (LCScheck == 2)
                                  {
                                      WRITE_Stream.WriteLine(tick.CODE + "/S/100");
                                      WRITE_Stream.Flush();
                                      leftshare[j] -= 100;
                                      seedMoney += tick.PRICE * 100;
                                      break;
                                  }
                                  else if (LCScheck == 4)
                                  {
                                      WRITE_Stream.WriteLine(tick.CODE + "/S/" + leftshare[j]);
                                      WRITE_Stream.Flush();
                                      seedMoney += tick.PRICE * leftshare[j];
                                      leftshare[j] = 0;
                                      break;
                                  }
                                  else
                                      break;

                              }
                              else
                                  break;
                          }
                          else
                          {
                              // Same date: the tick only joins the current day.
                              Company_tick.ElementAt(j).non_NewDate(tick);
                              break;
                          }
                       }

                    }//for loop
                    //new company tick start Add
                    if (j == Company.Count)
                    {
                        // An unseen code gets no shares and a fresh tracker, whose first NewDate
                        // call only opens day 0 and returns 0, so no order is sent.
                        Company.Add(tick.CODE);
                        leftshare.Add(0);
                        Company_tick.Add(new Company());
                        Company_tick.ElementAt(j).Add(tick);
                        Company_tick.ElementAt(j).NewDate(tick, seedMoney, leftshare.ElementAt(j));
                    }

                    // Runs only after a reply was handled; the branch below prints fail and
                    // retries without pausing.
                    Thread.Sleep(Freq);   // control request frequency

                }//if1
                else
                    Console.WriteLine("fail");
            }//while

            // Prints every code seen, space-separated, in order of first appearance.
            Console.WriteLine("{0}", string.Join(" ", Company.ToArray()));
        }

        // Close Connection to SERVER
        public void Close_Connection()
        {
            SERVER_Socket.Close();
        }

        public void Wait()
        {
            // Blocks until the server sends a line or closes the stream; the line is discarded.
            READ_Stream.ReadLine();
        }
         
        // Server IP Address
        public IPEndPoint Server_Address
        {
            get { return this.SERVER_Address; }
        }

        // TCP socket
        public Socket Server_Socket
        {
            get { return this.SERVER_Socket; }
        }

    }
}
