/*
 * Holds shared program state and a toolbox for the interpreter. It covers script scanning (word_b,
 * edit_b), lists of data_l items found by name, number and date parsing, check digits and bar
 * codes, SQL text fragments built from the current person, computer and job, and starting external
 * processes. The constructor sets machine- and executable-derived values, seeds common_a and
 * security_a, and creates sql_n, socket_n, listbox_n and program_list_n. Failures are reported
 * through return values such as false, an empty string, 9 or 5, with a message in err_s where one
 * is set.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>Z_L:共通情報ｸﾗｽ(続き)  状態,定数,文字の道具,SQL文の部品,外部ﾌﾟﾛｸﾞﾗﾑ</summary>
public partial class z_l
{
	/// <summary>SW_OFF:誤りなし SW_ERROR:利用者の誤り(続けられる) SW_ABORT:中断(区分の9と同じ)</summary>
	public readonly int SW_OFF = 0, SW_ERROR = 1, SW_ABORT = 9;
	/// <summary>X_MAX,Y_MAX:画面の桁,行(見出し行は77桁まで)</summary>
	public readonly int X_MAX = 80, Y_MAX = 25;
	/// <summary>SURROGATE,UNION:kind_code()の上位ｻﾛｹﾞｰﾄ,結合文字(0:制御 1:半角 2:全角)</summary>
	public readonly int SURROGATE = 3, UNION = 4;
	/// <summary>BACKCOLOR:Brush_nxの罫線(====)の色</summary>
	public readonly int BACKCOLOR = 4;
	/// <summary>FRAMEWORK_S:.NETの版(_FRAMEWORK)</summary>
	public readonly string FRAMEWORK_S = Environment.Version.ToString();
	/// <summary>CHECK2_TYPE1_*_S:SQL型ごとのTYPE1、CHECK2_TYPE2_*_S:TYPE2(","区切り、_CHECK2_TYPE1_*)</summary>
	public readonly string CHECK2_TYPE1_CHAR_S = " ,H,!,9,D,T", CHECK2_TYPE1_NCHAR_S = "/", CHECK2_TYPE1_DECIMAL_S = "+,-", CHECK2_TYPE1_INT_S = "+,-",
		CHECK2_TYPE1_FLOAT_S = "F", CHECK2_TYPE1_DATETIME_S = "E";
	public readonly string CHECK2_TYPE2_CHAR_S = " ,I,L,K,X,*", CHECK2_TYPE2_NCHAR_S = " ,I,L,K,X,*", CHECK2_TYPE2_DECIMAL_S = " ,C,Z,E";
	/// <summary>COMMAND_SX:区分の命令名(section_l)</summary>
	public readonly string[] COMMAND_SX = {
		"SET", "IF", "IF_NOT", "JUMP", "BACK", "COMPUTE", "COMPUTE_CUT", "EXIT", "EXIT2", "EXIT3",
		"SQL", "SQL1", "SQL1_MENU", "SQL1_FIRST", "SQL1_NEXT", "SQL2", "SQL2_FIRST", "SQL2_NEXT", "DROP_TABLE", "SLEEP",
		"CHANGE_DIR", "COMMAND", "DIR", "DIR_DIR", "DIR_DIR_NEXT", "DIR_NEXT", "ERASE_FILE", "ERROR", "IF_FILE", "IF_FILE_NOT",
		"IF_NAME", "IF_NAME_NOT", "IF_TABLE", "IF_TABLE_NOT", "MAKE_DIR", "MESSAGE", "NOP", "OUTPUT_CLEAR", "OUTPUT", "READ1_CLOSE",
		"READ1_NEXT", "READ2_CLOSE", "READ2_NEXT", "SET_DICTIONARY", "SQL_REAL_TEST", "WRITE_SYSTEM", "WRITE1", "WRITE1_CLOSE", "WRITE2", "WRITE2_CLOSE",
		"SERIALPORT1_CLOSE", "SERIALPORT1_WRITE", "SERIALPORT2_CLOSE", "SERIALPORT2_WRITE", "SERVER_PUT", "RECEIVE", "RECEIVE_BEEP", "BEEP", "BODY", "HEAD",
		"SQL_SET", "BAT_SERVER", "COPY_FILE", "DROP_OBJECT", "DROP_INDEX", "EXE", "EXE_I", "EXE_WAIT", "INSERT", "READ1_OPEN",
		"READ2_OPEN", "SERIALPORT1_OPEN", "SERIALPORT1_READ", "SERIALPORT2_OPEN", "SERIALPORT2_READ", "SERVER_BAT", "SERVER_GET", "SET_TABLE", "CREATE_TABLE", "CREATE_TABLE2",
		"COPY_TABLE", "GRANT", "CREATE_OBJECT", "SEND", "SPLIT_CHAR", "SPLIT_FORM", "WRITE1_OPEN", "WRITE2_OPEN", "CREATE_INDEX", "SQL_FILE",
		"SQL_FILE2", "REVOKE_PERMISSION", "GRANT_PERMISSION", "INSERT_FILE", "PROGRAM", "PROGRAM2", "UPDATE", "REPLACE_ALL", "REPLACE_ALL2", "REPLACE_PART",
		"REPLACE_PART2", "REPLACE_PART_ADD", "REPLACE_PART_ADD2", "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2", "REPLACE_PART_CANCEL", "SMTP", "LINK_SET" };
	/// <summary>txt_*:lang_aの位置(文の1字目は印、表示は Substring(1)) txt_*_cnt:見出しの表示幅(txt_person,txt_passwordは全部を表示、その直後が入力欄なので後ろに空白)</summary>
	public readonly int txt_ok_0 = 0, txt_ok_1 = 1, txt_ok_2 = 2, txt_ok_3 = 3, txt_ng_same = 4, txt_ng_data = 5, txt_ng_find = 6, txt_ng_none = 7,
		txt_ng_1 = 8, txt_ng_error = 9, txt_mark_1 = 10, txt_run = 11, txt_person = 12, txt_password = 13;
	/// <summary>
	/// Assigned only in the constructor from form_length of the lang_a texts. Later changes to
	/// lang_a do not update them.
	/// </summary>
	public readonly int txt_person_cnt, txt_password_cnt;
	/// <summary>lang_a:言語の文(txt_*の順)</summary>
	public ArrayList lang_a = new ArrayList(new string[] {
		" OK", " Cancelled", " Added", " Changed", " Not changed", " Changed by another", " Already exists", " Not found",
		" Data is cancelled", " Error", " Cancelled", " Running...", " Person ", " Password " });
	/// <summary>Z_NAME_SX:Z_項目</summary>
	private readonly string[] Z_NAME_SX = { "Z_CANCEL", "Z_CANCEL_PERSON", "Z_CHANGE", "Z_CHANGE_PERSON", "Z_ADD", "Z_ADD_PERSON", "Z_LAST_COMPUTER", "Z_LAST_JOB" };
	/// <summary>COLOR_S:Brush_n()の色記号(Brush_nxの順) N:普通 L:案内 R:誤り W:入力欄</summary>
	private readonly string COLOR_S = "NLRW";

	/// <summary>prog_s:読んでいる台本の行,区分 prog:その位置 prog_c:prog_word_bの区切り prog_save_s:取っておく行</summary>
	public string prog_s = "", prog_save_s = "";
	public int prog = 0;
	public char prog_c = '\0';
	/// <summary>program_a:台本(ﾌﾟﾛｸﾞﾗﾑ番号,順,文の3つ組) program_a_max:台本の分(COPYはその後) program_name_a:台本の名前</summary>
	public ArrayList program_a = new ArrayList(), program_name_a = new ArrayList();
	public int program_a_max = 0;
	/// <summary>copy_etc_*_a:COPY=@名前 でETCから読んだ塊(名前,program_aの始め,終り)</summary>
	public ArrayList copy_etc_name_a = new ArrayList(), copy_etc_start_a = new ArrayList(), copy_etc_end_a = new ArrayList();
	/// <summary>program_c:業務の種類('M':ﾒﾆｭｰ 'T':時間(ﾊﾞｯﾁ) 'F':ﾌｧｲﾙ 他:画面)</summary>
	public char program_c = ' ';
	/// <summary>head_c:見出しの色</summary>
	public char head_c = 'N';
	/// <summary>sw_err:SW_OFF,SW_ERROR,SW_ABORT sw_program:次のﾌﾟﾛｸﾞﾗﾑ(-1:なし -2:次) sw_exit:EXIT,EXIT2,EXIT3 sw_setup:1 設定中</summary>
	public int sw_err = 0, sw_program = -1, sw_exit = 0, sw_setup = 0, sw_beep = 0, sw_return_sql = 0;
	/// <summary>split_count:SPLIT_CHAR,SPLIT_FORMの数 sql_count_123:更新件数(_SQL_COUNT_123)</summary>
	public int split_count = 0, sql_count_123 = 0;
	/// <summary>form_x_desktop,form_y_desktop:画面にできる桁,行</summary>
	public int form_x_desktop = 80, form_y_desktop = 25;
	/// <summary>job_s:業務(権限4+ﾒﾆｭｰ2+2+2) job_name_s:業務名 title_s:ﾒﾆｭｰ名 menu_*:ﾒﾆｭｰの種類,権限,ｾｷｭﾘﾃｨ</summary>
	public string job_s = "", job_name_s = "", title_s = "", menu_kind_s = "", menu_permission_s = "ZZZZ", menu_security_s = "";
	/// <summary>person_*:LOGINした人 pass_date_s:LOGINの日(yyyymmdd)</summary>
	public string person_s = "", person_name_s = "", person_permission_s = "", person_security_s = "", pass_date_s = "";
	/// <summary>inp_out_s:SQL利用者("INP","OUT") part_s:ﾊﾟｰﾄ(2字) computer_s:ｺﾝﾋﾟｭｰﾀ window_s:画面番号(_WORK)</summary>
	public string inp_out_s = "INP", part_s = "", computer_s = "", window_s = "";
	/// <summary>db_soft_s:DBｿﾌﾄ(先頭1字がdb_s) setup_s:設定ｷｰ system_name_s:ｼｽﾃﾑ名 password_*:_PASSWORD..の結果</summary>
	public string db_soft_s = "", setup_s = "", system_name_s = "", password_s = "", password_link_s = "", password64_check_s = "";
	/// <summary>exe_*:実行ﾌｧｲﾙ os_drive_s:ﾄﾞﾗｲﾌﾞ(_I) os_ver_s:OSの版 iv_s:_IV</summary>
	public string exe_name_s = "", exe_path_s = "", exe_param_s = "", exe_option_s = "", os_drive_s = "", os_ver_s = Environment.OSVersion.VersionString, iv_s = "";
	/// <summary>x_s:?_X?の別名 set_s:SET区分中"S" trim_s:_TRIM page_sw_s:_PAGE_SW time_s:見出しの時刻 hh_s,mm_s:時,分(SQL_FILE)</summary>
	public string x_s = "", set_s = "", trim_s = "", page_sw_s = "", time_s = "", hh_s = "", mm_s = "";
	/// <summary>registry_s:_REGISTRYの値 registry_key_s:そのｷｰ</summary>
	public string registry_s = "", registry_key_s = "";
	/// <summary>cgi_info_*:CGIの要求</summary>
	public string cgi_info_s = "", cgi_info_begin_s = "", cgi_info_job_s = "", cgi_info_end_s = "";
	/// <summary>receive_*:socket_nで受けたもの</summary>
	public string receive_s = "", receive_sw_s = "", receive_lang_s = "", receive_system_s = "", receive_job_s = "", receive_person_s = "", receive_computer_name_s = "";
	/// <summary>parameter_sx:起動の引数(_EXE_PARAMETERn、nullあり)</summary>
	public string[] parameter_sx;
	/// <summary>font_s,Font_n:画面の文字 font_org_s,font_org_i:元の文字名,大きさ</summary>
	public string font_s = "", font_org_s = "";
	public int font_org_i = 12;
	public Font Font_n;
	/// <summary>Brush_nx:色(COLOR_Sの順、BACKCOLOR)</summary>
	public Brush[] Brush_nx = { Brushes.Black, Brushes.Blue, Brushes.Red, Brushes.White, Brushes.Gray };
	/// <summary>common_a:#名前([0]_COUNTER [1]!名前のKEEP用) sw_a:%名前("+","-") fix_a:@名前(ETC) security_a:LOGIN([0]人 [1]ﾊﾟｽﾜｰﾄﾞ)</summary>
	public ArrayList common_a = new ArrayList(), sw_a = new ArrayList(), fix_a = new ArrayList(), security_a = new ArrayList();
	/// <summary>program_list_n:ﾌﾟﾛｸﾞﾗﾑの積み重ね socket_n:ｻｰﾊﾞ要求 listbox_n:一覧選択 mouse_paint_n:ﾏｳｽで描く状態</summary>
	public program_list_l program_list_n;
	public socket_l socket_n;
	public listbox_l listbox_n;
	public mouse_paint_l mouse_paint_n;
	/// <summary>sw_body_b:CGIの見出しを終えた</summary>
	private bool sw_body_b = false;

	public z_l()
	{
		// The machine name is upper-cased, - becomes _, and the result is cut to 30 characters.
		// For example, web-01 gives WEB_01.
		string s = Environment.MachineName.ToUpper().Replace('-', '_');
		// When GetEntryAssembly returns null, exe_path_s and exe_name_s stay empty.
		string exe_s = null == System.Reflection.Assembly.GetEntryAssembly() ? "" : System.Reflection.Assembly.GetEntryAssembly().Location;

		txt_person_cnt = form_length((string)lang_a[txt_person]);
		txt_password_cnt = form_length((string)lang_a[txt_password]);
		computer_s = 30 < s.Length ? s.Substring(0, 30) : s;
		// On U the drive is /home. Otherwise it is the root of the system directory without its
		// backslash; for example, C:\ becomes C:.
		os_drive_s = "U" == OS_S ? "/home" : Path.GetPathRoot(Environment.SystemDirectory).TrimEnd('\\');
		if ("" != exe_s)
		{
			exe_path_s = Path.GetDirectoryName(exe_s);
			exe_name_s = Path.GetFileName(exe_s);
		}
		// The start-up hour and minute are taken once here with invariant digits.
		hh_s = DateTime.Now.ToString("HH", CultureInfo.InvariantCulture);
		mm_s = DateTime.Now.ToString("mm", CultureInfo.InvariantCulture);
		font_s = font_org_s = FontFamily.GenericMonospace.Name;
		Font_n = new Font(font_s, font_org_i);
		common_a.Add(new data_l("_COUNTER", "1", "+", this));
		common_a.Add(new data_l("!", "", "", this));
		// The input columns come from the label widths computed above, so those two counts must be
		// set first. The password field starts 14 positions past both labels.
		security_a.Add(new data_l("PERSON", "", "", 2, 4 + txt_person_cnt, 10, 10, 0, this));
		security_a.Add(new data_l("PASSWORD", "", "", 2, 14 + txt_person_cnt + txt_password_cnt, 15, 15, 0, this));
		sql_n = new sql_l(this);
		socket_n = new socket_l();
		listbox_n = new listbox_l();
		program_list_n = new program_list_l(this);
	}

	//==================== 台本を読む

	/// <summary>word_b():textのposからdelimsのどれかまでを語(前後の空白は除く)に、区切りをdelim_co、posは区切りの次  sw_ii 1:'…'の中は区切らない  区切りが無ければ残りを語にしてfalse(残りがあればerr_s)</summary>
	public bool word_b(ref string word_so, ref int pos_io, ref char delim_co, string text_si, string delims_si, int sw_ii)
	{
		// pos is clamped to the text length, so a finished position yields an empty word and
		// false. With text "A, B;C", delimiters ",;" and pos 0, the calls give A with ',' and pos
		// 2, then B with ';' and pos 5, then C with no delimiter, pos 6 and false.
		int p = Math.Min(pos_io, text_si.Length), i = p;
		bool quote_b = false;

		for (; i < text_si.Length; i++)
		{
			// In quote mode a quote only toggles the state and stays in the word, so delimiters
			// between quotes are skipped.
			if (1 == sw_ii && '\'' == text_si[i]) quote_b = !quote_b;
			else if (!quote_b && -1 != delims_si.IndexOf(text_si[i])) break;
		}
		word_so = text_si.Substring(p, i - p).Trim();
		if (i >= text_si.Length)
		{
			pos_io = text_si.Length;
			delim_co = '\0';
			// An empty remainder returns false without err_s, which marks a clean end of the text.
			if ("" != word_so) err_s = "\"" + delims_si + "\" is not found";
			return false;
		}
		delim_co = text_si[i];
		pos_io = i + 1;
		return true;
	}
	/// <summary>prog_word_b():prog_sのprogから語を(word_b)、区切り'*'はその行の終りまで注記</summary>
	public bool prog_word_b(ref string word_so, string delims_si)
	{
		int i;

		if (!word_b(ref word_so, ref prog, ref prog_c, prog_s, delims_si, 0)) return false;
		// A '*' delimiter starts a comment. prog jumps past the next newline, or to the end when
		// there is none.
		if ('*' == prog_c) prog = -1 == (i = prog_s.IndexOf('\n', prog)) ? prog_s.Length : i + 1;
		return true;
	}
	/// <summary>equal_left_b():textのpos(空白は飛ばす)がsで始まればposをその後にしてtrue</summary>
	public bool equal_left_b(ref int pos_io, string s_si, string text_si)
	{
		int i = Math.Min(pos_io, text_si.Length);

		while (i < text_si.Length && char.IsWhiteSpace(text_si[i])) i++;
		// The match is ordinal and case-sensitive, and only a prefix is checked, so IF also
		// matches the start of IF_NOT. pos changes only on success.
		if (i + s_si.Length > text_si.Length || 0 != string.CompareOrdinal(text_si, i, s_si, 0, s_si.Length)) return false;
		pos_io = i + s_si.Length;
		return true;
	}
	/// <summary>prog_left_b():prog_sのprogがsで始まれば進める(equal_left_b)</summary>
	public bool prog_left_b(string s_si)
	{
		return equal_left_b(ref prog, s_si, prog_s);
	}
	/// <summary>edit_b():文の ?名前? をprogram_nの値(set_data_b)に、?? は ?  名前の誤りはそのまま残してerr_sでfalse</summary>
	public bool edit_b(ref string s_so, string s_si)
	{
		StringBuilder sb = new StringBuilder();
		string name_s, v = "";
		char c = ' ';
		bool b = true;
		int i = 0, j, k;

		// Each pass takes the text between the next two ?. "a ?X? b" becomes a, X's value, b, and
		// "??" becomes ?. A single last ? is copied by the final Append.
		while (-1 != (j = s_si.IndexOf('?', i)) && -1 != (k = s_si.IndexOf('?', j + 1)))
		{
			name_s = s_si.Substring(j + 1, k - j - 1);
			// A candidate containing a blank, tab, newline or quote is not a name. Its first ? is
			// copied and scanning restarts after it, so the closing ? may open the next pair.
			if (-1 != name_s.IndexOfAny(new char[] { ' ', '\t', '\r', '\n', '\'' }))
			{
				sb.Append(s_si, i, j + 1 - i);
				i = j + 1;
				continue;
			}
			sb.Append(s_si, i, j - i);
			if ("" == name_s) sb.Append('?');
			else if (null != program_n && program_n.set_data_b(ref v, ref c, name_s)) sb.Append(v);
			else
			{
				if (null == program_n) err_s = "\"?" + name_s + "?\" PROGRAM is not found";
				// An unresolved ?name? stays in the text and the result is false. err_s is set
				// here only when program_n is missing.
				sb.Append(s_si, j, k + 1 - j);
				b = false;
			}
			i = k + 1;
		}
		s_so = sb.Append(s_si, i, s_si.Length - i).ToString();
		return b;
	}
	/// <summary>edit_s():edit_b()の結果</summary>
	public string edit_s(string s_si)
	{
		string s = "";

		// The success flag is dropped, so unresolved names simply stay in the returned text.
		edit_b(ref s, s_si);
		return s;
	}
	/// <summary>space_cut_v():空白を除く</summary>
	public void space_cut_v(ref string s_sio)
	{
		StringBuilder sb = new StringBuilder();

		foreach (char c in s_sio)
			if (!char.IsWhiteSpace(c)) sb.Append(c);
		s_sio = sb.ToString();
	}
	/// <summary>menu_check_b():DBO_,LOGIN_,OUT_,JOB_PERMISSION=,CONTROL=SQL_..,SET{_..PERMISSION}はZZZZのﾒﾆｭｰか設定中だけ</summary>
	public bool menu_check_b(string s_si, int sw_ii)
	{
		// Allowed for the ZZZZ menu permission or during setup. Otherwise err_s names the text and
		// the current permission.
		if ("ZZZZ" == menu_permission_s || 1 == sw_setup) return true;
		err_s = "\"" + s_si + "\" is not right(PERMISSION " + menu_permission_s + ")";
		return false;
	}

	//==================== 名前,別名

	/// <summary>alias_s():別名("&amp;"を除き大文字)</summary>
	public string alias_s(string s_si)
	{
		// For example, " &sa " gives SA.
		return s_si.Trim().TrimStart('&').ToUpper();
	}
	/// <summary>alias_s():項目の参照の別名(?_X?)  f1:別名がS…でない(表の別名) f2:項目名の別名がS…(参照の結果) f3:MARK1'*'(DBに無い) f4:別名あり</summary>
	public string alias_s(ref int f1_io, ref int f2_io, ref int f3_io, ref int f4_io, data_l data_ni)
	{
		string s = alias_s(data_ni.alias_s);

		// f4 is set for any alias and f1 for an alias not starting with S. f2 needs a dotted item
		// name whose alias starts with S, and f3 is MARK1 '*'.
		f4_io = "" == s ? 0 : 1;
		f1_io = 1 == f4_io && !s.StartsWith("S") ? 1 : 0;
		f2_io = -1 != data_ni.name_s.IndexOf('.') && set_alias_s(data_ni.name_s).StartsWith("S") ? 1 : 0;
		f3_io = '*' == data_ni.mark1_c ? 1 : 0;
		return s;
	}
	/// <summary>set_alias_s():"別名.名前"の別名(無ければﾌﾟﾛｸﾞﾗﾑの表の別名 _T)</summary>
	public string set_alias_s(string s_si)
	{
		int i = s_si.LastIndexOf('.');
		string s = "";
		char c = ' ';

		// Everything before the last dot is the alias, so a.b.c gives A.B. Without a dot, the
		// program's _T value is returned.
		if (-1 != i) return alias_s(s_si.Substring(0, i));
		program_n.set_data_b(ref s, ref c, "_T");
		return s;
	}
	/// <summary>dot_string_s():"別名.名前"の名前</summary>
	public string dot_string_s(string s_si)
	{
		// Without a dot, LastIndexOf gives -1, so the whole text is returned trimmed.
		return s_si.Substring(s_si.LastIndexOf('.') + 1).Trim();
	}
	/// <summary>get_name_b():一覧から名前(大文字)の項目を</summary>
	public bool get_name_b(ref data_l data_nr, ArrayList a_ai, string name_si)
	{
		string s = name_si.ToUpper();

		// The search is linear against the stored name as it is, so names must be stored in upper
		// case, as get_name_add_b does. The first match wins.
		foreach (data_l d in a_ai)
			if (s == d.name_s)
			{
				data_nr = d;
				return true;
			}
		return false;
	}
	/// <summary>get_name_add_b():get_name_b()、無ければ加える(false)</summary>
	public bool get_name_add_b(ref data_l data_nr, ArrayList a_ai, string name_si)
	{
		if (get_name_b(ref data_nr, a_ai, name_si)) return true;
		a_ai.Add(data_nr = new data_l(name_si.ToUpper(), "", "", this));
		return false;
	}
	/// <summary>set_name_data_b():名前の項目(無ければ加える)を値に(%名前)</summary>
	public bool set_name_data_b(ArrayList a_ai, string name_si, string data_si)
	{
		data_l d = null;

		get_name_add_b(ref d, a_ai, name_si);
		d.data_s = data_si;
		return true;
	}
	/// <summary>common_set_data_n():#名前の項目(無ければ値で加える)</summary>
	public data_l common_set_data_n(string name_si, string data_si)
	{
		data_l d = null;

		// The value is set only on a newly added item; an existing #name keeps its value.
		// set_name_data_b, by contrast, always overwrites.
		if (!get_name_add_b(ref d, common_a, name_si)) d.data_s = data_si;
		return d;
	}
	/// <summary>init_sw_b():%名前を初めに(無い%名前は"+")</summary>
	public bool init_sw_b()
	{
		sw_a.Clear();
		return true;
	}
	/// <summary>init_fix_b():@名前をETC(ZZZZZZ_@)から</summary>
	public bool init_fix_b()
	{
		// select_etc returning 0 counts as success.
		return 0 == sql_n.select_etc(fix_a, "@");
	}

	//==================== 値

	/// <summary>to_decimal_b():10進数に  sign_ci '+':0以上  sw_ii 0:調べるだけ(err_sなし) 1:使う(""は0)</summary>
	public bool to_decimal_b(ref decimal d_io, string s_si, char sign_ci, int sw_ii)
	{
		decimal d;

		// In use mode a blank is 0 and thousands separators are allowed: 1,234 gives 1234 with
		// sw_ii 1 but fails with 0. Exponents are never accepted, and sign '+' rejects negatives.
		if (1 == sw_ii && "" == s_si.Trim())
		{
			d_io = 0;
			return true;
		}
		if (!decimal.TryParse(s_si, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint
				| (1 == sw_ii ? NumberStyles.AllowThousands : NumberStyles.None), CultureInfo.InvariantCulture, out d) || ('+' == sign_ci && 0 > d))
		{
			if (1 == sw_ii) err_s = "\"" + s_si + "\" is not right(" + ('+' == sign_ci ? "0 or plus" : "numeric") + ")";
			return false;
		}
		d_io = d;
		return true;
	}
	/// <summary>to_double_b():浮動小数に  sw_ii 0:調べるだけ 1:使う(""は0)</summary>
	public bool to_double_b(ref double d_io, string s_si, int sw_ii)
	{
		double d;

		if (1 == sw_ii && "" == s_si.Trim())
		{
			d_io = 0;
			return true;
		}
		// Float allows an exponent such as 1e3. NaN and infinities are rejected even though they
		// parse.
		if (!double.TryParse(s_si, NumberStyles.Float | (1 == sw_ii ? NumberStyles.AllowThousands : NumberStyles.None), CultureInfo.InvariantCulture, out d)
				|| double.IsNaN(d) || double.IsInfinity(d))
		{
			if (1 == sw_ii) err_s = "\"" + s_si + "\" is not right(float)";
			return false;
		}
		d_io = d;
		return true;
	}
	/// <summary>compare():IFの比較 gt,eq,lt:大,等,小で真  form_ci '+','-','F':数値 他:文字  0:真 1:偽 9:数値でない  op_so:演算子</summary>
	public int compare(ref string op_so, string a_si, char form_ci, int gt_ii, int eq_ii, int lt_ii, string b_si)
	{
		decimal a = 0, b = 0;
		double x = 0, y = 0;
		int r;

		// The operator lists <, > and = in that order. For example, lt and eq set give <=.
		op_so = (1 == lt_ii ? "<" : "") + (1 == gt_ii ? ">" : "") + (1 == eq_ii ? "=" : "");
		// Other forms compare ordinally. Numeric forms try decimal first and fall back to double,
		// returning 9 when either side is not a number.
		if (!equal_b(form_ci, '+', '-', 'F')) r = string.CompareOrdinal(a_si, b_si);
		else if (to_decimal_b(ref a, a_si, '-', 1) && to_decimal_b(ref b, b_si, '-', 1)) r = a.CompareTo(b);
		else if (to_double_b(ref x, a_si, 1) && to_double_b(ref y, b_si, 1)) r = x.CompareTo(y);
		else return 9;
		// The sign of r chooses the deciding flag. With a 10, b 9, gt and eq set, r is 1 and gt_ii
		// is 1, so the result is 0 (true).
		return 1 == (0 < r ? gt_ii : 0 == r ? eq_ii : lt_ii) ? 0 : 1;
	}
	/// <summary>find_char_b():cがsの中に</summary>
	public bool find_char_b(char c_ci, string s_si)
	{
		return -1 != s_si.IndexOf(c_ci);
	}
	/// <summary>hex():16進の1字の値(-1:16進でない)</summary>
	public int hex(char c_ci)
	{
		// Upper-casing first lets a-f count. For example, 'b' gives 11 and 'G' gives -1.
		return "0123456789ABCDEF".IndexOf(char.ToUpper(c_ci));
	}
	/// <summary>kind_code():文字の種類 0:制御 1:半角 2:全角 SURROGATE UNION(結合文字)</summary>
	public int kind_code(char c_ci)
	{
		UnicodeCategory u = char.GetUnicodeCategory(c_ci);

		// Order matters: high surrogates and combining marks are classified before the control
		// test and the width lookup by form_length.
		if (char.IsHighSurrogate(c_ci)) return SURROGATE;
		if (UnicodeCategory.NonSpacingMark == u || UnicodeCategory.SpacingCombiningMark == u || UnicodeCategory.EnclosingMark == u) return UNION;
		if (char.IsControl(c_ci)) return 0;
		return form_length(c_ci);
	}
	/// <summary>unicode_length():文字数(ｻﾛｹﾞｰﾄ,結合文字は前と1字)(@COUNT)</summary>
	public int unicode_length(string s_si)
	{
		// Counts text elements, so a letter followed by a combining mark counts as 1.
		return new StringInfo(s_si).LengthInTextElements;
	}
	/// <summary>set_unicode_s():名前[位置;字数]  位置は1から、字数-1は終りまで、fix_ii 1:字数まで空白を足す</summary>
	public string set_unicode_s(string s_si, int x_ii, int y_ii, int fix_ii)
	{
		StringInfo si = new StringInfo(s_si);
		int n = si.LengthInTextElements;
		// With ABCDE, x 2 and y 3 give BCD. A negative y or a count past the end takes the rest,
		// so x 4 and y 5 give DE. x 6 or y 0 give an empty string.
		string s = x_ii > n || 0 == y_ii ? "" : 0 > y_ii || x_ii - 1 + y_ii > n ? si.SubstringByTextElements(x_ii - 1) : si.SubstringByTextElements(x_ii - 1, y_ii);

		// Padding counts text elements, so DE with y 5 and fix_ii 1 becomes DE followed by three
		// blanks.
		if (1 == fix_ii && 0 < y_ii) s += new string(' ', Math.Max(0, y_ii - unicode_length(s)));
		return s;
	}
	/// <summary>full_size_s():全角に(英数記号,空白,半角ｶﾅ)</summary>
	public string full_size_s(string s_si)
	{
		StringBuilder sb = new StringBuilder();
		int i = 0, j;

		while (i < s_si.Length)
		{
			j = i;
			while (j < s_si.Length && '\uFF61' <= s_si[j] && '\uFF9F' >= s_si[j]) j++;
			if (j > i)
			{
				// A run from the half-width kana and punctuation range U+FF61 to U+FF9F is
				// normalised with NFKC, so a kana and its following voiced mark become one
				// full-width character.
				sb.Append(s_si.Substring(i, j - i).Normalize(NormalizationForm.FormKC));
				i = j;
				continue;
			}
			// A blank becomes the ideographic space, and ! to ~ shift into the full-width block: A
			// (0x41) gives 0x41 - 0x21 + 0xFF01 = 0xFF21. Anything else is kept.
			sb.Append(' ' == s_si[i] ? '\u3000' : '!' <= s_si[i] && '~' >= s_si[i] ? (char)(s_si[i] - '!' + '\uFF01') : s_si[i]);
			i++;
		}
		return sb.ToString();
	}
	/// <summary>next_s():次の符号(右から数字0-9,英字A-Z/a-zを1つ進め桁上り、記号はそのまま、溢れは"")</summary>
	public string next_s(string s_si)
	{
		char[] cx = s_si.ToCharArray();

		for (int i = cx.Length - 1; 0 <= i; i--)
		{
			// Scans from the right. 9, Z and z wrap and carry, other digits and letters step up
			// and end the scan, and symbols are skipped. A9 gives B0, A-9 gives B-0, and Z9 wraps
			// every place, so the result is empty.
			if ('9' == cx[i]) cx[i] = '0';
			else if ('Z' == cx[i]) cx[i] = 'A';
			else if ('z' == cx[i]) cx[i] = 'a';
			else if (('0' <= cx[i] && '9' > cx[i]) || ('A' <= cx[i] && 'Z' > cx[i]) || ('a' <= cx[i] && 'z' > cx[i]))
			{
				cx[i]++;
				return new string(cx);
			}
		}
		return "";
	}
	/// <summary>code39_s():CODE39(大文字、ﾁｪｯｸ字(ﾓｼﾞｭﾗｽ43)付き、前後"*")、使えない字は""</summary>
	public string code39_s(string s_si)
	{
		const string C39_S = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
		string s = s_si.ToUpper();
		int n = 0;

		foreach (char c in s)
		{
			if (-1 == C39_S.IndexOf(c)) return "";
			n += C39_S.IndexOf(c);
		}
		// The check character is the sum of all positions in C39_S modulo 43. For AB, 10 + 11 = 21
		// gives L, so the result is *ABL*.
		return "*" + s + C39_S[n % 43] + "*";
	}
	/// <summary>jan_s():JAN(EAN)のﾁｪｯｸ数字を付ける(数字でなければ"")</summary>
	public string jan_s(string s_si)
	{
		int n = 0;

		if ("" == s_si) return "";
		for (int i = 0; i < s_si.Length; i++)
		{
			if ('0' > s_si[s_si.Length - 1 - i] || '9' < s_si[s_si.Length - 1 - i]) return "";
			// Weights run 3, 1, 3 and so on from the rightmost digit. For 12, 2*3 + 1*1 = 7, the
			// check is (10 - 7) % 10 = 3, and the result is 123. The length is not checked.
			n += (s_si[s_si.Length - 1 - i] - '0') * (0 == i % 2 ? 3 : 1);
		}
		return s_si + (10 - n % 10) % 10;
	}
	/// <summary>digit11_s():ﾓｼﾞｭﾗｽ11(右から重み2～7)のﾁｪｯｸ数字を付ける(10,11は0、数字でなければ"")</summary>
	public string digit11_s(string s_si)
	{
		int n = 0;

		if ("" == s_si) return "";
		for (int i = 0; i < s_si.Length; i++)
		{
			if ('0' > s_si[s_si.Length - 1 - i] || '9' < s_si[s_si.Length - 1 - i]) return "";
			// Weights 2 to 7 repeat from the right. For 123, 3*2 + 2*3 + 1*4 = 16, 16 % 11 = 5, 11
			// - 5 = 6, giving 1236. A remainder of 0 or 1 gives check digit 0.
			n += (s_si[s_si.Length - 1 - i] - '0') * (2 + i % 6);
		}
		return s_si + (11 - n % 11) % 11 % 10;
	}

	//==================== 日時

	/// <summary>datetime_b():日時の文字(数字8,12,14,17桁、或いは区切り付きでdate_ymd_sの順)を、n_o:部分の数(3:日付 5:分 6:秒 7:ﾐﾘ秒)</summary>
	private bool datetime_b(ref DateTime dt_o, ref int n_o, string s_si)
	{
		string s = s_si.Trim();
		bool digit_b = "" != s && "" == s.Trim("0123456789".ToCharArray());
		ArrayList a = new ArrayList();
		int[] v = { 0, 0, 0, 0, 0, 0, 0 }, len_ix = { 4, 2, 2, 2, 2, 2, 3 };
		int i, j;

		if (digit_b)
		{
			// All-digit input must have 8, 12, 14 or 17 digits. len_ix cuts a 4-digit year, then
			// pairs, then a 3-digit part, giving 3, 5, 6 or 7 parts.
			if (!equal_b(s.Length, 8, 12, 14, 17)) return false;
			for (i = j = 0; j < s.Length; j += len_ix[i++])
				a.Add(s.Substring(j, len_ix[i]));
		}
		else
			foreach (string w in s.Split(" /-.:T".ToCharArray()))
				if ("" != w) a.Add(w);
		// Separated input splits on blank, / - . : and T. Four parts (a lone hour) are refused, as
		// are fewer than 3 or more than 7.
		if (3 > a.Count || 7 < a.Count || 4 == a.Count) return false;
		for (i = 0; i < a.Count; i++)
			if (!int.TryParse((string)a[i], NumberStyles.None, CultureInfo.InvariantCulture, out v[i])) return false;
		// The seventh part is read as a fraction in milliseconds, so 5 becomes 500 and 1234
		// becomes 123.
		if (6 < a.Count) v[6] = int.Parse(((string)a[6] + "00").Substring(0, 3), CultureInfo.InvariantCulture);
		// Separated input follows date_ymd_s: M reads month, day, year and D reads day, month,
		// year. All-digit input is always year first.
		if (!digit_b && "M" == date_ymd_s) v = new int[] { v[2], v[0], v[1], v[3], v[4], v[5], v[6] };
		else if (!digit_b && "D" == date_ymd_s) v = new int[] { v[2], v[1], v[0], v[3], v[4], v[5], v[6] };
		// Two-digit years fall in 2000 to 2099, so 24-3-5 gives 2024-03-05. An impossible date
		// such as February 30 makes the DateTime constructor throw, and false is returned.
		if (100 > v[0]) v[0] += 2000;
		try
		{
			dt_o = new DateTime(v[0], v[1], v[2], v[3], v[4], v[5], v[6]);
		}
		catch (ArgumentException)
		{
			return false;
		}
		n_o = a.Count;
		return true;
	}
	/// <summary>datetime_edit_s():日時を  sw_ii 1:表示(date_ymd_sの順,date_sep_s、時刻は" HH:mm:ss"、読めなければそのまま) 2:DB用("yyyy-MM-dd[ HH:mm:ss[.fff]]"、読めなければ"")</summary>
	public string datetime_edit_s(string s_si, int sw_ii)
	{
		DateTime dt = DateTime.MinValue;
		int n = 0;
		string f;

		if (!datetime_b(ref dt, ref n, s_si)) return 1 == sw_ii ? s_si : "";
		if (1 == sw_ii) f = "M" == date_ymd_s ? "MM'-'dd'-'yyyy" : "D" == date_ymd_s ? "dd'-'MM'-'yyyy" : "yyyy'-'MM'-'dd";
		else f = "yyyy'-'MM'-'dd";
		// Quotes are removed from date_sep_s because f quotes each separator. With separator /,
		// each '-' becomes '/'.
		if (1 == sw_ii) f = f.Replace("-", date_sep_s.Replace("'", ""));
		// The time is added when more than a date was given, and milliseconds only for the DB form
		// with 7 parts. 20240305123045 in mode 2 gives 2024-03-05 12:30:45.
		return dt.ToString(f + (3 < n ? " HH':'mm':'ss" : "") + (2 == sw_ii && 6 < n ? "'.'fff" : ""), CultureInfo.InvariantCulture);
	}
	/// <summary>date_good_s():正しい日付なら"yyyyMMdd"、でなければ""(_DATE,_DATE_GOOD)</summary>
	public string date_good_s(string s_si, int sw_ii)
	{
		DateTime dt = DateTime.MinValue;
		int n = 0;

		// Any accepted date-time is cut to its date part.
		return datetime_b(ref dt, ref n, s_si) ? dt.ToString("yyyyMMdd", CultureInfo.InvariantCulture) : "";
	}
	/// <summary>datetime_good_s():正しい日時なら"yyyyMMddHHmmssfff"、でなければ""</summary>
	public string datetime_good_s(string s_si)
	{
		DateTime dt = DateTime.MinValue;
		int n = 0;

		return datetime_b(ref dt, ref n, s_si) ? datetime_s(dt, 0) : "";
	}

	//==================== SQL文の部品

	/// <summary>sql_nchar_s():SQL全角文字定数</summary>
	public string sql_nchar_s(string s_si)
	{
		return db_n.n_s + sql_char_s(s_si);
	}
	/// <summary>sql_data_s():項目の値のSQL定数(type1による)  like_si "L":前方 "I":含む "E":後方一致のLIKE用</summary>
	public string sql_data_s(data_l data_ni, string like_si)
	{
		string s = data_ni.data_s;
		char c = "" == data_ni.type1_s ? ' ' : data_ni.type1_s[0];
		decimal d = 0;
		double f = 0;

		if ("" != like_si) s = ("L" == like_si ? "" : "%") + s + ("E" == like_si ? "" : "%");
		else if (equal_b(c, '+', '-', 'F'))
		{
			// Numbers come back unquoted: decimal first, otherwise double with R to keep every
			// digit. Text that is neither falls through and is quoted.
			if (to_decimal_b(ref d, s, '-', 1)) return d.ToString(CultureInfo.InvariantCulture);
			if (to_double_b(ref f, s, 1)) return f.ToString("R", CultureInfo.InvariantCulture);
		}
		else if ('E' == c) return "" == s.Trim() ? "NULL" : sql_char_s(datetime_edit_s(s, 2));
		else if ("" == s) s = " ";
		// Earlier branches turn a blank date into NULL and other dates into the quoted DB form,
		// and empty text into one blank. Types in TYPE1_NCHAR_S get the db_n.n_s prefix.
		return -1 != TYPE1_NCHAR_S.IndexOf(c) ? sql_nchar_s(s) : sql_char_s(s);
	}
	/// <summary>split_comma_a():","で分ける('…'と(…)の中は分けない)</summary>
	public ArrayList split_comma_a(string s_si)
	{
		ArrayList a = new ArrayList();
		bool quote_b = false;
		int n = 0, j = 0;

		// Commas count only outside quotes and parentheses, so a,'x,y',f(1,2) gives a, 'x,y' and
		// f(1,2).
		for (int i = 0; i < s_si.Length; i++)
		{
			if ('\'' == s_si[i]) quote_b = !quote_b;
			else if (quote_b) continue;
			else if ('(' == s_si[i]) n++;
			else if (')' == s_si[i]) n--;
			else if (',' == s_si[i] && 0 == n)
			{
				a.Add(s_si.Substring(j, i - j).Trim());
				j = i + 1;
			}
		}
		// The text after the last comma is always added, so empty input gives one empty item.
		a.Add(s_si.Substring(j).Trim());
		return a;
	}
	/// <summary>csv_in_v():ﾌｧｲﾙの1行を項目に(.CSVは","区切りで"…"を外す、他はTAB区切り)</summary>
	public void csv_in_v(ArrayList a_ao, string s_si, string file_si)
	{
		StringBuilder sb = new StringBuilder();
		bool quote_b = false;

		a_ao.Clear();
		// Only names ending in .CSV (any case) are parsed as CSV. Others split on tabs with no
		// quote handling.
		if (!file_si.ToUpper().EndsWith(".CSV"))
		{
			a_ao.AddRange(s_si.Split('\t'));
			return;
		}
		for (int i = 0; i < s_si.Length; i++)
		{
			if (quote_b)
			{
				// Inside quotes a doubled quote gives one quote, so a,"b,""c""",d gives a, b,"c"
				// and d.
				if ('"' != s_si[i]) sb.Append(s_si[i]);
				else if (i + 1 < s_si.Length && '"' == s_si[i + 1]) sb.Append(s_si[++i]);
				else quote_b = false;
			}
			else if ('"' == s_si[i]) quote_b = true;
			else if (',' == s_si[i])
			{
				a_ao.Add(sb.ToString());
				sb.Length = 0;
			}
			else sb.Append(s_si[i]);
		}
		a_ao.Add(sb.ToString());
	}
	/// <summary>blank_s():""は" "(NOT NULLの文字項目)</summary>
	private string blank_s(string s_si)
	{
		return "" == s_si ? " " : s_si;
	}
	/// <summary>z_all_name_s():Z_項目の名前(q_si "'":文字定数で)</summary>
	public string z_all_name_s(string q_si)
	{
		string s = "";

		// With q_si set to a quote, the result is 'Z_CANCEL','Z_CANCEL_PERSON' and so on, in
		// Z_NAME_SX order.
		foreach (string n in Z_NAME_SX) s += ("" == s ? "" : ",") + q_si + n + q_si;
		return s;
	}
	/// <summary>z_insert_name_s():INSERTのZ_項目(他は既定値)</summary>
	public string z_insert_name_s()
	{
		return "Z_ADD,Z_ADD_PERSON,Z_LAST_COMPUTER,Z_LAST_JOB";
	}
	/// <summary>z_insert_value_s():z_insert_name_s()の値</summary>
	public string z_insert_value_s()
	{
		// Values follow the order of z_insert_name_s. blank_s stores a blank when the person,
		// computer or job is empty.
		return db_n.now17_s + "," + sql_char_s(blank_s(person_s)) + "," + sql_char_s(blank_s(computer_s)) + "," + sql_char_s(blank_s(job_s));
	}
	/// <summary>z_update_s():UPDATEのZ_項目  ADD:取消の行を加える CHANGE:変更 CANCEL:取消('1')  ADD_CHANGE(_PROGRAM):取消なら加え他は変更(p_si:元の行の別名) ADD_CHANGE1,2:その名前,値の並び</summary>
	public string z_update_s(string kind_si, string p_si, string s_si)
	{
		string now_s = db_n.now17_s, who_s = sql_char_s(blank_s(person_s));
		string last_s = ",Z_LAST_COMPUTER=" + sql_char_s(blank_s(computer_s)) + ",Z_LAST_JOB=" + sql_char_s(blank_s(job_s));
		string[] name_sx = { "Z_ADD", "Z_ADD_PERSON", "Z_CHANGE", "Z_CHANGE_PERSON", "Z_LAST_COMPUTER", "Z_LAST_JOB", "Z_CANCEL_PERSON", "Z_CANCEL" };
		// When the source row is cancelled (Z_CANCEL not blank), Z_ADD and Z_ADD_PERSON take the
		// current time and person; otherwise they keep p_si's values. name_sx and value_sx must
		// stay aligned by index.
		string[] value_sx = { "CASE WHEN " + p_si + "Z_CANCEL<>' ' THEN " + now_s + " ELSE " + p_si + "Z_ADD END",
			"CASE WHEN " + p_si + "Z_CANCEL<>' ' THEN " + who_s + " ELSE " + p_si + "Z_ADD_PERSON END",
			now_s, who_s, sql_char_s(blank_s(computer_s)), sql_char_s(blank_s(job_s)), "' '", "' '" };
		string s = "";

		switch (kind_si)
		{
		case "ADD":
			return "Z_CANCEL=' ',Z_CANCEL_PERSON=' ',Z_CHANGE=' ',Z_CHANGE_PERSON=' ',Z_ADD=" + now_s + ",Z_ADD_PERSON=" + who_s + last_s;
		case "CHANGE":
			return "Z_CHANGE=" + now_s + ",Z_CHANGE_PERSON=" + who_s + last_s;
		case "CANCEL":
			return "Z_CANCEL='1',Z_CANCEL_PERSON=" + who_s + last_s;
		}
		// Other kinds build all 8 entries. ADD_CHANGE1 lists the names, ADD_CHANGE2 the values,
		// and anything else name=value pairs; both cancel fields are reset to a blank.
		for (int i = 0; i < name_sx.Length; i++)
			s += ("" == s ? "" : ",") + ("ADD_CHANGE1" == kind_si ? name_sx[i] : "ADD_CHANGE2" == kind_si ? value_sx[i] : name_sx[i] + "=" + value_sx[i]);
		return s;
	}
	/// <summary>insert_time_log():記録をETC(ZZZZZZ_LOG+kind、ｷｰ2は時刻17桁+業務+人)へ、err_sはそのまま</summary>
	public int insert_time_log(string kind_si, string job_si, string person_si, string s_si)
	{
		// Key 2 joins datetime_s of the current time, the job and the person.
		string err_save_s = err_s, key2_s = datetime_s(DateTime.Now, 0) + job_si + person_si;
		// REAL in test_s selects the real DBO table name, and anything else the test one. Key 2 is
		// cut to 60 characters and the text to 2000, with an empty text stored as a blank.
		int rc = sql_n.sql(new ArrayList(), "SQL", test_s, "DBO", "ZZZZ",
			"INSERT INTO " + ("REAL" == test_s ? sql_n.m_real_dbo_zzzzzz_s() : sql_n.m_test_dbo_zzzzzz_s()) + "_ETC_TABLE(ZZZZZZ_KEY1,ZZZZZZ_KEY2,ZZZZZZ_ETC)VALUES("
			+ sql_char_s("ZZZZZZ_LOG" + kind_si) + "," + sql_char_s(60 < key2_s.Length ? key2_s.Substring(0, 60) : key2_s) + ","
			+ sql_char_s(blank_s(2000 < s_si.Length ? s_si.Substring(0, 2000) : s_si)) + ")", "", "", "");

		err_s = err_save_s;
		return rc;
	}

	//==================== DB,画面

	/// <summary>set_db_soft_v():DBｿﾌﾄ(先頭1字がdb_s)を変える</summary>
	public void set_db_soft_v(string s_si)
	{
		db_soft_s = s_si;
		// Only the first letter, upper-cased, becomes db_s, so oracle gives O. set_db_v then
		// rebuilds db_n.
		db_s = "" == s_si ? "" : s_si.Substring(0, 1).ToUpper();
		set_db_v();
	}
	/// <summary>set_db_v():db_s,system_s,db_soft_sでdb_nを設定し、接続を閉じる(次のSQLで繋ぎ直す)</summary>
	public void set_db_v()
	{
		db_n.set_b(db_s, system_s, db_soft_s);
		sql_n.sql_close_v(COMMIT, 0);
	}
	/// <summary>Brush_n():色記号の色(COLOR_S、他は'N')</summary>
	public Brush Brush_n(char c_ci)
	{
		int i = COLOR_S.IndexOf(c_ci);

		// Unknown colour letters fall back to index 0. W gives index 3.
		return Brush_nx[-1 == i ? 0 : i];
	}
	/// <summary>title_bar_v():主画面の題(ｼｽﾃﾑ,業務,人,TEST)</summary>
	public void title_bar_v()
	{
		// Nothing happens when there is no main screen (sc_n null).
		if (null != sc_n) sc_n.Text = (system_s + " " + job_s + " " + job_name_s + " " + person_s).Trim() + ("TEST" == test_s ? " [TEST]" : "");
	}
	/// <summary>beep_v():音</summary>
	public void beep_v()
	{
		try
		{
			// Playing the sound can fail where no sound system exists; the error is ignored.
			System.Media.SystemSounds.Beep.Play();
		}
		catch (Exception)
		{
		}
	}
	/// <summary>cgi_body_v():CGIの時、最初のBODYの前に空行(HEADの見出しの終り)を1度</summary>
	public void cgi_body_v()
	{
		// Outside CGI nothing is written. Otherwise the blank line that ends the header appears at
		// most once per z_l object.
		if (0 == sw_cgi || sw_body_b) return;
		sw_body_b = true;
		Console.Out.WriteLine();
	}

	//==================== ﾌｧｲﾙ,外部ﾌﾟﾛｸﾞﾗﾑ

	/// <summary>server_file_path_s():ｻｰﾊﾞのﾌｧｲﾙの元(BIN,BAT,TMPの上)</summary>
	public string server_file_path_s()
	{
		return os_drive_s + DIR_S + "I";
	}
	/// <summary>dot_dot_check_b():".."を含む道は不可</summary>
	public bool dot_dot_check_b(string s_si)
	{
		// Any .. substring is refused, including inside names such as a..b.
		if (!s_si.Contains("..")) return true;
		err_s = "\"..\" is found [" + s_si + "]";
		return false;
	}
	/// <summary>change_dir():今のﾃﾞｨﾚｸﾄﾘ(path_s)を変える 0:正常 5:誤り</summary>
	public int change_dir(string dir_si)
	{
		try
		{
			Directory.SetCurrentDirectory(dir_si);
			// path_s takes the resolved full path, so a relative dir_si is stored as absolute.
			path_s = Directory.GetCurrentDirectory();
			return 0;
		}
		catch (Exception ex)
		{
			err_s = "CHANGE_DIR{" + dir_si + "} " + ex.Message;
			return 5;
		}
	}
	/// <summary>arg_set_s():ｺﾏﾝﾄﾞ行の引数1つに("…"で囲む)</summary>
	public string arg_set_s(string s_si)
	{
		StringBuilder sb = new StringBuilder("\"");
		int n = 0;

		foreach (char c in s_si)
		{
			// Backslashes are held back until the next character is known. Before a quote they are
			// doubled plus one, before other characters they stay as they are, and at the end they
			// are doubled so the closing quote stays unescaped. a"b gives "a\"b", and C:\dir\
			// gives "C:\dir\\".
			if ('\\' == c)
			{
				n++;
				continue;
			}
			sb.Append('\\', '"' == c ? n * 2 + 1 : n).Append(c);
			n = 0;
		}
		return sb.Append('\\', n * 2).Append('"').ToString();
	}
	/// <summary>bat_param_s():BAT_SERVERのﾊﾞｯﾁへの引数(ｻｰﾊﾞ,ｼｽﾃﾑ,REAL/TEST)</summary>
	public string bat_param_s()
	{
		return " " + server_name_s + " " + system_s + " " + real_test_s + " ";
	}
	/// <summary>process():外部ﾌﾟﾛｸﾞﾗﾑ(EXE,EXE_WAIT) wait_bi:終りを待つ(終了ｺｰﾄﾞ0以外は誤り) 0:正常 5:誤り</summary>
	public int process(string exe_si, string arg_si, bool wait_bi)
	{
		ProcessStartInfo p = new ProcessStartInfo(exe_si, arg_si);

		// With the shell off, the file is started directly, so exe_si must be a program rather
		// than a document.
		p.UseShellExecute = false;
		try
		{
			using (Process n = Process.Start(p))
			{
				// Without waiting, success only means the process started. Disposing the Process
				// object does not stop it.
				if (!wait_bi) return 0;
				n.WaitForExit();
				if (0 == n.ExitCode) return 0;
				err_s = "\"" + exe_si + "\" EXIT CODE(" + n.ExitCode + ")";
			}
		}
		catch (Exception ex)
		{
			err_s = "\"" + exe_si + "\" " + ex.Message;
		}
		return 5;
	}
	/// <summary>command():ｼｪﾙのｺﾏﾝﾄﾞ(U:/bin/sh -c W:cmd /c)を終りまで 0:正常 5:誤り</summary>
	public int command(string s_si)
	{
		// On U the whole command is quoted as one argument to sh -c. For cmd.exe the text follows
		// /c unquoted.
		return "U" == OS_S ? process("/bin/sh", "-c " + arg_set_s(s_si), true) : process("cmd.exe", "/c " + s_si, true);
	}
	/// <summary>process_i():このﾌﾟﾛｸﾞﾗﾑを別の業務で("exe 設定ﾌｧｲﾙ 業務 REAL|TEST 引数..."、Uはmonoで) 0:正常 5:誤り</summary>
	public int process_i(string job_si, string arg_si, string real_test_si)
	{
		// exe_option_s is quoted as one argument before the job and REAL/TEST. On U the program
		// file itself is passed to mono, and the new process is not awaited.
		string exe_s = exe_path_s + DIR_S + exe_name_s, s = arg_set_s(exe_option_s) + " " + job_si + " " + real_test_si + ("" == arg_si ? "" : " " + arg_si);

		return "U" == OS_S ? process("mono", arg_set_s(exe_s) + " " + s, false) : process(exe_s, s, false);
	}
}
