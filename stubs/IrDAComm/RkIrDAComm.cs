// Stand-in for the maker's IrDA library and the PC's infrared link, which this machine doesn't
// have. The link is loopback TCP to the endpoint ("host:port") in the environment variable
// IRDA_STANDIN, where the device stand-in (stubs/device.py) listens; unset means this PC has no
// infrared link. On a PC with the maker's library, the program references that library instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace IrDAComm
{
	public class IrDADeviceInfo
	{
		/// <summary>
		/// The instrument's 4-byte IrDA device id.
		/// </summary>
		public byte[] DeviceAddress { get; set; }
	}

	public class RkIrDAComm
	{
		private string m_Host;
		private int m_Port;

		/// <summary>
		/// Throws when the PC has no infrared link.
		/// </summary>
		public RkIrDAComm()
		{
			string endpoint = Environment.GetEnvironmentVariable("IRDA_STANDIN");
			if (String.IsNullOrEmpty(endpoint))
			{
				throw new InvalidOperationException("This PC has no infrared link.");
			}
			int colon = endpoint.LastIndexOf(':');
			m_Host = endpoint.Substring(0, colon);
			m_Port = Int32.Parse(endpoint.Substring(colon + 1));
		}

		/// <summary>
		/// The instruments in range: the one at the endpoint when it takes a connection, which
		/// is closed at once (the device stand-in takes that as a look).
		/// </summary>
		public List<IrDADeviceInfo> GetForDeviceList(string serviceName)
		{
			List<IrDADeviceInfo> devices = new List<IrDADeviceInfo>();
			try
			{
				using (new TcpClient(m_Host, m_Port))
				{
					devices.Add(new IrDADeviceInfo { DeviceAddress = BitConverter.GetBytes(m_Port) });
				}
			}
			catch (SocketException)
			{
			}
			return devices;
		}

		public Stream Connect(byte[] deviceAddress)
		{
			return new TcpClient(m_Host, m_Port).GetStream();
		}
	}
}
