/// <summary>
/// Writes VERSION1 then VERSION2, separated by a tab, to a text file whose name includes the
/// caller's string. It does this only when there are exactly two arguments and both read VERSION,
/// ignoring case.
/// </summary>
public static class version_l
{
	public static readonly int VERSION2 = 2;
	public static readonly int VERSION1 = 8;

	public static bool version_b(string s_si, string[] arg_sxi)
	{
		if (arg_sxi.Length != 2 || "VERSION" != arg_sxi[0].ToUpper() || "VERSION" != arg_sxi[1].ToUpper())
		{
			return false;
		}
		string path = "/home/I/TMP/VERSION_" + s_si + ".TXT";
		try
		{
			System.IO.FileStream fileStream = System.IO.File.Open(path, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
			System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(fileStream, System.Text.Encoding.Default);
			streamWriter.WriteLine(VERSION1 + "\t" + VERSION2);
			streamWriter.Close();
		}
		catch (System.Exception)
		{
		}
		// A true result only means the arguments matched. The write may still have failed, because
		// any exception above is caught and ignored.
		return true;
	}
}
