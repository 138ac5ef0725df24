/*
 * Handles keyboard and mouse input on the current list (now_a) and draws the result. The list is
 * set_a for SET, data_a for DATA and START, or the PASSWORD list. main_v takes one key at a time:
 * it moves between input fields through input_i and field_v, or edits now_n.data_s at caret_cnt.
 * Finishing a SET runs a query through sql_v, and finishing a record writes it through
 * record_end_v and program_b. Each step that runs a section passes through section_b; if that
 * section switches programs, the next step is kept in carry_n and program_jump_b runs it when this
 * program is returned to. Drawing is queued through display_v into paint_list_n, and
 * display_v(int) also recomputes caret_line and caret_column.
 */
using System;
using System.Collections;
using System.Windows.Forms;

/// <summary>PROGRAM_L:ｷｰ入力(main_v)と表示(display_v,display_page_v)</summary>
public partial class program_l
{
	/// <summary>main_vだけの項目  caret_cnt:入力位置(now_n.data_sの文字)  caret_line,caret_column:その画面位置(-1:なし)</summary>
	private int caret_cnt;
	/// <summary>
	/// caret_line -1 hides the caret. display_v(int) sets both values from now_n's position and
	/// caret_cnt.
	/// </summary>
	public int caret_line = -1, caret_column;
	/// <summary>click_line,click_column:ﾏｳｽの画面位置(Keys.LButtonの時sc_lが入れる)</summary>
	public int click_line, click_column;
	/// <summary>carry_n:次のﾌﾟﾛｸﾞﾗﾑへ飛んだ区分の後の続き(戻った時program_jump_bが実行)</summary>
	private Action carry_n;

	/// <summary>main_v():ｷｰ1つ  char_bi:true=key_kiは入力文字((Keys)文字)  sw_ii:0 利用者 1 内部(scroll_y_vが_STARTを離す)</summary>
	/// <remarks>keyboard_start_cnt -1(begin_set_v,begin_data_v,fetch_bの後)は未配置:最初の項目へ置き、Enterなら画面の終わり(SETは検索、DATAは書込)</remarks>
	public void main_v(Keys key_ki, bool char_bi, int sw_ii)
	{
		// For a typed character k is None, and char_v handles it further down. Keeping only the
		// KeyCode part lets the cases below match regardless of modifiers, so Tab reads Shift from
		// key_ki separately.
		Keys k = char_bi ? Keys.None : key_ki & Keys.KeyCode;
		int n;

		// After an abort only Esc does anything. Setting sw_program to the count minus one makes
		// program_jump_b pop exactly one program: with 3 programs, sw_program becomes 2, one is
		// ended and removed, and the loop stops at a count of 2.
		if (z_n.SW_ABORT == z_n.sw_err)
		{
			// 中断の後はEscでﾌﾟﾛｸﾞﾗﾑを終える
			if (Keys.Escape == k)
			{
				z_n.sw_program = z_n.program_list_n.a.Count - 1;
				program_jump_b();
			}
			return;
		}
		if (!now_kind_b() || 0 == now_a.Count)
			return;
		// now_cnt is clamped to the last item and caret_cnt to the value's length, so the Remove
		// and Insert calls below stay in range.
		if (now_cnt >= now_a.Count)
			now_cnt = now_a.Count - 1;
		now_n = (data_l)now_a[now_cnt];
		caret_cnt = Math.Min(caret_cnt, now_n.data_s.Length);
		// keyboard_start_cnt -1 means no field has been placed yet. The first key places the
		// caret, and an Enter at that point finishes the whole screen at once.
		if (-1 == keyboard_start_cnt && "PASSWORD" != now_kind_s)
		{
			first_v();
			if (Keys.Enter == k)
			{
				if ("SET" == now_kind_s)
					sql_v();
				else
					record_end_v();
				return;
			}
			// A placement call with Keys.None, such as the one from begin2_v, stops here so
			// first_v does not run a second time through the None case.
			if (Keys.None == k && !char_bi)
				return;
		}
		if (char_bi)
		{
			char_v((char)key_ki);
			return;
		}
		switch (k)
		{
		case Keys.None:
			first_v();
			break;
		case Keys.Enter:
			enter_v();
			break;
		case Keys.Tab:
			// Shift+Tab moves back one field.
			move_v(Keys.Shift == (key_ki & Keys.Shift) ? -1 : 1);
			break;
		case Keys.Up:
		case Keys.Down:
			// On START, Up and Down change the record. On a field whose CHECK2 list is loaded into
			// listbox_n and not empty, they cycle through its values. Otherwise they move between
			// fields.
			if ("START" == now_kind_s)
				record_v(record_cnt + (Keys.Up == k ? -1 : 1));
			else if (now_n == z_n.listbox_n.data_n && 0 < z_n.listbox_n.data_a.Count)
				listbox_v(Keys.Up == k ? -1 : 1);
			else
				move_v(Keys.Up == k ? -1 : 1);
			break;
		case Keys.Left:
			// sw_ii 1 is the internal call from scroll_y_v when the page moves away from START; it
			// clears the START command instead of moving the caret.
			if (1 == sw_ii)
				start_clear_v();
			else if (0 < caret_cnt && caret_b(now_n))
			{
				caret_cnt--;
				display_v(2);
			}
			else
				move_v(-1);
			break;
		case Keys.Right:
			if (caret_cnt < now_n.data_s.Length && caret_b(now_n))
			{
				caret_cnt++;
				display_v(2);
			}
			else
				move_v(1);
			break;
		case Keys.Home:
		case Keys.End:
			// In PASSWORD, Home and End jump to PERSON and PASSWORD. Elsewhere Home searches
			// forward from index 1 and End backward from the last index; a result of -1 leaves the
			// position unchanged.
			if ("PASSWORD" == now_kind_s)
				field_v(Keys.Home == k ? PERSON : PASSWORD);
			else if (-1 != (n = Keys.Home == k ? input_i(now_a, now_kind_s, 1, 1) : input_i(now_a, now_kind_s, now_a.Count - 1, -1)))
				field_v(n);
			break;
		case Keys.Back:
			// The pre-decrement moves the caret first, so it removes the character before it:
			// "ABC" with the caret at 2 becomes "AC" with the caret at 1.
			if (0 < caret_cnt && input_b(now_n, now_kind_s))
			{
				now_n.data_s = now_n.data_s.Remove(--caret_cnt, 1);
				display_v(2);
			}
			break;
		case Keys.Delete:
			// Delete removes the character at the caret, and the caret stays where it is.
			if (caret_cnt < now_n.data_s.Length && input_b(now_n, now_kind_s))
			{
				now_n.data_s = now_n.data_s.Remove(caret_cnt, 1);
				display_v(2);
			}
			break;
		case Keys.PageUp:
		case Keys.PageDown:
			// INPUTの件の入力中は頁を変えない
			if ("DATA" == now_kind_s && start_b())
				break;
			// n keeps the first record, so the current record is reloaded only if the page really
			// moved, only in sw_y_scroll 2 mode, and never in SET.
			n = record_start_cnt;
			if (Keys.PageDown == k)
				scroll_y_page_down_v(2);
			else
				scroll_y_page_up_v(2);
			if (2 == sw_y_scroll && n != record_start_cnt && "SET" != now_kind_s)
				record_b();
			break;
		case Keys.Escape:
			esc_v();
			break;
		case Keys.LButton:
			click_v();
			break;
		}
	}

