// SERVER_STUB: a stand-in for the two servers the program reaches outside its database, on the loopback
// address only. Not part of the program. Tests start it in-process (new server_stub(root, 0, 0)); by hand:
//   mcs -out:/tmp/server_stub.exe stubs/server_stub.cs && mono /tmp/server_stub.exe <root> [port [smtp_port]]
// 1. The request server socket_l talks to (host z_n.server_name_s, port @ZZZZZZ_SERVER_PORT): one
//    TAB-separated UTF-8 line a request, answered "OK"[TAB ...] or an error line. Files live under <root>
//    (the server's BIN, BAT, TMP folders):
//    SERVER_PUT dir file system bytes (+ the bytes)  -> <root>/<dir>/<file>
//    SERVER_GET dir file system                      -> "OK<TAB>bytes" + the bytes of <root>/<dir>/<file>
//    SERVER_BAT dir "batch args" system              -> /bin/sh <root>/BAT/<batch> args, in <root>/<dir>; OK on exit code 0
//    SEND nn to text lang system job person computer -> queued for the station "to" ("" = the first that asks)
//    RECEIVE system computer                         -> waits for a SEND to this station: "OK<TAB>nn<TAB>text<TAB>lang<TAB>system<TAB>job<TAB>person<TAB>computer"
// 2. An SMTP sink (SmtpClient without TLS or credentials): every mail is kept in mails (and printed by Main).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class server_stub : IDisposable
{
	/// <summary>port, smtp_port: the ports listened on (0 given: chosen by the system)</summary>
	public readonly int port, smtp_port;
	/// <summary>mails: the mails received, "MAIL FROM|RCPT TO|data"</summary>
	public readonly List<string> mails = new List<string>();
	readonly string root_s;
	readonly TcpListener listen_n, smtp_n;
	readonly List<string[]> send_a = new List<string[]>();

	public server_stub(string root_si, int port_ii, int smtp_port_ii)
	{
		root_s = root_si;
		listen_n = new TcpListener(IPAddress.Loopback, port_ii);
		smtp_n = new TcpListener(IPAddress.Loopback, smtp_port_ii);
		listen_n.Start();
		smtp_n.Start();
		port = ((IPEndPoint)listen_n.LocalEndpoint).Port;
		smtp_port = ((IPEndPoint)smtp_n.LocalEndpoint).Port;
		new Thread(() => accept_v(listen_n, request_v)) { IsBackground = true }.Start();
		new Thread(() => accept_v(smtp_n, smtp_v)) { IsBackground = true }.Start();
	}

	public void Dispose()
	{
		listen_n.Stop();
		smtp_n.Stop();
	}

	static void accept_v(TcpListener l_ni, Action<TcpClient> a_ni)
	{
		try
		{
			while (true)
			{
				TcpClient c = l_ni.AcceptTcpClient();
				new Thread(() => { try { using (c) a_ni(c); } catch (Exception) { } }) { IsBackground = true }.Start();
			}
		}
		catch (Exception) { }
	}

	static string line_s(Stream s_ni)
	{
		MemoryStream m = new MemoryStream();
		int b;
		while (-1 != (b = s_ni.ReadByte()) && '\n' != b) m.WriteByte((byte)b);
		if (-1 == b && 0 == m.Length) return null;
		return Encoding.UTF8.GetString(m.ToArray()).TrimEnd('\r');
	}

	static void write_v(Stream s_ni, string line_si)
	{
		byte[] bx = Encoding.UTF8.GetBytes(line_si + "\n");
		s_ni.Write(bx, 0, bx.Length);
	}

	string path_s(string dir_si, string file_si)
	{
		if ((dir_si + file_si).Contains("..")) throw new IOException("\"..\" is not right");
		return Path.Combine(root_s, dir_si, file_si);
	}

	void request_v(TcpClient c_ni)
	{
		NetworkStream s = c_ni.GetStream();
		string[] x = (line_s(s) ?? "").Split('\t');
		try
		{
			switch (x[0])
			{
			case "SERVER_PUT":
				byte[] bx = new byte[int.Parse(x[4])];
				for (int n = 0, i; n < bx.Length; n += i)
					if (0 == (i = s.Read(bx, n, bx.Length - n))) throw new IOException("closed");
				File.WriteAllBytes(path_s(x[1], x[2]), bx);
				write_v(s, "OK");
				break;
			case "SERVER_GET":
				byte[] gx = File.ReadAllBytes(path_s(x[1], x[2]));
				write_v(s, "OK\t" + gx.Length);
				s.Write(gx, 0, gx.Length);
				break;
			case "SERVER_BAT":
				string[] b = x[2].Trim().Split(new char[] { ' ' }, 2);
				ProcessStartInfo p = new ProcessStartInfo("/bin/sh", "\"" + path_s("BAT", b[0]) + "\" " + (1 < b.Length ? b[1] : ""));
				p.UseShellExecute = false;
				p.WorkingDirectory = path_s(x[1], "");
				using (Process n = Process.Start(p))
				{
					n.WaitForExit();
					write_v(s, 0 == n.ExitCode ? "OK" : "EXIT CODE(" + n.ExitCode + ")");
				}
				break;
			case "SEND":
				lock (send_a) { send_a.Add(x); Monitor.PulseAll(send_a); }
				write_v(s, "OK");
				break;
			case "RECEIVE":
				string[] m = null;
				lock (send_a)
				{
					while (null == (m = send_a.Find(a => a[5] == x[1] && ("" == a[2] || a[2] == x[2]))))
						if (!Monitor.Wait(send_a, 500) && c_ni.Client.Poll(0, SelectMode.SelectRead) && 0 == c_ni.Client.Available) return;	// the station gave up (receive_cancel)
					send_a.Remove(m);
				}
				write_v(s, "OK\t" + m[1] + "\t" + m[3] + "\t" + m[4] + "\t" + m[5] + "\t" + m[6] + "\t" + m[7] + "\t" + m[8]);
				break;
			default:
				write_v(s, "\"" + x[0] + "\" is not right");
				break;
			}
		}
		catch (Exception ex)
		{
			write_v(s, ex.Message);
		}
	}

	void smtp_v(TcpClient c_ni)
	{
		NetworkStream s = c_ni.GetStream();
		string l, from_s = "", to_s = "";
		write_v(s, "220 localhost server_stub");
		while (null != (l = line_s(s)))
		{
			string u = l.ToUpperInvariant();
			if (u.StartsWith("MAIL FROM:")) from_s = l.Substring(10).Trim();
			else if (u.StartsWith("RCPT TO:")) to_s += ("" == to_s ? "" : ",") + l.Substring(8).Trim();
			if (u.StartsWith("EHLO") || u.StartsWith("HELO")) write_v(s, "250 localhost");
			else if (u.StartsWith("DATA"))
			{
				StringBuilder d = new StringBuilder();
				write_v(s, "354 end with .");
				while (null != (l = line_s(s)) && "." != l) d.Append(l.StartsWith("..") ? l.Substring(1) : l).Append('\n');
				lock (mails) mails.Add(from_s + "|" + to_s + "|" + d);
				from_s = to_s = "";
				write_v(s, "250 kept");
			}
			else if (u.StartsWith("QUIT")) { write_v(s, "221 bye"); break; }
			else write_v(s, "250 OK");
		}
	}

	public static void Main(string[] a)
	{
		using (server_stub n = new server_stub(a[0], 1 < a.Length ? int.Parse(a[1]) : 0, 2 < a.Length ? int.Parse(a[2]) : 0))
		{
			Console.WriteLine("requests on 127.0.0.1:" + n.port + ", SMTP on 127.0.0.1:" + n.smtp_port + ", root " + a[0]);
			for (int seen = 0; ; Thread.Sleep(500))
				lock (n.mails)
					for (; seen < n.mails.Count; seen++) Console.WriteLine("MAIL " + n.mails[seen]);
		}
	}
}
