/*
 * Checks the file helpers: write_l writes records in a chosen encoding and record end, read_l
 * reads back one record per call, and dir_l and dir_dir_l list a folder's files and subfolders.
 * Each helper reports failure by its return value and leaves the text in z_l.err_s, which the
 * tests read after each call.
 */
using System.IO;
using System.Text;
using Xunit;

public class file_tests
{
	/// <summary>
	/// A random name gives each test its own new folder, so no test sees another's files.
	/// </summary>
	static string dir_s() { string d = Path.Combine(Path.GetTempPath(), "enterprise_t_" + Path.GetRandomFileName()); Directory.CreateDirectory(d); return d; }

	[Fact]
	public void write_then_read_with_encoding_and_record_end()
	{
		z_l z_n = new z_l(); string d = dir_s(), f = Path.Combine(d, "a.txt");
		write_l w = new write_l(z_n);
		Assert.True(w.open_b(f, "", "UTF-16,U"));
		Assert.True(w.write_b("ab\u3042")); Assert.True(w.write_b("c"));
		w.close_v();
		Assert.Equal("ab\u3042\nc\n", File.ReadAllText(f, Encoding.Unicode));
		// "ADD" appends: "U" ended the earlier records with "\n", "W" ends this one with "\r\n".
		Assert.True(w.open_b(f, "ADD", "UTF-16,W")); Assert.True(w.write_b("d")); w.close_v();
		Assert.EndsWith("c\nd\r\n", File.ReadAllText(f, Encoding.Unicode));
		Assert.True(w.open_b(f + "u", "", "UTF-8,UNIX")); Assert.True(w.write_b("e")); w.close_v();
		Assert.Equal("e\n", File.ReadAllText(f + "u"));
		read_l r = new read_l(z_n);
		Assert.True(r.open_b(f, "UTF-16"));
		Assert.Equal(0, r.read()); Assert.Equal("ab\u3042", r.data_s);
		// The reader takes both endings: the second call gives "c", the third "d" without its
		// "\r".
		Assert.Equal(0, r.read()); Assert.Equal(0, r.read()); Assert.Equal("d", r.data_s);
		Assert.Equal(1, r.read()); Assert.Contains("At end", z_n.err_s);
		r.close_v();
	}

	[Fact]
	public void file_errors_open_twice_read_before_open_new_over_existing_bad_encoding()
	{
		z_l z_n = new z_l(); string d = dir_s(), f = Path.Combine(d, "b.txt");
		read_l r = new read_l(z_n);
		// Before any open, read returns 5 and write_b returns false.
		Assert.Equal(5, r.read()); Assert.Equal("READ?_OPEN is not found", z_n.err_s);
		write_l w = new write_l(z_n);
		Assert.False(w.write_b("x")); Assert.Equal("WRITE?_OPEN is not found", z_n.err_s);
		Assert.True(w.open_b(f, "", ""));
		Assert.False(w.open_b(f, "", "")); Assert.Contains("Already open", z_n.err_s);
		w.close_v();
		// An empty mode refuses a path that already exists, while "OT" is accepted on an existing
		// path below.
		Assert.False(w.open_b(f, "", "")); Assert.Contains("is not right", z_n.err_s);
		Assert.False(w.open_b(f, "OT", "NO-SUCH-CODE")); Assert.Contains("NO-SUCH-CODE", z_n.err_s);
		Assert.True(w.open_b("/dev/full", "OT", ""));	// a full disk: the write fails, not the close
		Assert.False(w.write_b("x")); Assert.StartsWith("WRITE?(/dev/full) is not right", z_n.err_s);
		Assert.True(r.open_b(f, ""));
		Assert.False(r.open_b(f, "")); Assert.Contains("Already open", z_n.err_s);
		r.close_v();
		Assert.False(r.open_b(Path.Combine(d, "none.txt"), "")); Assert.Contains("none.txt", z_n.err_s);
	}

	[Fact]
	public void list_files_and_folders_and_a_missing_folder()
	{
		z_l z_n = new z_l(); string d = dir_s();
		File.WriteAllText(Path.Combine(d, "f1.txt"), "1");
		Directory.CreateDirectory(Path.Combine(d, "sub"));
		dir_l dir_n = new dir_l(z_n);
		Assert.True(dir_n.open_b(d));
		// Only the file is listed, not "sub", and its write time is 17 characters long.
		Assert.True(dir_n.next_b()); Assert.Equal("f1.txt", dir_n.file_s); Assert.Equal(17, dir_n.last_write_time_s.Length);
		Assert.False(dir_n.next_b()); Assert.Equal("", dir_n.file_s);
		dir_dir_l dir_dir_n = new dir_dir_l(z_n);
		// dir_dir_l gets the folder with z_l.DIR_S appended.
		Assert.True(dir_dir_n.open_b(d + z_n.DIR_S));
		Assert.True(dir_dir_n.next_b()); Assert.Equal("sub", dir_dir_n.dir_s);
		Assert.False(dir_dir_n.next_b());
		Assert.False(dir_n.open_b(Path.Combine(d, "no"))); Assert.StartsWith("DIR{", z_n.err_s);
		Assert.False(dir_dir_n.open_b(Path.Combine(d, "no"))); Assert.StartsWith("DIR_DIR{", z_n.err_s);
	}
}
