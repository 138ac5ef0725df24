/*
 * Reads a text file one line at a time, reporting failures through the err_s of the shared z_l.
 * open_b must succeed first. read then fills data_s with the next line and returns 0, returns 1 at
 * end of file or 5 on error. close_v releases the reader and stream so the object can be opened
 * again.
 */
using System;
using System.IO;
using System.Text;

/// <summary>read file</summary>
public class read_l
{
	/// <summary>Z</summary>
	private z_l z_n;

	/// <summary>open sw</summary>
	private int sw;

	/// <summary>read file</summary>
	private FileStream FileStream_n;

	/// <summary>read stream</summary>
	private StreamReader StreamReader_n;

	/// <summary>file name</summary>
	public string file_s = string.Empty;

	/// <summary>data</summary>
	public string data_s = string.Empty;

	/// <summary>constructor</summary>
	public read_l(z_l z_ni)
	{
		z_n = z_ni;
	}

	/// <summary>read</summary>
	public int read()
	{
		// sw
		if (sw == 0)
		{
			// Calling read before a successful open_b (sw still 0) returns 5 without touching any
			// stream.
			z_n.err_s = "READ?_OPEN is not found";
			return 5;
		}
		// sw

		// eof && eof marker 判定
		do
		{
			// A line holding only the \x1a end-of-file marker is skipped, so a file ending in it
			// reports 1 rather than returning that line.
			try
			{
				data_s = StreamReader_n.ReadLine();
			}
			catch (Exception e1)
			{
				z_n.err_s = "READ?_NEXT(" + file_s + ") is not right (" + e1.Message + ")";
				// A failed read closes the file, so the caller must open it again before reading.
				close_v();
				return 5;
			}
			// eof
			// nothing or null
			if (data_s == null)
			{
				// At end of file the file stays open and data_s becomes empty rather than null.
				data_s = string.Empty;
				z_n.err_s = "READ?_NEXT(" + file_s + ") is not right (At end)";
				return 1;
			}
			// nothing or null
		}
		while (data_s.Length == 1 && data_s[0] == '\x1a');
		// eof && eof marker 判定
		return 0;
	}

	/// <summary>open</summary>
	public bool open_b(string file_si, string encoding_si)
	{
		// sw
		if (sw == 1)
		{
			z_n.err_s = "READ?_OPEN{" + file_s + "} is not right (Already open)";
			return false;
		}
		// sw
		file_s = file_si;
		// "/" asks z_n.Encoding_n for an empty name. A null encoding fails the open before any
		// file is touched.
		Encoding Encoding_n = z_n.Encoding_n(("/" != encoding_si) ? encoding_si : string.Empty);
		if (Encoding_n == null)
		{
			return false;
		}
		try
		{
			FileStream_n = File.Open(file_s, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			// No explicit encoding is passed when encoding_si is empty, or is "/" while OS_S is
			// "U".
			if ((string.Empty == encoding_si) || (("/" == encoding_si) && ("U" == z_n.OS_S)))
			{
				StreamReader_n = new StreamReader(FileStream_n);
			}
			else
			{
				StreamReader_n = new StreamReader(FileStream_n, Encoding_n);
			}
		}
		catch (Exception e1)
		{
			z_n.err_s = "READ?_OPEN{" + file_s + "} is not right (" + e1.Message + ")";
			close_v();
			return false;
		}
		// sw becomes 1 only after both objects exist, so a failed open leaves the object closed.
		sw = 1;
		return true;
	}

	/// <summary>close</summary>
	public void close_v()
	{
		// Each close has its own try, so a failure closing the reader still lets the stream close.
		try
		{
			if (null != StreamReader_n)
			{
				StreamReader_n.Close();
				StreamReader_n = null;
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
