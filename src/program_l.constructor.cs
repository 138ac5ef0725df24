/*
 * Builds a program_l and holds the steps it uses on screen, in SQL and at login. The constructor
 * sets many fields to defaults and puts fixed first entries in etc_a, data_a and set_a; the BEGIN
 * to JUDGE constants and the index-0 skips in sql_data_all_s depend on those positions, and a
 * previous program passes on its login state. sql_data_all_s and sql_data_s turn marked data items
 * into WHERE text for get_sql_select_s and table_1. password_b checks the person's password
 * against the security table and then job or group rights, showing status texts through display_v.
 * section and section_color run a section with the current kind and lists swapped in, then restore
 * them.
 */
using System;
using System.Collections;

public partial class program_l
{
    /// <summary>
    /// Looks at the i_ii characters from z_n.prog in prog_s. If any of them is '=' or past the end,
    /// or the next character is not '+' or '-', it returns 0 without moving. Otherwise it returns 2
    /// or 1 when prog_left_b accepts s1_si or s2_si followed by '+' or '-', trying s1_si first. If
    /// neither is accepted, it skips the i_ii characters and the sign, returning 2 for '-' and 1
    /// for '+'.
    /// </summary>
    private int sw_check_b(int i_ii,string s1_si,string s2_si)
    {
        int a = 0;

        for (a = 0;a < i_ii;a++)
            if (z_n.prog_s.Length <= z_n.prog+a || '='==z_n.prog_s[z_n.prog +a])
                return 0;

        if (z_n.prog_s.Length>z_n.prog+i_ii
        && z_n.equal_b(z_n.prog_s[z_n.prog +i_ii],'+','-'))
        {
            if (z_n.prog_left_b(s1_si+"+"))
                return 2;
            else if (z_n.prog_left_b(s1_si+"-"))
                return 1;
            else
            {
                if ("" != s2_si)
                {
                    if (z_n.prog_left_b(s2_si+"+"))
                        return 2;
                    if (z_n.prog_left_b(s2_si+"-"))
                        return 1;
                }
                if ('-'==z_n.prog_s[z_n.prog +i_ii])
                {
                    z_n.prog += i_ii+1;
                    return 2;
                }
                else
                {
                    z_n.prog += i_ii+1;
                    return 1;
                }
            }
        }
        else
            return 0;
    }
    /// <summary>
    /// Searches for name_si in the programs before the last one in program_list_n, newest first,
    /// looking through data_a, set_a, work_a and table_a in that order; the first set_data_b that
    /// succeeds wins. An empty name gives false, and a list holding only one program gives true
    /// with s_sr empty and type_cr blank.
    /// </summary>
    private bool old_data_b(ref data_l data_nr,ref string s_sr,ref char type_cr,string name_si)
    {
        s_sr = "";
        type_cr = ' ';

        if (name_si.Length > 0)
        {
            if (1 == z_n.program_list_n.a.Count)
                return true;
            for (int a = z_n.program_list_n.a.Count-2;0 <= a;a--)
            {
                // A name starting with "&." takes that program's table alias, so "&.CODE" with
                // alias "T" becomes "&T.CODE".
                string x = name_si.StartsWith("&.") ? "&"+((program_l)z_n.program_list_n.a[a]).table_alias_s+name_si.Substring(1) : name_si;

                if (set_data_b(ref data_nr,ref s_sr,ref type_cr,x,((program_l)z_n.program_list_n.a[a]).data_a))
                    return true;
                if (set_data_b(ref data_nr,ref s_sr,ref type_cr,x,((program_l)z_n.program_list_n.a[a]).set_a))
                    return true;
                if (set_data_b(ref data_nr,ref s_sr,ref type_cr,x,((program_l)z_n.program_list_n.a[a]).work_a))
                    return true;
                if (set_data_b(ref data_nr,ref s_sr,ref type_cr,x,((program_l)z_n.program_list_n.a[a]).table_a))
                    return true;
            }
        }

        return false;
    }
    public bool now_kind_b()
    {
        return z_n.equal_b(now_kind_s,"DATA","SET","PASSWORD","START");
    }
    /// <summary>
    /// Sets the text and shows it with the -1 colouring: 'N' when empty, 'L' otherwise.
    /// </summary>
    public void display_msg_v(string s_si)
    {
        msg_data_n.data_s = s_si;
        display_msg_v(-1);
    }
    private void display_msg_v(int sw_ii)
    {
        // Nothing is shown while the password section is current.
        if ("PASSWORD"==now_kind_s)
            return;

        // sw_ii 0 clears the message, -1 only recolours it by whether it is empty, and any other
        // value shows either the current entry's message or the pending error.
        if (0 == sw_ii)
        {
            msg_data_n.org_Brush_n = z_n.Brush_n('N');
            msg_data_n.data_s = "";
        }
        else if (-1==sw_ii)
            msg_data_n.org_Brush_n = z_n.Brush_n(""==msg_data_n.data_s ? 'N' : 'L');
        else if (z_n.SW_OFF == z_n.sw_err)
        {
            // With no pending error, the current entry's message_s is edited into the text.
            // Otherwise the text becomes err_s in 'R', and the DB error, if any, then err_s go to
            // the trace.
            z_n.edit_b(ref msg_data_n.data_s,now_n.message_s);
            msg_data_n.org_Brush_n = z_n.Brush_n(""==msg_data_n.data_s ? 'N' : 'L');
        }
        else
        {
            msg_data_n.org_Brush_n = z_n.Brush_n('R');
            msg_data_n.data_s = z_n.err_s;
            if("" != z_n.db_error_s)
            {
                z_n.trace_v(1,"DB_ERROR:"+z_n.db_error_s);
            }
            z_n.trace_v(1,z_n.err_s);
        }
        display_v(0,msg_data_n,2,4);
    }
    /// <summary>
    /// Builds a SELECT of s_si from the edited table name, with a WHERE over the key-marked values.
    /// lock_ii 1 puts lock1_s before the WHERE and lock2_s after it; e.g. "COUNT(*)" with keys A
    /// and B gives "SELECT COUNT(*) FROM &lt;table&gt; WHERE A=.. AND B=..".
    /// </summary>
    private string get_sql_select_s(string s_si,int lock_ii)
    {
        z_n.edit_b(ref table_edit_s,table_s);
        return "SELECT "+s_si+" FROM "+table_edit_s
            +(1 == lock_ii ? z_n.db_n.lock1_s : "")
            +" WHERE"+sql_data_all_s(" AND ",'K',1,"")
            +(1 == lock_ii ? z_n.db_n.lock2_s : "");
    }
    private string sql_data_s(ref string sep_sr,data_l data_ni,string sep_si,int name_ii,string chg_si)
    {
        // Returns the pending separator in front of this term and only then sets sep_sr to sep_si.
        // A skipped item therefore leaves no separator behind, and the first term gets the
        // caller's initial one.
        string a = sep_sr;

        // In CHANGE mode on an INPUT program, an unchanged value (equal to data_save_s or accepted
        // by compare_save_b) gives no term.
        if ("CHANGE" == chg_si && "INPUT" == program_s)
        {
            if (data_ni.data_s == data_ni.data_save_s)
                return "";
            if (data_ni.compare_save_b(data_ni.data_s,z_n))
                return "";
        }

        sep_sr = sep_si;
        // An empty value of type1 "E" is compared with " IS " instead of "=". name_ii 1 puts the
        // column name in front; any other value gives the value alone.
        string x = ("E" == data_ni.type1_s && "" == data_ni.data_s) ? " IS " : "=";
        return a+(1 == name_ii ? z_n.dot_string_s(data_ni.name_s)+x : "")+z_n.sql_data_s(data_ni,"");
    }
    /// <summary>
    /// Joins the terms of every data item whose mark1_c equals mark_ci, with the key-marked set_a
    /// items first for 'K'. Index 0 is skipped in both lists, since those are the fixed _DUMMY and
    /// _START entries the constructor adds. y starts as one space, so keys A and B with " AND "
    /// give " A=.. AND B=..".
    /// </summary>
    private string sql_data_all_s(string sep_si,char mark_ci,int name_ii,string chg_si)
    {
        int a;
        string x = "",y = " ";

        if ('K' == mark_ci)
        {
            for (a = 1;a < set_a.Count;a++)
                if ('K' == ((data_l)set_a[a]).mark1_c)
                    x += sql_data_s(ref y,(data_l)set_a[a],sep_si,name_ii,chg_si);
        }

        for (a = 1;a < data_a.Count;a++)
        {
            if (mark_ci == ((data_l)data_a[a]).mark1_c)
                x += sql_data_s(ref y,(data_l)data_a[a],sep_si,name_ii,chg_si);
        }
        return x;
    }

