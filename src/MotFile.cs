using System;
using System.IO;

namespace RomObject
{
	/// <summary>
	/// The image of a Motorola S-record (.mot) file in the address window [topAddress,
	/// endAddress), read in order from topAddress. Bytes that the file does not set are 0xFF, as
	/// in erased flash, and data outside the window is left out.
	/// </summary>
	public class MotFile
	{
		private byte[] m_Image;
		private int m_Position = 0;
		/// <summary>
		/// One past the last byte that the file sets inside the window.
		/// </summary>
		private int m_DataEnd = 0;

		/// <summary>
		/// S1, S2 and S3 records carry data at 2-, 3- and 4-byte addresses; the others carry
		/// none. A line whose count or checksum does not fit throws, naming the line.
		/// </summary>
		public MotFile(string fileName, UInt64 topAddress, UInt64 endAddress)
		{
			m_Image = new byte[endAddress - topAddress];
			for (int i = 0; i < m_Image.Length; i++)
			{
				m_Image[i] = 0xFF;
			}

			string[] lines = File.ReadAllLines(fileName);
			for (int n = 0; n < lines.Length; n++)
			{
				string line = lines[n].Trim();
				if (line == "")
				{
					continue;
				}
				// The record after "Sn": count, address, data and checksum, as hex byte pairs.
				byte[] record = null;
				if (line.Length >= 4 && line.Length % 2 == 0 && line[0] == 'S' && Char.IsDigit(line[1]))
				{
					try
					{
						record = new byte[line.Length / 2 - 1];
						for (int i = 0; i < record.Length; i++)
						{
							record[i] = Convert.ToByte(line.Substring(2 + i * 2, 2), 16);
						}
					}
					catch (FormatException)
					{
						record = null;
					}
				}
				// The checksum is the one's complement of the sum of the other bytes.
				byte sum = 0;
				if (record != null)
				{
					foreach (byte b in record)
					{
						sum += b;
					}
				}
				if (record == null || record[0] != record.Length - 1 || sum != 0xFF)
				{
					throw new FormatException(String.Format("{0} line {1} is not a valid S-record: {2}", fileName, n + 1, line));
				}

				if (line[1] < '1' || line[1] > '3')
				{
					continue;
				}
				int addressLength = line[1] - '0' + 1;
				UInt64 address = 0;
				for (int i = 1; i <= addressLength; i++)
				{
					address = (address << 8) | record[i];
				}
				for (int i = 1 + addressLength; i < record.Length - 1; i++, address++)
				{
					if (address >= topAddress && address < endAddress)
					{
						int offset = (int)(address - topAddress);
						m_Image[offset] = record[i];
						m_DataEnd = Math.Max(m_DataEnd, offset + 1);
					}
				}
			}
		}

		/// <summary>
		/// The next length bytes of the image; reading moves on by length.
		/// </summary>
		public byte[] Read(int length)
		{
			byte[] data = new byte[length];
			Array.Copy(m_Image, m_Position, data, 0, length);
			m_Position += length;
			return data;
		}

		/// <summary>
		/// True once reading has passed the last byte that the file sets inside the window.
		/// </summary>
		public bool EndOfData()
		{
			return m_Position >= m_DataEnd;
		}
	}
}
