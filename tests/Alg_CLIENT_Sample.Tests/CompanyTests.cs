/*
 * Drives Company directly with synthetic daily ticks and checks its signals. Days turns letters
 * into one tick per day, and Feed sends each tick to NewDate or non_NewDate. The tests compare the
 * last NewDate signal, then startLCS and GetLCS, against fixed values.
 */
using System.Collections.Generic;
using Xunit;

namespace Alg_CLIENT_Sample.Tests
{
    public class CompanyTests
    {
        const int Cash = 10000000;

        static Manage_Connection.TICKdata Tick((int DATE, int PRICE, int VOLUME) t)
        {
            return new Manage_Connection.TICKdata { CODE = "A", DATE = t.DATE, PRICE = t.PRICE, VOLUME = t.VOLUME };
        }

        // Hands the ticks to the company as Send_and_Receive does and returns NewDate's last signal.
        static int Feed(Company company, int seedMoney, int leftshare, params (int, int, int)[] ticks)
        {
            int signal = 0;
            for (int n = 0; n < ticks.Length; n++)
            {
                Manage_Connection.TICKdata tick = Tick(ticks[n]);
                company.Add(tick);
                // The first tick always opens a day; later ones open a day only when CompareDate
                // returns 1.
                if (n == 0 || company.CompareDate(tick) == 1)
                    signal = company.NewDate(tick, seedMoney, leftshare);
                else
                    company.non_NewDate(tick);
            }
            return signal;
        }

        // One tick a day, changed so that the days give the letters (price -10%, -1%, +1% or +10%;
        // volume -50%, -10%, +10% or +50%), then the next day's first tick, which reads the last one.
        static (int, int, int)[] Days(string letters)
        {
            List<(int, int, int)> days = new List<(int, int, int)> { (1, 10000, 10000) };
            double price = 10000, volume = 10000;
            foreach (char letter in letters)
            {
                // The offset from 'A' divided by 4 picks the price factor, and its remainder picks
                // the volume factor: 'B' (1) gives 0.9 and 0.9, 'N' (13) gives 1.1 and 0.9, and
                // 'K' (10) gives 1.01 and 1.1.
                price *= new[] { 0.9, 0.99, 1.01, 1.1 }[(letter - 'A') / 4];
                volume *= new[] { 0.5, 0.9, 1.1, 1.5 }[(letter - 'A') % 4];
                days.Add((days.Count + 1, (int)price, (int)volume));
            }
            // Repeats the last day's values under the next date, so that day's NewDate call sees
            // the final letter's change; "B" yields (1,10000,10000), (2,9000,9000), (3,9000,9000).
            days.Add((days.Count + 1, (int)price, (int)volume));
            return days.ToArray();
        }

        /// <summary>
        /// "" gives two equal days and signal 0; "B" goes from 1 to 3 with lower seed money alone,
        /// and "N" goes from 2 to 4 with fewer shares held.
        /// </summary>
        [Theory]
        [InlineData("", Cash, 0, 0)]
        [InlineData("B", Cash, 0, 1)]
        [InlineData("B", 100000, 0, 3)]
        [InlineData("N", Cash, 100, 2)]
        [InlineData("N", Cash, 50, 4)]
        [InlineData("K", Cash, 0, 5)]
        public void NewDateSignalsOnTheLastDaysChange(string letters, int seedMoney, int leftshare, int signal)
        {
            Assert.Equal(signal, Feed(new Company(), seedMoney, leftshare, Days(letters)));
        }

        [Fact]
        public void DayAveragesKeepTheirFraction()
        {
            // 100.5 to 97.5 is a fall of 2.99%, not the 3% of 100 to 97.
            Assert.Equal(5, Feed(new Company(), Cash, 0, (1, 101, 100), (1, 100, 100), (2, 97, 100), (2, 98, 100), (3, 97, 100)));
        }

        [Theory]
        [InlineData("GKKFGG", 0, 1)]
        [InlineData("KKKGKF", 100, 2)]
        [InlineData("JJJJJJ", 100, 0)]
        [InlineData("EEGKKFGG", 0, 1)]
        public void StartLCSMatchesTheHistoryAgainstThePatterns(string letters, int leftshare, int signal)
        {
            Company company = new Company();
            (int, int, int)[] days = Days(letters);
            // startLCS is checked only after the last NewDate of the history has returned 5.
            Assert.Equal(5, Feed(company, Cash, leftshare, days));
            Assert.Equal(signal, company.startLCS(Tick(days[days.Length - 1]), Cash, leftshare));
        }

        [Fact]
        public void GetLCS()
        {
            // Expects the length of a longest common subsequence, such as "GK" here; an empty
            // string gives 0.
            Assert.Equal(2, Company.GetLCS("KGK", "GKK"));
            Assert.Equal(0, Company.GetLCS("", "GKK"));
        }
    }
}
