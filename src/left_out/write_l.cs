/*
 * Writes text lines to one file at a time for the SQL classes. open_b chooses the line ending,
 * encoding and create mode, write_b adds one line with that ending, and close_v releases writer
 * and stream. The sw field blocks writes before open and a second open until close_v.
 */
using System;
using System.IO;
using System.Text;

/// <summary>write</summary>
public class write_l
{
	///<summary>Z</summary>
	private z_l z_n;

	/// <summary>open sw</summary>
	private int sw;

	private readonly string UNIX_RECORD_END_S = string.Empty + '\n';
	private readonly string WINDOWS_RECORD_END_S = string.Empty + '\r' + '\n';

	/// <summary>レコード末尾</summary>
	private string record_end_s;

	/// <summary>write stream</summary>
	private FileStream FileStream_n;

	/// <summary>write</summary>
	private StreamWriter StreamWriter_n;

	/// <summary>file name</summary>
	public string file_s = string.Empty;

	/// <summary>constructor</summary>
	public write_l(z_l z_ni)
	{
		z_n = z_ni;
	}

	/// <summary>write</summary>
	public bool write_b(string data_si)
	{
		// sw
		if (sw == 0)
		{
			z_n.err_s = "WRITE?_OPEN is not found";
			return false;
		}
		// sw
		try
		{
			StreamWriter_n.Write(data_si + record_end_s);
		}
		catch (Exception e1)
		{
			z_n.err_s = "WRITE?(" + file_s + ") is not right (" + e1.Message + ")";
			// A failed write closes the file, so later writes fail until open_b succeeds again.
			close_v();
			return false;
		}
		return true;
	}

	/// <summary>open</summary>
	public bool open_b(string file_si, string append_si, string encoding_si)
	{
		// encoding_si = 'Shift-JIS,WIN' // ［WIN］か［UNIX］かを指定する
		string[] encoding_sx = encoding_si.Split(new[]{ ',' });
		// Example: "Shift-JIS,WIN" gives encoding Shift-JIS and os part WIN; without a comma the
		// whole text stays the encoding and the os part is empty.
		string os_s = string.Empty;
		if (1 < encoding_sx.Length)
		{
			encoding_si = encoding_sx[0].Trim();
			os_s = encoding_sx[1].ToUpper().Trim();
		}
		// sw
		if (sw == 1)
		{
			z_n.err_s = "WRITE?_OPEN{" + file_si + "} is not right (Already open)";
			return false;
		}
		// sw
		if (((string.Empty == os_s) && ("U" == z_n.OS_S)) || os_s.StartsWith("U"))
		{
			record_end_s = UNIX_RECORD_END_S;
		}
		else
		{
			record_end_s = WINDOWS_RECORD_END_S;
		}
		file_s = file_si;
		Encoding Encoding_n = z_n.Encoding_n(("/" != encoding_si) ? encoding_si : string.Empty);
		if (Encoding_n == null)
		{
			return false;
		}
		// Without ADD or OT, CreateNew makes open_b fail when the file already exists; ADD appends
		// and OT overwrites.
		FileMode write_el = FileMode.CreateNew;
		if ("ADD" == append_si)
		{
			write_el = FileMode.Append;
		}
		else if ("OT" == append_si)
		{
			write_el = FileMode.Create;
		}
		try
		{
			FileStream_n = File.Open(file_s, write_el, FileAccess.Write, FileShare.Read);
			// An empty encoding, or "/" on a U system, keeps the StreamWriter default; otherwise
			// the encoding from z_n.Encoding_n is used.
			if ((string.Empty == encoding_si) || (("/" == encoding_si) && ("U" == z_n.OS_S)))
			{
				StreamWriter_n = new StreamWriter(FileStream_n);
			}
			else
			{
				StreamWriter_n = new StreamWriter(FileStream_n, Encoding_n);
			}
			StreamWriter_n.AutoFlush = true; // a failed write (disk full) shows at write_b, not lost at close
		}
		catch (Exception e1)
		{
			z_n.err_s = "WRITE?_OPEN{" + file_s + "} is not right (" + e1.Message + ")";
			close_v();
			return false;
		}
		sw = 1;
		return true;
	}

	/// <summary>close</summary>
	public void close_v()
	{
		try
		{
			if (null != StreamWriter_n)
			{
				StreamWriter_n.Close();
				StreamWriter_n = null;
			}
		}
		catch (Exception)
		{
		}
		try
		{
			if (null != FileStream_n)
			{
				FileStream_n.Close();
				FileStream_n = null;
			}
		}
		catch (Exception)
		{
		}
		sw = 0;
	}
}
