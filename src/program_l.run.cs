/*
 * Runs one form of the program: it sizes the form against the desktop, runs the BEGIN section and
 * sets up input in DATA or SET mode, and writes the entered record with INSERT or UPDATE
 * statements between the STOP_BEFORE and STOP_AFTER hook sections. run_sql_b loads the query
 * result into sql0_a and sets up paging, and form_data_b copies one page of that buffer into the
 * data_a fields and draws it. The scroll methods move either a pixel-style offset or the first
 * shown record, and both then redraw. The shared fields now_kind_s, now_cnt, now_a, line and
 * column hold the current input position, which form_data_b saves and restores around its loop.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

public partial class program_l {
	
	//====================================================================
	
	private void form_high_v(int i_ii) {
		// When C_HIGH is 0 a height that fits is taken as is and vertical scrolling stays off; for
		// example, desktop 40 and request 60 clamps form_y_max to 40 and falls through to enable
		// scrolling. When C_HIGH is nonzero, form_y_max is left unchanged and scrolling is always
		// enabled.
		if (CONTROL_IX[C_HIGH] == 0) {
			if (z_n.form_y_desktop < i_ii) {
				form_y_max = z_n.form_y_desktop;
				sw_resize_b = true;
			} else {
				form_y_max = i_ii;
				sw_resize_b = true;
				
				return ;
			}
		}
		
		sw_y_scroll = 1;
	}

	/// <summary>
	/// Works like form_high_v for the width, and also keeps the full requested width in
	/// form_right_max whenever horizontal scrolling is enabled.
	/// </summary>
	private void form_width_v(int i_ii) {
		if (CONTROL_IX[C_WIDTH] == 0) {
			if (z_n.form_x_desktop < i_ii) {
				form_x_max = z_n.form_x_desktop;
				sw_resize_b = true;
			} else {
				form_x_max = i_ii;
				sw_resize_b = true;
				
				return ;
			}
		}
		
		sw_x_scroll = 1;
		
		form_right_max = i_ii;
	}
	
	private void form_display_v(int begin_ii, int end_ii, int line_ii) {
		// The loop counter i is a field of the class, not a local, so its value is changed for any
		// later reader.
		for (i = 0; form_data_a.Count > i; i++) {
			// Only items whose line lies within begin_ii..end_ii are drawn, shifted down by
			// line_ii, with their width taken from form_length.
			if ((((data_l) form_data_a[i]).line >= begin_ii) && (((data_l) form_data_a[i]).line <= end_ii)) {
				display_v(
					((data_l) form_data_a[i]).data_s,
					(line_ii + ((data_l) form_data_a[i]).line),
					((data_l) form_data_a[i]).column,
					z_n.form_length(((data_l) form_data_a[i]).data_s),
					'N'
				);
			}
		}
	}
	
	//====================================================================

	public  void begin2_v() {
		line = begin_line;

		// A failing BEGIN section aborts the whole run before any input mode is set up.
		if (section("BEGIN", BEGIN) != 0) {
			z_n.sw_err = z_n.SW_ABORT;
			now_kind_s = "BEGIN";
			display_msg_v(1);
			return ;
		}
		
		// When sw_program is zero or more and differs from the program list count, setup stops
		// here and no input mode or first key is started.
		if ((0 <= z_n.sw_program) && (z_n.sw_program != z_n.program_list_n.a.Count)) {
			return ;
		}
		
		// Programs of kind 'M' and NOT programs go straight to DATA input and snapshot it; all
		// others start in SET input at index 1, which leaves set_a[0] to be drawn once when
		// set_start is 0.
		if ((z_n.program_c == 'M') || ("NOT" == program_s)) {
			begin_data_v();
			data_save_v("DATA");
		} else {
			if (set_start == 0) {
				display_v(0, ((data_l) set_a[0]), "SET");
			}
			
			begin_set_v(1);
		}
		
		// Passes Keys.None unless C_BEGIN_ENTER is nonzero or none of the listed conditions holds,
		// in which case it passes Keys.Enter.
		main_v((CONTROL_IX[C_BEGIN_ENTER] == 0) && (("NOT" == program_s) || (z_n.program_list_n.a.Count == 1) || (set_input_end_cnt != -1)) ? Keys.None : Keys.Enter, false, 0);
	}
	
	private void begin_data_v() {
		now_kind_s = "DATA";
		now_cnt = data_start;
		
		keyboard_start_cnt = -1;
		
		now_a = data_a;
		
		line = line_offset + ((0 >= line_start) ? 0 : (line_start - 1));
		column = column_offset;
	}
	
	private void begin_set_v(int start_ii) {
		now_kind_s = "SET";
		now_cnt = start_ii;
		
		keyboard_start_cnt = -1;
		
		now_a = set_a;
		
		keyboard_cnt = set_input_start;
		line = column = 0;
		
		// Snapshots the SET fields so that data_cancel_v("SET") can restore them.
		data_save_v("SET");
	}
	
	private string update_s(string s_si) {
		string s = string.Empty;
		
		// CANCEL writes only the columns from z_update_s; the other commands write the data
		// columns (filter ' ') first, followed by program_name_data_sep_s.
		if ("CANCEL" != s_si) {
			s = sql_data_all_s(",", ' ', 1, s_si);
		}
		// For CHANGE, an empty column list means there is nothing to update, so txt_ng_same is set
		// and the empty string tells the caller not to run any SQL.
		if (("CHANGE" == s_si) && (string.Empty == s)) {
			sw_msg = z_n.txt_ng_same;
			
			return string.Empty;
		}
		
		return
			" UPDATE " +
			table_edit_s +
			" SET " +
			((("CANCEL" == s_si) ? string.Empty : s + program_name_data_sep_s) + z_n.z_update_s(s_si, string.Empty, string.Empty)) +
			" WHERE " +
			sql_data_all_s(" AND ", 'K', 1, string.Empty)
		;
	}
	
	private int program_change(int sw_ii) {
		int sw = 0;
		int i_ix;
		
		// sql_a[0] is skipped and i_ix advances only on fields whose mark1_c is ' ', so the result
		// columns must be in the same order as those fields.
		if (("INPUT" == program_s) && (sw_ii == 0)) {
			i_ix = 1;
			for (int i = 1; i < data_a.Count; i++) {
				if (' ' == ((data_l) data_a[i]).mark1_c) {
					if (!((data_l) data_a[i]).compare_save_b((string) z_n.sql_n.sql_a[i_ix++], z_n)) {
						sw_msg = z_n.txt_ng_data;

						return 1;
					}
				}
			}
		}
		
		// -1 acts as a marker that shows whether update_s set a message, which is how "no change"
		// is detected.
		sw_msg = -1;
		string cmd_s = update_s("CHANGE");
		if (sw_msg != -1) {
			// With sw_ii nonzero an unchanged record is not an error: sw stays 0 and txt_ok_3 is
			// set without running SQL.
			if (sw_ii == 0) {
				return 1;
			}
		} else {
			sw = z_n.sql_n.sql_usr(cmd_s, z_n.inp_out_s);
		}
		
		if (sw == 0) {
			sw_msg = z_n.txt_ok_3;
		} else {
			sw_msg = z_n.txt_ng_error;
		}
		
		return sw;
	}
	
	private int program_cancel() {
		int sw = 0;
		
		// Unlike change and add, the cancel update runs with usr_s instead of inp_out_s.
		sw = z_n.sql_n.sql_usr(update_s("CANCEL"), usr_s);
		
		if (sw == 0) {
			sw_msg = z_n.txt_ok_1;
		} else {
			sw_msg = z_n.txt_ng_error;
		}
		
		return sw;
	}
	
	private int program_add() {
		int sw = 0;
		string cmd_s = string.Empty;
		
		// With no existing row a full INSERT is built from key, data and z_insert columns;
		// otherwise the existing row is rewritten through update_s("ADD").
		if (z_n.db_record_cnt == 0) {
			cmd_s = "INSERT INTO " + table_edit_s + "(" + program_name_key_s + program_name_data_sep_s + program_name_data_s + "," + z_n.z_insert_name_s() + ")VALUES(" + sql_data_all_s(",", 'K', 0, string.Empty) + program_name_data_sep_s + sql_data_all_s(",", ' ', 0, string.Empty) + "," + z_n.z_insert_value_s() + ")";
		} else {
			cmd_s = update_s("ADD");
		}
		
		sw = z_n.sql_n.sql_usr(cmd_s, z_n.inp_out_s);
		
		if (sw == 0) {
			sw_msg = z_n.txt_ok_2;
		} else {
			sw_msg = z_n.txt_ng_error;
		}
		
		return sw;
	}
	
	/// <summary>
	/// Any opened transaction is tracked in sw_transaction, so COMMIT or ROLLBACK is sent only when one was
	/// opened. Both hook sections and the write run inside that transaction, so a failing
	/// STOP_AFTER also undoes the write.
	/// </summary>
	private int program_b(int sw_ii) {
		int sw = 0;
		int sw_transaction = 0;
		// data_a[0] holds the command: "1" runs program_cancel, "2" program_add, "3"
		// program_change, and any other value writes nothing.
		string cmd1_s = ((data_l) data_a[0]).data_s;
		
		z_n.err_s = string.Empty;
		
		if ((string.Empty != ((data_l) etc_a[STOP_BEFORE]).section1_s) || (string.Empty != ((data_l) etc_a[STOP_BEFORE]).section2_s)) {
			if (z_n.sql_n.sql_usr("BEGIN TRANSACTION", z_n.inp_out_s) != 0) {
				goto l_err;
			}
			
			sw_transaction = 1;
			
			if (section("STOP_BEFORE", STOP_BEFORE) != 0) {
				sw_msg = z_n.txt_ng_error;
				
				goto l_err;
			}
		}
		
		if ((string.Empty != table_s) && (string.Empty != program_name_key_s) && (CONTROL_IX[C_PROGRAM] == 0)) {
			if ((sw_transaction == 0) && z_n.sql_n.sql_usr("BEGIN TRANSACTION", z_n.inp_out_s) != 0) {
				goto l_err;
			}
			
			sw_transaction = 1;
			
			// Reads Z_CANCEL, plus the data columns for a change, into sql_a; a failing read ends
			// the run only when sw_ii is 0.
			if ((z_n.sql_n.sql_same(get_sql_select_s("Z_CANCEL" + ((("3" == cmd1_s) && (string.Empty != program_name_data_s)) ? "," + program_name_data_s : string.Empty), 1)) != 0) && (sw_ii == 0)) {
				goto l_err;
			}
			if ("2" == cmd1_s) {
				// For an add, a row that exists with an empty Z_CANCEL counts as already present
				// and is rejected with txt_ng_find.
				if ((z_n.db_record_cnt != 0) && (0 < z_n.sql_n.sql_a.Count) && (string.Empty == ((string) z_n.sql_n.sql_a[0])) && (sw_ii == 0)) {
					sw_msg = z_n.txt_ng_find;
					
					goto l_err_sql_1;
				}
			} else if (z_n.equal_b(0, z_n.db_record_cnt, z_n.sql_n.sql_a.Count)) {
				if (sw_ii == 0) {
					sw_msg = z_n.txt_ng_none;
					
					goto l_err_sql_1;
				} else if ("1" == cmd1_s) {
					cmd1_s = string.Empty;
				} else if ("3" == cmd1_s) {
					cmd1_s = "2";
				} else {
					cmd1_s = string.Empty;
				}
			} else if (string.Empty != ((string) z_n.sql_n.sql_a[0])) {
				if (sw_ii == 0) {
					sw_msg = z_n.txt_ng_1;
					
					goto l_err_sql_1;
				} else if ("1" == cmd1_s) {
					cmd1_s = string.Empty;
				} else if ("3" == cmd1_s) {
					cmd1_s = "2";
				} else {
					cmd1_s = string.Empty;
				}
			}
			
			if ("3" == cmd1_s) {
				sw = program_change(sw_ii);
			} else if ("1" == cmd1_s) {
				sw = program_cancel();
			} else if ("2" == cmd1_s) {
				sw = program_add();
			} else {
				sw = 0;
			}
			
			if (sw != 0) {
				goto l_err_sql_1;
			}
		}
		
		// The message follows the command as entered in data_a[0], not the possibly rewritten
		// cmd1_s, and it replaces the message set by program_change, program_cancel or
		// program_add.
		if ("2" == ((data_l) data_a[0]).data_s) {
			sw_msg = z_n.txt_ok_2;
		} else if ("3" == ((data_l) data_a[0]).data_s) {
			sw_msg = z_n.txt_ok_3;
		} else if ("1" == ((data_l) data_a[0]).data_s) {
			sw_msg = z_n.txt_ok_1;
		} else if ("0" == ((data_l) data_a[0]).data_s) {
			sw_msg = z_n.txt_ok_0;
		}

		if ((string.Empty != ((data_l) etc_a[STOP_AFTER]).section1_s) || (string.Empty != ((data_l) etc_a[STOP_AFTER]).section2_s)) {
			if ((sw_transaction == 0) && z_n.sql_n.sql_usr("BEGIN TRANSACTION", z_n.inp_out_s) != 0) {
				goto l_err;
			}
			
			sw_transaction = 1;

			if (section("STOP_AFTER", STOP_AFTER) != 0) {
				sw_msg = z_n.txt_ng_error;

				goto l_err;
			}
		}

		if (sw_transaction == 1) {
			if (z_n.sql_n.sql_same("COMMIT TRANSACTION") != 0) {
				sw_msg = z_n.txt_ng_error;
				
				goto l_err;
			}
		}
		
		data_to_sql0_v();

		return 0;
		
		l_err_sql_1:
		
		if (string.Empty == z_n.err_s) {
			// Takes the message text without its first character, and only when no error text was
			// already set.
			z_n.err_s = ((string) z_n.lang_a[sw_msg]).Substring(1);
		}
		
		l_err:
		
		if (sw_transaction == 1) {
			// ROLLBACK is sent only when this run opened a transaction, which also undoes any
			// STOP_BEFORE work.
			z_n.sql_n.sql_same("ROLLBACK TRANSACTION");
		}
		
		data_to_sql0_v();
		
		return 1;
	}
	
	private void data_to_sql0_v() {
		int cnt_ix = 0;
		int i;
		
		if ("INPUT" == program_s) {
			// Copies the entered fields back into the row of the current record; for example,
			// record_cnt 3 with 4 columns writes data_a[1..4] to sql0_a[8..11].
			cnt_ix = (record_cnt - 1) * sql_column_cnt_ix[0];
			
			i=1;
			while ((sql_column_cnt_ix[0] >= i) && (data_a.Count > i)) {
				sql0_a[cnt_ix] = ((data_l) data_a[i]).data_s;
				
				i++;
				cnt_ix++;
			}
		}
	}
	
	private bool run_sql_b() {
		int i;
		int i_ix = 0;
		string out_s = string.Empty;
		string s = string.Empty;
		
		where_and_s = "WHERE";
		order_by_s = "ORDER BY ";
		group_by_s = "GROUP BY ";
		
		// sql_limit_org applies to this one query only, because it is zeroed right after it is
		// used.
		z_n.sql_limit = sql_limit_org;
		sql_limit_org = 0;
		
		if (!z_n.edit_b(ref s, sql_s)) {
			z_n.sw_err = z_n.SW_ERROR;
			
			return false;
		}
		// Collapses each run of newlines into one; "A", three newlines, "B" becomes "A", newline,
		// "B", and trailing newlines end the text with a single newline.
		while (true) {
			i = s.IndexOf(Environment.NewLine, i_ix);
			if (i == -1) {
				break;
			}
			out_s += s.Substring(i_ix, i - i_ix + Environment.NewLine.Length);
			while (s.Substring(i).StartsWith(Environment.NewLine)) {
				i += Environment.NewLine.Length;
				if (i >= s.Length) {
					goto l_end;
				}
			}
			i_ix = i;
		}
		out_s += s.Substring(i_ix);
		
		l_end:
		
		sql_cnt_ix[0] = 0;
		
		// A nonzero output_record_cnt skips the query and reuses counts already given; db_cancel
		// -1 then marks that there is no cancel column for form_data_b.
		if (output_record_cnt == 0) {
			display_time_v();
			display_msg_v((string) z_n.lang_a[z_n.txt_run]);
			if (z_n.sql_n.sql_sel(sql0_a, sel_s, sel_test_s, out_s) != 0) {
				// C_ERROR_SQL picks whether a failing query aborts the run or only sets an error.
				if (CONTROL_IX[C_ERROR_SQL] == 0) {
					z_n.sw_err = z_n.SW_ABORT;
				} else {
					z_n.sw_err = z_n.SW_ERROR;
				}
			}
		} else {
			z_n.db_record_cnt = output_record_cnt;
			z_n.db_column_cnt = output_column_cnt;
			
			z_n.db_affected_cnt = 0;
			z_n.db_cancel = -1;
		}
		display_msg_v(string.Empty);
		
		if (z_n.SW_OFF != z_n.sw_err) {
			return false;
		}
		
		sql_record_cnt_ix[0] = z_n.db_record_cnt;
		sql_column_cnt_ix[0] = z_n.db_column_cnt;
		
		z_n.sql_count_123 = z_n.db_affected_cnt;
		
		page_now = 1;
		line_now = 1;
		// page_max is the number of records divided by form_max, rounded up; 25 records with
		// form_max 10 give 3 pages.
		page_max = z_n.db_record_cnt / form_max;
		
		msg_a.Clear();
		// msg_a[0] is a placeholder so that msg_a can be indexed by the 1-based record number.
		msg_a.Add(0);
		
		cancel = z_n.db_cancel;
		
		record_start_cnt = record_cnt = 1;
		if ((z_n.db_record_cnt % form_max) != 0) {
			page_max++;
		}
		
		record_down_limit = record_limit = record_max = z_n.db_record_cnt;
		// record_limit is rounded up to a full page: 25 records give 30, while 20 records give 30
		// because i is then a full form_max.
		i = form_max - (record_max % form_max);
		record_limit += i;
		
		line_cnt = column_cnt = 1;
		
		// INPUT forms without C_2 and C_MAX get one more page of blank rows for new records, and
		// sql0_a is padded with form_max times columns times 3 empty strings, for example 120 for
		// 10 rows of 4 columns.
		if (("INPUT" == program_s) && (CONTROL_IX[C_2] == 0) && (CONTROL_IX[C_MAX] == 0)) {
			record_limit += form_max;
			record_down_limit = record_limit;
			page_max++;
			
			if (1 > i) {
				record_limit++;
				page_max++;
			}
			
			i_ix = form_max * sql_column_cnt_ix[0] * 3;
			i = 0;
			while (i_ix > i) {
				sql0_a.Add(string.Empty);
				
				i++;
			}
		}
		
		if (!form_data_b(1)) {
			return false;
		}
		
		if (string.Empty == page_s) {
			page_s = "PAGE";
		}
		
		// With 3 pages of 10 rows the vertical bar gets LargeChange 10 and Maximum 29; a single
		// page uses LargeChange 1.
		y_largechange = ((2 <= page_max) ? form_max : 1);
		y_maximum = (((1 <= page_max) ? page_max : 1) * y_largechange) - 1;
		z_n.sc_n.ybar_n.Maximum = y_maximum;
		z_n.sc_n.ybar_n.LargeChange = y_largechange;
		
		return true;
	}
	
	//====================================================================

	public  void scroll_x_page_down_v() {
		scroll_x_check_v(scroll_x_offset + form_x_max + 1);
	}

	public  void scroll_x_page_up_v() {
		scroll_x_v(scroll_x_offset - form_x_max - 1);
	}

	public  void scroll_x_line_down_v() {
		scroll_x_check_v(scroll_x_offset + 1);
	}

	public  void scroll_x_line_up_v() {
		scroll_x_v(scroll_x_offset - 1);
	}
	
	public  void scroll_x_check_v(int i_ii) {
		int i;

		// Moves only while the current view does not yet reach past Maximum, and limits the target
		// so the last view stays full at Maximum minus form_x_max.
		if ((scroll_x_offset + form_x_max + 1) <= z_n.sc_n.xbar_n.Maximum) {
			i = z_n.sc_n.xbar_n.Maximum - form_x_max;
			scroll_x_v((i_ii >= i) ? i : i_ii);
		}
	}
	
	public  void scroll_x_v(int i_ii) {
		if (sw_x_scroll == 0) {
			return ;
		}
		
		if (0 > i_ii) {
			i_ii = 0;
		} else if (z_n.sc_n.xbar_n.Maximum < i_ii) {
			i_ii = z_n.sc_n.xbar_n.Maximum;
		}
		
		// Repaints only when the clamped offset actually changes.
		if (i_ii != scroll_x_offset) {
			z_n.sc_n.xbar_n.Value = scroll_x_offset = i_ii;
			
			paint_list_n.on_paint_v(z_n);
		}
	}
	
	public  void scroll_y_page_down_v(int sw_ii) {
		scroll_y_v(record_start_cnt + form_max, sw_ii);
	}
	
	public  void scroll_y_page_up_v(int sw_ii) {
		scroll_y_v(record_start_cnt - form_max, sw_ii);
	}
	
	public  void scroll_y_line_down_v(int sw_ii) {
		scroll_y_v(record_start_cnt + 1, sw_ii);
	}
	
	public  void scroll_y_line_up_v(int sw_ii) {
		scroll_y_v(record_start_cnt - 1, sw_ii);
	}
	
	public  void scroll_y_v(int i_ii, int sw_ii) {
		if ((sw_y_scroll == 0) || (z_n.sc_n.ybar_n.Maximum == 0)) {
			return ;
		}
		
		if (1 > i_ii) {
			i_ii = 1;
		}
		// i is the zero-based first record, limited so that a full LargeChange still fits; Maximum
		// 29 with LargeChange 10 allows at most i 20, which is record 21.
		int i = (i_ii - 1);
		if (0 > i) {
			i = 0;
		} else if (i > (z_n.sc_n.ybar_n.Maximum - z_n.sc_n.ybar_n.LargeChange + 1)) {
			i = (z_n.sc_n.ybar_n.Maximum - (z_n.sc_n.ybar_n.LargeChange - 1));
		}
		
		if (record_start_cnt == (i + 1)) {
			return ;
		}
		
		if ((sw_ii == 2) && ("START" == now_kind_s)) {
			main_v(Keys.Left, false, 1);
		}
		
		record_start_cnt = i + 1;
		
		// In mode 1 only the painted offset moves and the screen refreshes; for any other nonzero
		// mode the code below pages through the records.
		if (sw_y_scroll == 1) {
			z_n.sc_n.ybar_n.Value = scroll_y_offset = i;
			
			z_n.sc_n.Refresh();

			return ;
		}
		
		// A nonzero sw_ii also moves the cursor to the first field of the new top record.
		if (sw_ii != 0) {
			record_cnt = record_start_cnt;
			column_cnt = line_cnt = 1;
		}
		
		sql_cnt_ix[0] = (record_start_cnt - 1) * sql_column_cnt_ix[0];
		if (1 >= form_max) {
			page_now = record_start_cnt;
		} else {
			page_now = ((record_start_cnt - 1) / form_max) + 1;
		}
		line_now = record_start_cnt - (form_max * (page_now - 1));
		
		form_data_b(1);
		
		display_page_v();
		
		z_n.sc_n.ybar_n.Value = i;
	}

	public  bool form_data_b(int sw_ii) {
		int sw;
		int j;
		int k;
		int l;
		// m is the offset in sql0_a of the row being drawn, and n is its 1-based record number.
		int m = sql_cnt_ix[0];
		int n = (form_max * (page_now - 1)) + line_now;
		int o = -1;
		bool ret_b = false;
		
		// The current position, kind and list are saved here and restored at the end, also when
		// the SQL or color section fails, because the loop and the SQL section change them.
		string kind_s = now_kind_s;
		int cnt = now_cnt;
		int line_x = line;
		int column_x = column;
		
		// now_a is restored as this shallow copy, so after the call it is a different list object
		// that holds the same elements.
		ArrayList a = new ArrayList(now_a);

		z_n.page_sw_s = string.Empty;
		
		for (j = column = 0; column_occurs > j; j++) {
			// Rows are laid out in column_occurs blocks of line_occurs rows, stepping by
			// line_offset and column_offset.
			for (k = 0, line = line_start; line_occurs > k; k++) {
				if ("INPUT" == program_s) {
					if (sw_ii == 0) {
						o = -1;
					} else if (msg_a.Count > n) {
						o = (int) msg_a[n];
					} else if ((cancel == -1) || (m + cancel >= sql0_a.Count) || (string.Empty == ((string) sql0_a[m + cancel]))) {
						if (record_max < n) {
							o = -1;
						} else {
							o = -2;
						}
					} else {
						o = z_n.txt_mark_1;
					}
					
					display_v((0 <= o) ? ((string) z_n.lang_a[o]).Substring(1) : string.Empty, line + ((data_l) data_a[0]).line, 1 + column, 10, 'L');
					
					if (msg_a.Count <= n) {
						msg_a.Add(o);
					}
					
					display_v(string.Empty, line + ((data_l) data_a[0]).line, column + 12, 1, 'W');
				}
				
				if (("OUTPUT" == program_s) && (CONTROL_IX[C_0] != 0)) {
					display_v(string.Empty, line + ((data_l) data_a[0]).line, column + 1, 1, 'W');
				}
				
				for (l = 1; data_a.Count > l; l++) {
					w_data_n = ((data_l) data_a[l]);
					
					// A field is blanked for sw_ii 0, for columns beyond the result, for a buffer
					// that is too short, or for a row past record_max that has no mark.
					if ((sw_ii == 0) || (sql_column_cnt_ix[0] < l) || (sql0_a.Count < m + l) || ((record_max < n) && (0 > o))) {
						w_data_n.data_s = string.Empty;
						
						sw = 0;
					} else {
						w_data_n.data_s = ((string) sql0_a[m + l - 1]);
						
						sw = 1;
					}
					
					// Fields with mark2_c 'N' or zero length are filled but not drawn.
					if (('N' != w_data_n.mark2_c) && (0 != w_data_n.length0)) {
						display_v(sw, w_data_n, line, column);
					}
				}
				
				if ((sw_ii != 0) && (record_max >= n)) {
					// SQL and color sections run only for rows that hold real records, and a
					// failure returns false after the restore.
					if (section("SQL", SQL) != 0) {
						goto l_restore;
					}
					
					now_kind_s = "SQL";
					
					if (section_color() != 0) {
						goto l_restore;
					}
				}
				
				m += sql_column_cnt_ix[0];
				n++;
				
				line += line_offset;
			}
			
			column += column_offset;
		}
		ret_b = true;
		
		l_restore:
		now_kind_s = kind_s;
		now_cnt = cnt;
		
		now_a = a;
		
		line = line_x;
		column = column_x;
		
		return ret_b;
	}
	
	//====================================================================

	private bool data_set_b(ref string s_sr) {
		char c = ' ';
		
		// An input that is empty after prog_word_b counts as success with nothing to set.
		z_n.prog_word_b(ref s_sr, "\t");
		if (string.Empty == s_sr) {
			return true;
		}
		
		if (!z_n.edit_b(ref s_sr, s_sr)) {
			return false;
		}
		if (string.Empty == s_sr) {
			return true;
		}
		
		// A value that starts with '$' is replaced by the named field's value before it is
		// upper-cased.
		if (('$' == s_sr[0]) && !set_data_b(ref s_sr, ref c, s_sr)) {
			return false;
		}
		
		s_sr = s_sr.ToUpper();

		return true;
	}

	public  void data_save_v(string s_si) {
		ArrayList a = ("SET" == s_si) ? set_a : data_a;
		
		if ("DATA" == s_si) {
			for (int i = 0; data_a.Count > i; i++) {
				((data_l) a[i]).Brush_n = (Brush) (((data_l) a[i]).org_Brush_n.Clone());
			}
			
			section_color();
		}
		
		for (int i = 0; a.Count > i; i++) {
			((data_l) a[i]).data_save_s = ((data_l) a[i]).data_s;
			((data_l) a[i]).save_Brush_n = (Brush) ((data_l) a[i]).Brush_n.Clone();
		}
	}
	
	public  void data_cancel_v(string s_si) {
		ArrayList a = ("SET" == s_si) ? set_a : data_a;

		// Index 0 is skipped, so the command field keeps its current value.
		for (int i = 1; a.Count > i; i++) {
			((data_l) a[i]).data_s = ((data_l) a[i]).data_save_s;
			((data_l) a[i]).Brush_n = (Brush) ((data_l) a[i]).save_Brush_n.Clone();
			
			display_v(2, ((data_l) a[i]), now_kind_s);
		}
		
		section_color();
	}
	
	public  bool end_b() {
		if (section("END", END) != 0) {
			return false;
		}

		return true;
	}
	
	public  bool exit_b(string s_si, string cmd_si) {
		int ix = now_cnt;

		// The search starts at the current field, so only names at or after it are found; a jump
		// to the same field succeeds only for EXIT.
		if (z_n.equal_b(now_kind_s, "SET", "DATA", "START") && find_name_b(ref ix, ref now_n, s_si, now_a)) {
			if ((ix != now_cnt) || ("EXIT" == cmd_si)) {
				exit_cnt = ix;
				return true;
			}
		}
		
		z_n.err_s = cmd_si + "[" + s_si + "] Error";
		
		return false;
	}
	
	public  bool find_name_b(ref data_l data_nr, ref string kind_sr, string s_si) {
		int ix = 1;

		// data_a starts at 1 to skip the command field; the first match in the order DATA, SET,
		// WORK, TABLE wins, and kind_sr is left as "TABLE" when nothing matches.
		kind_sr = "DATA";
		if (find_name_b(ref ix, ref data_nr, s_si, data_a)) {
			return true;
		}
		
		ix = 0;
		
		kind_sr = "SET";
		if (find_name_b(ref ix, ref data_nr, s_si, set_a)) {
			return true;
		}
		
		ix = 0;

		kind_sr = "WORK";
		if (find_name_b(ref ix, ref data_nr, s_si, work_a)) {
			return true;
		}
		
		ix = 0;

		kind_sr = "TABLE";
		if (find_name_b(ref ix, ref data_nr, s_si, table_a)) {
			return true;
		}
		
		return false;
	}
	
	public  bool find_name_b(ref int i_ir, ref data_l data_nr, string s_si, ArrayList a_ai) {
		// Only the searched name is upper-cased, so stored names match only when they are already
		// upper case.
		s_si = s_si.ToUpper();
		
		while (a_ai.Count > i_ir) {
			if (((data_l) a_ai[i_ir]).name_s == s_si) {
				data_nr = (data_l) a_ai[i_ir];
				
				return true;
			}
			i_ir++;
		}
		// On a miss the index becomes -1 and the result becomes null.
		i_ir = -1;
		
		data_nr = null;
		
		return false;
	}
	
	public  int offset_x_i(int line_ii) {
		// Only lines below click_set_bottom scroll sideways, so the rows above stay fixed.
		if ((sw_x_scroll == 1) && (line_ii > click_set_bottom)) {
			return scroll_x_offset;
		}
		
		return 0;
	}
	
	public  int offset_y_i(int line_ii, int column_ii) {
		if ((sw_y_scroll == 1) && (line_ii >= scroll_y_line_top)) {
			return scroll_y_offset;
		}
		
		return 0;
	}
	
	public  bool set_data_b(ref data_l data_nr, ref string s_sr, ref char c_cr, string s_si, ArrayList a_ai) {
		for (int i = 0; a_ai.Count > i; i++) {
			// Unlike find_name_b, this compares the name exactly, and the type comes from the
			// first character of type1_s, or ' ' when type1_s is empty.
			if (((data_l) a_ai[i]).name_s == s_si) {
				data_nr = (data_l) a_ai[i];
				
				s_sr = data_nr.data_s;
				c_cr = (1 <= data_nr.type1_s.Length) ? data_nr.type1_s[0] : ' ';
				
				return true;
			}
		}
		
		data_nr = null;
		s_sr = string.Empty;
		c_cr = ' ';
		
		return false;
	}
	
	public  bool set_data_b(ref string s_sr, ref char type_cr, string s_si) {
		return set_data_b(ref s_sr, ref type_cr, s_si, 0);
	}
}
