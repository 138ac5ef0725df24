/*
 * Holds the state of a partial class: reading counters, item lists, screen layout and scroll
 * values, SQL results, SQL text pieces and join pieces. Two helpers use it. _pmx_s turns a short
 * name code into a table prefix through z_n.db_n.db_s, passing along z_n.part_s and z_n.db_s.
 * join_after_v builds one FROM-clause fragment from the join fields gathered while reading,
 * appends it to join_a, and clears those fields so the next join starts empty.
 */
using System;
using System.Collections;

/// <summary>PROGRAM_L:ﾌﾟﾛｸﾞﾗﾑの項目</summary>
public partial class program_l
{
	/// <summary>login_id_s/login_password_s:LOGIN利用者  sql_permission_s:SQL利用者の権限  job_permission_s:業務の権限  table_s:主表</summary>
	public string login_id_s = "", login_password_s = "", sql_permission_s = "", job_permission_s = "", table_s = "";

	/// <summary>z_n:共通情報</summary>
	private z_l z_n;

	/// <summary>START:data_aの_START  PERSON/PASSWORD:security_aの位置</summary>
	private readonly int START, PERSON, PASSWORD;
	/// <summary>etc_aの位置(区分)</summary>
	private readonly int BEGIN, STOP_BEFORE, STOP_AFTER, END, SQL, COLOR, JUDGE;
	/// <summary>sw_dataの値(読込中の行の区分)</summary>
	private readonly int SW_NON, SW_DATA, SW_SET, SW_WORK, SW_START, SW_BEGIN_END, SW_ETC;
	/// <summary>CONTROL=の位置(CONTROL_SX,CONTROL_IX)</summary>
	public readonly int C_0, C_ERROR, C_WIDTH, C_HIGH;
	private readonly int C_1, C_2, C_3, C_BEGIN_ENTER, C_ERROR_SQL, C_JUDGE, C_MAX, C_PROGRAM, C_PROGRAM_ERROR, C_PROGRAM_TEST,
		C_SCROLL, C_SQL_DBO, C_SQL_D, C_SQL_OUT, C_SQL_O, C_SQL_LOGIN, C_SQL_TEST, C_2_KEY, C_1_TABLE;
	/// <summary>CONTROL_SX:CONTROL=の名前  CONTROL_IX:指定(1)</summary>
	private string[] CONTROL_SX;
	public int[] CONTROL_IX;

	/// <summary>読込:行位置、NAME=/COPY=/REPEAT=</summary>
	private int program_cnt, program_no, name_start, name2_start, sw_program_next;
	private int repeat_start, repeat_max, repeat_cnt, repeat2_start, repeat2_max, repeat2_cnt, repeat0_start, repeat0_max, repeat0_cnt;
	private int sw_data, sw_data_save, sw_comment, sw_form, order_count;
	private string cmd_s, seq_s, name_name_s, name2_name_s, name_copy_s, usr_s, w_s, w_data_dummy_s, program_permission_s;
	private string[] sx;
	private ArrayList name_a, name_start_a, name_end_a, copy_save_a, copy_end_a, Font_name_a, font_a;
	private data_l section_data_n, w_data_n, w_dummy_n, w_data_dummy_n;

	/// <summary>項目:data_a(DATA=,[0]:_START) set_a(SET=,[0]:_DUMMY) work_a(WORK=) etc_a(区分) table_a(&別名.項目) form_data_a(FORMの文字)</summary>
	public ArrayList data_a, work_a, table_a, now_a, form_data_a;
	private ArrayList set_a, etc_a, save_now_a, form_a;

	/// <summary>入力位置:now_a[now_cnt]=now_n、now_kind_s:"PASSWORD","SET","DATA","START"或いは区分</summary>
	public string now_kind_s = "";
	public int now_cnt;
	private string save_now_kind_s, section_old_kind_s;
	private int save_now_cnt, exit_cnt, keyboard_cnt, keyboard_start_cnt, skip_cnt, sw_caret_keep;
	private int data_start, set_start, set_input_start, set_input_end_cnt, data_input_end_cnt, data_key_cnt;
	private data_l now_n, msg_data_n;
	/// <summary>sw_security_b:LOGIN済  sw_esc_b:SET{_ESC=}  sw_text_b:ﾃｷｽﾄへ出力</summary>
	private bool sw_set_input_b, sw_set_key_input_b, sw_click_program_b, sw_data_first_b, sw_security_b;
	public bool sw_esc_b, sw_text_b;

