/*
 * Writes text lines to one file at a time for the SQL FILE commands. open_b chooses the open mode,
 * encoding and line ending, write_b adds each line with that ending, and close_v releases the
 * writer and stream. sw records whether a file is open. open_b refuses a second open until close_v
 * runs, and write_b fails before a successful open_b.
 */
using System;
using System.IO;
using System.Text;

/// <summary>WRITE_L():指定されたﾌｧｲﾙを書込む</summary>
public class write_l
{
    /// <summary>UNIX_RECORD_END_S:ﾚｺｰﾄﾞ改行位置Unix</summary>
    private readonly string UNIX_RECORD_END_S = "\n";
    /// <summary>WINDOWS_RECORD_END_S:ﾚｺｰﾄﾞ改行位置Windows</summary>
    private readonly string WINDOWS_RECORD_END_S = "\r\n";
    /// <summary>z_n:共通ｸﾗｽ</summary>
    private z_l z_n;
    /// <summary>sw: ﾌｧｲﾙ書き込み可視ｽｲｯﾁ </summary>
    private int sw = 0;
    /// <summary> file_s:指定されたﾌｧｲﾙ名</summary>
    public string file_s = "";
    /// <summary>FileStream_n:ﾌｧｲﾙｵｰﾌﾟﾝ情報</summary>
    private FileStream FileStream_n=null;
    /// <summary>StreamWriter_n:ﾌｧｲﾙ書込む情報</summary>
    private StreamWriter StreamWriter_n=null;
    /// <summary>record_end_s:ﾚｺｰﾄﾞ改行位置</summary>
    private string record_end_s;
/// <summary>WRITE_L():初期化</summary>
/// <param name="z_ni">共通情報</param>
public write_l(z_l z_ni)
{
    z_n = z_ni;
}

/// <summary>WRITE_B():書込み</summary>
public bool write_b(string data_si)
    {
    if (0 == sw) { z_n.err_s = "WRITE?_OPEN is not found";return false; }

    // A failed write closes the file, so every later write_b fails until open_b succeeds again.
    try { StreamWriter_n.Write(data_si + record_end_s); }
    catch (Exception ex) { z_n.err_s = "WRITE?(" + file_s + ") is not right (" + ex.Message + ")";this.close_v(); return false; }
    return true;
}

/// <summary>WRITE_OPEN_B():ﾌｧｲﾙを開く</summary>
/// <param name="file_si">開くﾌｧｲﾙ名</param>
/// <param name="append_si">"ADD":追加書き込み "OT":上書き それ以外:新規作成</param>
/// <param name="encoding_si">文字ｺｰﾄﾞ[,改行ｺｰﾄﾞ(U,UNIX:Unix)]</param>
public bool open_b(string file_si,string append_si,string encoding_si)
{
    string[] encoding_sx=encoding_si.Split(',');
    string os_s="";
    // A second comma part selects the line ending. For example, UTF-8,UNIX gives encoding UTF-8
    // and os_s UNIX.
    if(1<encoding_sx.Length) { encoding_si=encoding_sx[0].Trim() ; os_s=encoding_sx[1].ToUpper().Trim() ; }

    if (1 == sw) { z_n.err_s = "WRITE?_OPEN{" + file_si + "} is not right (Already open)"; return false; }

    // && binds before ||. Without a second part the ending follows z_n.OS_S; a part starting with
    // U always gives \n, and every other case gives \r\n.
    if( ""==os_s && "U"==z_n.OS_S || os_s.StartsWith("U")) record_end_s=UNIX_RECORD_END_S;
    else record_end_s=WINDOWS_RECORD_END_S;

    file_s = file_si;

    // The encoding name / is looked up as empty. A null encoding returns false before any file is
    // touched.
    Encoding e=z_n.Encoding_n("/"==encoding_si ? "" : encoding_si);
    if(null==e) return false;
    try
    {
        // ADD appends, OT truncates or creates, and anything else uses CreateNew, which throws if
        // the file exists. Other processes may still read the file.
        FileStream_n = File.Open(file_s, "ADD"==append_si ? FileMode.Append : "OT"==append_si ? FileMode.Create : FileMode.CreateNew, FileAccess.Write, FileShare.Read);
        // With no encoding name, or / on U, the StreamWriter default encoding (UTF-8 without a
        // byte order mark) is used.
        if("" == encoding_si || ("/"==encoding_si && "U"==z_n.OS_S) ) StreamWriter_n=new StreamWriter(FileStream_n);
        else StreamWriter_n=new StreamWriter(FileStream_n,e);
        StreamWriter_n.AutoFlush=true;    // a failed write (disk full) shows at write_b, not lost at close
    }
    catch (Exception ex) { z_n.err_s = "WRITE?_OPEN{" + file_s + "} is not right (" + ex.Message + ")"; this.close_v(); return false; }
    sw = 1;
    return true;
}
/// <summary>CLOSE_V():ﾌｧｲﾙ情報を閉る</summary>
public void close_v()
{
    // Each close is guarded separately, so a failure in the writer still lets the stream close and
    // sw reset.
    try { if (null != StreamWriter_n) { StreamWriter_n.Close(); StreamWriter_n=null;} }
    catch (Exception) { }
    try { if (null != FileStream_n) { FileStream_n.Close(); FileStream_n=null;} }
    catch (Exception) { }
    sw = 0;
}
}