	/// <summary>first_v():今の一覧の最初の入力項目へ(SET:入力なしは_DUMMY、明細:record_cntの件)</summary>
	private void first_v()
	{
		int n;

		// Setting keyboard_start_cnt first stops main_v from placing the caret again. It is set
		// again after each move so it holds the field actually chosen.
		keyboard_start_cnt = now_cnt;
		if ("PASSWORD" == now_kind_s)
		{
			field_v(now_cnt);
			return;
		}
		// 移る項目から描く(esc_vの後now_nはまだ_START)
		if ("SET" == now_kind_s)
		{
			// With set_start 0, index 0 is used. Otherwise the search runs forward from
			// max(now_cnt,1) and wraps to 1 when nothing follows; for example, with now_cnt 3 and
			// no input field after it, the search restarts at 1.
			n = 0 == set_start ? 0 : input_i(set_a, "SET", Math.Max(now_cnt, 1), 1);
			now_n = (data_l)set_a[now_cnt = -1 == n ? input_i(set_a, "SET", 1, 1) : n];
		}
		// BEGINが入れた値も出す(SET、NOTのDATA)
		if ("SET" == now_kind_s || "NOT" == program_s)
			display_list_v();
		if ("SET" == now_kind_s)
		{
			field_v(now_cnt);
			keyboard_start_cnt = now_cnt;
			return;
		}
		// Except in NOT, DATA takes the values of record record_cnt through record_b.
		if ("NOT" != program_s)
		{
			record_b();
			keyboard_start_cnt = now_cnt;
			return;
		}
		// The search runs from the current field, then from the start. If no input field is found,
		// the caret is hidden.
		if (-1 == (n = input_i(data_a, "DATA", Math.Max(now_cnt, 1), 1)))
			n = input_i(data_a, "DATA", 1, 1);
		if (-1 == n)
		{
			caret_line = -1;
			return;
		}
		field_v(n);
		keyboard_start_cnt = now_cnt;
	}

	/// <summary>enter_v():Enter(項目の区分を実行して次へ、SETの終わりは検索、件の終わりは書込)</summary>
	private void enter_v()
	{
		if ("PASSWORD" == now_kind_s)
		{
			// Enter on PERSON moves to PASSWORD. On PASSWORD, a successful password_b runs BEGIN
			// and switches programs; a failed one clears the entry and stays on it.
			if (PERSON == now_cnt)
				field_v(PASSWORD);
			else if (password_b(0))
			{
				begin2_v();
				program_jump_b();
			}
			else
			{
				now_n.data_s = "";
				field_v(PASSWORD);
			}
			return;
		}
		// A non-zero set_i result or a failed CHECK1 or CHECK2 check shows the error and keeps the
		// caret on the field.
		if (0 != now_n.set_i(now_n.data_s, z_n) || !check_b(now_n))
		{
			error_v();
			return;
		}
		// sw_exit is cleared so an old EXIT is not taken in section_b. set_s marks whether the
		// section runs for a SET.
		z_n.sw_exit = 0;
		z_n.set_s = "SET" == now_kind_s ? "S" : "";
		// enter_next_v is passed as the continuation in case the section switches programs.
		if (!section_b(section_n.section(), enter_next_v))
			return;
		enter_next_v();
	}

