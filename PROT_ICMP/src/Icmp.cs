using System;
using System.Net;
using System.Net.NetworkInformation;

namespace PROT_ICMP
{
	/// <summary>
	/// One ICMP echo towards a host, as Filtering.PingTest uses it.
	/// </summary>
	public class Icmp
	{
		private IPAddress host;

		public Icmp(IPAddress host)
		{
			this.host = host;
		}

		/// <summary>
		/// Sends one echo request and returns the round-trip time, or TimeSpan.MaxValue when no
		/// reply comes within timeoutMilliseconds.
		/// </summary>
		public TimeSpan Ping(int timeoutMilliseconds)
		{
			using (Ping ping = new Ping())
			{
				PingReply reply = ping.Send(host, timeoutMilliseconds);
				if (reply.Status != IPStatus.Success)
					return TimeSpan.MaxValue;
				return TimeSpan.FromMilliseconds(reply.RoundtripTime);
			}
		}
	}
}
