/*
 * Collects the SQL fragments and name parts that differ between database kinds. Generated SQL can
 * then use fields such as the concatenation operator, cursor syntax, current-time expressions and
 * lock hints without branching on the kind itself. set_b must run first: it resets a few defaults,
 * then fills the dialect fields for the kind code "M", "O", "I", "P", "L", "F" or "H" and the
 * system short name. db_s then builds a database name from the prefix and suffix parts that set_b
 * stored. The REAL/TEST flag and a control string choose the parts, and the permission, part and
 * input/output letter are appended.
 */
using System;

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
    /// <summary>
    /// user_sep_s starts as "_". Only the "F" and "H" branches of set_b change it, to empty, and
    /// set_b never resets it. Likewise cl_s, cr_s, found_s, not_found_s, rd_data_s and rd_index_s
    /// are set by only one branch each, so they keep earlier values across later set_b calls.
    /// </summary>
    public string end_s = "",sql_length_s="",admin_s="",ix_s="",found_s="",not_found_s="",n_s="", grant_add_s = "", sql_nchar_s = "", sql_nvarchar_s = "", sql_varchar_s="",oracle_s="",repeat_s="", user_sep_s="_";
    /// <summary>
    /// A read-only, comma-separated list of column type names, identical for every database kind.
    /// </summary>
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
        // Character 2 of _pmx_si picks the naming family, so the string needs at least three
        // characters. Anything but 'M' uses the w_ parts with the first input/output letter for
        // "O"/"H", "W" for "F", and nothing otherwise. 'M' uses the m_ parts with "D" for "O"/"H"
        // and "M" for "F". Kind "L" lowercases the permission.
        string ss = (('M' != _pmx_si[2]) ?
			(("REAL" == real_test_si ? w_real1_s : w_test1_s) + (("O" == db_si || "H" == db_si) ? inp_out_si.Substring(0, 1) : (("F" == db_si) ? "W" : "")) + user_sep_s + (("L" == db_si) ? permission_si.ToLower() : permission_si) + ("REAL" == real_test_si ? w_real2_s : w_test2_s)) :
			(("REAL" == real_test_si ? m_real1_s : m_test1_s) + (("O" == db_si || "H" == db_si) ? "D" : (("F" == db_si) ? "M" : "")) + user_sep_s + (("L" == db_si) ? permission_si.ToLower() : permission_si) + ("REAL" == real_test_si ? m_real2_s : m_test2_s)));

        // Unless character 3 is 'X', the name continues with the permission, then part_si unless
        // character 1 is '_', then the input/output letter unless character 2 is 'M'. For example,
        // after set_b("P","AB",…), db_s("XXY","REAL","INP","U1","P","P") gives "I_AB_R_W_U1." +
        // "U1PI" = "I_AB_R_W_U1.U1PI".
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
        // These defaults are reset on every call, and the branches override them where their
        // dialect differs. An unrecognised db_si changes only these eight fields and still returns
        // 0.
        from_dual_s = "";
        v_s = "V_";
        e_s = ";";
        d_s = "D";
        ix_s = "";
        sql_length_s = "LENGTH";
        grant_add_s = "";
        oracle_s = "";
        // This branch uses GETDATE, CONVERT, UPDLOCK and ".DBO." schema parts, and it overrides
        // d_s, v_s, e_s and sql_length_s from the defaults above.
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
            // now8_s yields yyyymmdd through CONVERT style 112. now17_s strips '-', ':', '.' and '
            // ' from the 23-character style 121 text, leaving 17 digits: 8 for the date, 6 for the
            // time and 3 for milliseconds.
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
            // Only the prefix of db_soft_si is tested: any value not starting with "M2000" adds
            // the VIEW DEFINITION grant.
            if ( ! db_soft_si.StartsWith("M2000")) grant_add_s = "VIEW DEFINITION,";
            sql_length_s = "DATALENGTH";
            v_s = "@";
            e_s = "";
            n_s = "N";
            repeat_s = "REPLICATE";
        }
        else if ("O" == db_si)
        {
            // Name prefixes end in "_" with no M/W letter, so the m_ and w_ parts are equal. db_s
            // adds "D" or the input/output letter for this kind.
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
            // The format gives 14 digits, and "000" is appended to reach 17 characters.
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
            // Only the suffix matters: a value ending in "EX" gives "xe", and anything else gives
            // "orcl".
            oracle_s = db_soft_si.EndsWith("EX") ? "xe" : "orcl";
            repeat_s="LPAD";
        }
        else if ("I" == db_si)
        {
            // Only this kind sets ix_s and leaves link_s empty. Here now_date_s is a date and
            // now0_s a timestamp.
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
            // Built from now8_s, so now8_s must be assigned before this line. The "H" branch has
            // the same ordering need.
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
            // Prefixes are lowercased. For system "Ab", m_real1_s becomes "i_ab_r_m".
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
            // c_s is a comma, so joined text only concatenates when wrapped as cl_s + a + c_s + b
            // + cr_s, which gives CONCAT(a,b).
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
            // No underscores and no M/W letter. System "AB" gives "IABR" for REAL and "IABT" for
            // TEST in both the m_ and w_ parts. db_s adds "M" or "W" for this kind.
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
            // admin_s is null when the USERNAME environment variable is not set.
            admin_s = System.Environment.GetEnvironmentVariable("USERNAME");
            n_s = "";
            repeat_s="LPAD";
            // Emptied so that db_s joins the prefix directly to the permission.
            user_sep_s="";
        }
        else if ("H" == db_si)
        {
            // Uses the same name pattern as "F", and is the only branch that sets rd_data_s and
            // rd_index_s.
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
            // Takes the first six characters of now8_s, so now8_s must be assigned above.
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
        // The result is always 0, whatever db_si is.
        return 0;
    }
}