	/// <summary>enter_next_v():Enterの区分の後(_STARTの命令、次の項目、SETの終わりは検索、件の終わりは書込)</summary>
	private void enter_next_v()
	{
		int n;

		// An empty START command goes to the next record. Otherwise the caret goes to the first
		// DATA input field, or the record ends if there is none.
		if ("START" == now_kind_s)
		{
			// 命令なしは次の件、入力項目がなければ件の終わり
			if ("" == now_n.data_s)
				record_v(record_cnt + 1);
			else if (-1 == (n = input_i(data_a, "DATA", 1, 1)))
				record_end_v();
			else
				field_v(n);
			return;
		}
		n = input_i(now_a, now_kind_s, now_cnt + 1, 1);
		// Mark '#' ends a SET early and runs the query, and '/' ends a DATA record early. Either
		// also ends when no input field follows.
		if ("SET" == now_kind_s && ('#' == now_n.mark2_c || -1 == n))
			sql_v();
		else if ("DATA" == now_kind_s && ('/' == now_n.mark2_c || -1 == n))
			record_end_v();
		else
			field_v(n);
	}

	/// <summary>move_v():前(-1)か次(1)の入力項目へ</summary>
	private void move_v(int step_ii)
	{
		int n;

		if ("PASSWORD" == now_kind_s)
			field_v(PERSON == now_cnt ? PASSWORD : PERSON);
		else if ("START" == now_kind_s)
		{
			// From START, only a forward move leaves it, going to the first DATA input field.
			if (0 < step_ii && -1 != (n = input_i(data_a, "DATA", 1, 1)))
				field_v(n);
		}
		else if (-1 != (n = input_i(now_a, now_kind_s, now_cnt + step_ii, step_ii)))
			field_v(n);
		else if (0 > step_ii && "DATA" == now_kind_s && start_b())
			field_v(START);
	}

	/// <summary>field_v():now_a[cnt_ii]へ(MESSAGE=を出す)</summary>
	private void field_v(int cnt_ii)
	{
		now_cnt = cnt_ii;
		now_n = (data_l)now_a[now_cnt];
		// START and DATA share data_a, so the kind is derived again from the index.
		if (z_n.equal_b(now_kind_s, "DATA", "START"))
			now_kind_s = START == now_cnt && start_b() ? "START" : "DATA";
		caret_cnt = now_n.data_s.Length;
		display_msg_v(2);
		// CHECK2の項目は一覧を案内に出す(↑↓で選ぶ)
		if ("" != now_n.check2_s && input_b(now_n, now_kind_s) && listbox_b(now_n) && 0 < z_n.listbox_n.data_a.Count)
			display_msg_v(listbox_s());
		display_v(2);
	}

	/// <summary>char_v():1文字入力(型と桁の内、_STARTは命令1字)</summary>
	private void char_v(char c_ci)
	{
		string s;

		if ("START" == now_kind_s)
		{
			// 0:確認 1:取消 2:追加 3:変更 (CONTROL=1,2,3で止める、OUTPUTは0だけ)
			if ('0' == c_ci || ("INPUT" == program_s && (('1' == c_ci && 0 == CONTROL_IX[C_1]) || ('2' == c_ci && 0 == CONTROL_IX[C_2]) || ('3' == c_ci && 0 == CONTROL_IX[C_3]))))
			{
				now_n.data_s = c_ci.ToString();
				caret_cnt = 1;
				display_v(2);
			}
			return;
		}
		if (!input_b(now_n, now_kind_s) || !char_b(now_n, c_ci))
			return;
		// The character is inserted into a copy first, and length_b rejects the copy before the
		// field value changes.
		s = now_n.data_s.Insert(caret_cnt, c_ci.ToString());
		if (!length_b(now_n, s))
			return;
		now_n.data_s = s;
		caret_cnt++;
		display_v(2);
	}

	/// <summary>sql_v():SETの終わり(検索して一覧の最初の件へ、入力項目がなければSETのまま)</summary>
	private void sql_v()
	{
		z_n.sw_exit = 0;
		// run_sql_b's result becomes rc 0 or 1, and section_b shows the error for 1.
		if (!section_b(run_sql_b() ? 0 : 1, sql_next_v))
			return;
		sql_next_v();
	}

	/// <summary>sql_next_v():検索の後(頁、一覧の最初の件へ)</summary>
	private void sql_next_v()
	{
		display_page_v();
		// If the record has no input field, record_b returns false and only the current field is
		// redrawn.
		if (!record_b())
			display_v(2);
	}