	/// <summary>配置(行,桁):line_start 明細の先頭行  line_offset 1件の行数  line_occurs/column_occurs 1頁の件数  form_x_max/form_y_max 画面の大きさ</summary>
	private int begin_line, line, column, line_now, line_cnt, column_cnt, column_max, column_offset, form_column_offset, form_max, click_set_top;
	public int line_start, line_offset, line_occurs, line_max, line_default, column_occurs, form_occurs_start;
	public int form_x_max, form_y_max, form_right_max, click_set_bottom, click_data_top, click_data_bottom;
	public bool sw_resize_b;

	/// <summary>ｽｸﾛｰﾙ:sw_x_scroll(0,1) sw_y_scroll(0,1:画面 2:明細)</summary>
	public int sw_x_scroll, sw_y_scroll, scroll_x_offset, scroll_y_offset, scroll_y_line_top, y_largechange, y_maximum;
	private int scroll_x_offset_now, scroll_y_offset_now, scroll_x_line_top, scroll_cnt_start, scroll_cnt_max;

	/// <summary>件数:record_cnt 現在の件  page_now/page_max 頁  sw_msg/msg_a 結果のlang_a位置</summary>
	private int record_max, record_cnt, record_start_cnt, record_limit, record_down_limit, page_now, page_max, cancel, sw_msg, rc, i, j;
	private ArrayList msg_a;
	/// <summary>SQLの結果([0]:一覧 [1]:SQL1 [2]:SQL2 [3]:PROGRAM)、OUTPUT{}/ﾌｧｲﾙの件数</summary>
	public int[] sql_cnt_ix, sql_column_cnt_ix, sql_record_cnt_ix, sw_sql_ix;
	public ArrayList sql0_a, sql1_a, sql2_a, sql3_a;
	public int output_record_cnt, output_column_cnt, file_record_cnt, file_column_cnt, sql_limit_org;

	/// <summary>program_s:"OUTPUT","INPUT","NOT"  table_alias_s:主表の別名  SQLの文</summary>
	public string program_s, job_permission_default_s;
	private string table_alias_s, table_edit_s, sql_s, sql_select_s, sel_s, sel_test_s, where_and_s, order_by_s, group_by_s, page_s;
	private string program_name_key_s, program_name_key_sep_s, program_name_data_s, program_name_data_sep_s, data_name_all_s, data_name_all_sep_s;

	/// <summary>結合:join_a(FROM..) join_alias_my_a(別名) 読込中の結合はjoin_cmd_s..join_key_other_a</summary>
	private string join_cmd_s, join_table_s, join_key_s, join_on_s;
	/// <summary>
	/// join_key_my_a and join_key_other_a pair up by index to form each ON equality, and
	/// join_after_v clears them after every join. The alias lists are not cleared there;
	/// join_after_v only reads their last entries.
	/// </summary>
	private ArrayList join_a, join_alias_my_a, join_alias_other_a, join_key_my_a, join_key_other_a, keep_alias_a, keep_table_a;

	/// <summary>SET{_名前=}の値</summary>
	public string arg_s, code_s, code39_s, date_s, date_good_s, datetime_s, datetime_good_s, digit11_s, edit_s, edit_error_s, environment_s,
		full_size_s, having_s, jan_s, lower_s, upper_s, next_s, o_o_s, space_s, wmi_s;
	public string find_char_s, find_char_not_s, find_char_last_s, find_char_last_not_s, find_string_s, find_string_not_s, find_string_last_s, find_string_last_not_s;
	/// <summary>text_sx/opt_org_sx:命令の被演算子([1]..[6])</summary>
	public string[] text_sx, opt_org_sx;

