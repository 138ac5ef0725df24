/*
 * Lists the files of one directory, one per call. open_b reads every file path into file_sx,
 * records the length of the directory prefix in dir, and sets sw. Each next_b call then fills
 * file_s with the next name, stripped of that prefix, and last_write_time_s with its modification
 * time formatted by z_n.datetime_s. After the last file, next_b closes the listing and returns
 * false. A failed read writes its reason to z_n.err_s.
 */
using System;
using System.IO;

/// <summary>DIR_L:ﾃﾞｨﾚｸﾄﾘ限定ｸﾗｽ</summary>
public class dir_l
{
    /// <summary>z_n:共通ｸﾗｽ</summary>
    private z_l z_n;
    /// <summary>file_sx: ﾌｧｲﾙ情報配列</summary>
    private string[] file_sx;
    /// <summary>sw: 0:不可視 1:可視</summary>
    private int sw = 0;
    /// <summary>cnt: 次のﾌｧｲﾙを読むﾎﾟｲﾝﾀ</summary>
    private int cnt = 0;
    /// <summary>dir:ﾃﾞｨﾚｸﾄﾘ名分 </summary>
    private int dir = 0;
    // ﾌﾟﾛﾊﾟﾃｨ
    /// <summary>file_s: 読んだﾌｧｲﾙ情報</summary>
    public string file_s = "";
    /// <summary>last_write_time_s:  読んだﾌｧｲﾙ情報の最終更新日</summary>
    public string last_write_time_s = "";

    /// <summary>DIR_L():初期化</summary>
    /// <param name="z_ni">親情報</param>
    public dir_l(z_l z_ni)
    {
        z_n = z_ni;
    }
/// <summary>NEXT_B():次のﾌｧｲﾙ情報取得処理</summary>
    public bool next_b()
    {
        if (0 == sw || cnt >= file_sx.Length) { this.close_v(); return false; }
        file_s = file_sx[cnt].Substring(dir);
        // Directory.GetLastWriteTime also accepts file paths, so the time belongs to the file
        // itself.
        last_write_time_s = z_n.datetime_s(System.IO.Directory.GetLastWriteTime(file_sx[cnt]), 0);
        cnt++;
        return true;
    }

    /// <summary>OPEN_B():ﾃﾞｨﾚｸﾄﾘをｺﾝﾄﾛｰﾙ配列に読込む</summary>
    /// <param name="dir_si">ﾃﾞｨﾚｸﾄﾘ名</param>
    public bool open_b(string dir_si)
    {
        this.close_v();

        // A separator is appended when it is missing, so dir includes it. With DIR_S "/", "/d"
        // becomes "/d/" and "/d/x.txt" is returned as "x.txt".
        if (0 == dir_si.Length || z_n.DIR_S[0] != dir_si[dir_si.Length - 1]) dir_si += z_n.DIR_S;

        dir = dir_si.Length;
        // ﾌｧｲﾙ情報取得
        try { file_sx = System.IO.Directory.GetFiles(dir_si, "*"); }
        catch (Exception ex) { z_n.err_s = "DIR{" + dir_si + "} is not right(" + ex.Message + ")"; return false; }

        // sw becomes 1 only after GetFiles succeeds, so next_b returns false after a failed open.
        sw = 1; return true;
    }
    /// <summary>CLOSE_V():ｸﾛｰｽﾞ処理</summary>
    public void close_v()
    {
        if (0 != sw)
        {
            cnt = 0;
            sw = 0;
            dir = 0;
           
            file_sx.Initialize();
            file_s = "";
            last_write_time_s = "";
        }
    }
}