	/// <summary>record_end_v():件の終わり(program_b、INPUTは行の結果、次の件)</summary>
	private void record_end_v()
	{
		int r;

		// A cancel command ("1") with C_1_TABLE set runs table_1. A non-zero result stops before
		// anything is written.
		if ("1" == ((data_l)data_a[START]).data_s && 0 != CONTROL_IX[C_1_TABLE] && 0 != table_1())
		{
			error_v();
			return;
		}
		z_n.sw_exit = 0;
		// -1 means no message; program_b replaces it with the outcome.
		sw_msg = -1;
		r = program_b(CONTROL_IX[C_PROGRAM_ERROR]);
		if ("INPUT" == program_s)
		{
			// msg_a is padded with -1 until record_cnt has a slot. For example, a count of 3 and
			// record_cnt 5 adds slots 3, 4 and 5. form_data_b reuses the stored mark when it
			// redraws the row.
			while (msg_a.Count <= record_cnt)
				msg_a.Add(-1);
			msg_a[record_cnt] = sw_msg;
			// The language text is shown without its first character, in the 10-wide 'L' area on
			// this record's START line.
			display_v(0 <= sw_msg ? ((string)z_n.lang_a[sw_msg]).Substring(1) : "", line + ((data_l)data_a[START]).line, 1 + column, 10, 'L');
		}
		if (!section_b(r, record_next_v))
			return;
		record_next_v();
	}

	/// <summary>record_next_v():書込の後(NOTは最初の入力項目、他は次の件)</summary>
	private void record_next_v()
	{
		int r;

		if ("NOT" == program_s)
		{
			// NOT keeps the written values as the new baseline for Esc and returns to the first
			// input field.
			data_save_v("DATA");
			if (-1 != (r = input_i(data_a, "DATA", 1, 1)))
				field_v(r);
			return;
		}
		record_v(record_cnt + 1);
	}

	/// <summary>record_v():n_ii件目へ(頁を越えるとｽｸﾛｰﾙ、範囲外は今の件のまま)</summary>
	private void record_v(int n_ii)
	{
		start_clear_v();
		// A record number out of range keeps record_cnt as it is and reloads the current record.
		if (1 <= n_ii && n_ii <= record_down_limit)
		{
			if (n_ii < record_start_cnt)
				scroll_y_page_up_v(1);
			else if (record_start_cnt + form_max <= n_ii)
				scroll_y_page_down_v(1);
			// The check is repeated because scrolling may not bring n into view.
			if (record_start_cnt <= n_ii && n_ii < record_start_cnt + form_max)
			{
				record_cnt = n_ii;
				// Records run down a column first, line_occurs per column. With line_occurs 5,
				// record_start_cnt 1 and n 8, the offset 7 gives line_cnt 3 and column_cnt 2.
				line_cnt = (n_ii - record_start_cnt) % line_occurs + 1;
				column_cnt = (n_ii - record_start_cnt) / line_occurs + 1;
			}
		}
		record_b();
	}

	/// <summary>record_b():record_cntの件の値をsql0_aから入れ、_STARTか最初の入力項目へ  false:入力項目なし(値だけ入れる)</summary>
	private bool record_b()
	{
		// sql0_a is flat, with sql_column_cnt_ix[0] values per record. m is the record's first
		// index; with 4 columns, record 3 starts at 8.
		int m = (record_cnt - 1) * sql_column_cnt_ix[0];
		int n = start_b() ? START : input_i(data_a, "DATA", 1, 1);

		set_line_column_v();
		// data_a[l] takes column l-1. Fields past the column count or past the end of sql0_a are
		// set to empty.
		for (int l = 1; l < data_a.Count; l++)
			((data_l)data_a[l]).data_s = l <= sql_column_cnt_ix[0] && m + l - 1 < sql0_a.Count ? (string)sql0_a[m + l - 1] : "";
		((data_l)data_a[START]).data_s = "";
		// Without an input field the values are loaded, but the caret and the baseline are left
		// unchanged.
		if (-1 == n)
			return false;
		now_a = data_a;
		now_kind_s = START == n ? "START" : "DATA";
		// The loaded values become the baseline that Esc restores.
		data_save_v("DATA");
		field_v(n);
		return true;
	}

	/// <summary>start_clear_v():_STARTの命令を消す</summary>
	private void start_clear_v()
	{
		if (start_b() && "" != ((data_l)data_a[START]).data_s)
		{
			((data_l)data_a[START]).data_s = "";
			display_v(2, (data_l)data_a[START], line, column);
		}
	}

	/// <summary>esc_v():Esc(変更を取り消す、変更がなければDATAは_STARTへ、_STARTはSETへ)</summary>
	private void esc_v()
	{
		ArrayList a = "SET" == now_kind_s ? set_a : data_a;

		// If any value differs from its baseline, all values are restored and the caret stays.
		// Otherwise the caret steps back: DATA goes to START, and START goes to SET, except in
		// NOT. Index 0 is skipped, as in data_cancel_v.
		if (!sw_esc_b || "PASSWORD" == now_kind_s)
			return;
		for (int l = 1; l < a.Count; l++)
			if (((data_l)a[l]).data_s != ((data_l)a[l]).data_save_s)
			{
				data_cancel_v("SET" == now_kind_s ? "SET" : "DATA");
				field_v(now_cnt);
				return;
			}
		if ("DATA" == now_kind_s && start_b())
			field_v(START);
		else if ("SET" != now_kind_s && "NOT" != program_s)
		{
			start_clear_v();
			begin_set_v(1);
			first_v();
		}
	}

