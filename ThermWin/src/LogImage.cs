/*
 * Collects a 32 KB log image from device messages and writes it to a text file as hex bytes, four
 * per line. All state is static and shared.
 */
using System;
using System.IO;

namespace ThermWin
{
	public class LogImage
	{
		// image of 32 kByte
		public const int IMAGE_SIZE = 0x8000;
		private static byte[] logImageBytes = new byte[IMAGE_SIZE];
		private static string naam;
		private static string email;
		private static string telefoon;
		private static string ketel;
		private static int firstEmptyByte;

		public static void Init()
		{
			firstEmptyByte = 0;
		}
		public static void AddMsgToBuffer(int addr, byte[] b)
		{
			// A block is taken only if it starts exactly at the next free byte. This keeps the
			// image contiguous, so repeated or out-of-order blocks are ignored.
			if ( addr == firstEmptyByte )
			{
				for (int i=0; i<b.Length; i++)
				{
					// When all 32768 bytes are filled, the rest of the block is dropped, so the
					// index never passes IMAGE_SIZE.
					if ( !LoggingLoaded() )
					{
						logImageBytes[firstEmptyByte] = b[i];
						firstEmptyByte++;
					}
				}
			}
		}

		public static string Naam
		{
			get
			{
				// The contact text getters cut the stored text to its first 40 characters.
				if (naam.Length <= 40)
					return naam;
				return naam.Substring(0, 40);
			}
			set { naam = value; }
		}

		public static string Email
		{
			get
			{
				if (email.Length <= 40)
					return email;
				return email.Substring(0, 40);
			}
			set { email = value; }
		}

		public static string Telefoon
		{
			get
			{
				if (telefoon.Length <= 40)
					return telefoon;
				return telefoon.Substring(0, 40);
			}
			set { telefoon = value; }
		}

		public static string Ketel
		{
			get
			{
				if (ketel.Length <= 40)
					return ketel;
				return ketel.Substring(0, 40);
			}
			set { ketel = value; }
		}

		public static int FirstEmptyByte
		{
			get { return firstEmptyByte; }
			set { firstEmptyByte = value; }
		}
		
		/// <summary>
		/// True once firstEmptyByte has reached IMAGE_SIZE, that is, once the whole image has been
		/// received.
		/// </summary>
		public static bool LoggingLoaded()
		{
			return ( firstEmptyByte == IMAGE_SIZE );
		}

		public static byte[] LogImageBytes
		{
			get { return logImageBytes; }
			set { logImageBytes = value; }
		}


		private static string padHex(string sh)
		{
			if (sh.Length == 1)
			{
				return "0" + sh;
			}
			else
			{
				return (sh);
			}
		}//end padhex


		private static string intToHexString(int i)
		{
			byte[] b = System.BitConverter.GetBytes(i);
			// The argument is always a byte value, so b[0] holds it on little-endian hosts. A
			// single digit is padded, so 10 prints as 0A.
			return padHex(b[0].ToString("X"));
		}


		public static void DumpToFile(string filename)
		{
			int i=0;
			using (TextWriter tw = new StreamWriter(filename))
			{
				// The header line shows the program version, followed by the current time and a
				// blank line.
				tw.WriteLine("TA  " + ThermostatData.SoftwareVersionMajor + "." + ThermostatData.SoftwareVersionMinor);
				tw.WriteLine(System.DateTime.Now);
				tw.WriteLine("");
				
				while (i < logImageBytes.Length)
				{
					if ((i%4) == 0)
					{
						tw.WriteLine("");
					}
					tw.Write("0x"+intToHexString(logImageBytes[i])+" ");
					i++;
				}
				tw.WriteLine("");
				tw.Close();
			}	
		}

	}

}
