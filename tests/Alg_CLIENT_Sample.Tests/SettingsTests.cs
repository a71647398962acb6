/*
 * Writes a four-line settings file to a temporary path and reads it through Manage_FileInOut; a
 * rate of 4 is expected to become a Frequency of 250, and 0 to become 1 with a warning.
 */
using System;
using System.IO;
using Xunit;

namespace Alg_CLIENT_Sample.Tests
{
    public class SettingsTests
    {
        static Manage_FileInOut Read(string rate)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "127.0.0.1\n9000\n" + rate + "\n2\n");
            return new Manage_FileInOut(path);
        }

        [Fact]
        public void ReadsServerAndTurnsRateIntoSleep()
        {
            Manage_FileInOut settings = Read("4");
            Assert.Equal("127.0.0.1", settings.IPaddressSERVER);
            Assert.Equal(9000, settings.PortNumberSERVER);
            Assert.Equal(250, settings.Frequency);
        }

        [Fact]
        public void RateOfZeroWarnsAndSleepsOneMillisecond()
        {
            StringWriter output = new StringWriter();
            // Console output is captured only while the file is read, then the original writer is
            // put back before the asserts.
            TextWriter console = Console.Out;
            Console.SetOut(output);
            Manage_FileInOut settings = Read("0");
            Console.SetOut(console);
            Assert.Equal(1, settings.Frequency);
            Assert.Contains("inappropriate", output.ToString());
        }
    }
}
