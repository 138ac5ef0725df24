/*
 * Opens one serial port from a settings string, reads a fixed count of characters into data_s and
 * writes text. read and write_b use the port open_b opened, and every failure goes into z_n.err_s.
 */
using System;
using System.IO.Ports;

/// <summary>SERIALPORT_L:ｼﾘｱﾙﾎﾟｰﾄ(SERIALPORT1_*,SERIALPORT2_*)</summary>
public class serialport_l
{
	/// <summary>z_n:共通情報  port_n:ﾎﾟｰﾄ  data_s:読んだ文字</summary>
	private z_l z_n;
	private SerialPort port_n;
	public string data_s = "";

	public serialport_l(z_l z_ni)
	{
		z_n = z_ni;
	}

	/// <summary>open_b():ﾎﾟｰﾄ名(COM1,/dev/ttyS0..)を"速度[,N|E|O|M|S[,ﾃﾞｰﾀﾋﾞｯﾄ[,1|1.5|2]]]"で開く</summary>
	public bool open_b(string port_si, string set_si)
	{
		string[] sx = set_si.Split(',');

		try
		{
			port_n = new SerialPort(port_si.Trim());
			if ("" != sx[0].Trim())
				port_n.BaudRate = Convert.ToInt32(sx[0].Trim());
			// The letter's index in "NOEMS" matches the Parity enum order None, Odd, Even, Mark,
			// Space. For example, "9600,E,7,2" sets Even parity, 7 data bits and two stop bits.
			if (1 < sx.Length && "" != sx[1].Trim())
				port_n.Parity = (Parity)"NOEMS".IndexOf(char.ToUpper(sx[1].Trim()[0]));
			if (2 < sx.Length && "" != sx[2].Trim())
				port_n.DataBits = Convert.ToInt32(sx[2].Trim());
			if (3 < sx.Length && "" != sx[3].Trim())
				port_n.StopBits = "2" == sx[3].Trim() ? StopBits.Two : "1.5" == sx[3].Trim() ? StopBits.OnePointFive : StopBits.One;
			// timeout_connect is in seconds and bounds each read and write.
			port_n.ReadTimeout = port_n.WriteTimeout = z_n.timeout_connect * 1000;
			port_n.Open();
		}
		catch (Exception ex)
		{
			z_n.err_s = "SERIALPORT{" + port_si + "}{" + set_si + "} " + ex.Message;
			close_v();
			return false;
		}
		return true;
	}

	/// <summary>read():cnt_ii文字を読んでdata_sへ 0:正常 1:誤り(err_s)</summary>
	public int read(int cnt_ii)
	{
		char[] cx = new char[cnt_ii];
		int n = 0;

		data_s = "";
		try
		{
			// Read may return fewer characters than asked, so this loops until cnt_ii arrive. On a
			// timeout, n reports how many came.
			while (n < cnt_ii)
				n += port_n.Read(cx, n, cnt_ii - n);
		}
		catch (Exception ex)
		{
			z_n.err_s = "SERIALPORT READ(" + n + "/" + cnt_ii + ") " + ex.Message;
			return 1;
		}
		data_s = new string(cx);
		return 0;
	}

	/// <summary>write_b():文字を書く</summary>
	public bool write_b(string s_si)
	{
		try
		{
			port_n.Write(s_si);
		}
		catch (Exception ex)
		{
			z_n.err_s = "SERIALPORT WRITE " + ex.Message;
			return false;
		}
		return true;
	}

	/// <summary>close_v():閉じる</summary>
	public void close_v()
	{
		if (null == port_n)
			return;
		if (port_n.IsOpen)
			port_n.Close();
		port_n.Dispose();
		port_n = null;
	}
}