	/// <summary>click_v():ﾏｳｽの位置(click_line,click_column)の項目へ、CLICK=を実行(明細は他の件へも)</summary>
	private void click_v()
	{
		// SET and PASSWORD fields sit at screen positions, so they use offset 0. NOT fields sit at
		// the current line and column.
		bool set_b = z_n.equal_b(now_kind_s, "SET", "PASSWORD");
		int k, n;

		if (set_b || "NOT" == program_s)
			for (k = "PASSWORD" == now_kind_s || ("SET" == now_kind_s && 0 == set_start) ? 0 : 1; k < now_a.Count; k++)
				if (hit_b((data_l)now_a[k], set_b ? 0 : line, set_b ? 0 : column))
				{
					click_field_v(now_a, k);
					return;
				}
		if ("NOT" == program_s || "PASSWORD" == now_kind_s || "" == page_s)
			return;
		// Each visible record slot n is tested at its own position, laid out in columns in the
		// same way as record_v.
		for (n = 0; n < form_max && record_start_cnt + n <= record_down_limit; n++)
			for (k = start_b() ? START : 1; k < data_a.Count; k++)
				if (hit_b((data_l)data_a[k], line_start + line_offset * (n % line_occurs), column_offset * (n / line_occurs)))
				{
					// A click on another record, or on any record while in SET, loads that record
					// first. While DATA has a START, clicks on other records are ignored.
					if (record_start_cnt + n != record_cnt || "SET" == now_kind_s)
					{
						if ("DATA" == now_kind_s && start_b())
							return;
						start_clear_v();
						record_cnt = record_start_cnt + n;
						line_cnt = n % line_occurs + 1;
						column_cnt = n / line_occurs + 1;
						record_b();
					}
					click_field_v(data_a, k);
					return;
				}
	}

	/// <summary>click_field_v():a_ai[cnt_ii]が今の一覧の入力項目ならそこへ、CLICK=を実行</summary>
	private void click_field_v(ArrayList a_ai, int cnt_ii)
	{
		data_l d = (data_l)a_ai[cnt_ii];

		// The caret moves only if the item is in the current list and is an input field, but
		// CLICK= runs either way.
		if (cnt_ii < now_a.Count && d == now_a[cnt_ii] && input_b(d, now_kind_s))
			field_v(cnt_ii);
		if ("" != d.click_s)
		{
			z_n.sw_exit = 0;
			section_b(section_n.section("CLICK", d));
		}
	}

	/// <summary>hit_b():line_ii,column_iiを基にした項目がﾏｳｽの位置か(scroll_set_bで画面位置に)</summary>
	private bool hit_b(data_l data_ni, int line_ii, int column_ii)
	{
		int x = column_ii + data_ni.column, y = line_ii + data_ni.line;

		// The item is hit when it is on the clicked line and the click falls in [x, x+length0).
		// With x 10 and length0 4, that is columns 10 to 13.
		return 'N' != data_ni.mark2_c && 0 < data_ni.length0 && scroll_set_b(ref x, ref y)
			&& click_line == y && x <= click_column && click_column < x + data_ni.length0;
	}

	/// <summary>section_b():区分の後(ﾌﾟﾛｸﾞﾗﾑの切替、誤り、EXIT{}の飛び先exit_cnt) true:続ける  carry_ni:次のﾌﾟﾛｸﾞﾗﾑから戻った時の続き</summary>
	private bool section_b(int rc_ii, Action carry_ni = null)
	{
		// The continuation is stored on this program first, so program_jump_b can run it when this
		// program is returned to. The method returns false while the other program runs.
		carry_n = carry_ni;
		if (program_jump_b())
			return false;
		carry_n = null;
		// exit_bが見付けられない時now_nはnull
		now_n = (data_l)now_a[now_cnt];
		display_list_v();
		// A non-zero rc or any sw_err state shows the error and stops the step.
		if (0 != rc_ii || z_n.SW_OFF != z_n.sw_err)
		{
			error_v();
			return false;
		}
		// An EXIT jumps to the exit_cnt that exit_b stored.
		if (0 != z_n.sw_exit)
		{
			z_n.sw_exit = 0;
			field_v(exit_cnt);
			return false;
		}
		return true;
	}

	/// <summary>error_v():z_n.err_sを赤で(SW_ERRORは戻す、SW_ABORTは残りEscで終わる)</summary>
	private void error_v()
	{
		// SW_OFF becomes SW_ERROR only while the message is shown, then is reset so the next key
		// works. SW_ABORT stays set, so main_v accepts only Esc.
		if (z_n.SW_OFF == z_n.sw_err)
			z_n.sw_err = z_n.SW_ERROR;
		display_msg_v(1);
		if (z_n.SW_ERROR == z_n.sw_err)
			z_n.sw_err = z_n.SW_OFF;
		display_v(2);
	}

