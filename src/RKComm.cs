using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace GX_3R_Program_Loader
{
	/// <summary>
	/// The protocol bytes that received data is compared against.
	/// </summary>
	public enum ASCIICONSTS : byte
	{
		STX = 0x02,
		EOT = 0x04,
		ACK = 0x06,
		N = (byte)'N',
		R = (byte)'R',
	}

	public class SerialEventArgs : EventArgs
	{
		public byte[] ReceiveArray { get; private set; }

		public SerialEventArgs(byte[] receiveArray)
		{
			ReceiveArray = receiveArray;
		}
	}

	/// <summary>
	/// The link to the instrument: a USB serial port, or the infrared link when PortName is
	/// "IrDA". A background thread reads the link and raises OnComm with what arrives.
	/// </summary>
	public class RKComm
	{
		private const string IrDAPort = "IrDA";

		public event EventHandler<SerialEventArgs> OnConnect;
		public event EventHandler<SerialEventArgs> OnDisconnect;
		public event EventHandler<SerialEventArgs> OnComm;

		public string PortName { get; set; }

		private int m_SearchCycle;
		private SerialPort m_Port;
		/// <summary>
		/// The open link's byte stream; null once it is closed, which tells its reader to stop.
		/// </summary>
		private Stream m_Stream;
		private Thread m_Reader;
		/// <summary>
		/// A text frame that has begun with STX and not yet reached its EOT.
		/// </summary>
		private List<byte> m_Frame = new List<byte>();

		public RKComm(string portName, int searchCycle)
		{
			PortName = portName;
			m_SearchCycle = searchCycle;
		}

		/// <summary>
		/// "IrDA" when this PC has an infrared link, else "".
		/// </summary>
		public static string GetIrDA()
		{
			try
			{
				new IrDAComm.RkIrDAComm();
				return IrDAPort;
			}
			catch (Exception)
			{
				return "";
			}
		}

		/// <summary>
		/// The present ports of the USB serial adapters with this VID/PID (e.g.
		/// "VID_10C4&amp;PID_EA60"), as Windows records them in the registry.
		/// </summary>
		public static string[] GetUsbSerials(string vidpid)
		{
			List<string> ports = new List<string>();
			using (RegistryKey present = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
			using (RegistryKey adapters = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\" + vidpid))
			{
				if (present == null || adapters == null)
				{
					return ports.ToArray();
				}
				List<object> presentPorts = new List<object>();
				foreach (string name in present.GetValueNames())
				{
					presentPorts.Add(present.GetValue(name));
				}
				foreach (string instance in adapters.GetSubKeyNames())
				{
					using (RegistryKey parameters = adapters.OpenSubKey(instance + @"\Device Parameters"))
					{
						object port = parameters == null ? null : parameters.GetValue("PortName");
						if (port != null && presentPorts.Contains(port))
						{
							ports.Add((string)port);
						}
					}
				}
			}
			return ports.ToArray();
		}

		/// <summary>
		/// Opens PortName as a serial port, closing the link that is open. The infrared link is
		/// opened by Connect instead.
		/// </summary>
		public void Open()
		{
			Close();
			if (PortName == IrDAPort)
			{
				return;
			}
			m_Port = new SerialPort(PortName, Properties.Settings.Default.COMM_BAUDRATE, Parity.None, 8, StopBits.One);
			m_Port.Open();
			Start(m_Port.BaseStream);
		}

		/// <summary>
		/// Opens the infrared link to the instrument with this IrDA device id.
		/// </summary>
		public void Connect(byte[] deviceAddress)
		{
			Close();
			Start(new IrDAComm.RkIrDAComm().Connect(deviceAddress));
		}

		public void Send(string text)
		{
			Send(Encoding.ASCII.GetBytes(text));
		}

		public void Send(byte[] data)
		{
			m_Stream.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Stops the reader, which then raises no OnDisconnect, and closes the link.
		/// </summary>
		public void Close()
		{
			Stream stream = m_Stream;
			m_Stream = null;
			if (stream != null)
			{
				stream.Close();
			}
			if (m_Port != null)
			{
				m_Port.Close();
				m_Port = null;
			}
			// A reader still in its read could take the bytes meant for a link opened next. It
			// stops within a read timeout, unless a handler of its event is waiting on this thread.
			if (m_Reader != null && m_Reader != Thread.CurrentThread)
			{
				m_Reader.Join(2 * m_SearchCycle);
			}
			m_Reader = null;
		}

		private void Start(Stream stream)
		{
			stream.ReadTimeout = m_SearchCycle;
			m_Frame.Clear();
			m_Stream = stream;
			// Raised before the reader starts, so a link that ends at once is seen to connect and
			// then to disconnect, never the other way round.
			Raise(OnConnect, new byte[0]);
			m_Reader = new Thread(Read);
			m_Reader.IsBackground = true;
			m_Reader.Start(stream);
		}

		private void Read(object link)
		{
			Stream stream = (Stream)link;
			byte[] buffer = new byte[1024];
			while (m_Stream == stream)
			{
				int count;
				try
				{
					count = stream.Read(buffer, 0, buffer.Length);
				}
				catch (Exception e) when (IsTimeout(e))
				{
					continue;
				}
				catch (Exception)
				{
					count = 0;
				}
				if (m_Stream != stream)
				{
					return;
				}
				if (count == 0)
				{
					// The port went away or the instrument left infrared range.
					Close();
					Raise(OnDisconnect, new byte[0]);
					return;
				}
				HandOn(buffer, count);
			}
		}

		/// <summary>
		/// A read that ended because nothing came within the read timeout.
		/// </summary>
		private static bool IsTimeout(Exception e)
		{
			SocketException socket = e.InnerException as SocketException;
			return e is TimeoutException || (socket != null && (socket.SocketErrorCode == SocketError.TimedOut || socket.SocketErrorCode == SocketError.WouldBlock));
		}

		/// <summary>
		/// A text frame from STX through EOT is handed on whole in one OnComm, even when it comes
		/// in several reads; the bytes before and after it in a read are handed on in their own.
		/// </summary>
		private void HandOn(byte[] buffer, int count)
		{
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < count; i++)
			{
				if (m_Frame.Count > 0)
				{
					m_Frame.Add(buffer[i]);
					if (buffer[i] == (byte)ASCIICONSTS.EOT)
					{
						HandOn(m_Frame);
					}
				}
				else if (buffer[i] == (byte)ASCIICONSTS.STX)
				{
					HandOn(bytes);
					m_Frame.Add(buffer[i]);
				}
				else
				{
					bytes.Add(buffer[i]);
				}
			}
			HandOn(bytes);
		}

		/// <summary>
		/// Raises OnComm with these bytes, unless there are none, and empties the list.
		/// </summary>
		private void HandOn(List<byte> bytes)
		{
			if (bytes.Count > 0)
			{
				Raise(OnComm, bytes.ToArray());
				bytes.Clear();
			}
		}

		private void Raise(EventHandler<SerialEventArgs> handler, byte[] data)
		{
			if (handler != null)
			{
				handler(this, new SerialEventArgs(data));
			}
		}
	}
}