    // コンストラクタ
    public program_l(z_l z_ni,program_l program_ni)
    {
        i = j = 0;
        w_s = "";
        section_old_kind_s = "";
        sql_select_s = "";
        find_char_s = find_char_not_s = find_char_last_s = find_char_last_not_s = "";
        find_string_s = find_string_not_s = find_string_last_s = find_string_last_not_s = "";
        sw_esc_b = true;
        sw_click_program_b = false;
        sw_resize_b = false;
        sw_set_input_b = false;
        sw_set_key_input_b = false;
        sw_security_b = false;
        sw_text_b = true;
        sw_x_scroll = 0;
        scroll_x_offset = scroll_x_offset_now = 0;
        scroll_y_offset = scroll_y_offset_now = 0;
        line_default = 0;
        line_offset = 1;
        sw_y_scroll = 0;
        sw_msg = -1;
        skip_cnt = -1;
        y_maximum = y_largechange = 0;
        file_record_cnt = file_column_cnt = 0;
        order_count = 0;
        output_record_cnt = output_column_cnt = 0;
        // Five slots each for the SQL record, count, column and switch values.
        sql_record_cnt_ix = new int[5];
        sql_cnt_ix = new int[5];
        sql_column_cnt_ix = new int[5];
        sw_sql_ix = new int[5];
        program_s = "";
        w_data_dummy_s = "";
        wmi_s = "";
        code_s = "1";
        date_s = date_good_s = datetime_good_s = "";
        code39_s = digit11_s = jan_s = full_size_s = "";
        login_password_s = login_id_s = "";
        page_s = "";
        table_s = table_alias_s = table_edit_s = "";
        program_name_key_s = program_name_key_sep_s = program_name_data_s = program_name_data_sep_s = "";
        data_name_all_sep_s = data_name_all_s = "";
        edit_s = datetime_s = edit_error_s = "";
        having_s = environment_s = space_s = next_s = "";
        where_and_s = "WHERE";
        order_by_s = "ORDER BY ";
        group_by_s = "GROUP BY ";
        program_permission_s = "ZZZY";
        upper_s = lower_s = o_o_s = arg_s = "";
        sql_permission_s = "ZZZZ";
        job_permission_s = "ZZZZ";
        job_permission_default_s = "ZZZZ";
        join_cmd_s = join_table_s = join_key_s = join_on_s = "";
        set_a = new ArrayList();
        data_a = new ArrayList();
        work_a = new ArrayList();
        etc_a = new ArrayList();
        form_a = new ArrayList();
        form_data_a = new ArrayList();
        name_a = new ArrayList();
        name_start_a = new ArrayList();
        name_end_a = new ArrayList();
        save_now_a = new ArrayList();
        now_a = new ArrayList();
        Font_name_a = new ArrayList();
        font_a = new ArrayList();
        sql0_a = new ArrayList();
        sql1_a = new ArrayList();
        sql2_a = new ArrayList();
        sql3_a = new ArrayList();
        msg_a = new ArrayList();
        table_a = new ArrayList();
        join_alias_my_a = new ArrayList();
        join_alias_other_a = new ArrayList();
        join_key_my_a = new ArrayList();
        join_key_other_a = new ArrayList();
        join_a = new ArrayList();
        keep_table_a = new ArrayList();
        keep_alias_a = new ArrayList();
        // Positions in etc_a and security_a: BEGIN through JUDGE must match the order of the
        // etc_a.Add calls below, and password_b uses PERSON and PASSWORD to index security_a.
        START = 0;
        PERSON = 0;
        PASSWORD = 1;
        BEGIN = 0;
        STOP_BEFORE = 1;
        STOP_AFTER = 2;
        END = 3;
        SQL = 4;
        COLOR = 5;
        JUDGE = 6;
        serialport1_n = null;
        serialport2_n = null;
        section_data_n = null;
        w_data_n = null;
        w_dummy_n = null;
        w_data_dummy_n = null;
        copy_end_a = new ArrayList();
        copy_save_a = new ArrayList();

        // z_n is set before the helper objects are created, because each of them is given it.
        z_n = z_ni;
	 	read1_n = new read_l(z_n);
	 	read2_n = new read_l(z_n);
	 	write1_n = new write_l(z_n);
	 	write2_n = new write_l(z_n);
		dir_n = new dir_l(z_n);
		dir_dir_n = new dir_dir_l(z_n);
        section_n = new section_l(z_n);
        // etc_a gets BEGIN at 0, then STOP_BEFORE, STOP_AFTER, _END, SQL, COLOR and JUDGE at 1 to
        // 6. data_a[0] is _START and set_a[0] is _DUMMY, both of which sql_data_all_s skips.
        etc_a.Add(new data_l(" BEGIN",z_n));
		keyboard_n = new keyboard_l(z_n);
		data_a.Add(new data_l("_START",z_n));
        ((data_l)data_a[0]).length0 = 1;
        ((data_l)data_a[0]).length1 = 1;
        ((data_l)data_a[0]).title_s = "_START";
        etc_a.Add(new data_l(" STOP_BEFORE",z_n));
        etc_a.Add(new data_l(" STOP_AFTER",z_n));
        etc_a.Add(new data_l("_END",z_n));
        etc_a.Add(new data_l(" SQL",z_n));
        etc_a.Add(new data_l(" COLOR",z_n));
        etc_a.Add(new data_l(" JUDGE","","9",2,1,1,1,0,z_n));
        ((data_l)etc_a[JUDGE]).title_s = " JUDGE";
        set_a.Add(new data_l("_DUMMY","","!",2,1,2,2,0,z_n));
        msg_data_n = new data_l(z_n);
        msg_data_n.length0 = msg_data_n.length1 = 77;
        sql_s = "";
        sw_data_first_b = true;
        SW_DATA = 1;
        SW_SET = 2;
        SW_START = 5;
        SW_WORK = 3;
        SW_NON = 0;
        SW_BEGIN_END = 8;
        SW_ETC = 9;
        begin_line = 4;
        cmd_s = name_name_s = name2_name_s = name_copy_s = usr_s = "";
        // The C_ constants are the indexes of the names in CONTROL_SX, in the same order; e.g.
        // C_1_TABLE 22 is "1_TABLE". CONTROL_IX holds one value per control, with "3" starting at
        // 2 and the rest at 0.
        CONTROL_SX = new string[] { "0","1","2","3","BEGIN_ENTER","ERROR","ERROR_SQL","JUDGE","MAX","PROGRAM","PROGRAM_ERROR","PROGRAM_TEST","SCROLL","SQL_DBO","SQL_D","SQL_OUT","SQL_O","SQL_LOGIN","SQL_TEST","WIDTH","HIGH","2_KEY","1_TABLE" };
        CONTROL_IX = new int[24];
        CONTROL_IX[3] = 2;
        C_0 = 0;
        C_1 = 1;
        C_2 = 2;
        C_3 = 3;
        C_BEGIN_ENTER = 4;
        C_ERROR = 5;
        C_ERROR_SQL = 6;
        C_JUDGE = 7;
        C_MAX = 8;
        C_PROGRAM = 9;
        C_PROGRAM_ERROR = 10;
        C_PROGRAM_TEST = 11;
        C_SCROLL = 12;
        C_SQL_DBO = 13;
        C_SQL_D = 14;
        C_SQL_OUT = 15;
        C_SQL_O = 16;
        C_SQL_LOGIN = 17;
        C_SQL_TEST = 18;
        C_WIDTH = 19;
        C_HIGH = 20;
        C_2_KEY = 21;
        C_1_TABLE = 22;
        sel_s = "INP";
        sel_test_s = "";
        paint_list_n = new paint_list_l();

        text_sx = new string[7];
        opt_org_sx = new string[7];

        // Without a previous program the login id, password and security flag keep the empty
        // defaults; otherwise they are copied from it.
        if(null == program_ni)
            return;

        this.login_password_s = program_ni.login_password_s;
        this.login_id_s = program_ni.login_id_s;
        this.sw_security_b = program_ni.sw_security_b;
    }
    /// <summary>
    /// sw_ii 1 skips the person and password check and goes straight to the job rights. Any other
    /// value first checks the person against the security table.
    /// </summary>
    private bool password_b(int sw_ii)
    {
        int cnt_i;
        string data_s;
        // Stamp of the current time and this computer, added to each update below.
        string set_s = "ZZZZZZ_USE_DATE17="+z_n.db_n.now17_s+",ZZZZZZ_USE_COMPUTER="+z_n.sql_char_s(z_n.computer_s);

        if (1 != sw_ii)
        {
            cnt_i = 0;
            // Needs exactly one uncancelled PERSON, ADMIN or GUEST row. Column 4 is the begin date
            // when still in the future, the end date when passed, 'LIMIT' when the password limit
            // date has passed, or blank; column 5 is the error count.
            if (0 != z_n.sql_n.sql_dbo_zzzz(
            "SELECT ZZZZZZ_PASSWORD,ZZZZZZ_SECURITY_MARK,ZZZZZZ_PERSON_NAME,ZZZZZZ_PERMISSION"
            +",CASE WHEN ZZZZZZ_BEGIN_DATE>"+z_n.db_n.now8_s+" THEN ZZZZZZ_BEGIN_DATE "
            +" WHEN ZZZZZZ_END_DATE!=' ' AND ZZZZZZ_END_DATE<"+z_n.db_n.now8_s+" THEN ZZZZZZ_END_DATE"
            +" WHEN ZZZZZZ_PASSWORD_LIMIT_DATE!=' ' AND ZZZZZZ_PASSWORD_LIMIT_DATE<"+z_n.db_n.now8_s+" THEN 'LIMIT'"
            +" ELSE ' ' END"
            +",ZZZZZZ_ERROR_COUNT FROM "+z_n.sql_n.m_real_dbo_zzzzzz_s()+"_I_SECURITY_TABLE WHERE"
            +" ZZZZZZ_PERSON="+z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
            +" AND ZZZZZZ_SECURITY_MARK IN('PERSON','ADMIN','GUEST') AND Z_CANCEL=' '"))
                return false;
            if (1 != z_n.db_record_cnt)
                return false;

            // Shows that status on row 2 beside the password field, in red when it is not empty.
            display_v(
                ("LIMIT"==(string)z_n.sql_n.sql_a[4] ? "Change Password"
                :""!=(string)z_n.sql_n.sql_a[4] ? "Person "+z_n.datetime_edit_s((string)z_n.sql_n.sql_a[4],1) : "")
                ,2,10+((data_l)z_n.security_a[PASSWORD]).column+z_n.txt_password_cnt,17,""==(string)z_n.sql_n.sql_a[4] ? 'N' : 'R');

            // An unreadable error count counts as 5, which ends the login below.
            if(!z_n.to_int_b(ref cnt_i,(string)z_n.sql_n.sql_a[5],'+'))
                cnt_i = 5;

            // At 5 errors or an expired password, process_i is called with job ZZZZ010121 and this
            // person as argument before the login is refused.
            if (5 == cnt_i || "LIMIT"==(string)z_n.sql_n.sql_a[4])
                z_n.process_i("ZZZZ010121","ZZZZZZ_ARG_PERSON="+z_n.arg_set_s(((data_l)z_n.security_a[PERSON]).data_s),"REAL");
            // The count shows as "n/5", in red from 5 on; more than 4 errors or a non-blank status
            // ends the check here.
            display_v(0 < cnt_i ? (string)z_n.sql_n.sql_a[5]+"/5" : "",
                    2,6+((data_l)z_n.security_a[PASSWORD]).column+z_n.txt_password_cnt,3,5 > cnt_i ? 'N' : 'R');
            if (4 < cnt_i)
                return false;

            if ("" != (string)z_n.sql_n.sql_a[4])
                return false;

            // Compares the 16-character hash of person, setup and typed password with the stored
            // value, padded with spaces to 16.
            data_s = password_l.pwd_s(((data_l)z_n.security_a[PERSON]).data_s,z_n.setup_s,((data_l)z_n.security_a[PASSWORD]).data_s);
            string password_s = (string)z_n.sql_n.sql_a[0];
            while (password_s.Length < 16)
                password_s += " ";
            // A wrong password raises the stored count only while it is below 5, then shows the
            // raised count; e.g. 4 becomes "5/5" in red, and the next try stops at the 5-error
            // check.
            if (data_s != password_s)
            {
                if (5 > cnt_i)
                {
                    z_n.sql_n.sql_dbo_zzzz(
                    "UPDATE "+z_n.sql_n.m_real_dbo_zzzzzz_s()+"_I_SECURITY_TABLE SET "+set_s+",ZZZZZZ_ERROR_COUNT=ZZZZZZ_ERROR_COUNT+1"
                    +" WHERE ZZZZZZ_PERSON="+z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s) );
                }
                cnt_i++;
                display_v(cnt_i+"/5",2,6+((data_l)z_n.security_a[PASSWORD]).column+z_n.txt_password_cnt,3,5>cnt_i ? 'N' : 'R');
                return false;
            }
            cnt_i = 0;

            // Success keeps the person's security mark, name and permission for the rights check
            // that follows.
            z_n.person_security_s = (string)z_n.sql_n.sql_a[1];
            z_n.person_name_s = (string)z_n.sql_n.sql_a[2];
            z_n.person_permission_s = (string)z_n.sql_n.sql_a[3];
            if (z_n.person_s != ((data_l)z_n.security_a[PERSON]).data_s)
            {
                z_n.person_s = ((data_l)z_n.security_a[PERSON]).data_s;
            }


            display_v(z_n.person_name_s,1,1,16,'N');
            // pass_date_s keeps the first 8 characters of the formatted current time.
            z_n.pass_date_s = z_n.datetime_s(DateTime.Now,0).Substring(0,8);
        }
        // Without rights from security_check_b, a job row for this person decides: a blank status
        // records the use, while a dated one shows "Job" with that date and fails.
        if (!security_check_b())
        {
            if (0 == z_n.sql_n.sql_dbo_zzzz(
            "SELECT CASE WHEN ZZZZZZ_BEGIN_DATE>"+z_n.db_n.now8_s+" THEN ZZZZZZ_BEGIN_DATE "
            +" WHEN ZZZZZZ_END_DATE!=' ' AND ZZZZZZ_END_DATE<"+z_n.db_n.now8_s+" THEN ZZZZZZ_END_DATE"
            +" ELSE ' ' END FROM "+z_n.sql_n.m_real_dbo_zzzzzz_s()+"_I_SECURITY_J_TABLE WHERE"
                +" ZZZZZZ_PERSON="+z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
                +" AND ZZZZZZ_JOB="+z_n.sql_char_s(z_n.job_s)+" AND Z_CANCEL=' '"))
            {
                if (1 <= z_n.db_record_cnt)
                {
                    if (""!=(string)z_n.sql_n.sql_a[0])
                    {
                        display_v("Job "+z_n.datetime_edit_s((string)z_n.sql_n.sql_a[0],1),2,10+((data_l)z_n.security_a[PASSWORD]).column+z_n.txt_password_cnt,17,'R');
                        return false;
                    }

                    z_n.sql_n.sql_dbo_zzzz(
                    "UPDATE "+z_n.sql_n.m_real_dbo_zzzzzz_s()+"_I_SECURITY_J_TABLE SET "+set_s+"" 
                            +"  WHERE ZZZZZZ_PERSON="+z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
                            +" AND ZZZZZZ_JOB="+z_n.sql_char_s(z_n.job_s) );
                }
                else
                {
                    // With no job row, the person's groups linked to the job are read, ordered by
                    // status. No row, or a non-blank status on the first row, fails; otherwise
                    // that row's group gets the usage stamp.
                    if (0 != z_n.sql_n.sql_dbo_zzzz(
                    "SELECT CASE WHEN ZZZZZZ_BEGIN_DATE>"+z_n.db_n.now8_s+" THEN ZZZZZZ_BEGIN_DATE "
                    +" WHEN ZZZZZZ_END_DATE!=' ' AND ZZZZZZ_END_DATE<"+z_n.db_n.now8_s+" THEN ZZZZZZ_END_DATE"
                    +" ELSE ' ' END,G2.ZZZZZZ_GROUP FROM "+z_n.sql_n.m_real_dbo_zzzzzz_s()+"_I_SECURITY_G_TABLE G2,"
                    +z_n.sql_n.m_real_dbo_zzzzzz_s()+"_I_SECURITY_G_J_TABLE G3 WHERE"
                        +" ZZZZZZ_PERSON="+z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
                        +" AND ZZZZZZ_JOB="+z_n.sql_char_s(z_n.job_s) 
                        +" AND G2.ZZZZZZ_GROUP=G3.ZZZZZZ_GROUP AND G2.Z_CANCEL=' ' AND G3.Z_CANCEL=' ' ORDER BY 1"))
                        return false;

                    if (1 > z_n.db_record_cnt)
                        return false;

                    if (""!=(string)z_n.sql_n.sql_a[0])
                    {
                        display_v("Group "+z_n.datetime_edit_s((string)z_n.sql_n.sql_a[0],1),2,10+((data_l)z_n.security_a[PASSWORD]).column+z_n.txt_password_cnt,17,'R');
                        return false;
                    }

                    z_n.sql_n.sql_dbo_zzzz(
                    "UPDATE "+z_n.sql_n.m_real_dbo_zzzzzz_s()+"_I_SECURITY_G_TABLE SET "+set_s
                        +" WHERE ZZZZZZ_PERSON="+z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s)
                        +" AND ZZZZZZ_GROUP="+z_n.sql_char_s((string)z_n.sql_n.sql_a[1]) );
                }
            }
            else
                return false;
        }

        // Each successful path clears the error count, stamps the use, removes the status texts on
        // row 2 and marks security as passed.
        z_n.sql_n.sql_dbo_zzzz(
        "UPDATE "+z_n.sql_n.m_real_dbo_zzzzzz_s()+"_I_SECURITY_TABLE SET "+set_s+",ZZZZZZ_ERROR_COUNT=0"
        +" WHERE ZZZZZZ_PERSON="+z_n.sql_char_s(((data_l)z_n.security_a[PERSON]).data_s) );

        paint_list_n.remove_v(2);
        sw_security_b = true;

        return true;
    }
    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the first rule covers ADMIN, or PERSON under menu
    /// security "P", each also needing equal_b to accept the menu and person permissions. The
    /// second rule covers TEST mode for non-GUEST persons when equal_b accepts the permissions in
    /// either order, and under menu security "A" it covers only ADMIN.
    /// </summary>
    private bool security_check_b()
    {
        if ("ADMIN" == z_n.person_security_s
        ||  "P" == z_n.menu_security_s && "PERSON" == z_n.person_security_s)
            if (z_n.equal_b(z_n.menu_permission_s,"ZZZZ",z_n.person_permission_s))
                return true;

        if ("TEST"==z_n.test_s && "GUEST" != z_n.person_security_s
        &&  (z_n.equal_b(z_n.person_permission_s,"ZZZZ",z_n.menu_permission_s)
            || z_n.equal_b(z_n.menu_permission_s,"ZZZZ",z_n.person_permission_s)))
            if ("A" != z_n.menu_security_s || "ADMIN" == z_n.person_security_s)
                return true;
        return false;
    }
    public void display_time_v()
    {
        // Keeps the first 16 characters of the formatted DB time in time_s and draws them on row 1
        // at column 62.
        z_n.time_s = z_n.datetime_edit_s(z_n.sql_n.sql_time_s(),1).Substring(0,16);
        display_v(z_n.time_s,1,62,16,'N');
    }
    //****************************************
    public void set_record_cnt_first_v()
    {
        set_record_cnt_v(0);
    }
    public void set_record_cnt_v()
    {
        set_record_cnt_v(1);
    }
    /// <summary>
    /// Record number from page and line: form_max 10, page 3 and line_now 2 give 22. sw_ii 0 also
    /// resets line_cnt and column_cnt to 1; otherwise the position inside the form is added, e.g.
    /// line_cnt 3, column_cnt 2 and line_occurs 5 add 2 + 5 for 29.
    /// </summary>
    private void set_record_cnt_v(int sw_ii)
    {
        record_cnt = form_max*(page_now-1)+line_now;
        if (0 == sw_ii)
            line_cnt = column_cnt = 1;
        else
            record_cnt += (line_cnt-1)+((column_cnt-1)*line_occurs);
    }
    public int section_color()
    {
        // Only DATA, SQL and START sections get colours; any other kind returns 0.
        if ("DATA"!=now_kind_s
        &&  "SQL"!=now_kind_s
        &&  "START"!=now_kind_s
        )
        {
            return 0;
        }
        else
        {
            // The COLOR section runs as kind COLOR with trace level "0". The kind, real_test_s and
            // trace level are saved first and put back afterwards, so the caller sees them as they
            // were.
            string kind_s = now_kind_s;
            string real_test_s = z_n.real_test_s;
            string trace_s = z_n.sw_trace_s;
            now_kind_s = "COLOR";
            z_n.sw_trace_s = "0" ;

            int a = section_n.section("COLOR",(data_l)etc_a[COLOR]);

            now_kind_s = kind_s;
            z_n.real_test_s = real_test_s;
            z_n.sw_trace_s = trace_s ;
            return a;
        }
    }
    /// <summary>
    /// Turns a click position into form coordinates through the scroll offsets and returns false
    /// when it falls outside the scrolled area. x_ir and y_ir are changed in place even when it
    /// returns false.
    /// </summary>
    public bool scroll_set_b(ref int x_ir,ref int y_ir)
    {
        if (1 == sw_y_scroll)
        {
            // Lines above scroll_y_line_top are fixed and keep their y. Below it the y offset is
            // taken off; e.g. top 5, offset 3 and y 7 give 4, which is above the top, so the
            // result is false.
            if (y_ir < scroll_y_line_top)
                return true;
            y_ir -= scroll_y_offset;
            if (y_ir < scroll_y_line_top)
                return false;
        }

        // Horizontal scroll applies only below click_set_bottom; there x is shifted and must not
        // pass form_x_max.
        if (0 == sw_x_scroll || y_ir <= click_set_bottom)
            return true;
        x_ir -= scroll_x_offset;
        if (x_ir > form_x_max)
            return false;

        return true;
    }
    /// <summary>
    /// Reads the kept value and its cancel mark for this computer and name; set_keep_b reads them
    /// back from sql_a.
    /// </summary>
    public int get_keep(string name_si)
    {
        return z_n.sql_n.sql_dbo_zzzz_real_test(
                "SELECT ZZZZZZ_KEEP,Z_CANCEL FROM "
                +z_n.sql_n.m_real_dbo_zzzzzz_s()+"_KEEP_TABLE WHERE "
                +"ZZZZZZ_COMPUTER="+z_n.sql_char_s(z_n.computer_s)
                +" AND ZZZZZZ_NAME="+z_n.sql_nchar_s(name_si));
    }
    public bool set_keep_b(string name_si,string data_si)
    {
        // Names longer than 30 and values longer than 80, measured by form_length, are refused
        // with err_s set.
        if(z_n.form_length(name_si) > 30)
        {
            z_n.err_s = "from length(NAME)>30 (!"+name_si+")";
            return false;
        }
        if(z_n.form_length(data_si) > 80)
        {
            z_n.err_s = "from length(VALUE)>80 (!"+name_si+")";
            return false;
        }

        get_keep(name_si);
        // Unless get_keep left exactly two values in sql_a, a row is inserted. Otherwise the row
        // is updated, passing "CHANGE" to z_update_s when its Z_CANCEL is empty and "ADD" when it
        // is set.
        if (2 != z_n.sql_n.sql_a.Count)
        {
            if (0 != z_n.sql_n.sql_dbo_zzzz_real_test(
                    "INSERT INTO "+z_n.sql_n.m_real_dbo_zzzzzz_s()
                    +"_KEEP_TABLE(" 
                    +z_n.z_insert_name_s()
                    +",ZZZZZZ_COMPUTER,ZZZZZZ_NAME,ZZZZZZ_KEEP)VALUES("
                    +z_n.z_insert_value_s()
                    +","+z_n.sql_char_s(z_n.computer_s)
                    +","+z_n.sql_nchar_s(name_si)
                    +","+z_n.sql_nchar_s(data_si)
                    +")"))
                return false;
        }
        else
        {
            if (0 != z_n.sql_n.sql_dbo_zzzz_real_test(
                "UPDATE "+z_n.sql_n.m_real_dbo_zzzzzz_s()
                +"_KEEP_TABLE SET "
                +z_n.z_update_s("" == (string)z_n.sql_n.sql_a[1] ? "CHANGE" : "ADD",""
                ,"")
                +",ZZZZZZ_KEEP="+z_n.sql_nchar_s(data_si)
                +" WHERE ZZZZZZ_COMPUTER="+z_n.sql_char_s(z_n.computer_s)
                +" AND ZZZZZZ_NAME="+z_n.sql_nchar_s(name_si)))
                return false;
        }
        return true;
    }
    /// <summary>
    /// Evaluates a data name, or one binary operation between two data names, and stores a
    /// non-negative integer in i_ir. On failure err_s explains why and i_ir is left as it was.
    /// </summary>
    public bool compute_b(ref int i_ir,string s_si)
    {
        char[] sep_cs = {'+','-','*','/','%'};
        int sep_i;
        int a = 0;
        int b = 0;
        string[] work_sx;
        string data_s = "";
        char type_c = ' ';

        if (-1 != (sep_i = s_si.IndexOfAny(sep_cs)))
        {
            // Splitting on all five operators means that more than one operator, e.g. "A+B-C",
            // gives three parts and is refused.
            work_sx = s_si.Split(sep_cs);
            if (2 != work_sx.Length)
            {
                z_n.err_s = "Only One(+-*/%)";
                return false;
            }
            if (!set_data_b(ref data_s,ref type_c,work_sx[0]))
            {
                z_n.err_s = "Data name \""+work_sx[0]+"\" is not found";
                return false;
            }
            if (!z_n.to_int_b(ref a,data_s.Trim(),'-'))
            {
                z_n.err_s = "\""+data_s.Trim()+"\" is not right(not numeric)";
                return false;
            }

            if (!set_data_b(ref data_s,ref type_c,work_sx[1]))
            {
                z_n.err_s = "Data name \""+work_sx[1]+"\" is not found";
                return false;
            }

            if (!z_n.to_int_b(ref b,data_s.Trim(),'-'))
            {
                z_n.err_s = "\""+data_s.Trim()+"\" is not right(not numeric)";
                return false;
            }

            // Zero divisors are refused for / and %. Division truncates, so A 7 and B 2 give 3 for
            // "A/B" and 1 for "A%B".
            if (0 == b && ('/' == s_si[sep_i] || '%' == s_si[sep_i]))
            {
                z_n.err_s = "\""+s_si+"\" is not right(Zero)";
                return false;
            }
            if ('+' == s_si[sep_i])
                a += b;
            else if ('-' == s_si[sep_i])
                a -= b;
            else if ('*' == s_si[sep_i])
                a *= b;
            else if ('%' == s_si[sep_i])
                a %= b;
            else
                a /= b;
        }
        else
        {
            if (!set_data_b(ref data_s,ref type_c,s_si))
            {
                z_n.err_s = "Data name \""+s_si+"\" is not found";
                return false;
            }
            if (!z_n.to_int_b(ref a,data_s.Trim(),'-'))
            {
                z_n.err_s = "\""+data_s.Trim()+"\" is not right(not numeric)";
                return false;
            }
        }

        // A negative result fails; e.g. A 2 and B 7 give -5 for "A-B".
        if (0 > a)
        {
            z_n.err_s = "\""+s_si+"="+a+"\" is not right(minus)";
            return false;
        }

        i_ir = a;
        return true;
    }
    /// <summary>
    /// Runs the etc_a entry cnt_ii as section kind_si. now_kind_s, now_a and now_cnt are saved to
    /// the save_ fields first and restored after section_n.section returns.
    /// </summary>
    public int section(string kind_si,int cnt_ii)
    {
        save_now_kind_s = now_kind_s;
        save_now_a = now_a;
        save_now_cnt = now_cnt;
        now_kind_s = kind_si;
        now_a = etc_a;
        now_cnt = cnt_ii;
        // The trace header is written only when the kind differs from the last one traced.
        if (section_old_kind_s != now_kind_s)
        {
            z_n.trace_v(0,"*=*=*("+now_kind_s+")*=*=*");
            section_old_kind_s = now_kind_s;
        }
        // set_s is "S" only for SET sections and empty otherwise.
        z_n.set_s = "SET"==now_kind_s ? "S" : "";
        int ret_i = section_n.section();
        now_kind_s = save_now_kind_s;
        now_a = save_now_a;
        now_cnt = save_now_cnt;
        return ret_i;
    }
    public void set_line_column_v()
    {
        line = line_start+(line_offset*(line_cnt-1));
        column = column_offset*(column_cnt-1);
    }
}
