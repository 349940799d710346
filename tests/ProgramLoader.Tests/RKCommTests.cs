using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GX_3R_Program_Loader;
using Microsoft.Win32;
using Xunit;

namespace ProgramLoader.Tests
{
	public class RKCommTests
	{
		[Fact]
		public void UsbSerialsAreTheAdaptersPresentPorts()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Harness.Registry);
			string adapters = @"SYSTEM\CurrentControlSet\Enum\USB\VID_1234&PID_0001";
			try
			{
				using (RegistryKey present = Registry.LocalMachine.CreateSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
				{
					present.SetValue(@"\Device\Serial0", "COM1");
					present.SetValue(@"\Device\Adapter0", "COM7");
				}
				foreach (string[] instance in new[] { new[] { "A1", "COM7" }, new[] { "A2", "COM8" } })
				{
					using (RegistryKey parameters = Registry.LocalMachine.CreateSubKey(adapters + @"\" + instance[0] + @"\Device Parameters"))
					{
						parameters.SetValue("PortName", instance[1]);
					}
				}
				Assert.Equal(new[] { "COM7" }, RKComm.GetUsbSerials("VID_1234&PID_0001"));
				Assert.Empty(RKComm.GetUsbSerials("VID_1234&PID_0002"));
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree(@"HARDWARE\DEVICEMAP\SERIALCOMM");
				Registry.LocalMachine.DeleteSubKeyTree(adapters);
			}
		}

		/// <summary>
		/// An RKComm on the infrared link to a peer that the test scripts, with what its events
		/// hand on recorded as text.
		/// </summary>
		private static RKComm Connect(TcpListener peer, List<string> events)
		{
			Environment.SetEnvironmentVariable("IRDA_STANDIN", "localhost:" + ((IPEndPoint)peer.LocalEndpoint).Port);
			RKComm comm = new RKComm("IrDA", 200);
			comm.OnComm += (sender, e) => { lock (events) events.Add(Encoding.ASCII.GetString(e.ReceiveArray)); };
			comm.OnDisconnect += (sender, e) => { lock (events) events.Add("disconnect"); };
			comm.Connect(new byte[4]);
			return comm;
		}

		/// <summary>
		/// A text frame is handed on whole even when it comes in two reads; the bytes before and
		/// after it in a read come in their own events. Only a link that ends, not Close, raises
		/// OnDisconnect.
		/// </summary>
		[Fact]
		public void TextFramesAreHandedOnWholeAndOnlyALostLinkDisconnects()
		{
			TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
			peer.Start();
			List<string> events = new List<string>();
			RKComm closed = Connect(peer, events);
			using (peer.AcceptSocket())
			{
				closed.Close();
				Thread.Sleep(500);
			}
			Assert.Empty(events);

			Connect(peer, events);
			using (Socket link = peer.AcceptSocket())
			{
				link.Send(Encoding.ASCII.GetBytes("A\u00020001WU,W,"));
				Thread.Sleep(300);
				link.Send(Encoding.ASCII.GetBytes("\u0006\u000341\u0004R"));
				Thread.Sleep(300);
			}
			peer.Stop();
			Harness.WaitFor(() => events.Contains("disconnect"), () => "OnDisconnect");
			Assert.Equal(new[] { "A", "\u00020001WU,W,\u0006\u000341\u0004", "R", "disconnect" }, events);
		}
	}
}