	/// <summary>program_jump_b():z_n.sw_program(-2:次のPROGRAM= 0..:その数まで戻る、0は終わり)へ  true:ﾌﾟﾛｸﾞﾗﾑが変わった</summary>
	public bool program_jump_b()
	{
		bool b = false, back_b = false;

		// -2 pushes and fetches a new program. A failed fetch shows its error and returns with
		// sw_program -1. Other values pop one program per pass until the count equals sw_program;
		// 0 pops every program and closes the form.
		while (-1 != z_n.sw_program && z_n.program_list_n.a.Count != z_n.sw_program)
		{
			b = true;
			if (-2 == z_n.sw_program)
			{
				z_n.sw_program = -1;
				z_n.program_list_n.add_last_v();
				if (!z_n.program_n.fetch_b())
				{
					z_n.err_s += " " + z_n.err2_s;
					z_n.program_n.display_msg_v(1);
					return true;
				}
			}
			else
			{
				z_n.program_n.end_b();
				z_n.program_list_n.del_last_v();
				z_n.sw_err = z_n.SW_OFF;
				back_b = true;
				if (null == z_n.program_n)
				{
					z_n.sw_program = -1;
					z_n.sc_n.Close();
					return true;
				}
			}
		}
		z_n.sw_program = -1;
		if (b)
			z_n.sc_n.resize_v(1);
		// The continuation is cleared before it runs, so one that switches programs again can
		// store a fresh one.
		if (back_b && null != z_n.program_n.now_n)
		{
			z_n.program_n.display_list_v();
			// 戻ったﾌﾟﾛｸﾞﾗﾑは飛んだ区分の後から続ける
			Action a = z_n.program_n.carry_n;
			z_n.program_n.carry_n = null;
			if (null != a)
				a();
		}
		return b;
	}

	/// <summary>start_b():明細に_START(命令)があるか(INPUT、OUTPUTのCONTROL=0)</summary>
	private bool start_b()
	{
		return "INPUT" == program_s || ("OUTPUT" == program_s && 0 != CONTROL_IX[C_0]);
	}

	/// <summary>input_b():入力項目か(mark2 ' ','/','!','#'、OUTPUTのDATAは出力だけ、_STARTは"START"の時)</summary>
	private bool input_b(data_l data_ni, string kind_si)
	{
		if ("PASSWORD" == kind_si)
			return true;
		if (data_a[START] == data_ni)
			return "START" == kind_si;
		// Only marks ' ', '/', '!' and '#' with a length above zero are input fields. In OUTPUT,
		// the DATA and START fields are output only.
		return z_n.equal_b(data_ni.mark2_c, ' ', '/', '!', '#') && 0 < data_ni.length0
			&& !("OUTPUT" == program_s && z_n.equal_b(kind_si, "DATA", "START"));
	}

	/// <summary>input_i():cnt_iiからstep_iiずつ(1以上)の最初の入力項目 -1:なし</summary>
	private int input_i(ArrayList a_ai, string kind_si, int cnt_ii, int step_ii)
	{
		// Index 0 is never returned. With step -1 from 3, it checks 3, 2 and 1.
		for (; 1 <= cnt_ii && cnt_ii < a_ai.Count; cnt_ii += step_ii)
			if (input_b((data_l)a_ai[cnt_ii], kind_si))
				return cnt_ii;
		return -1;
	}

	/// <summary>type_c():type1_sの1字目</summary>
	private char type_c(data_l data_ni)
	{
		return "" == data_ni.type1_s ? ' ' : data_ni.type1_s[0];
	}

	/// <summary>caret_b():項目の中で入力位置を動かせるか(数値、日時は後ろだけ)</summary>
	private bool caret_b(data_l data_ni)
	{
		// Types listed here are edited only at the end of the value.
		return -1 == "+-FDET9".IndexOf(type_c(data_ni));
	}

	/// <summary>char_b():型(type1)に入る文字か</summary>
	private bool char_b(data_l data_ni, char c_ci)
	{
		// Type ' ' accepts characters with a form_length of 1, '!' accepts none, and types not
		// listed accept any character.
		bool digit_b = '0' <= c_ci && '9' >= c_ci;

		switch (type_c(data_ni))
		{
		case '+':
			return digit_b || '.' == c_ci;
		case '-':
			return digit_b || '.' == c_ci || '-' == c_ci;
		case 'F':
			return digit_b || -1 != "+-.Ee".IndexOf(c_ci);
		case 'D': case 'E': case 'T': case '9':
			return digit_b;
		case '!':
			return false;
		case ' ':
			return 1 == z_n.form_length(c_ci);
		}
		return true;
	}

