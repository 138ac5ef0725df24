using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

/// <summary>SOCKET_L:ｻｰﾊﾞ(z_n.server_name_s、ﾎﾟｰﾄは@ZZZZZZ_SERVER_PORT)へのTCP要求(z_n.socket_n)</summary>
/// <remarks>要求はTAB区切りの1行(SERVER_PUTは後にﾌｧｲﾙ)、返事は"OK"[TAB ﾊﾞｲﾄ数](SERVER_GETは後にﾌｧｲﾙ)か誤りの文の1行</remarks>
public class socket_l
{
	/// <summary>tcp_n:要求中の接続</summary>
	private TcpClient tcp_n;

	/// <summary>send():SEND{nn}{s1}{s2}を送る 0:正常</summary>
	public int send(string no_si, string s1_si, string s2_si, z_l z_ni)
	{
		return request_i(z_ni, null, null, "SEND", no_si, s1_si, s2_si, z_ni.lang_s, z_ni.system_s, z_ni.job_s, z_ni.person_s, z_ni.computer_s);
	}

	/// <summary>client():SERVER_PUT(ﾌｧｲﾙを送る),SERVER_GET(ﾌｧｲﾙを受ける),SERVER_BAT(ｻｰﾊﾞのﾊﾞｯﾁ) 0:正常</summary>
	public int client(string cmd_si, string dir_si, string file_si, z_l z_ni)
	{
		byte[] put_bx = null;
		string path_s = Path.Combine(z_ni.path_s, "SERVER_GET" == cmd_si ? Path.GetFileName(file_si) : file_si);

		if ("SERVER_PUT" == cmd_si)
		{
			try
			{
				put_bx = File.ReadAllBytes(path_s);
			}
			catch (Exception ex)
			{
				z_ni.err_s = cmd_si + "{" + file_si + "} " + ex.Message;
				return 1;
			}
			return request_i(z_ni, put_bx, null, cmd_si, dir_si, Path.GetFileName(file_si), z_ni.system_s, "" + put_bx.Length);
		}
		return request_i(z_ni, null, "SERVER_GET" == cmd_si ? path_s : null, cmd_si, dir_si, file_si, z_ni.system_s);
	}

	/// <summary>receive_cancel():要求中の接続を切る</summary>
	public void receive_cancel()
	{
		if (null == tcp_n)
			return;
		tcp_n.Close();
		tcp_n = null;
	}

	/// <summary>request_i():1行の要求(とput_bx)を送り、返事を受ける(get_siがあればﾌｧｲﾙへ) 0:正常 1:誤り(err_s)</summary>
	private int request_i(z_l z_ni, byte[] put_bx, string get_si, params string[] sx)
	{
		int port = 0, n = 0;
		string s;
		byte[] bx;

		foreach (data_l w in z_ni.fix_a)
			if ("ZZZZZZ_SERVER_PORT" == w.name_s)
				int.TryParse(w.data_s.Trim(), out port);
		if (0 >= port)
		{
			z_ni.err_s = "\"@ZZZZZZ_SERVER_PORT\" is not found";
			return 1;
		}
		for (int i = 0; i < sx.Length; i++)
			sx[i] = sx[i].Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
		try
		{
			tcp_n = new TcpClient();
			if (!tcp_n.ConnectAsync(z_ni.server_name_s, port).Wait(z_ni.timeout_connect * 1000))
				throw new TimeoutException("connect timeout");
			NetworkStream stream_n = tcp_n.GetStream();
			stream_n.ReadTimeout = stream_n.WriteTimeout = z_ni.timeout_sql * 1000;
			bx = Encoding.UTF8.GetBytes(string.Join("\t", sx) + "\n");
			stream_n.Write(bx, 0, bx.Length);
			if (null != put_bx)
				stream_n.Write(put_bx, 0, put_bx.Length);
			s = line_s(stream_n);
			if (!s.StartsWith("OK"))
			{
				z_ni.err_s = sx[0] + " " + s;
				return 1;
			}
			if (null != get_si)
			{
				bx = new byte[Convert.ToInt32(s.Substring(3))];
				for (int i; n < bx.Length; n += i)
					if (0 == (i = stream_n.Read(bx, n, bx.Length - n)))
						throw new IOException("closed at " + n + "/" + bx.Length);
				File.WriteAllBytes(get_si, bx);
			}
		}
		catch (Exception ex)
		{
			z_ni.err_s = sx[0] + "{" + (1 < sx.Length ? sx[1] : "") + "} " + (null == ex.InnerException ? ex.Message : ex.InnerException.Message);
			return 1;
		}
		finally
		{
			receive_cancel();
		}
		return 0;
	}

	/// <summary>line_s():"\n"までの1行(UTF-8)</summary>
	private static string line_s(NetworkStream stream_ni)
	{
		MemoryStream m = new MemoryStream();
		int b;

		while (-1 != (b = stream_ni.ReadByte()) && '\n' != b)
			m.WriteByte((byte)b);
		return Encoding.UTF8.GetString(m.ToArray()).TrimEnd('\r');
	}
}
