/*
 * Lists the files directly inside one directory one at a time: open_b reads the whole listing up
 * front, then each next_b call sets file_s to the next name relative to that directory and
 * last_write_time_s to its formatted last write time, until the list is used up and the state is
 * closed.
 */
using System;
using System.IO;

/// <summary>dir list</summary>
public class dir_l
{
	///<summary>Z</summary>
	private z_l z_n;

	/// <summary>open sw</summary>
	private int sw;

	/// <summary>number</summary>
	private int cnt;

	/// <summary>directory count</summary>
	private int dir;

	/// <summary>file name</summary>
	private string[] file_sx;

	/// <summary>file name</summary>
	public string file_s = string.Empty;

	/// <summary>file last write time</summary>
	public string last_write_time_s = string.Empty;

	/// <summary>constructor</summary>
	public dir_l(z_l z_ni)
	{
		z_n = z_ni;
	}

	/// <summary>next file</summary>
	public bool next_b()
	{
		// sw
		if (sw == 0 || cnt >= file_sx.Length)
		{
			// Reaching the end closes the list, so later calls keep returning false until open_b
			// is called again.
			close_v();
			return false;
		}

		file_s = file_sx[cnt].Substring(dir);
		last_write_time_s = z_n.datetime_s(Directory.GetLastWriteTime(file_sx[cnt]), 0);
		cnt = cnt + 1;
		return true;
	}

	/// <summary>open</summary>
	public bool open_b(string dir_si)
	{
		close_v();

		// ディレクトリ終端の[/]||[\]を保証
		if ((dir_si.Length == 0) || (z_n.DIR_S[0] != dir_si[dir_si.Length - 1]))
		{
			dir_si = dir_si + z_n.DIR_S;
		}

		// ディレクトリ数
		dir = dir_si.Length;

		// 一覧を作成
		try
		{
			file_sx = Directory.GetFiles(dir_si, "*");
		}
		catch (Exception e1)
		{
			// On failure sw stays 0, so next_b returns false at once.
			z_n.err_s = "DIR{" + dir_si + "} is not right(" + e1.Message + ")";
			return false;
		}
		sw = 1;
		return true;
	}

	/// <summary>close</summary>
	public void close_v()
	{
		// sw
		if (sw != 0)
		{
			cnt = 0;
			sw = 0;
			dir = 0;
			file_sx.Initialize();
			file_s = string.Empty;
			last_write_time_s = string.Empty;
		}
	}
}