	/// <summary>length_b():桁の内か(数値:整数length1-length2、小数length2  他:length1、0はlength0)</summary>
	private bool length_b(data_l data_ni, string s_si)
	{
		int n = s_si.IndexOf('.');

		if (z_n.equal_b(type_c(data_ni), '+', '-'))
		{
			// For numbers, '-' may only come first, there may be one '.', there is no '.' when
			// length2 is 0, and there are at most length2 decimals. With length1 5 and length2 2,
			// "-123.45" is accepted (3 integer digits) but "1234" is not.
			if (0 < s_si.LastIndexOf('-') || (-1 != n && (0 == data_ni.length2 || n != s_si.LastIndexOf('.') || s_si.Length - n - 1 > data_ni.length2)))
				return false;
			return (-1 == n ? s_si.Length : n) - (s_si.StartsWith("-") ? 1 : 0) <= data_ni.length1 - data_ni.length2;
		}
		// Other types are limited by length1, or by length0 if length1 is 0. A limit of zero or
		// below means no limit.
		n = 0 < data_ni.length1 ? data_ni.length1 : data_ni.length0;
		return 0 >= n || z_n.form_length(s_si) <= n;
	}

	/// <summary>display_s():表示する文字(数値:3桁区切り(type2 C,E以外)右寄せ  日時の数字:-:.を入れる  PASSWORD:*)</summary>
	private string display_s(data_l data_ni)
	{
		string s = data_ni.data_s, x = "";
		int n = 0;

		// The password value is masked with one '*' per character.
		if (null != z_n.security_a && PASSWORD < z_n.security_a.Count && z_n.security_a[PASSWORD] == data_ni)
			return "".PadRight(s.Length, '*');
		switch (type_c(data_ni))
		{
		case '+': case '-':
			// Commas go in every three digits left of the '.' and stop at a non-digit:
			// "-1234567.5" becomes "-1,234,567.5".
			if (!z_n.equal_b(data_ni.type2_c, 'C', 'E'))
				for (n = (-1 == s.IndexOf('.') ? s.Length : s.IndexOf('.')) - 3; 0 < n && char.IsDigit(s[n - 1]); n -= 3)
					s = s.Insert(n, ",");
			return s.PadLeft(data_ni.length0);
		case 'D': case 'E': case 'T':
			// An all-digit value of up to 17 characters is fitted into the mask and cut at its
			// last digit: "12345678" becomes "1234-56-78".
			if ("" == s.Trim("0123456789".ToCharArray()) && 17 >= s.Length)
			{
				foreach (char c in "####-##-## ##:##:##.###")
				{
					if (n >= s.Length)
						break;
					x += '#' == c ? s[n++] : c;
				}
				return x;
			}
			break;
		}
		return s;
	}

	/// <summary>display_list_v():今の一覧(SET、PASSWORD、DATAの今の件)を表示し直す</summary>
	private void display_list_v()
	{
		// Index 0 is drawn only for PASSWORD. 'N' fields and fields of length zero are skipped,
		// and the current field is drawn last with its caret.
		for (int l = "PASSWORD" == now_kind_s ? 0 : 1; l < now_a.Count; l++)
			if ('N' != ((data_l)now_a[l]).mark2_c && 0 < ((data_l)now_a[l]).length0)
				display_v(2, (data_l)now_a[l], now_kind_s);
		display_v(2);
	}

	/// <summary>display_v():文字を行,桁に色(z_n.Brush_n:'N','R','L','W'..)で</summary>
	public void display_v(string s_si, int line_ii, int column_ii, int length_ii, char color_ci)
	{
		paint_list_n.add_v(s_si, line_ii, column_ii, length_ii, z_n.font_s, z_n.Font_n, z_n.Brush_n(color_ci), z_n);
	}

	/// <summary>display_v():項目を基の行,桁(+項目のline,column)に  sw_ii:0 値なし 1 値(元の色org_Brush_n) 2 今の値(今の色Brush_n)</summary>
	public void display_v(int sw_ii, data_l data_ni, int line_ii, int column_ii)
	{
		// sw 2 uses the current brush when there is one; any other sw uses org_Brush_n.
		paint_list_n.add_v(display_s(data_ni), line_ii + data_ni.line, column_ii + data_ni.column, data_ni.length0, data_ni.font_s, data_ni.Font_n,
			2 == sw_ii && null != data_ni.Brush_n ? data_ni.Brush_n : data_ni.org_Brush_n, z_n);
	}

	/// <summary>display_v():項目をその区分の位置に(SET,PASSWORDは画面の位置、DATA,STARTは今の件line,columnから)</summary>
	public void display_v(int sw_ii, data_l data_ni, string kind_si)
	{
		if (z_n.equal_b(kind_si, "SET", "PASSWORD"))
			display_v(sw_ii, data_ni, 0, 0);
		else
			display_v(sw_ii, data_ni, line, column);
	}

	/// <summary>display_v():今の項目(now_n)と入力位置(caret_line,caret_column)</summary>
	public void display_v(int sw_ii)
	{
		bool set_b = z_n.equal_b(now_kind_s, "SET", "PASSWORD");
		// For fields where the caret moves, the width is measured up to the caret; for the others
		// it is the full text.
		int w = caret_b(now_n) ? z_n.form_length(display_s(now_n).Substring(0, Math.Min(caret_cnt, now_n.data_s.Length))) : z_n.form_length(display_s(now_n));

		display_v(sw_ii, now_n, now_kind_s);
		caret_line = (set_b ? 0 : line) + now_n.line;
		// The caret is kept inside the field. With length0 5 and width 7, it sits at offset 4.
		caret_column = (set_b ? 0 : column) + now_n.column + Math.Min(w, Math.Max(now_n.length0 - 1, 0));
	}

