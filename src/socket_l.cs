/*
 * Sends each request over a new TCP connection. request_i writes one tab-separated UTF-8 line,
 * optionally followed by file bytes, and reads a one-line reply that must start with OK. send,
 * client and receive build the fields for SEND, the SERVER_ commands and RECEIVE. receive waits
 * with no read timeout, and receive_cancel can close that connection from another thread.
 * receive_n, guarded by lock(this), lets receive tell a cancel from a real failure.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

/// <summary>SOCKET_L:ｻｰﾊﾞ(z_n.server_name_s、ﾎﾟｰﾄは@ZZZZZZ_SERVER_PORT)へのTCP要求(z_n.socket_n)</summary>
/// <remarks>要求はTAB区切りの1行(SERVER_PUTは後にﾌｧｲﾙ)、返事は"OK"[TAB ﾊﾞｲﾄ数](SERVER_GETは後にﾌｧｲﾙ)か誤りの文の1行
/// SEND{nn}{宛先のｺﾝﾋﾟｭｰﾀ("":最初に待つ所)}{文}、RECEIVEは宛先が自分のSENDを待つ(返事"OK"TAB nn,文,言語,ｼｽﾃﾑ,業務,人,ｺﾝﾋﾟｭｰﾀ)</remarks>
public class socket_l
{
	/// <summary>receive_n:待っているRECEIVEの接続(receive_cancelで切る)</summary>
	private TcpClient receive_n;

	/// <summary>send():SEND{nn}{s1}{s2}を送る 0:正常</summary>
	public int send(string no_si, string s1_si, string s2_si, z_l z_ni)
	{
		string s = "";

		return request_i(z_ni, new TcpClient(), z_ni.timeout_sql, null, null, ref s, "SEND", no_si, s1_si, s2_si, z_ni.lang_s, z_ni.system_s, z_ni.job_s, z_ni.person_s, z_ni.computer_s);
	}

	/// <summary>client():SERVER_PUT(ﾌｧｲﾙを送る),SERVER_GET(ﾌｧｲﾙを受ける),SERVER_BAT(ｻｰﾊﾞのﾊﾞｯﾁ) 0:正常</summary>
	public int client(string cmd_si, string dir_si, string file_si, z_l z_ni)
	{
		byte[] put_bx = null;
		// SERVER_GET saves under path_s by the bare file name. SERVER_PUT reads path_s combined
		// with file_si as given, and sends only the name and byte count.
		string s = "", path_s = Path.Combine(z_ni.path_s, "SERVER_GET" == cmd_si ? Path.GetFileName(file_si) : file_si);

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
			return request_i(z_ni, new TcpClient(), z_ni.timeout_sql, put_bx, null, ref s, cmd_si, dir_si, Path.GetFileName(file_si), z_ni.system_s, "" + put_bx.Length);
		}
		return request_i(z_ni, new TcpClient(), z_ni.timeout_sql, null, "SERVER_GET" == cmd_si ? path_s : null, ref s, cmd_si, dir_si, file_si, z_ni.system_s);
	}

	/// <summary>receive():このｺﾝﾋﾟｭｰﾀへのSENDを待って(時間切れなし)返事の項目をx_sxoへ(z_ni.receive_*は画面の側がreceive_set_vで) 0:受けた 1:誤り 2:receive_cancel()で切られた(画面の裏で待つのでerr_sは変えない)</summary>
	public int receive(z_l z_ni, out string[] x_sxo)
	{
		TcpClient n = new TcpClient();
		string s = "", err_s = z_ni.err_s;
		int rc;

		lock (this)
			receive_n = n;
		rc = request_i(z_ni, n, 0, null, null, ref s, "RECEIVE", z_ni.system_s, z_ni.computer_s);
		lock (this)
		{
			// If receive_cancel closed the connection, receive_n no longer holds n, so the result
			// becomes 2 whatever request_i returned.
			if (n != receive_n)
				rc = 2;
			else
				receive_n = null;
		}
		x_sxo = null;
		if (0 != rc)
		{
			// A failed or cancelled wait leaves err_s as it was before the call.
			z_ni.err_s = err_s;
			return rc;
		}
		// Padding keeps indexes 0 to 7 present for receive_set_v even on a short reply, and index
		// 0 holds the OK.
		x_sxo = (s + "\t\t\t\t\t\t\t").Split('\t');
		return 0;
	}

	/// <summary>receive_set_v():receiveが受けた項目をz_ni.receive_*へ(画面のｽﾚｯﾄﾞで、Enterの前)</summary>
	public void receive_set_v(z_l z_ni, string[] x_sx)
	{
		z_ni.receive_s = x_sx[2];
		z_ni.receive_lang_s = x_sx[3];
		z_ni.receive_system_s = x_sx[4];
		z_ni.receive_job_s = x_sx[5];
		z_ni.receive_person_s = x_sx[6];
		z_ni.receive_computer_name_s = x_sx[7];
		z_ni.receive_sw_s = x_sx[1];
	}

	/// <summary>receive_cancel():待っているRECEIVEの接続を切る</summary>
	public void receive_cancel()
	{
		lock (this)
		{
			if (null == receive_n)
				return;
			receive_n.Close();
			receive_n = null;
		}
	}

	/// <summary>request_i():tcp_niで1行の要求(とput_bx)を送り、返事の行をreply_soへ(get_siがあれば続くﾌｧｲﾙへ) timeout_ii:読む秒(0:待ち続ける) 0:正常 1:誤り(err_s)</summary>
	private int request_i(z_l z_ni, TcpClient tcp_ni, int timeout_ii, byte[] put_bx, string get_si, ref string reply_so, params string[] sx)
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
			if (!tcp_ni.ConnectAsync(z_ni.server_name_s, port).Wait(z_ni.timeout_connect * 1000))
				throw new TimeoutException("connect timeout");
			NetworkStream stream_n = tcp_ni.GetStream();
			stream_n.WriteTimeout = z_ni.timeout_sql * 1000;
			stream_n.ReadTimeout = 0 == timeout_ii ? System.Threading.Timeout.Infinite : timeout_ii * 1000;
			bx = Encoding.UTF8.GetBytes(string.Join("\t", sx) + "\n");
			stream_n.Write(bx, 0, bx.Length);
			if (null != put_bx)
				stream_n.Write(put_bx, 0, put_bx.Length);
			reply_so = s = line_s(stream_n);
			if (!s.StartsWith("OK"))
			{
				z_ni.err_s = sx[0] + " " + s;
				return 1;
			}
			if (null != get_si)
			{
				// The reply is "OK", a tab and the byte count, so "OK\t1024" reads exactly 1024
				// bytes. A read of 0 means the server closed early.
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
			tcp_ni.Close();
		}
		return 0;
	}

	/// <summary>line_s():"\n"までの1行(UTF-8)</summary>
	private static string line_s(NetworkStream stream_ni)
	{
		MemoryStream m = new MemoryStream();
		int b;

		// Reading byte by byte consumes nothing past the newline, so following file data stays in
		// the stream. At end of stream, whatever was read is returned.
		while (-1 != (b = stream_ni.ReadByte()) && '\n' != b)
			m.WriteByte((byte)b);
		return Encoding.UTF8.GetString(m.ToArray()).TrimEnd('\r');
	}
}
