/*
 * Loads connection settings from a text file whose first four lines are the server address, port,
 * requests per second and number of companies, and exposes them as read-only properties.
 */
using System;
using System.IO;

namespace Alg_CLIENT_Sample
{
	public class Manage_FileInOut
	{
		private string[] Basic_Information;
		private string IPAddress_SERVER;
		private int PortNum_SERVER;
		private int Number_Of_Company;
		private int Freq;

		public Manage_FileInOut (string File_Path)
		{
			this.Basic_Information = Read_BasicInformation (File_Path);

			this.IPAddress_SERVER = Basic_Information[0];
			this.PortNum_SERVER = String_to_Int (Basic_Information [1]);
			// Converts requests per second into milliseconds between requests, so 4 becomes 250;
			// zero falls back to 1 ms with a warning.
			if (String_to_Int(Basic_Information[2]) > 0) {
				this.Freq = (int) (1000f / String_to_Int (Basic_Information [2]));
			} else {
				this.Freq = 1;
				Console.WriteLine (" 'Repetition Times per sec' in BasicInformation.txt file is inappropriate ");
			}
			this.Number_Of_Company = String_to_Int (Basic_Information [3]);
		}
		private string[] Read_BasicInformation(string File_Path)
		{
			// Holds the first four lines; any lines after them are not read.
			string[] inform = new string[4];
			int n = 0;

			FileStream inFile = new FileStream (File_Path, FileMode.Open, FileAccess.Read);
			StreamReader Reader = new StreamReader (inFile);

			// Entries for lines missing from a shorter file stay null.
			while (!Reader.EndOfStream && n < 4) {
				inform [n] = Reader.ReadLine ();
				n++;
			}

			Reader.Close ();
			inFile.Close ();

			return inform;
		}
		/// <summary>
		/// Expects decimal digits only; each digit is multiplied by ten once per digit to its
		/// right, so "372" adds 300, 70 and 2.
		/// </summary>
		private int String_to_Int(string strings)
		{
			long num = 0;
			long num2 = 0;

			int i;

			int strLength;
			strLength = strings.Length;

			for (i = 0; i <= strLength - 1 ; i ++) {
				num2 = strings[i] - '0';
				
				for(int j = 0; j < strLength - 1 - i; j ++)
				{
					num2 =num2 * 10;
				}
				num += num2;
			}
		
			return (int) num;
		}
		
		public string IPaddressSERVER
		{
			get {return IPAddress_SERVER; }
		}
		public int PortNumberSERVER
		{
			get {return PortNum_SERVER; }
		}
		public int NumberOfCompany
		{
			get {return Number_Of_Company; }
		}
		public int Frequency
		{
			get {return Freq; }
		}
	}
}