	/// <summary>check_b():値がCHECK1(","区切りの値)とCHECK2(listbox_b()の一覧)の内か(空は検査しない)、CHECK2は選んだ行の説明をz_n.listbox_n.comment_sに  false:err_s</summary>
	private bool check_b(data_l data_ni)
	{
		// Trailing spaces are ignored, and an empty value passes. CHECK1 is expanded by edit_b,
		// split on commas, trimmed and compared exactly.
		string s = data_ni.data_s.TrimEnd(), x = "";
		int n;

		z_n.listbox_n.comment_s = "";
		if ("" == s)
			return true;
		if ("" != data_ni.check1_s)
		{
			z_n.edit_b(ref x, data_ni.check1_s);
			if (-1 == Array.IndexOf(Array.ConvertAll(x.Split(','), t => t.Trim()), s))
			{
				z_n.err_s = "\"" + data_ni.title_s + "\"=\"" + s + "\" is not in CHECK1(" + x + ")";
				return false;
			}
		}
		if ("" != data_ni.check2_s)
		{
			if (!listbox_b(data_ni))
				return false;
			if (-1 == (n = z_n.listbox_n.data_a.IndexOf(s)))
			{
				z_n.err_s = "\"" + data_ni.title_s + "\"=\"" + s + "\" is not in CHECK2";
				return false;
			}
			z_n.listbox_n.comment_s = (string)z_n.listbox_n.comment_a[n];
		}
		return true;
	}

	/// <summary>listbox_b():項目のCHECK2の一覧をz_n.listbox_nに(SELECT..:辞書のLISTBOX、?_X?は項目の別名で1列目が値2列目が説明  他:","区切りの"値 説明")  false:SQLの誤り</summary>
	private bool listbox_b(data_l data_ni)
	{
		listbox_l l = z_n.listbox_n;
		ArrayList a = new ArrayList();
		string s = "";
		int i, n;

		l.data_n = data_ni;
		// cnt -1 makes the first Up or Down choose the first or the last value.
		l.cnt = -1;
		l.data_a.Clear();
		l.comment_a.Clear();
		if ("" != data_ni.alias_s)
			z_n.x_s = z_n.alias_s(data_ni.alias_s);
		z_n.edit_b(ref s, data_ni.check2_s);
		if (s.Trim().ToUpper().StartsWith("SELECT "))
		{
			if (0 != z_n.sql_n.sql_usr(a, s, z_n.inp_out_s))
				return false;
			// Rows are db_column_cnt wide (at least 1). Column 1 is the value and column 2 the
			// comment, and an incomplete last row is dropped.
			n = Math.Max(1, z_n.db_column_cnt);
			for (i = 0; i + n <= a.Count; i += n)
			{
				l.data_a.Add(((string)a[i]).TrimEnd());
				l.comment_a.Add(1 < n ? ((string)a[i + 1]).Trim() : "");
			}
			return true;
		}
		foreach (string x in s.Split(','))
		{
			s = x.Trim();
			// Each item is split at its first space: "A Apple, B" gives values A and B, with
			// comments "Apple" and "".
			i = s.IndexOf(' ');
			l.data_a.Add(-1 == i ? s : s.Substring(0, i));
			l.comment_a.Add(-1 == i ? "" : s.Substring(i + 1).Trim());
		}
		return true;
	}

	/// <summary>listbox_s():一覧の案内("値 説明"を" | "で)</summary>
	private string listbox_s()
	{
		string s = "";

		for (int l = 0; l < z_n.listbox_n.data_a.Count; l++)
			s += (0 == l ? "" : " | ") + (z_n.listbox_n.data_a[l] + " " + z_n.listbox_n.comment_a[l]).Trim();
		return s;
	}

	/// <summary>listbox_v():一覧の前(-1)か次(1)の値を項目へ、説明をcomment_sと案内に</summary>
	private void listbox_v(int step_ii)
	{
		listbox_l l = z_n.listbox_n;

		// After the first choice the index wraps around: with 3 items, cnt 0 and step -1, it
		// becomes (0-1+3)%3 = 2.
		l.cnt = -1 == l.cnt ? (0 < step_ii ? 0 : l.data_a.Count - 1) : (l.cnt + step_ii + l.data_a.Count) % l.data_a.Count;
		now_n.data_s = (string)l.data_a[l.cnt];
		l.comment_s = (string)l.comment_a[l.cnt];
		caret_cnt = now_n.data_s.Length;
		display_msg_v((now_n.data_s + " " + l.comment_s).Trim() + " (" + (l.cnt + 1) + "/" + l.data_a.Count + ")");
		display_v(2);
	}

	/// <summary>display_page_v():頁(page_s page_now/page_max)を3行の右に</summary>
	public void display_page_v()
	{
		if ("" != page_s)
			display_v((page_s + " " + page_now + "/" + page_max).PadLeft(16), 3, z_n.X_MAX - 15, 16, 'N');
	}
}
