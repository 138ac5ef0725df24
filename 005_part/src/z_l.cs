using System;
using System.IO;
using System.Text;

/// <summary>DB_L:DB情報/DB情報ｸﾗｽ</summary>
public class db_l
{
    /// <summary>m_real1_s:master定義ﾃﾞｰﾀ(本格)名1</summary>
	public string m_real1_s = "", w_real1_s = "", w_test1_s = "";
    /// <summary>m_real2_s:master定義ﾃﾞｰﾀ(本格)名2</summary>
	public string m_real2_s = "", w_real2_s = "", w_test2_s = "";
    /// <summary>m_test1_s:master定義ﾃﾞｰﾀ(ﾃｽﾄ)名1、m_test2_s:master定義ﾃﾞｰﾀ(ﾃｽﾄ)名2</summary>
    public string m_test1_s, m_test2_s;
	/// <summary>cursor1_s:SQLのｶｰｿﾙ宣言語(DB種別ごと)</summary>
    public string cursor1_s = "", cursor2_s = "", set1_s = "", set2_s = "", e_s = "", d_s = "", from_dual_s = "", substr_s = "", lock1_s = "", now_date_s = "", now0_s = "", now8_s = "", now17_s = "", c_s = "", cl_s = "", cr_s = "", lock2_s = "", v_s = "", ec_s = "", sql_yyyymm_s = "", sql_datetime_s = "", sql_null_s = "";
    public string end_s = "",sql_length_s="",admin_s="",ix_s="",found_s="",not_found_s="",n_s="", grant_add_s = "", sql_nchar_s = "", sql_nvarchar_s = "", sql_varchar_s="",oracle_s="",repeat_s="", user_sep_s="_";
    public readonly string CHECK1_TYPE_S = "CHAR,NCHAR,DECIMAL,INT,FLOAT,VARCHAR,NVARCHAR,DATETIME,DATE";
    public string rd_data_s = "",rd_index_s = "";
	/// <summary>link_s:DB共有参照記号(DB種別ごと)</summary>
    public string link_s = "";