	/// <summary>部品:paint_list_n 表示一覧  section_n 区分の実行</summary>
	public paint_list_l paint_list_n;
	private keyboard_l keyboard_n;
	private section_l section_n;
	public read_l read1_n, read2_n;
	public write_l write1_n, write2_n;
	public dir_l dir_n;
	public dir_dir_l dir_dir_n;
	public serialport_l serialport1_n, serialport2_n;

	/// <summary>_pmx_s():_M,_MM,_MX,_W,_WW,_WX,_MP_,_WP_..の名前から表の接頭語(db_l.db_s)</summary>
	/// <remarks>2字目 M:master W:work、3字目 同字:partを付ける X:権限以下を付けない 他:partなし</remarks>
	private string _pmx_s(string _pmx_si, string real_test_si, string inp_out_si, string permission_si)
	{
		// _pmx_si needs at least two characters or indexing throws. A missing third character is
		// treated as '_', so "_M" and "_M_" give the same code.
		char c = _pmx_si[1], c2 = 2 < _pmx_si.Length ? _pmx_si[2] : '_';
		// Worked examples: "_MM" gives c='M', c2='M', so the code is "_MM". "_MX" gives c2='X', so
		// the code is "__MX". "_W" and "_WP_" both give "__W".
		return z_n.db_n.db_s("_" + (c == c2 ? c : '_') + c + ('X' == c2 ? "X" : ""), real_test_si, inp_out_si, permission_si, z_n.part_s, z_n.db_s);
	}

	/// <summary>join_after_v():読込中の結合をjoin_aの1行(join_alias_my_aと同じ位置)にして消す</summary>
	/// <remarks>..2(FULL2等)はZ_CANCEL=' 'を付けない。JOIN_KEY=は相手の項目名(先頭から)</remarks>
	private void join_after_v()
	{
		// Uses the newest entry of each alias list, so the alias for this join must already be
		// added before the call.
		string alias_s = (string)join_alias_my_a[join_alias_my_a.Count - 1], other_s = (string)join_alias_other_a[join_alias_other_a.Count - 1];
		string on_s = "", and_s = "";
		// A blank JOIN_KEY means no overrides, and the count of own keys decides how many
		// equalities are built.
		string[] key_sx = "" == join_key_s ? new string[0] : join_key_s.Split(',');
		int n = 0 == key_sx.Length ? join_key_my_a.Count : key_sx.Length;

		if ("COMMA" == join_cmd_s)
			join_a.Add(", " + join_table_s + " " + alias_s);
		else
		{
			// The loop's step sets and_s to " AND " after the first pass, so only the first
			// condition has no leading AND. Example: alias B, other A, own key CODE, other key ID
			// gives "B.CODE=A.ID".
			for (int k = 0; k < n; k++, and_s = " AND ")
				on_s += and_s + alias_s + "." + join_key_my_a[k] + "=" + other_s + "."
					+ (k < key_sx.Length && "" != key_sx[k].Trim() ? key_sx[k].Trim() : (string)join_key_other_a[k]);
			// Without a trailing '2' the joined table is filtered to rows whose Z_CANCEL is a
			// single space.
			if (!join_cmd_s.EndsWith("2"))
			{
				// and_s is set here as well, because with no keys the loop never ran and a
				// following ON text still needs its AND.
				on_s += and_s + alias_s + ".Z_CANCEL=' '";
				and_s = " AND ";
			}
			if ("" != join_on_s)
				on_s += and_s + "(" + join_on_s + ")";
			// Example: cmd "LEFT", table T, alias B, keys as above gives "LEFT OUTER JOIN T B ON
			// B.CODE=A.ID AND B.Z_CANCEL=' '". "LEFT2" gives the same clause without the Z_CANCEL
			// part. "INNER2" still gives INNER JOIN.
			join_a.Add((join_cmd_s.StartsWith("INNER") ? "INNER JOIN " : join_cmd_s.TrimEnd('2') + " OUTER JOIN ")
				+ join_table_s + " " + alias_s + " ON " + ("" == on_s ? "1=1" : on_s));
		}
		// Resetting the fields here keeps values from this join out of the next one.
		join_cmd_s = join_table_s = join_key_s = join_on_s = "";
		join_key_my_a.Clear();
		join_key_other_a.Clear();
	}
}
