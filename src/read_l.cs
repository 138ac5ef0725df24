/*
 * Reads a text file line by line into data_s and reports failures through z_n.err_s. open_b opens
 * the file and sets sw to 1, read then returns one line per call, and close_v releases the streams
 * and resets sw to 0. A second open_b without close_v fails.
 */
using System;
using System.IO;
using System.Text;

/// <summary>READ_L():指定されたﾌｧｲﾙを読込む</summary>
public class read_l
{
    /// <summary>z_n:共通情報</summary>
    private z_l z_n;
    /// <summary>FileStream_n:ﾌｧｲﾙｵｰﾌﾟﾝ情報</summary>
    private FileStream FileStream_n = null;
    /// <summary>sw:0:未ｵｰﾌﾟﾝ 1:ｵｰﾌﾟﾝ中</summary>
    private int sw = 0;
    /// <summary>StreamReader_n:ﾌｧｲﾙ読込む情報</summary>
    private StreamReader StreamReader_n=null;
    // ﾌﾟﾛﾊﾟﾃｨ
    /// <summary>file_s:指定されたﾌｧｲﾙ名</summary>
    public string file_s = "";
    /// <summary>data_s:指定されたﾌｧｲﾙから読んだﾃﾞｰﾀ</summary>
    public string data_s = "";

    /// <summary>READ_L():初期化</summary>
    /// <param name="z_ni">共通情報</param>
    public read_l(z_l z_ni)
    {
        z_n = z_ni;
    }

/// <summary>READ():読込み</summary>
public int read()
{
    // Calling read before a successful open_b returns 5 and leaves data_s unchanged.
    if (0 == sw) { z_n.err_s = "READ?_OPEN is not found"; return 5; }

    while(true)
    {
        // A read exception closes the streams, so later calls return 5 until open_b succeeds
        // again.
        try { data_s = StreamReader_n.ReadLine(); }
        catch (Exception ex) { z_n.err_s = "READ?_NEXT(" + file_s + ") is not right (" + ex.Message + ")"; this.close_v(); return 5; }

        // End of file returns 1 with data_s set to "", but the file stays open.
        if (null == data_s) { data_s = ""; z_n.err_s = "READ?_NEXT(" + file_s + ") is not right (At end)"; return 1; }

        // A line made of the single character with code 26 is skipped, and the loop reads the next
        // line.
        if(1==data_s.Length && 26==data_s[0]) continue;

        return 0;
    }
}

/// <summary>READ_OPEN_B():"[file_si]"ﾌｧｲﾙを読込み用に開く</summary>
/// <param name="file_si">開くﾌｧｲﾙ名</param>
/// <param name="encoding_si">文字ｺｰﾄﾞ</param>
public bool open_b(string file_si,string encoding_si)
{
    if (1 == sw) { z_n.err_s = "READ?_OPEN{" + file_s + "} is not right (Already open)"; return false; }

    file_s = file_si;

    // "/" is passed to Encoding_n as "". A null result fails without opening the file.
    Encoding e=z_n.Encoding_n("/"==encoding_si ? "" : encoding_si);
    if (null == e) return false;
    try
    {
        // FileShare.ReadWrite lets other handles keep the file open for writing while it is read.
        FileStream_n = File.Open(file_s, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        // The StreamReader default encoding is used for "", and for "/" when OS_S is "U".
        // Otherwise the reader uses e.
        if("" == encoding_si || ("/"==encoding_si && "U"==z_n.OS_S) ) StreamReader_n=new StreamReader(FileStream_n);
        else StreamReader_n=new StreamReader(FileStream_n,e);
    }
    catch (Exception ex) { z_n.err_s = "READ?_OPEN{" + file_s + "} is not right (" + ex.Message + ")"; this.close_v(); return false; }
    sw = 1;
    return true;
}
/// <summary>CLOSE_V():ﾌｧｲﾙ情報の初期化</summary>
public void close_v()
{
    // Each close has its own try, so a failing reader still lets the stream close. Nulls make
    // repeated calls harmless.
    try { if (null != StreamReader_n) { StreamReader_n.Close(); StreamReader_n=null;} }
    catch (Exception) { }
    try { if (null != FileStream_n) { FileStream_n.Close(); FileStream_n=null;} }
    catch (Exception) { }
    sw = 0;
}
}