    /// <summary>db_s():ﾃﾞｰﾀﾍﾞｰｽ名の取得</summary>
    /// <param name="_pmx_si">システム環境制御文字</param>
    /// <param name="real_test_si">"REAL"か"TEST"のいずれか</param>
    /// <param name="inp_out_si">入出力区分(先頭1文字を使用)</param>
    /// <param name="permission_si">ﾒﾝﾊﾞｰ権限名</param>
    /// <param name="part_si">パート名</param>
    /// <param name="db_si">データベース略称</param>
    public string db_s(string _pmx_si, string real_test_si, string inp_out_si, string permission_si, string part_si, string db_si)
    {
        string ss = (('M' != _pmx_si[2]) ?
			(("REAL" == real_test_si ? w_real1_s : w_test1_s) + (("O" == db_si || "H" == db_si) ? inp_out_si.Substring(0, 1) : (("F" == db_si) ? "W" : "")) + user_sep_s + (("L" == db_si) ? permission_si.ToLower() : permission_si) + ("REAL" == real_test_si ? w_real2_s : w_test2_s)) :
			(("REAL" == real_test_si ? m_real1_s : m_test1_s) + (("O" == db_si || "H" == db_si) ? "D" : (("F" == db_si) ? "M" : "")) + user_sep_s + (("L" == db_si) ? permission_si.ToLower() : permission_si) + ("REAL" == real_test_si ? m_real2_s : m_test2_s)));

        return ss + ((3 < _pmx_si.Length && 'X' == _pmx_si[3]) ? "" :
            ((permission_si) + ((('_' == _pmx_si[1]) ? "" : part_si)+(('M' == _pmx_si[2]) ? "" : inp_out_si.Substring(0, 1)))
            ));
    }

// ﾃﾞｰﾀﾍﾞｰｽ指定
    /// <summary>set_b():DBに対して差異部分を設定(DBIDSET)</summary>
    /// <param name="db_si">データーベース。</param>
    /// <param name="system_si">ｼｽﾃﾑ名短縮名。</param>
    public int set_b(string db_si, string system_si,string db_soft_si)
    {
        from_dual_s = "";
        v_s = "V_";
        e_s = ";";
        d_s = "D";
        ix_s = "";
        sql_length_s = "LENGTH";
        grant_add_s = "";
        oracle_s = "";
        if ("M" == db_si)
        {
            d_s = "@";
            m_real1_s = "I_" + system_si + "_R_M";
            m_real2_s = ".DBO.";
            m_test1_s = "I_" + system_si + "_T_M";
            m_test2_s = ".DBO.";
            w_real1_s = "I_" + system_si + "_R_W";
            w_real2_s = ".DBO.";
            w_test1_s = "I_" + system_si + "_T_W";
            w_test2_s = ".DBO.";
            link_s = ".";
            c_s = "+";
            end_s = "";
            ec_s = ",";
            cursor1_s = "DECLARE";
            cursor2_s = "CURSOR FOR";
            set1_s = "SELECT";
            set2_s = "=";
            now_date_s = now0_s="GETDATE()";
            now8_s = "CONVERT(CHAR(8),GETDATE(),112)";
            now17_s = "REPLACE(REPLACE(REPLACE(REPLACE(CONVERT(CHAR(23),GETDATE(),121),'-',''),':',''),'.',''),' ','')";
            substr_s = "SUBSTRING";
            lock1_s = "(UPDLOCK)";
            lock2_s = "";
            sql_yyyymm_s = "CONVERT(CHAR(6),GETDATE(),112)";
            sql_datetime_s = "DATETIME";
            sql_null_s = "NULL";
            sql_nchar_s = "NCHAR";
            sql_nvarchar_s = "NVARCHAR";
            sql_varchar_s = "VARCHAR";
            admin_s = "SA";
            found_s = "M2714";
            not_found_s = "M208";
            if ( ! db_soft_si.StartsWith("M2000")) grant_add_s = "VIEW DEFINITION,";
            sql_length_s = "DATALENGTH";
            v_s = "@";
            e_s = "";
            n_s = "N";
            repeat_s = "REPLICATE";
        }
        else if ("O" == db_si)
        {
            m_real1_s = "I_" + system_si + "_R_";
            m_real2_s = ".";
            m_test1_s = "I_" + system_si + "_T_";
            m_test2_s = ".";
            w_real1_s = "I_" + system_si + "_R_";
            w_real2_s = ".";
            w_test1_s = "I_" + system_si + "_T_";
            w_test2_s = ".";
            link_s = "..";
            c_s = "||";
            end_s = ";";
            ec_s = ";";
            cursor1_s = "CURSOR";
            cursor2_s = "IS";
            set1_s = "";
            set2_s = ":=";
            from_dual_s = "FROM DUAL";
            now_date_s = now0_s="SYSDATE";
            now8_s = "TO_CHAR(SYSDATE,'YYYYMMDD')";
            now17_s = "TO_CHAR(SYSDATE,'YYYYMMDDHH24MISS')||'000'";
            substr_s = "SUBSTR";
            lock1_s = "";
            lock2_s = " FOR UPDATE";
            sql_yyyymm_s = "TO_CHAR(SYSDATE,'YYYYMM')";
            sql_datetime_s = "TIMESTAMP";
            sql_null_s = "NULL";
            sql_nchar_s = "NCHAR";
            sql_nvarchar_s = "NVARCHAR2";
            sql_varchar_s = "VARCHAR2";
            admin_s = "SYSTEM";
            n_s = "N";
            oracle_s = db_soft_si.EndsWith("EX") ? "xe" : "orcl";
            repeat_s="LPAD";
        }
        else if ("I" == db_si)
        {
            ix_s="ix";
            m_real1_s = "I_" + system_si + "_R_M";
            m_real2_s = ".";
            m_test1_s = "I_" + system_si + "_T_M";
            m_test2_s = ".";
            w_real1_s = "I_" + system_si + "_R_W";
            w_real2_s = ".";
            w_test1_s = "I_" + system_si + "_T_W";
            w_test2_s = ".";
            link_s = "";
            c_s = "||";
            end_s = ";";
            ec_s = ";";
            cursor1_s = "CURSOR";
            cursor2_s = "IS";
            set1_s = "";
            set2_s = ":=";
            from_dual_s = "FROM SYSIBM.SYSDUMMY1";
            now_date_s = "CURRENT DATE";
            now0_s = "CURRENT TIMESTAMP";
            now8_s = "REPLACE(CHAR(CURRENT DATE),'-','')";
            now17_s = "CAST(REPLACE(REPLACE(CHAR(CURRENT TIMESTAMP),'-',''),'.','') AS CHAR(17))";
            substr_s = "SUBSTR";
            lock1_s = "";
            lock2_s = " FOR UPDATE WITH RS";
            sql_yyyymm_s = "CAST(" + now8_s + " AS CHAR(6))";
            sql_datetime_s = "TIMESTAMP";
            sql_null_s = "";
            sql_nchar_s = "CHAR";
            sql_nvarchar_s = "VARCHAR";
            sql_varchar_s = "VARCHAR";
            admin_s = "DB2ADMIN";
            n_s = "";
            repeat_s="REPEAT";
        }
        else if ("P" == db_si)
        {
            m_real1_s = "I_" + system_si + "_R_M";
            m_real2_s = ".";
            m_test1_s = "I_" + system_si + "_T_M";
            m_test2_s = ".";
            w_real1_s = "I_" + system_si + "_R_W";
            w_real2_s = ".";
            w_test1_s = "I_" + system_si + "_T_W";
            w_test2_s = ".";
            link_s = "...";
            c_s = "||";
            end_s = ";";
            ec_s = ";";
            cursor1_s = "CURSOR";
            cursor2_s = "IS";
            set1_s = "";
            set2_s = ":=";
            now_date_s = "CURRENT_DATE";
            now0_s = "NOW()";
            now8_s = "REPLACE(CAST(NOW() AS CHAR(10)),'-','')";
            now17_s = "REPLACE(REPLACE(REPLACE(REPLACE(CAST(NOW() AS CHAR(23)),'-',''),':',''),'.',''),' ','')";
            substr_s = "SUBSTR";
            lock1_s = "";
            lock2_s = " FOR UPDATE";
            sql_yyyymm_s = "REPLACE(CAST(NOW() AS CHAR(7)),'-','')";
            sql_datetime_s = "TIMESTAMP";
            sql_null_s = "";
            sql_nchar_s = "CHAR";
            sql_nvarchar_s = "VARCHAR";
            sql_varchar_s = "VARCHAR";
            admin_s = "postgres";
            n_s = "";
            repeat_s = "REPEAT";
        }
        else if ("L" == db_si)
        {
            m_real1_s = ("I_"+system_si + "_R_M").ToLower();
            m_real2_s = ".";
            m_test1_s = ("I_"+system_si + "_T_M").ToLower();
            m_test2_s = ".";
            w_real1_s = ("I_"+system_si + "_R_W").ToLower();
            w_real2_s = ".";
            w_test1_s = ("I_"+system_si + "_T_W").ToLower();
            w_test2_s = ".";
            link_s = "...";
            cl_s = "CONCAT(";
            c_s = ",";
            cr_s = ")";
            end_s = ";";
            ec_s = ";";
            cursor1_s = "CURSOR";
            cursor2_s = "IS";
            set1_s = "";
            set2_s = ":=";
            now_date_s = "CURRENT_DATE";
            now0_s = "CURRENT_TIMESTAMP";
            now8_s = "LEFT(REPLACE(CURRENT_TIMESTAMP,'-',''),8)";
            now17_s = "LEFT(CONCAT(REPLACE(REPLACE(REPLACE(REPLACE(CURRENT_TIMESTAMP,'-',''),':',''),'.',''),' ',''),'000'),17)";
            substr_s = "SUBSTRING";
            lock1_s = "";
            lock2_s = " FOR UPDATE";
            sql_yyyymm_s = "LEFT(REPLACE(CURRENT_TIMESTAMP,'-',''),6)";
            sql_datetime_s = "TIMESTAMP";
            sql_null_s = "";
            sql_nchar_s = "CHAR";
            sql_nvarchar_s = "VARCHAR";
            sql_varchar_s = "VARCHAR";
            admin_s = "I_ROOT";
            n_s = "";
            repeat_s="REPEAT";
        }
        else if ("F" == db_si)
        {
            m_real1_s = "I" + system_si + "R";
            m_real2_s = ".";
            m_test1_s = "I" + system_si + "T";
            m_test2_s = ".";
            w_real1_s = "I" + system_si + "R";
            w_real2_s = ".";
            w_test1_s = "I" + system_si + "T";
            w_test2_s = ".";
            link_s = "..";
            c_s = "||";
            end_s = ";";
            ec_s = ";";
            cursor1_s = "CURSOR";
            cursor2_s = "IS";
            set1_s = "";
            set2_s = ":=";
            from_dual_s = "FROM RDBII_SYSTEM.RDBII_ASSISTTABLE";
            now_date_s = "CURRENT_DATE";
            now0_s = "CURRENT_DATE";
            now8_s = "LEFT(REPLACE(NOW(),'-',''),8)";
            now17_s = "LEFT(REPLACE(REPLACE(REPLACE(REPLACE(NOW(),'-',''),':',''),'.',''),' ',''),17)";
            substr_s = "SUBSTR";
            lock1_s = "";
            lock2_s = " FOR UPDATE";
            sql_yyyymm_s = "LEFT(REPLACE(CURRENT_DATE,'-',''),6)";
            sql_datetime_s = "TIMESTAMP";
            sql_null_s = "NULL";
            sql_nchar_s = "CHAR";
            sql_nvarchar_s = "VARCHAR";
            sql_varchar_s = "VARCHAR";
            admin_s = System.Environment.GetEnvironmentVariable("USERNAME");
            n_s = "";
            repeat_s="LPAD";
            user_sep_s="";
        }
        else if ("H" == db_si)
        {
            m_real1_s = "I" + system_si + "R";
            m_real2_s = ".";
            m_test1_s = "I" + system_si + "T";
            m_test2_s = ".";
            w_real1_s = "I" + system_si + "R";
            w_real2_s = ".";
            w_test1_s = "I" + system_si + "T";
            w_test2_s = ".";
            link_s = "..";
            c_s = "||";
            end_s = ";";
            ec_s = ";";
            cursor1_s = "CURSOR";
            cursor2_s = "IS";
            set1_s = "";
            set2_s = ":=";
            from_dual_s = "FROM I*DZZZZ.ZZZZZZ_DUAL_TABLE";
            now_date_s = now0_s = "CURRENT_DATE";
            now8_s = "REPLACE(CAST(CURRENT_DATE AS CHAR(10)),'-','')";
            now17_s = "REPLACE(REPLACE(REPLACE(CAST(CURRENT_TIMESTAMP AS CHAR(20)),'-',''),':',''),' ','')||'000'";
            substr_s = "SUBSTR";
            lock1_s = "";
            lock2_s = " FOR UPDATE";
            sql_yyyymm_s ="SUBSTR(" +now8_s + ",1,6)";
            sql_datetime_s = "TIMESTAMP";
            sql_null_s = "NULL";
            sql_nchar_s = "MCHAR";
            sql_nvarchar_s = "MVARCHAR";
            sql_varchar_s = "VARCHAR";
            admin_s = "root";
            n_s = "";
            repeat_s="LPAD";
            user_sep_s="";
            rd_data_s = " IN(RDDATA10)";
            rd_index_s =  " IN(RDINDX10)";
        }
        return 0;
    }
}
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
        last_write_time_s = z_n.datetime_s(System.IO.Directory.GetLastWriteTime(file_sx[cnt]), 0);
        cnt++;
        return true;
    }

    /// <summary>OPEN_B():ﾃﾞｨﾚｸﾄﾘをｺﾝﾄﾛｰﾙ配列に読込む</summary>
    /// <param name="dir_si">ﾃﾞｨﾚｸﾄﾘ名</param>
    public bool open_b(string dir_si)
    {
        this.close_v();

        if (0 == dir_si.Length || z_n.DIR_S[0] != dir_si[dir_si.Length - 1]) dir_si += z_n.DIR_S;

        dir = dir_si.Length;
        // ﾌｧｲﾙ情報取得
        try { file_sx = System.IO.Directory.GetFiles(dir_si, "*"); }
        catch (Exception ex) { z_n.err_s = "DIR{" + dir_si + "} is not right(" + ex.Message + ")"; return false; }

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
/// <summary>DIR_DIR_L:ﾃﾞｨﾚｸﾄﾘ限定ｸﾗｽ</summary>
public class dir_dir_l
{
    /// <summary>z_n:共通ｸﾗｽ</summary>
    private z_l z_n;
    /// <summary>dir_sx: ﾃﾞｨﾚｸﾄﾘ情報配列</summary>
    private string[] dir_sx;
    /// <summary>sw: 0:不可視 1:可視</summary>
    private int sw = 0;
    /// <summary>cnt: 次のﾃﾞｨﾚｸﾄﾘを読むﾎﾟｲﾝﾀ</summary>
    private int cnt = 0;
    /// <summary>dir:ﾃﾞｨﾚｸﾄﾘ名分 </summary>
    private int dir = 0;
    // ﾌﾟﾛﾊﾟﾃｨ
    /// <summary>dir_s: 読んだﾃﾞｨﾚｸﾄﾘ情報</summary>
    public string dir_s = "";
    /// <summary>DIR_DIR_L():初期化</summary>
    /// <param name="z_ni">親情報</param>
    public dir_dir_l(z_l z_ni)
    {
        z_n = z_ni;
    }
/// <summary>NEXT_B():次のﾃﾞｨﾚｸﾄﾘ情報取得処理</summary>
    public bool next_b()
    {
        if (0 == sw || cnt >= dir_sx.Length) { this.close_v(); return false; }
        dir_s = dir_sx[cnt].Substring(dir);
        cnt++;
        return true;
    }

    /// <summary>OPEN_B():ﾃﾞｨﾚｸﾄﾘをｺﾝﾄﾛｰﾙ配列に読込む</summary>
    /// <param name="dir_si">ﾃﾞｨﾚｸﾄﾘ名</param>
    public bool open_b(string dir_si)
    {
        this.close_v();

        if (0 == dir_si.Length || z_n.DIR_S[0] != dir_si[dir_si.Length - 1]) dir_si += z_n.DIR_S;

        dir = dir_si.Length;
        // ﾃﾞｨﾚｸﾄﾘ情報取得
        try { dir_sx = System.IO.Directory.GetDirectories(dir_si, "*"); }
        catch (Exception ex) { z_n.err_s = "DIR_DIR{" + dir_si + "} is not right(" + ex.Message + ")"; return false; }

        sw = 1;
        return true;
    }
    /// <summary>CLOSE_V():ｸﾛｰｽﾞ処理</summary>
    public void close_v()
    {
        if (0 != sw)
        {
            cnt = 0;
            sw = 0;
            dir = 0;
           
            dir_sx.Initialize();
            dir_s = "";

        }
    }
}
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
    if (0 == sw) { z_n.err_s = "READ?_OPEN is not found"; return 5; }

    while(true)
    {
        try { data_s = StreamReader_n.ReadLine(); }
        catch (Exception ex) { z_n.err_s = "READ?_NEXT(" + file_s + ") is not right (" + ex.Message + ")"; this.close_v(); return 5; }

        if (null == data_s) { data_s = ""; z_n.err_s = "READ?_NEXT(" + file_s + ") is not right (At end)"; return 1; }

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

    Encoding e=z_n.Encoding_n("/"==encoding_si ? "" : encoding_si);
    if (null == e) return false;
    try
    {
        FileStream_n = File.Open(file_s, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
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
    try { if (null != StreamReader_n) { StreamReader_n.Close(); StreamReader_n=null;} }
    catch (Exception) { }
    try { if (null != FileStream_n) { FileStream_n.Close(); FileStream_n=null;} }
    catch (Exception) { }
    sw = 0;
}
}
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
    if(1<encoding_sx.Length) { encoding_si=encoding_sx[0].Trim() ; os_s=encoding_sx[1].ToUpper().Trim() ; }

    if (1 == sw) { z_n.err_s = "WRITE?_OPEN{" + file_si + "} is not right (Already open)"; return false; }

    if( ""==os_s && "U"==z_n.OS_S || os_s.StartsWith("U")) record_end_s=UNIX_RECORD_END_S;
    else record_end_s=WINDOWS_RECORD_END_S;

    file_s = file_si;

    Encoding e=z_n.Encoding_n("/"==encoding_si ? "" : encoding_si);
    if(null==e) return false;
    try
    {
        FileStream_n = File.Open(file_s, "ADD"==append_si ? FileMode.Append : "OT"==append_si ? FileMode.Create : FileMode.CreateNew, FileAccess.Write, FileShare.Read);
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
    try { if (null != StreamWriter_n) { StreamWriter_n.Close(); StreamWriter_n=null;} }
    catch (Exception) { }
    try { if (null != FileStream_n) { FileStream_n.Close(); FileStream_n=null;} }
    catch (Exception) { }
    sw = 0;
}
}
