/*
 * Compiles a line-based screen script held in z_n.program_a into section texts, DATA, SET and WORK
 * items, form lines and join state, then lays out the screen and starts either a password prompt
 * or begin2_v. fetch_b reads the script three entries at a time (index, sequence, text) in a
 * goto-driven loop. Each line has its placeholders replaced and its leading condition prefixes
 * tested, and then its command is dispatched; COPY, REPEAT and PROGRAM lines move program_cnt
 * instead of stepping it. After the last line, program_end finishes open loops, places SET items,
 * turns FORM lines into field positions, sizes the record area and paints the header. Every error
 * sets z_n.err_s and goes to abort, which adds the failing line to z_n.err2_s and returns false.
 */
using System;
using System.Windows.Forms;

public partial class program_l {
    /// <summary>
    /// Returns true when the screen is built, when the password prompt has been entered, or when a
    /// later PROGRAM section is wanted (z_n.sw_program is then set). Returns false after abort or
    /// when form_data_b fails.
    /// </summary>
    public bool fetch_b() {
        string dot_name_s = string.Empty;
        char set_c = ' ';
        char old_c = ' ';
        int or_state = 0;
        string key_mark_s = string.Empty;
        string input_mark_s = string.Empty;
        string set_title_s = string.Empty;
        int data_idx = 0;
        int set_idx;
        int pos = 0;
        int next_pos = 0;
        int title_len;
        int set_column = 1;
        int set_line = 4;
        // These four flags make the first CHECK1, CHECK2, TITLE or MESSAGE line after a definition
        // replace the value taken from that definition, and later lines append to it. data_define
        // clears them for each new DATA or SET, but not for WORK.
        int check1_flag = 0;
        int check2_flag = 0;
        int title_flag = 0;
        int message_flag = 0;
        sw_resize_b = false;
        sw_form = 0;
        sw_caret_keep = 0;
        // -1 means no repeated record part has been marked yet; a FORM0 line, or later the first
        // form line that holds a field, sets it.
        form_occurs_start = -1;
        // data_start is the first data_a index shown in static layouts; a PROGRAM=INPUT line
        // lowers it to 0 so data_a[0] is shown too.
        data_start = 1;
        set_start = 0;
        // Used by "%name+" and "%name-" prefixes to find the sign that ends the switch name.
        char[] sign_chars = new char[] {'+', '-'};
        string work_s = string.Empty;
        string program_index_s = string.Empty;
        string text_s = string.Empty;
        int i = 0;
        int j = 0;
        z_n.prog_save_s = string.Empty;
        sw_data = SW_NON;
        sw_comment = 0;
        column = 0;
        line = begin_line;
        name_start = 0;
        name2_start = 0;
        repeat_start = 0;
        repeat_max = 0;
        repeat_cnt = 0;
        repeat2_start = 0;
        repeat2_max = 0;
        repeat2_cnt = 0;
        repeat0_start = 0;
        repeat0_max = 0;
        repeat0_cnt = 0;
        program_cnt = 0;
        set_input_start = 0;
        // -1 in these counters means no such item has been seen; later code tests for -1 before
        // indexing data_a or set_a with them.
        keyboard_start_cnt = keyboard_cnt = -1;
        now_cnt = 0;
        sw_program_next = 0;
        set_input_end_cnt = data_input_end_cnt = data_key_cnt = -1;
        click_set_top = -1;
        click_set_bottom = -1;
        click_data_top = -1;
        click_data_bottom = -1;
        sw_x_scroll = 0;
        line_start = 4;
        line_occurs = 0;
        line_offset = 1;
        column_max = 0;
        column_occurs = 0;
        form_column_offset = 0;
        column_offset = 0;
        scroll_cnt_start = 0;
        // int.MaxValue stands until a layout branch below sets a real top line for scrolling.
        scroll_x_line_top = int.MaxValue;
        scroll_y_line_top = int.MaxValue;
        record_max = sw_y_scroll = 0;
        record_start_cnt = record_cnt = 1;
        sw_set_input_b = false;
        sw_set_key_input_b = false;
        page_now = 0;
        page_max = 0;
        line_now = 1;
        line_max = form_y_max = z_n.Y_MAX;
        column_max = form_x_max = form_right_max = scroll_cnt_max = z_n.X_MAX;
        program_s = string.Empty;
        w_data_dummy_s = string.Empty;
        wmi_s = string.Empty;
        code39_s = string.Empty;
        digit11_s = string.Empty;
        jan_s = string.Empty;
        full_size_s = string.Empty;
        page_s = string.Empty;
        z_n.sw_program = -1;
        // 'M' and 'T' programs start with program_no at 1 and an active kind of "NOT", so their
        // lines take effect without a PROGRAM= line; every other program ignores most commands
        // until a PROGRAM= line sets program_s.
        if (z_n.equal_b(z_n.program_c, 'M', 'T')) {
            program_no = 1;
            program_s = "NOT";
        } else {
            program_no = 0;
        }
        // A 'T' program also takes its three permission strings from the menu and opens the BEGIN
        // section, so "=" lines before any section keyword go into BEGIN.
        if ('T' == z_n.program_c) {
            job_permission_default_s = job_permission_s = sql_permission_s = z_n.menu_permission_s;
            sw_data = SW_ETC;
            section_data_n = w_data_n = (data_l) etc_a[BEGIN];
            program_s = "NOT";
        }
        // Each pass from here handles one script line. or_state is reset because "|" chains never
        // reach past the end of a line.
        next_line: ;
        or_state = 0;
        // The end test applies only while no COPY is being replayed. Text loaded for "@" copies is
        // appended after program_a_max, so during such a copy program_cnt may legitimately pass
        // that bound. A pending join is flushed before the end.
        if (0 == copy_end_a.Count && program_cnt >= z_n.program_a_max) {
            if (string.Empty != join_cmd_s) {
                join_after_v();
            }
            z_n.prog_s = seq_s = program_index_s = string.Empty;
            goto program_end;
        }
        // Each script line takes three consecutive entries: the program index (used in error
        // text), the sequence number and the line text.
        program_index_s = (string) z_n.program_a[program_cnt];
        seq_s = ((string) z_n.program_a[program_cnt + 1]).Trim();
        z_n.prog_s = ((string) z_n.program_a[program_cnt + 2]).Trim();
        // Placeholders: "$$", "$-" and "$+" use the REPEAT0 counter while it runs, otherwise the
        // REPEAT2 counter. For example, with repeat2_cnt 3, "F$$" becomes "F3", "$-" becomes 2 and
        // "$+" becomes 4. A counter of 0 leaves the placeholder text as written.
        if (repeat0_cnt != 0) {
            z_n.prog_s = z_n.prog_s.Replace("$$", string.Empty + repeat0_cnt)
                .Replace("$-", string.Empty + (
                    repeat0_cnt - 1))
                .Replace("$+", string.Empty + (
                    repeat0_cnt + 1));
        } else if (repeat2_cnt != 0) {
            z_n.prog_s = z_n.prog_s.Replace("$$", string.Empty + repeat2_cnt)
                .Replace("$-", string.Empty + (
                    repeat2_cnt - 1))
                .Replace("$+", string.Empty + (
                    repeat2_cnt + 1));
        }
        // "##", "#-" and "#+" follow the REPEAT counter in the same way. With repeat_cnt 2, "X##"
        // gives "X2", "#-" gives 1 and "#+" gives 3.
        if (repeat_cnt != 0) {
            z_n.prog_s = z_n.prog_s.Replace("##", string.Empty + repeat_cnt)
                .Replace("#-", string.Empty + (
                    repeat_cnt - 1))
                .Replace("#+", string.Empty + (
                    repeat_cnt + 1));
        }
        // "~~" becomes the menu permission, "~+" the permission followed by z_n.part_s, and "~-"
        // the part alone.
        z_n.prog_s = z_n.prog_s.Replace("~~", z_n.menu_permission_s);
        z_n.prog_s = z_n.prog_s.Replace("~+", z_n.menu_permission_s + z_n.part_s);
        z_n.prog_s = z_n.prog_s.Replace("~-", z_n.part_s);
        // z_n.prog is the read position in z_n.prog_s. The prefix and word readers below move it
        // forward, and Substring(z_n.prog) is used throughout as the rest of the line.
        z_n.prog = 0;
        data_l switch_n;
        // Each pass consumes one leading condition prefix. A true prefix continues to the next
        // one. A false prefix ends the line unless a "|" chain has already been true. or_state is
        // 0 with no chain, 1 while a "|" chain has only been false, and 2 once a "|" chain has
        // been true.
        while (true) {
            // A line starting with "*" is skipped completely, even inside a comment block.
            if (z_n.prog_left_b("*")) {
                goto line_end;
            }
            // COMMENT_BEGIN and COMMENT_END bracket a block of lines. The lines between them still
            // pass through the prefix checks, but they are dropped at the end of this loop.
            if (z_n.prog_left_b("COMMENT_BEGIN")) {
                sw_comment = 1;
                goto line_end;
            }
            if (z_n.prog_left_b("COMMENT_END")) {
                sw_comment = 0;
                goto line_end;
            }
            // Inside a comment block the "=" continuation is not taken; the line falls through the
            // remaining checks and is dropped at the sw_comment test further down.
            if (1 == sw_comment) {
            } else if (z_n.prog_left_b("=")) {
                if (string.Empty == program_s) {
                    goto line_end;
                }
                if (SW_NON == sw_data) {
                    z_n.err_s = "Not after DATA=,SET=,SQL=,START,STOP_BEFORE,STOP_AFTER,BEGIN_END,END";
                    goto abort;
                }
                section_data_n.section2_s += z_n.prog_s.Substring(z_n.prog) + Environment.NewLine;
                // In BEGIN_END mode the same line is also added to END, so both sections get
                // identical text.
                if (SW_BEGIN_END == sw_data) {
                    ((data_l) etc_a[END]).section2_s += z_n.prog_s.Substring(z_n.prog) + Environment.NewLine;
                }
                goto line_end;
            }
            // "%name+" is true when switch name is "+", and "%name-" is true when it is "-". Any
            // value other than "-", and any name missing from z_n.sw_a, counts as "+". For
            // example, if switch A holds "-", then "%A-" is true and "%A+" is false.
            if (z_n.prog_left_b("%")) {
                switch_n = null;
                i = z_n.prog_s.IndexOfAny(sign_chars, z_n.prog);
                // Aborts when no sign follows or when the sign sits right at the cursor, which
                // would leave an empty switch name.
                if (z_n.equal_b(i, -1, z_n.prog)) {
                    goto abort;
                }
                text_s = z_n.prog_s.Substring(z_n.prog, i - z_n.prog);
                if (z_n.get_name_b(ref switch_n, z_n.sw_a, text_s)) {
                    text_s = switch_n.data_s;
                    if ("-" != text_s) {
                        text_s = "+";
                    }
                } else {
                    text_s = "+";
                }
                // Moves the cursor past the sign so that a following "|" or the next prefix can be
                // read.
                z_n.prog = i + 1;
                if (z_n.prog_s[i] == text_s[0]) {
                    goto cond_true;
                }
                goto cond_false;
            }
            // A run of digits tests the REPEAT counter, zero-padded to the same width: "02" with
            // repeat_cnt 2 compares against "02". sw_check_b returns 2 for true and 1 for false;
            // any other value means no prefix was matched, and the next check is tried.
            i = z_n.prog;
            while (z_n.prog_s.Length > i && ('0' <= z_n.prog_s[i] && '9' >= z_n.prog_s[i])) {
                i++;
            }
            if (i != z_n.prog) {
                if ((i = sw_check_b(i - z_n.prog, repeat_cnt.ToString("D" + (
                    i - z_n.prog)), string.Empty)) == 2) {
                    goto cond_true;
                }
                if (i == 1) {
                    goto cond_false;
                }
            }
            // "$" plus digits does the same test against the REPEAT0 counter when that loop runs,
            // otherwise against the REPEAT2 counter.
            if (z_n.prog_left_b("$")) {
                i = z_n.prog;
                while (z_n.prog_s.Length > i && ('0' <= z_n.prog_s[i] && '9' >= z_n.prog_s[i])) {
                    i++;
                }
                if (i != z_n.prog) {
                    if (repeat0_cnt != 0) {
                        if ((i = sw_check_b(i - z_n.prog, repeat0_cnt.ToString("D" + (
                            i - z_n.prog)), string.Empty)) == 2) {
                            goto cond_true;
                        }
                    } else if ((i = sw_check_b(i - z_n.prog, repeat2_cnt.ToString("D" + (
                        i - z_n.prog)), string.Empty)) == 2) {
                        goto cond_true;
                    }
                    if (i == 1) {
                        goto cond_false;
                    }
                }
            }
            // The remaining checks pass kinds 1 to 6, 10 and 11 with the OS and database,
            // language, program kind, test mode and menu kind. The first check that returns 1 or 2
            // decides the prefix.
            if ((i = sw_check_b(1, z_n.OS_S, z_n.db_s)) == 2) {
                goto cond_true;
            }
            if (i == 1) {
                goto cond_false;
            }
            if ((i = sw_check_b(2, z_n.lang_s, string.Empty)) == 2) {
                goto cond_true;
            }
            if (i == 1) {
                goto cond_false;
            }
            if ((i = sw_check_b(3, program_s, string.Empty)) == 2) {
                goto cond_true;
            }
            if (i == 1) {
                goto cond_false;
            }
            if ((i = sw_check_b(4, z_n.test_s, string.Empty)) == 2) {
                goto cond_true;
            }
            if (i == 1) {
                goto cond_false;
            }
            if ((i = sw_check_b(5, program_s, string.Empty)) == 2) {
                goto cond_true;
            }
            if (i == 1) {
                goto cond_false;
            }
            if ((i = sw_check_b(6, program_s, string.Empty)) == 2) {
                goto cond_true;
            }
            if (i == 1) {
                goto cond_false;
            }
            if ((i = sw_check_b(10, "MENU_" + z_n.menu_kind_s, string.Empty)) == 2) {
                goto cond_true;
            }
            if (i == 1) {
                goto cond_false;
            }
            if ((i = sw_check_b(11, "MENU_" + z_n.menu_kind_s, string.Empty)) == 2) {
                goto cond_true;
            }
            if (i == 1) {
                goto cond_false;
            }
            // No prefix matched, so the command is next. The line is still dropped inside a
            // comment block, or when the last prefix was false and ended in "|" with nothing true
            // after it.
            if (1 == sw_comment || or_state == 1) {
                goto line_end;
            }
            goto command;
            // A true prefix followed by "|" marks the chain as satisfied, so later false members
            // of that chain are ignored.
            cond_true: ;
            if (z_n.prog_left_b("|")) {
                or_state = 2;
            } else {
                or_state = 0;
            }
            continue;
            // Example: "%A-|%B+X=1" with A false and B true. A sets or_state to 1, B resets it to
            // 0 and continues, and X= is dispatched. If B were false as well, the break would skip
            // the line.
            cond_false: ;
            if (z_n.prog_left_b("|")) {
                if (or_state == 0) {
                    or_state = 1;
                }
            } else {
                if (or_state != 2) {
                    break;
                }
                or_state = 0;
            }
        }
        // Reached only through the break above, when a condition failed and no "|" chain had been
        // true.
        goto line_end;
        command: ;
        // Section keywords need an active PROGRAM. They set both section_data_n and w_data_n,
        // which decides where later "=", CHECK and similar lines go. BEGIN_END is tested before
        // BEGIN, and STOP_BEFORE and STOP_AFTER before STOP, so the longer keyword is tried first.
        if (string.Empty != program_s) {
            if (z_n.prog_left_b("START")) {
                sw_data = SW_START;
                section_data_n = w_data_n = (data_l) data_a[START];
                goto line_end;
            } else if (z_n.prog_left_b("STOP_BEFORE")) {
                sw_data = SW_ETC;
                section_data_n = w_data_n = (data_l) etc_a[STOP_BEFORE];
                goto line_end;
            } else if (z_n.prog_left_b("STOP_AFTER") || z_n.prog_left_b("STOP")) {
                sw_data = SW_ETC;
                section_data_n = w_data_n = (data_l) etc_a[STOP_AFTER];
                goto line_end;
            } else if (z_n.prog_left_b("BEGIN_END")) {
                sw_data = SW_BEGIN_END;
                section_data_n = w_data_n = (data_l) etc_a[BEGIN];
                goto line_end;
            } else if (z_n.prog_left_b("BEGIN")) {
                sw_data = SW_ETC;
                section_data_n = w_data_n = (data_l) etc_a[BEGIN];
                goto line_end;
            } else if (z_n.prog_left_b("END")) {
                sw_data = SW_ETC;
                section_data_n = w_data_n = (data_l) etc_a[END];
                goto line_end;
            } else if (z_n.prog_left_b("COLOR")) {
                sw_data = SW_ETC;
                section_data_n = w_data_n = (data_l) etc_a[COLOR];
                goto line_end;
            }
        }
        // Reads the command word up to "=". When no such word exists and a PROGRAM is active,
        // control falls to the empty-command test after the switches.
        if (!z_n.prog_word_b(ref cmd_s, "=")) {
            if (string.Empty == program_s) {
                goto line_end;
            }
        } else {
            cmd_s = cmd_s.ToUpper();
            // JOIN_KEY adds a comma list of key expressions to the pending join. The total count
            // of entries may not exceed the key columns already collected in join_key_my_a from
            // the join's index.
            if ("JOIN_KEY" == cmd_s) {
                if (string.Empty == program_s) {
                    goto line_end;
                }
                if (string.Empty == join_cmd_s || "COMMA" == join_cmd_s) {
                    z_n.err_s = "\"INNER=,LEFT=,RIGHT=,FULL=\" is not found";
                    goto abort;
                }
                join_key_s += z_n.prog_s.Substring(z_n.prog).Trim();
                sx = join_key_s.Split(new char[] {','});
                if (sx.Length > join_key_my_a.Count) {
                    z_n.err_s = string.Concat("INDEX COUNT(", join_key_my_a.Count, ") OVER");
                    goto abort;
                }
                goto line_end;
            } else if ("JOIN_ON" == cmd_s || "JOIN_WHERE" == cmd_s) {
                if (string.Empty == program_s) {
                    goto line_end;
                }
                if (string.Empty == join_cmd_s || "COMMA" == join_cmd_s) {
                    z_n.err_s = "\"INNER=,LEFT=,RIGHT=,FULL=\" is not found";
                    goto abort;
                }
                join_on_s += (string.Empty == join_on_s ? string.Empty : Environment.NewLine) + z_n.prog_s.Substring(z_n.prog);
                goto line_end;
            }
            // Any other command closes a pending join, so join_after_v runs before that command
            // takes effect.
            if (string.Empty != join_cmd_s) {
                join_after_v();
            }
            switch (cmd_s) {
                // COPY=name replays the lines of a NAME= block defined earlier in this script. A
                // name starting with "@" may instead come from the database.
                case "COPY":
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref name_copy_s)) {
                        goto abort;
                    }
                    z_n.space_cut_v(ref name_copy_s);
                    if ((i = name_a.IndexOf(name_copy_s)) == -1) {
                        // An "@" name is loaded from the table only the first time it is used. Its
                        // range is cached in z_n.copy_etc_name_a, z_n.copy_etc_start_a and
                        // z_n.copy_etc_end_a, and later uses take it from there.
                        if (name_copy_s.StartsWith("@")) {
                            if ((i = z_n.copy_etc_name_a.IndexOf(name_copy_s)) == -1) {
                                // The three selected columns fill the index, sequence and text
                                // slots of each appended line, so the index is "9". The name is
                                // matched against the first 25 characters of ZZZZZZ_KEY2, the
                                // sequence is taken from characters 26 to 30 and sets the order,
                                // and single quotes in the name are doubled for the SQL literal.
                                if (0 != z_n.sql_n.sql_dbo_zzzz(
                                    "SELECT '9'," + z_n.db_n.substr_s + "(ZZZZZZ_KEY2,26,5),ZZZZZZ_ETC " + "FROM " + z_n.sql_n.m_real_dbo_zzzzzz_s() + "_ETC_TABLE " + "WHERE ZZZZZZ_KEY1='ZZZZZZ_COPY' " +
                                    "AND RTRIM(" + z_n.db_n.substr_s + "(ZZZZZZ_KEY2,1,25))='" + name_copy_s.Substring(1).Replace("'", "''") + "' " +
                                    "AND Z_CANCEL=' ' " +
                                    "ORDER BY 2")) {
                                    z_n.err_s = "REAL ZZZZZZ_ETC_TABLE(ZZZZZZ_COPY)\"" + name_copy_s.Substring(1) + "\" is program error";
                                    goto abort;
                                }
                                if (0 == z_n.sql_n.sql_a.Count) {
                                    z_n.err_s = "REAL ZZZZZZ_ETC_TABLE(ZZZZZZ_COPY)\"" + name_copy_s.Substring(1) + "\" is not found";
                                    goto abort;
                                }
                                // Start and end are positions in z_n.program_a, taken before and
                                // after the rows are appended.
                                z_n.copy_etc_name_a.Add(name_copy_s);
                                z_n.copy_etc_start_a.Add(z_n.program_a.Count);
                                for (i = 0; i < z_n.sql_n.sql_a.Count; i++) {
                                    z_n.program_a.Add(z_n.sql_n.sql_a[i]);
                                }
                                z_n.sql_n.sql_a.Clear();
                                z_n.copy_etc_end_a.Add(z_n.program_a.Count);
                                i = z_n.copy_etc_end_a.Count - 1;
                            }
                            // The range is also entered in name_a, so a later COPY of the same
                            // name is found by the first lookup.
                            name_a.Add(z_n.copy_etc_name_a[i]);
                            name_start_a.Add(z_n.copy_etc_start_a[i]);
                            name_end_a.Add(z_n.copy_etc_end_a[i]);
                            i = name_end_a.Count - 1;
                        } else {
                            z_n.err_s = "\"NAME=" + name_copy_s + "\" is not found";
                            goto abort;
                        }
                    }
                    // A block with no lines copies nothing.
                    if ((int) name_end_a[i] <= (int) name_start_a[i]) {
                        goto line_end;
                    }
                    // Pushes the return point (the line after COPY) and the block end, then jumps
                    // into the block. line_end pops both when program_cnt reaches that end, so
                    // copies can nest.
                    copy_save_a.Add(program_cnt + 3);
                    copy_end_a.Add((int) name_end_a[i]);
                    program_cnt = (int) name_start_a[i];
                    goto next_line;
                case "DICTIONARY":
                    if (string.Empty == program_s) {
                        goto line_end;
                    }
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref work_s)) {
                        goto abort;
                    }
                    if (0 != z_n.sql_n.set_dictionary(table_a, work_s)) {
                        goto abort;
                    }
                    goto line_end;
                // FORM0 leaves the switch and reaches the code after it, which records where the
                // repeated record part of the form starts before adding the line. FORM1 adds a
                // line without that mark.
                case "FORM0":
                    break;
                case "FORM1":
                    goto form_add;
                // FORM2 appends to the line that the previous FORM0 or FORM1 just added. Clearing
                // sw_form allows only one FORM2 per form line.
                case "FORM2":
                    if (string.Empty == program_s) {
                        goto line_end;
                    }
                    if (1 != sw_form) {
                        z_n.err_s = "Not after FORM0,FORM1 =";
                        goto abort;
                    }
                    form_a[form_a.Count - 1] = (string) form_a[form_a.Count - 1] + z_n.prog_s.Substring(z_n.prog);
                    sw_form = 0;
                    goto line_end;
                case "LINE":
                    if (string.Empty == program_s) {
                        goto line_end;
                    }
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref work_s)) {
                        goto abort;
                    }
                    if (!z_n.to_int_b(ref i, work_s, '0')) {
                        goto abort;
                    }
                    line_default = i;
                    goto line_end;
                // NAME= first closes any open NAME2 block and then any open NAME block, each
                // covering the lines from its start up to this line. A block with no lines is an
                // error. An empty name only closes blocks; any other name opens a new block at the
                // next line.
                case "NAME":
                    if (0 != name2_start) {
                        if (name2_start == program_cnt) {
                            z_n.err_s = "NAME=" + name2_name_s + " is Space";
                            goto abort;
                        }
                        name_a.Add(name2_name_s);
                        name_start_a.Add(name2_start);
                        name_end_a.Add(program_cnt);
                        name2_start = 0;
                    }
                    if (0 != name_start) {
                        if (name_start == program_cnt) {
                            z_n.err_s = "NAME=" + name_name_s + " is Space";
                            goto abort;
                        }
                        name_a.Add(name_name_s);
                        name_start_a.Add(name_start);
                        name_end_a.Add(program_cnt);
                        name_start = 0;
                    }
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref name_name_s)) {
                        goto abort;
                    }
                    z_n.space_cut_v(ref name_name_s);
                    if (-1 != name_a.IndexOf(name_name_s)) {
                        z_n.err_s = "Same NAME=" + name_name_s + " is found";
                        goto abort;
                    }
                    if (string.Empty != name_name_s) {
                        name_start = program_cnt + 3;
                    }
                    goto line_end;
                // NAME2 opens a second, separately closed block, so it can sit inside a NAME
                // block. It is ignored while a COPY is being replayed, and its name may not repeat
                // a closed name or the open NAME.
                case "NAME2":
                    if (0 < copy_save_a.Count) {
                        goto line_end;
                    }
                    if (0 != name2_start) {
                        if (name2_start == program_cnt) {
                            z_n.err_s = "NAME=" + name2_name_s + " is Space";
                            goto abort;
                        }
                        name_a.Add(name2_name_s);
                        name_start_a.Add(name2_start);
                        name_end_a.Add(program_cnt);
                        name2_start = 0;
                    }
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref name2_name_s)) {
                        goto abort;
                    }
                    z_n.space_cut_v(ref name2_name_s);
                    if ((-1 != name_a.IndexOf(name2_name_s)) || (string.Empty != name2_name_s && name_name_s == name2_name_s)) {
                        z_n.err_s = "Same name=" + name2_name_s + " is found";
                        goto abort;
                    }
                    if (string.Empty != name2_name_s) {
                        name2_start = program_cnt + 3;
                    }
                    goto line_end;
                // PERMISSION and JOB_PERMISSION take a 4-character value that replaces all three
                // permission strings. The 4-character length is what the name-to-title code in
                // data_define relies on.
                case "JOB_PERMISSION":
                case "PERMISSION":
                    if (string.Empty == program_s) {
                        goto line_end;
                    }
                    if ('M' == z_n.program_c) {
                        z_n.err_s = "menu not use";
                        goto abort;
                    }
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref work_s)) {
                        goto abort;
                    }
                    if (4 != work_s.Length) {
                        z_n.err_s = "JOB_PERMISSION \"" + work_s + "\"is not right(Length!=4)";
                        goto abort;
                    }
                    if (!z_n.menu_check_b("JOB_PERMISSION=", 0)) {
                        goto abort;
                    }
                    job_permission_default_s = job_permission_s = sql_permission_s = work_s;
                    goto line_end;
                // Only one PROGRAM section is compiled: the one whose ordinal equals
                // program_list_n.a.Count. With a count of 1 and program_no starting at 0, the
                // first PROGRAM line makes program_no 1 and activates. The next PROGRAM line finds
                // program_no equal to the count and ends the script with sw_program_next set.
                // Earlier sections are passed over with program_s still empty.
                case "PROGRAM":
                    if ('M' == z_n.program_c) {
                        z_n.err_s = "menu not use";
                        goto abort;
                    }
                    if (program_no == z_n.program_list_n.a.Count) {
                        sw_program_next = 1;
                        goto program_end;
                    }
                    program_no++;
                    if (z_n.program_list_n.a.Count > program_no) {
                        goto line_end;
                    }
                    job_permission_default_s = job_permission_s = sql_permission_s = z_n.menu_permission_s;
                    // The value is "kind,alias,table". An empty kind takes the menu kind, and only
                    // OUTPUT, INPUT and NOT are accepted.
                    sx = z_n.prog_s.Substring(z_n.prog).Split(new char[] {','});
                    program_s = sx[0].Trim().ToUpper();
                    if (string.Empty == program_s) {
                        program_s = z_n.menu_kind_s;
                    }
                    if (("OUTPUT" != program_s) && ("INPUT" != program_s) && ("NOT" != program_s)) {
                        z_n.err_s = "Not in['OUTPUT','INPUT','NOT']";
                        goto abort;
                    }
                    if ("INPUT" == program_s) {
                        data_start = 0;
                    }
                    sw_data = SW_ETC;
                    section_data_n = w_data_n = (data_l) etc_a[BEGIN];
                    sel_s = z_n.inp_out_s;
                    // OUTPUT sets Z_CANCEL_SELECT to "-" and Z_CANCEL_WHERE to "+"; the other
                    // kinds do the reverse. Every ZZZZZZ_SQL_ switch starts at "+" for the "%name"
                    // prefixes to test.
                    z_n.set_name_data_b(z_n.sw_a, "Z_CANCEL_SELECT", ((("OUTPUT" == program_s) ? "-" : "+")));
                    z_n.set_name_data_b(z_n.sw_a, "Z_CANCEL_WHERE", ((("OUTPUT" == program_s) ? "+" : "-")));
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_SELECT", "+");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_FROM", "+");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_LEFT", "+");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_WHERE", "+");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_GROUP", "+");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_HAVING", "+");
                    z_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_ORDER", "+");
                    // With alias and table given, the main table becomes the first join alias,
                    // with an empty partner and a "FROM table alias" clause. Its alias may not
                    // begin with "S"; the TABLE and join commands reject the same prefix.
                    if (2 < sx.Length) {
                        table_alias_s = z_n.alias_s(sx[1].Trim());
                        table_s = sx[2].Trim();
                        if (table_alias_s.StartsWith("S")) {
                            z_n.err_s = "\"" + table_alias_s + "\" is not right(S...)";
                            goto abort;
                        }
                        join_alias_my_a.Add(table_alias_s);
                        join_alias_other_a.Add(string.Empty);
                        join_a.Add("FROM " + table_s + " " + table_alias_s);
                        keep_alias_a.Add(table_alias_s);
                        keep_table_a.Add(table_s);
                        if (0 != z_n.sql_n.set_table(table_a, ("&" + table_alias_s), z_n.edit_s(table_s), usr_s)) {
                            goto abort;
                        }
                    }
                    goto line_end;
                // A REPEAT line both ends the current loop and may start a new one. While the
                // inner REPEAT2 or this REPEAT loop has counts left, control jumps back to the
                // line after its start. Only when both are spent are this line's own values read.
                case "REPEAT":
                    if (repeat2_cnt < repeat2_max) {
                        goto repeat2_next;
                    }
                    repeat2_start = repeat2_max = repeat2_cnt = 0;
                    if (repeat_cnt < repeat_max) {
                        goto repeat_next;
                    }
                    repeat_start = repeat_max = repeat_cnt = 0;
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref work_s)) {
                        goto abort;
                    }
                    z_n.space_cut_v(ref work_s);
                    // Values are "max,start"; start defaults to 1. The loop opens only when max is
                    // at least start. "REPEAT=3" runs the body with ## as 1, 2 and 3, and
                    // "REPEAT=5,4" runs it for 4 and 5.
                    sx = work_s.Split(new char[] {','});
                    i = 0;
                    j = 1;
                    if (0 < sx.Length && !compute_b(ref i, sx[0])) {
                        goto abort;
                    }
                    if (1 < sx.Length && !compute_b(ref j, sx[1])) {
                        goto abort;
                    }
                    if (i >= j) {
                        repeat_max = i;
                        repeat_cnt = j;
                        repeat_start = program_cnt + 3;
                    }
                    goto line_end;
                // REPEAT0 is the outermost loop. It closes pending REPEAT2 and REPEAT loops before
                // testing its own.
                case "REPEAT0":
                    if (repeat2_cnt < repeat2_max) {
                        goto repeat2_next;
                    }
                    repeat2_start = repeat2_max = repeat2_cnt = 0;
                    if (repeat_cnt < repeat_max) {
                        goto repeat_next;
                    }
                    repeat_start = repeat_max = repeat_cnt = 0;
                    if (repeat0_cnt < repeat0_max) {
                        goto repeat0_next;
                    }
                    repeat0_start = repeat0_max = repeat0_cnt = 0;
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref work_s)) {
                        goto abort;
                    }
                    z_n.space_cut_v(ref work_s);
                    sx = work_s.Split(new char[] {','});
                    i = 0;
                    j = 1;
                    if (0 < sx.Length && !compute_b(ref i, sx[0])) {
                        goto abort;
                    }
                    if (1 < sx.Length && !compute_b(ref j, sx[1])) {
                        goto abort;
                    }
                    if (i >= j) {
                        repeat0_max = i;
                        repeat0_cnt = j;
                        repeat0_start = program_cnt + 3;
                    }
                    goto line_end;
                // REPEAT2 is the innermost loop. It checks and closes only itself.
                case "REPEAT2":
                    if (repeat2_cnt < repeat2_max) {
                        goto repeat2_next;
                    }
                    repeat2_start = repeat2_max = repeat2_cnt = 0;
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref work_s)) {
                        goto abort;
                    }
                    z_n.space_cut_v(ref work_s);
                    sx = work_s.Split(new char[] {','});
                    i = 0;
                    j = 1;
                    if (0 < sx.Length && !compute_b(ref i, sx[0])) {
                        goto abort;
                    }
                    if (1 < sx.Length && !compute_b(ref j, sx[1])) {
                        goto abort;
                    }
                    if (i >= j) {
                        repeat2_max = i;
                        repeat2_cnt = j;
                        repeat2_start = program_cnt + 3;
                    }
                    goto line_end;
                // Join commands record the join type and then parse their value like TABLE.
                case "FULL":
                case "FULL2":
                case "LEFT":
                case "LEFT2":
                case "RIGHT":
                case "RIGHT2":
                case "INNER2":
                case "INNER":
                case "COMMA":
                    goto join_add;
                case "TABLE":
                    goto table_add;
                // MINUS=%name and PLUS=%name set a switch to "-" or "+" for later "%name"
                // prefixes. The value must hold "%" and at least one more character.
                case "MINUS":
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref work_s)) {
                        goto abort;
                    }
                    z_n.space_cut_v(ref work_s);
                    if (work_s.Length < 2 || '%' != work_s[0]) {
                        goto abort;
                    }
                    z_n.set_name_data_b(z_n.sw_a, work_s.Substring(1), "-");
                    goto line_end;
                case "PLUS":
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    if (!data_set_b(ref work_s)) {
                        goto abort;
                    }
                    z_n.space_cut_v(ref work_s);
                    if (work_s.Length < 2 || '%' != work_s[0]) {
                        goto abort;
                    }
                    z_n.set_name_data_b(z_n.sw_a, work_s.Substring(1), "+");
                    goto line_end;
                // Any other word is tried as a data command.
                default:
                    goto data_command;
            }
            // Reached only by FORM0.
            if (string.Empty == program_s) {
                goto line_end;
            }
            if (form_occurs_start == -1) {
                form_occurs_start = form_a.Count;
            }
            form_add: ;
            if (string.Empty == program_s) {
                goto line_end;
            }
            form_a.Add(z_n.prog_s.Substring(z_n.prog));
            sw_form = 1;
            goto line_end;
            // A join needs the main table from PROGRAM=kind,alias,table, because the partner alias
            // defaults to that first alias.
            join_add: ;
            if (string.Empty == program_s) {
                goto line_end;
            }
            join_cmd_s = cmd_s;
            if (string.Empty == table_alias_s) {
                z_n.err_s = "\"PROGRAM=...TABLE\" is not found";
                goto abort;
            }
            // The value is "alias,table" plus, for joins, an optional partner alias and index
            // number. Every alias must be new across all TABLE and join lines.
            table_add: ;
            if (string.Empty == program_s) {
                goto line_end;
            }
            sx = z_n.prog_s.Substring(z_n.prog).Split(new char[] {','});
            if (2 > sx.Length) {
                z_n.err_s = "\",\" is not found";
                goto abort;
            }
            work_s = z_n.alias_s(sx[0].Trim());
            if (work_s.StartsWith("S")) {
                z_n.err_s = "\"&S...\" is not right";
                goto abort;
            }
            for (i = 0; i < keep_alias_a.Count; i++) {
                if (work_s == (string)keep_alias_a[i]) {
                    z_n.err_s = "Alias name\"&" + work_s + "\" is found";
                    goto abort;
                }
            }
            keep_alias_a.Add(work_s);
            keep_table_a.Add(sx[1].Trim());
            if (z_n.sql_n.set_table(table_a, "&" + work_s, z_n.edit_s(sx[1].Trim()), usr_s) != 0) {
                goto abort;
            }
            // For a join, the partner defaults to the first (main) alias. The index defaults to
            // "0", and "*" or a COMMA join collects no keys. Any other index must be a
            // non-negative number no greater than 9.
            if (string.Empty != join_cmd_s) {
                for (i = 0; i < join_alias_my_a.Count; i++) {
                    if (work_s == (string)join_alias_my_a[i]) {
                        z_n.err_s = "Alias name \"&" + work_s + "\" is found";
                        goto abort;
                    }
                }
                join_alias_my_a.Add(work_s);
                join_table_s = sx[1].Trim();
                work_s = 2 >= sx.Length ? string.Empty : z_n.alias_s(sx[2].Trim());
                if (string.Empty == work_s) {
                    work_s = (string)join_alias_my_a[0];
                } else {
                    for (i = 0; i < join_alias_my_a.Count; i++) {
                        if (work_s == (string)join_alias_my_a[i]) {
                            break;
                        }
                    }
                    if (i == join_alias_my_a.Count) {
                        z_n.err_s = "Alias name \"&" + work_s + "\" is not found";
                        goto abort;
                    }
                }
                join_alias_other_a.Add(work_s);
                work_s = 3 >= sx.Length ? "0" : sx[3].Trim();
                if ("*" != work_s && "COMMA" != join_cmd_s) {
                    if (string.Empty == work_s) {
                        work_s = "0";
                    }
                    if (!z_n.to_int_b(ref i, work_s, '+')) {
                        z_n.err_s = "Index\"" + work_s + "\" is not right(not plus)";
                        goto abort;
                    }
                    if (9 < i) {
                        z_n.err_s = "INDEX(" + work_s + ")>9";
                        goto abort;
                    }
                    // z_n.sql_n.index_a is read as triples. Each triple whose first entry equals
                    // the index text adds its third entry to both key lists, which JOIN_KEY later
                    // counts against.
                    for (i = 0; i < z_n.sql_n.index_a.Count; i += 3) {
                        if (work_s == (string)z_n.sql_n.index_a[i]) {
                            join_key_my_a.Add(z_n.sql_n.index_a[i + 2]);
                            join_key_other_a.Add(z_n.sql_n.index_a[i + 2]);
                        }
                    }
                    if (join_key_my_a.Count == 0) {
                        z_n.err_s = "Index\"" + work_s + "\" is not found";
                        goto abort;
                    }
                }
            }
            goto line_end;
            data_command: ;
            if (string.Empty == program_s) {
                goto line_end;
            }
            switch (cmd_s) {
                // WORK items go to their own list and do not become the current section, so
                // following CHECK or TITLE lines still apply to the last DATA or SET. sw_data is
                // saved here and restored at the end of data_define.
                case "WORK":
                    sw_data_save = sw_data;
                    sw_data = SW_WORK;
                    work_a.Add(w_data_n = new data_l(z_n));
                    goto data_define;
                case "CHECK1":
                    if (!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
                        z_n.err_s = "Not after DATA= or SET=";
                        goto abort;
                    }
                    // CHECK1 and CHECK2 exclude each other: writing one clears the other, so the
                    // last kind written wins. For OUTPUT programs they are kept only in SET
                    // sections.
                    if (0 == check1_flag) {
                        check1_flag = 1;
                        section_data_n.check1_s = string.Empty;
                    }
                    if ("OUTPUT" != program_s || SW_SET == sw_data) {
                        section_data_n.check1_s += z_n.prog_s.Substring(z_n.prog);
                        section_data_n.check2_s = string.Empty;
                    }
                    goto line_end;
                case "CHECK2":
                    if (!z_n.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK)) {
                        z_n.err_s = "Not after DATA= or SET=";
                        goto abort;
                    }
                    if (0 == check2_flag) {
                        check2_flag = 1;
                        section_data_n.check2_s = string.Empty;
                    }
                    if ("OUTPUT" != program_s || SW_SET == sw_data) {
                        // CHECK2 pieces are joined with a space unless the new piece starts with a
                        // comma.
                        section_data_n.check2_s += ((z_n.prog_s.Substring(z_n.prog).StartsWith(",") || string.Empty == section_data_n.check2_s) ? string.Empty : " ") + z_n.prog_s.Substring(z_n.prog);
                        section_data_n.check1_s = string.Empty;
                    }
                    goto line_end;
                case "CLICK":
                    if (!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
                        z_n.err_s = "Not after DATA= or SET=";
                        goto abort;
                    }
                    section_data_n.click_s += z_n.prog_s.Substring(z_n.prog);
                    goto line_end;
                case "DATA":
                    sw_data = SW_DATA;
                    data_a.Add(w_data_n = section_data_n = new data_l(z_n));
                    goto data_define;
                case "SET":
                    sw_data = SW_SET;
                    set_a.Add(w_data_n = section_data_n = new data_l(z_n));
                    goto data_define;
                // Each SQL line is added to sql_s and makes the SQL entry of etc_a the current
                // section for "=" lines.
                case "SQL":
                    if ('M' == z_n.program_c) {
                        z_n.err_s = "menu not use";
                        goto abort;
                    }
                    sql_s += z_n.prog_s.Substring(z_n.prog) + Environment.NewLine;
                    sw_data = SW_ETC;
                    section_data_n = w_data_n = (data_l) etc_a[SQL];
                    goto line_end;
                case "SQL_SELECT":
                    if ('M' == z_n.program_c) {
                        z_n.err_s = "menu not use";
                        goto abort;
                    }
                    sql_select_s += ((string.Empty == sql_select_s) ? string.Empty : Environment.NewLine) + z_n.prog_s.Substring(z_n.prog);
                    goto line_end;
                // CONTROL takes a comma list of words from CONTROL_SX and marks each one in
                // CONTROL_IX. The SQL source words also pass menu_check_b and set sel_s, or
                // sel_test_s for the test word.
                case "CONTROL":
                    z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
                    z_n.prog_word_b(ref work_s, "\t");
                    sx = work_s.ToUpper().Split(new char[] {','});
                    for (i = 0; i < sx.Length; i++) {
                        if (string.Empty == sx[i].Trim()) {
                            continue;
                        }
                        j = Array.IndexOf(CONTROL_SX, sx[i].Trim());
                        if (-1 == j) {
                            z_n.err_s = "CONTROL=\"" + sx[i].Trim() + "\" is not right";
                            goto abort;
                        }
                        CONTROL_IX[j] = 1;
                        if (z_n.equal_b(j, C_SQL_DBO, C_SQL_D, C_SQL_OUT, C_SQL_O, C_SQL_LOGIN, C_SQL_TEST)) {
                            if (!z_n.menu_check_b("CONTROL=" + sx[i].Trim(), 0)) {
                                goto abort;
                            }
                            if (z_n.equal_b(j, C_SQL_DBO, C_SQL_D)) {
                                sel_s = "DBO";
                            } else if (z_n.equal_b(j, C_SQL_OUT, C_SQL_O)) {
                                sel_s = "OUT";
                            } else if (C_SQL_LOGIN == j) {
                                sel_s = "LOGIN";
                            } else if (C_SQL_TEST == j) {
                                sel_test_s = "TEST";
                            }
                        }
                    }
                    goto line_end;
                case "MESSAGE":
                    if (!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
                        z_n.err_s = "Not after DATA=,SET=";
                        goto abort;
                    }
                    if (0 == message_flag) {
                        message_flag = 1;
                        section_data_n.message_s = string.Empty;
                    }
                    section_data_n.message_s += z_n.prog_s.Substring(z_n.prog);
                    goto line_end;
                case "TITLE":
                    if (!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
                        z_n.err_s = "Not after DATA=,SET=";
                        goto abort;
                    }
                    if (0 == title_flag) {
                        title_flag = 1;
                        section_data_n.title_s = string.Empty;
                    }
                    section_data_n.title_s += z_n.prog_s.Substring(z_n.prog);
                    z_n.edit_b(ref section_data_n.title_s, section_data_n.title_s);
                    goto line_end;
                case "SELECT":
                    if (!z_n.equal_b(sw_data, SW_DATA, SW_SET)) {
                        z_n.err_s = "Not after DATA=,SET=";
                        goto abort;
                    }
                    section_data_n.select_s += (string.Empty == section_data_n.select_s ? string.Empty : Environment.NewLine) + z_n.prog_s.Substring(z_n.prog);
                    goto line_end;
                default:
                    break;
            }
        }
        // An empty command, or one starting with a NUL character, is ignored; any other unknown
        // word is an error.
        if (string.Empty == cmd_s || (0 < cmd_s.Length && 0 == cmd_s[0])) {
            goto line_end;
        }
        z_n.err_s = "COMMAND ERROR[" + cmd_s + "]";
        goto abort;
        // A definition reads "{marks,alias,filler,color}NAME{len1,len2,type1,type2}". It is
        // followed by optional {check1}{check2}{message}{dictionary check}{dictionary
        // table}{dictionary left}, then {{section}}, then the title.
        data_define: ;
        if ("WORK" != cmd_s) {
            message_flag = title_flag = check2_flag = check1_flag = 0;
        }
        z_n.edit_b(ref z_n.prog_s, z_n.prog_s);
        // Without a leading "{" the marks block is empty, and sx holds one empty string.
        if (!z_n.prog_left_b("{")) {
            sx = string.Empty.Split(new char[] {','});
        } else {
            if (!z_n.prog_word_b(ref work_s, "}")) {
                goto abort;
            }
            if (!z_n.edit_b(ref work_s, work_s)) {
                goto abort;
            }
            sx = work_s.Split(new char[] {','});
        }
        work_s = sx[0].Trim().ToUpper();
        // Each mark letter fills one slot, and a second letter for the same slot is an error. For
        // example, "K<=" gives mark1 K and mark3 "<=". "=" may follow "<" or ">", and ">" may
        // follow "<", giving "<>".
        if (0 < sx.Length && string.Empty != sx[0].Trim()) {
            for (i = 0; i < work_s.Length; i++) {
                if (z_n.equal_b(work_s[i], 'K', '*')) {
                    if (' ' == w_data_n.mark1_c) {
                        w_data_n.mark1_c = work_s[i];
                    } else {
                        goto mark_error;
                    }
                } else if (z_n.equal_b(work_s[i], 'O', 'N', '/', '!', '#')) {
                    if (' ' == w_data_n.mark2_c) {
                        w_data_n.mark2_c = work_s[i];
                        if ('O' == work_s[i]) {
                            w_data_n.org_color_v("L", z_n);
                        }
                    } else {
                        goto mark_error;
                    }
                } else if ('=' == work_s[i]) {
                    if (z_n.equal_b(w_data_n.mark3_s, string.Empty, "<", ">")) {
                        w_data_n.mark3_s += work_s[i];
                    } else {
                        goto mark_error;
                    }
                } else if ('>' == work_s[i]) {
                    if (z_n.equal_b(w_data_n.mark3_s, string.Empty, "<")) {
                        w_data_n.mark3_s += work_s[i];
                    } else {
                        goto mark_error;
                    }
                } else if (z_n.equal_b(work_s[i], '<', 'L', 'I', 'E', 'A', 'C', 'D')) {
                    if (string.Empty == w_data_n.mark3_s) {
                        w_data_n.mark3_s += work_s[i];
                    } else {
                        goto mark_error;
                    }
                } else if ('G' == work_s[i]) {
                    if (string.Empty == w_data_n.mark4_s) {
                        w_data_n.mark4_s += work_s[i];
                    } else {
                        goto mark_error;
                    }
                } else {
                    goto mark_error;
                }
            }
        }
        // A DATA key (unless mark3 is "C") or an "A" or "D" mark records this item's index in
        // order_count; the last such item wins.
        if (SW_DATA == sw_data) {
            if (('K' == w_data_n.mark1_c && "C" != w_data_n.mark3_s) || z_n.equal_b(w_data_n.mark3_s, "A", "D")) {
                order_count = data_a.Count - 1;
            }
        }
        // The optional alias, filler width and color follow the marks.
        if (1 < sx.Length && string.Empty != sx[1].Trim()) {
            w_data_n.alias_s = sx[1].Trim();
        }
        if ((2 < sx.Length) &&
            (string.Empty != sx[2].Trim()) &&
            !z_n.to_int_b(ref w_data_n.filler, sx[2].Trim(), '+')) {
            goto filler_error;
        }
        if (3 < sx.Length) {
            if (string.Empty != sx[3].Trim()) {
                w_data_n.org_color_v(sx[3].Trim(), z_n);
            }
        }
        // The name runs up to the next "{", or to the end of the line when no "{" follows.
        if (!z_n.prog_word_b(ref work_s, "{") && z_n.prog_s.Length > z_n.prog) {
            work_s = z_n.prog_s.Substring(z_n.prog);
            z_n.prog = z_n.prog_s.Length;
        }
        work_s = work_s.ToUpper();
        // These leading characters are rejected here as data names.
        if (work_s.StartsWith("_") || work_s.StartsWith("#") || work_s.StartsWith("&") || work_s.StartsWith("@") || work_s.StartsWith("!") || work_s.StartsWith("^")) {
            z_n.err_s = "Data name \"" + work_s + "\" is not right(_,#,&,@,!,^...)";
            goto abort;
        } else if (work_s.StartsWith("$")) {
            work_s = work_s.Substring(1).Trim();
            if (("NOT" == program_s && "DATA" == cmd_s) || ("DATA" != cmd_s)) {
                if (!old_data_b(ref w_dummy_n, ref w_data_n.data_s, ref old_c, work_s)) {
                    goto name_error;
                }
                data_l begin_n = (data_l) etc_a[BEGIN];
                begin_n.section1_s = begin_n.section1_s + "SET{" + work_s + "=$" + work_s + "};";
            } else {
                goto name_error;
            }
        }
        // A name already held by a DATA, SET or WORK item is an error.
        if (find_name_b(ref w_data_dummy_n, ref w_data_dummy_s, work_s)) {
            z_n.err_s = "Same data name[" + work_s + "]" + w_data_dummy_s;
            goto abort;
        }
        w_data_n.name_s = work_s;
        dot_name_s = z_n.dot_string_s(w_data_n.name_s);
        // The default title drops the permission prefix from the name. With permission "ABCD", the
        // name "ABCD_QTY" has "_" at index 4 and gives "QTY", and "ABCDQTY" gives "QTY" from index
        // 4. When the name also carries z_n.part_s, the cut moves to 6 or 7.
        if (dot_name_s.Length > 3 && dot_name_s.StartsWith(job_permission_s)) {
            i = dot_name_s.IndexOf('_');
            if (dot_name_s.Length > 5 && string.Empty != z_n.part_s && dot_name_s.StartsWith(job_permission_s + z_n.part_s)) {
                if (6 == i) {
                    i = 7;
                } else {
                    i = 6;
                }
            } else if (4 == i) {
                i = 5;
            } else {
                i = 4;
            }
            w_data_n.title_s = dot_name_s.Substring(i);
        } else {
            w_data_n.title_s = dot_name_s;
        }
        // The length block is required. Entries starting with "$" are replaced through set_data_b
        // before they are converted.
        if (!z_n.prog_word_b(ref work_s, "}")) {
            goto abort;
        }
        if (!z_n.edit_b(ref work_s, work_s)) {
            goto abort;
        }
        sx = work_s.Split(new char[] {','});
        for (i = 0; i < sx.Length; i++) {
            work_s = sx[i].Trim();
            if (string.Empty != work_s) {
                if (('$' == work_s[0]) && !set_data_b(ref sx[i], ref set_c, work_s)) {
                    goto abort;
                }
            }
        }
        if ((0 < sx.Length) && !z_n.to_int_b(ref w_data_n.length1, sx[0].Trim(), '+')) {
            goto abort;
        }
        if ((1 < sx.Length) && !z_n.to_int_b(ref w_data_n.length2, sx[1].Trim(), '+')) {
            goto abort;
        }
        // An empty type becomes " ". A type longer than one character may not contain "+", "-",
        // "D", "F", "T" or "E".
        if (2 < sx.Length) {
            w_data_n.type1_s = ((string.Empty == sx[2].Trim()) ? " " : sx[2].Trim());
            if (1 < w_data_n.type1_s.Length) {
                if (-1 != w_data_n.type1_s.IndexOf('+')) {
                    goto type1_error;
                }
                if (-1 != w_data_n.type1_s.IndexOf('-')) {
                    goto type1_error;
                }
                if (-1 != w_data_n.type1_s.IndexOf('D')) {
                    goto type1_error;
                }
                if (-1 != w_data_n.type1_s.IndexOf('F')) {
                    goto type1_error;
                }
                if (-1 != w_data_n.type1_s.IndexOf('T')) {
                    goto type1_error;
                }
                if (-1 != w_data_n.type1_s.IndexOf('E')) {
                    goto type1_error;
                }
            }
        }
        // For numeric types "+" and "-", type2 must be C, Z or E; for other types, I, L, K, X or
        // "*".
        if (3 < sx.Length) {
            work_s = sx[3].Trim();
            if (string.Empty != work_s) {
                if (z_n.equal_b(w_data_n.type1_s, "+", "-")) {
                    if (z_n.equal_b(work_s, "C", "Z", "E")) {
                        w_data_n.type2_c = work_s[0];
                    } else {
                        goto type2_error;
                    }
                } else {
                    if (z_n.equal_b(work_s, "I", "L", "K", "X", "*")) {
                        w_data_n.type2_c = work_s[0];
                    } else {
                        goto type2_error;
                    }
                }
            }
        }
        // length0 is the display width, capped at X_MAX (80) unless the mark is N. A signed field gets one
        // column for "-", one for the point, and one per 3 integer digits for separators unless
        // type2 is C or E. Type "-" with length1 9 and length2 2 gives 9+1+1+2 = 13, as in
        // "-1,234,567.89".
        w_data_n.length0 = w_data_n.length1;
        // A length of 0 leaves length0 at 0. The form or SET layout in program_end fills it in
        // later.
        if (0 != w_data_n.length0) {
            if ((w_data_n.mark2_c != 'N') && z_n.X_MAX < w_data_n.length1) {
                w_data_n.length0 = z_n.X_MAX;
            }
            switch (w_data_n.type1_s[0]) {
                case '+':
                    goto numeric_length;
                case '-':
                    break;
                // For "D", a length of 8 or 9 is widened to 10.
                case 'D':
                    if (7 < w_data_n.length0 && 10 > w_data_n.length0) {
                        w_data_n.length0 = 10;
                    }
                    goto length_done;
                // For example, a "T" field of length 12 becomes 16, length 14 becomes 19 and
                // length 20 becomes 23.
                case 'E':
                case 'T':
                    if (7 < w_data_n.length0 && 10 > w_data_n.length0) {
                        w_data_n.length0 = 10;/* date -> add '-' */
                    }
                    if (11 < w_data_n.length0 && 14 > w_data_n.length0) {
                        w_data_n.length0 = 16;/* time -> add ':' */
                    } else if (13 < w_data_n.length0 && 17 > w_data_n.length0) {
                        w_data_n.length0 = 19;/* timestamp -> add '-',':' */
                    } else if (16 < w_data_n.length0 && 23 > w_data_n.length0) {
                        w_data_n.length0 = 23;/* timestamp -> add '-',':','.',':' */
                    }
                    goto length_done;
                default:
                    goto length_done;
            }
            // The extra column holds the "-" of a signed field; then both "-" and "+" add the
            // numeric parts.
            w_data_n.length0++;
        numeric_length:
            if (0 < w_data_n.length2) {
                w_data_n.length0 += 1; /* add '.' */
            }
            if (!z_n.equal_b(w_data_n.type2_c, 'C', 'E')) {
                w_data_n.length0 += (w_data_n.length1 - 1 - w_data_n.length2) / 3; /* add ',' */
            }
            // When every digit is fractional, a leading zero is added. A "+" field with length1 2,
            // length2 2 and type2 Z gives 2 + 1 + (2 - 1 - 2) / 3, which is 3 because C# division
            // truncates toward zero, then 1 more: 4, as in "0.12".
            if (w_data_n.length1 == w_data_n.length2) {
                w_data_n.length0 += 1; /* add '0' */
            }
        }
        length_done: ;
        int save_prog;
        // Each optional "{...}" block fills the next attribute in turn. A "{{" at any of these
        // points skips the remaining blocks and starts the section text.
        if (z_n.prog_left_b("{")) {
            save_prog = z_n.prog;
            if (z_n.prog_left_b("{")) {
                goto section_begin;
            }
            z_n.prog = save_prog;
            if (!z_n.prog_word_b(ref work_s, "}")) {
                goto abort;
            }
            w_data_n.check1_s = work_s;
        }
        if (z_n.prog_left_b("{")) {
            save_prog = z_n.prog;
            if (z_n.prog_left_b("{")) {
                goto section_begin;
            }
            z_n.prog = save_prog;
            if (!z_n.prog_word_b(ref work_s, "}")) {
                goto abort;
            }
            w_data_n.check2_s = work_s;
        }
        if (z_n.prog_left_b("{")) {
            save_prog = z_n.prog;
            if (z_n.prog_left_b("{")) {
                goto section_begin;
            }
            z_n.prog = save_prog;
            if (!z_n.prog_word_b(ref work_s, "}")) {
                goto abort;
            }
            w_data_n.message_s = work_s;
        }
        if (z_n.prog_left_b("{")) {
            save_prog = z_n.prog;
            if (z_n.prog_left_b("{")) {
                goto section_begin;
            }
            z_n.prog = save_prog;
            if (!z_n.prog_word_b(ref work_s, "}")) {
                goto abort;
            }
            w_data_n.dictionary_check_s = work_s;
        }
        if (z_n.prog_left_b("{")) {
            save_prog = z_n.prog;
            if (z_n.prog_left_b("{")) {
                goto section_begin;
            }
            z_n.prog = save_prog;
            if (!z_n.prog_word_b(ref work_s, "}")) {
                goto abort;
            }
            w_data_n.dictionary_table_s = work_s;
        }
        if (z_n.prog_left_b("{")) {
            save_prog = z_n.prog;
            if (z_n.prog_left_b("{")) {
                goto section_begin;
            }
            z_n.prog = save_prog;
            if (!z_n.prog_word_b(ref work_s, "}")) {
                goto abort;
            }
            w_data_n.dictionary_left_s = work_s;
        }
        save_prog = z_n.prog;
        if (!(z_n.prog_left_b("{") && z_n.prog_left_b("{"))) {
            z_n.prog = save_prog;
            goto title_rest;
        }
        // Reads up to "}" again and again until a "}" directly follows, so the section ends at
        // "}}". The substring stops one character short of end_prog to leave out the first closing
        // brace.
        section_begin: ;
        save_prog = z_n.prog;
        int end_prog;
        do {
            if (!z_n.prog_word_b(ref work_s, "}")) {
                goto abort;
            }
            end_prog = z_n.prog;
        } while (!z_n.prog_left_b("}"));
        w_data_n.section1_s = z_n.prog_s.Substring(save_prog, end_prog - save_prog - 1).Trim();
        // Any text left on the line replaces the default title.
        title_rest: ;
        if (z_n.prog_s.Length > z_n.prog) {
            w_data_n.title_s = z_n.prog_s.Substring(z_n.prog);
        }
        // A name starting with "Z_" and given no mark1 gets "*", and "O" when mark2 is also blank.
        if (' ' == w_data_n.mark1_c && dot_name_s.StartsWith("Z_")) {
            w_data_n.mark1_c = '*';
            if (' ' == w_data_n.mark2_c) {
                w_data_n.mark2_c = 'O';
            }
        }
        // Key items (not WORK) are listed in program_name_key_s, and data_key_cnt records the last
        // DATA key. Unmarked DATA items are listed in program_name_data_s instead, and the first
        // one clears CONTROL_IX[C_3] when it holds 2.
        if (('K' == w_data_n.mark1_c) && "WORK" != cmd_s) {
            if ("DATA" == cmd_s) {
                data_key_cnt = data_a.Count - 1;
            }
            program_name_key_s += program_name_key_sep_s + dot_name_s;
            program_name_key_sep_s = ",";
        } else {
            if ((' ' == w_data_n.mark1_c && "DATA" == cmd_s) ) {
                program_name_data_s += program_name_data_sep_s + dot_name_s;
                program_name_data_sep_s = ",";
                if (CONTROL_IX[C_3] == 2) {
                    CONTROL_IX[C_3] = 0;
                }
            }
        }
        if ("DATA" == cmd_s) {
            data_name_all_s += data_name_all_sep_s + w_data_n.name_s;
            data_name_all_sep_s = ",";
        }
        // Marks " ", "/", "!" and "#" are input items. The last such DATA and SET indexes are
        // kept, so program_end can mark where input ends.
        if (z_n.equal_b(w_data_n.mark2_c, ' ', '/', '!', '#')) {
            if ("DATA" == cmd_s) {
                data_input_end_cnt = data_a.Count - 1;
            } else if ("SET" == cmd_s) {
                set_input_end_cnt = set_a.Count - 1;
            }
        }
        int brace_pos;
        int clear_flag = 0;
        int alias1 = 0;
        int alias2 = 0;
        int alias3 = 0;
        int alias4 = 0;
        // z_n.alias_s gives the alias text in z_n.x_s and reports four flags, which decide below
        // which attached checks and section text are kept.
        z_n.x_s = z_n.alias_s(ref alias1, ref alias2, ref alias3, ref alias4, w_data_n);
        string dict_table_s = string.Empty;
        string table_edit_s = string.Empty;
        string set_table_s = string.Empty;
        char set_table_c = ' ';
        // For SECTION1, SECTION2 and LISTBOX dictionaries, everything is cleared when the
        // dictionary table equals the main table or alias4 is 0. Otherwise the alias's
        // "&alias.TABLE" must name the same table.
        if (z_n.equal_b(w_data_n.dictionary_check_s, "SECTION1", "SECTION2") || w_data_n.dictionary_check_s.StartsWith("LISTBOX")) {
            z_n.edit_b(ref dict_table_s, w_data_n.dictionary_table_s);
            z_n.edit_b(ref table_edit_s, table_s);
            if (dict_table_s == table_edit_s || 0 == alias4) {
                clear_flag = 9;
                w_data_n.section1_s = string.Empty;
            } else if (set_data_b(ref set_table_s, ref set_table_c, "&" + z_n.x_s + ".TABLE")) {
                z_n.edit_b(ref table_edit_s, set_table_s);
                if (dict_table_s != table_edit_s) {
                    z_n.err_s = "(&" + z_n.x_s + ")!='" + z_n.dot_string_s(dict_table_s) + "' Table name is not equal";
                    goto abort;
                }
                if (0 != alias3 || 0 != alias1 || z_n.equal_b(w_data_n.mark2_c, 'O', 'N')) {
                    if (w_data_n.dictionary_check_s.StartsWith("LISTBOX") || z_n.equal_b(w_data_n.mark2_c, 'O', 'N')) {
                        w_data_n.section1_s = string.Empty;
                    } else if ("SECTION2" == w_data_n.dictionary_check_s && w_data_n.section1_s.StartsWith("SQL_SET{")) {
                        // Keeps "SQL_SET{" and the text from the first "}" on. "SQL_SET{A=1}X"
                        // becomes "SQL_SET{}X"; the cut needs the brace past index 7.
                        if (7 < (brace_pos = w_data_n.section1_s.IndexOf('}'))) {
                            w_data_n.section1_s = w_data_n.section1_s.Substring(0, 8) + w_data_n.section1_s.Substring(brace_pos);
                        }
                    }
                }
            }
        } else {
            if (w_data_n.check2_s.ToUpper().Trim().StartsWith("SELECT ")) {
                w_data_n.check2_s = string.Empty;
            }
            if (0 != alias2) {
                w_data_n.section1_s = w_data_n.check1_s = w_data_n.check2_s = string.Empty;
            }
        }
        // clear_flag 9 comes only from the table-match case above.
        if (9 == clear_flag) {
            w_data_n.section1_s = w_data_n.check1_s = w_data_n.check2_s = string.Empty;
        }
        // WORK borrowed sw_data at dispatch; restoring it keeps the section mode of the
        // surrounding DATA or SET.
        if ("WORK" == cmd_s) {
            sw_data = sw_data_save;
        }
// Steps to the next triple. When this reaches the end of one or more COPY blocks, each return
// point is popped in turn, so nested copies ending on the same line all unwind.
line_end: ;
        program_cnt += 3;
        while (true) {
            if (copy_end_a.Count > 0 && (int) copy_end_a[copy_end_a.Count - 1] == program_cnt) {
                program_cnt = (int)copy_save_a[copy_save_a.Count - 1];
                copy_end_a.RemoveAt(copy_end_a.Count - 1);
                copy_save_a.RemoveAt(copy_save_a.Count - 1);
            } else {
                break;
            }
        }
        goto next_line;
    // Loop restarts jump straight to the first body line, without passing line_end again.
    repeat_next: ;
        repeat_cnt++;
        program_cnt = repeat_start;
        goto next_line;
    repeat0_next: ;
        repeat0_cnt++;
        program_cnt = repeat0_start;
        goto next_line;
    repeat2_next: ;
        repeat2_cnt++;
        program_cnt = repeat2_start;
        goto next_line;
    // Error exits for data_define. Each one names the offending value and continues to abort.
    name_error: ;
        z_n.err_s = "name[" + work_s + "] error";
        goto abort;
    type1_error: ;
        z_n.err_s = "type1[" + sx[2].Trim() + "] error";
        goto abort;
    type2_error: ;
        z_n.err_s = "type2[" + sx[3].Trim() + "] error";
        goto abort;
    // i still holds the index of the rejected character in the marks text.
    mark_error: ;
        z_n.err_s = "mark[" + sx[0][i] + "] error";
        goto abort;
    // The filler error falls straight through into abort.
    filler_error: ;
        z_n.err_s = "filler[" + sx[2].Trim() + "] not numeric or < 1";
abort:
    if ("" == program_index_s) {
        z_n.err2_s = "";
    } else {
        // A non-numeric index counts as 9. That index is also what "@" copies carry, and when it
        // exceeds program_name_a the message shows "copy=@..." in place of a program name.
        try {
            i = Convert.ToInt32(program_index_s);
        } catch (Exception) {
            i = 9;
        }
        z_n.err2_s = ((z_n.program_name_a.Count <= i) ? "copy=@..." : (string)z_n.program_name_a[i]) + " [" + seq_s.PadLeft(6, '0') + "] " + z_n.prog_s;
    }
    z_n.err3_s = "";
    z_n.sw_err = z_n.SW_ABORT;
    return false;
// The end of the script also ends a running loop. Each loop still due for another pass jumps back,
// from the inner REPEAT2 outward, so a body without a closing REPEAT line still runs its full
// count.
program_end: ;
    if (repeat2_cnt < repeat2_max) {
        goto repeat2_next;
    }
    if (repeat_cnt < repeat_max) {
        goto repeat_next;
    }
    if (repeat0_cnt < repeat0_max) {
        goto repeat0_next;
    }
    // Fewer PROGRAM sections than program_list_n.a.Count were found. The last list index is passed
    // back through z_n.sw_program, and no screen is built.
    if (program_no < z_n.program_list_n.a.Count) {
        z_n.sw_program = z_n.program_list_n.a.Count - 1;
        return true;
    }
    // Places SET items left to right from set_a[1]. Each title gets "+" for a key or "*"
    // otherwise, then "#" for input or "=" for display. Hidden "N" items take no place and only
    // get a default width.
    for (i = 1; i < set_a.Count; i++) {
        w_data_n = (data_l)set_a[i];
        if (w_data_n.mark1_c == 'K' && w_data_n.mark2_c != 'O') {
            sw_set_key_input_b = true;
        }
        key_mark_s = (w_data_n.mark1_c == 'K' ? "+" : "*");
        if (z_n.equal_b(w_data_n.mark2_c, ' ', '!', '/', '#')) {
            sw_set_input_b = true;
            input_mark_s = "#";
            if (0 == set_start) {
                set_input_start = i;
            }
            set_start = 1;
        } else if (w_data_n.mark2_c == 'N') {
            if (0 == w_data_n.length0) {
                w_data_n.length0 = z_n.X_MAX;
            }
            continue;
        } else {
            input_mark_s = "=";
        }
        z_n.edit_b(ref w_data_n.title_s, w_data_n.title_s);
        set_title_s = w_data_n.title_s + key_mark_s + input_mark_s;
        title_len = z_n.form_length(set_title_s);
        // Numeric SET fields default type2 " " to Z and turn C into E.
        if (z_n.equal_b(w_data_n.type1_s, "+", "-")) {
            if (' ' == w_data_n.type2_c) {
                w_data_n.type2_c = 'Z';
            } else if ('C' == w_data_n.type2_c) {
                w_data_n.type2_c = 'E';
            }
        }
        // A zero-width field takes the rest of the current line. When less than one column would
        // remain, the width is sized as for a fresh line instead.
        if (0 == w_data_n.length0) {
            j = z_n.X_MAX - (set_column + title_len);
            if (1 > j) {
                j = z_n.X_MAX - 1 - title_len;
            }
            w_data_n.length0 = j;
            w_data_n.length1 = j;
        }
        if (-1 == click_set_top) {
            click_set_top = set_line;
        }
        // Title and field stay together on the line when they fit. Otherwise only the title is
        // tested, and the field may wrap after it. If X_MAX were 80, set_column 1 with a 10-wide
        // title and a 20-wide field fits: title at 1, field at 12, and the next item at 32.
        if ((z_n.X_MAX < set_column + title_len + ((z_n.X_MAX + 1 > title_len + w_data_n.length0) ? w_data_n.length0 : 0))) {
            set_line++;
            set_column = 1;
        }
        display_v(set_title_s, set_line, set_column, title_len, 'N');
        set_column = set_column + title_len;
        if (z_n.X_MAX < set_column + w_data_n.length0) {
            set_line++;
            set_column = 1;
        }
        if (13 < set_line) {
            z_n.err_s = "[set=]Display 10 Line over";
            goto abort;
        }
        w_data_n.line = set_line;
        // A field after a title gets one blank column. A field wrapped to column 1 starts there.
        w_data_n.column = set_column + ((1 == set_column) ? 0 : 1);
        set_column = set_column + w_data_n.length0;
        set_column = set_column + 1 + w_data_n.filler;
        click_set_bottom = set_line;
    }
    if (-1 == click_set_top) {
        click_set_bottom = click_set_top = 2;
    }
    // A blank mark2 on the last input item becomes "/" for DATA and "#" for SET.
    if (-1 != data_input_end_cnt) {
        if (((data_l)data_a[data_input_end_cnt]).mark2_c == ' ') {
            ((data_l)data_a[data_input_end_cnt]).mark2_c = '/';
        }
    }
    if (-1 != set_input_end_cnt) {
        if (((data_l)set_a[set_input_end_cnt]).mark2_c == ' ') {
            ((data_l)set_a[set_input_end_cnt]).mark2_c = '#';
        }
    }
    {
        bool first_b = true;
        int indent = 0;
        // INPUT screens indent the first field line to offset 13, and OUTPUT with C_0 to offset 2.
        if ("INPUT" == program_s) {
            indent = 13;
        } else if (("OUTPUT" == program_s) && (1 == CONTROL_IX[C_0])) {
            indent = 2;
        }
        i = j = data_idx = 0;
        for (; i < form_a.Count; i++) {
            int col = 1;
            int field_len;
            // Each run of "@" becomes a tab followed by a character whose code is the run length.
            // "Qty @@@@@ kg" becomes "Qty ", a tab, the character with code 5, then " kg".
            string form_line_s = ((string)form_a[i]).Replace('\t', ' ');
            text_s = string.Empty;
            for (pos = next_pos = 0; pos < form_line_s.Length; pos = j) {
                if ((next_pos = form_line_s.IndexOf('@', pos)) == -1) {
                    text_s += form_line_s.Substring(pos);
                    break;
                }
                for (j = next_pos; j < form_line_s.Length; j++) {
                    if (form_line_s[j] != '@') {
                        break;
                    }
                }
                text_s += form_line_s.Substring(pos, next_pos - pos) + '\t' + (char)(j - next_pos);
            }
            z_n.edit_b(ref text_s, text_s);
            pos = next_pos = 0;
            // Text between fields becomes literal entries in form_data_a with their line and
            // column. Each tab binds the next visible DATA item to col on line i.
            while (pos < text_s.Length) {
                if ((next_pos = text_s.IndexOf('\t', pos)) == -1) {
                    next_pos = text_s.Length;
                } else {
                    if (-1 == form_occurs_start) {
                        form_occurs_start = i;
                    }
                    // Only at the first field, data_a[0] is placed on this line, and the line is
                    // padded on the left so its first non-blank character lands at the indent
                    // offset.
                    if (first_b) {
                        first_b = false;
                        if (0 < indent) {
                            ((data_l)data_a[0]).line = i;
                            for (int k = 0; k < text_s.Length; k++) {
                                if (' ' != text_s[k]) {
                                    if (k < indent) {
                                        k = indent - k;
                                        text_s = string.Empty.PadRight(k, ' ') + text_s;
                                        next_pos += k;
                                    }
                                    break;
                                }
                            }
                            indent = 0;
                        }
                    }
                }
                while ((text_s.Length > pos) && ' ' == text_s[pos]) {
                    pos++;
                    col++;
                }
                if (pos < next_pos) {
                    data_l form_n = new data_l(z_n);
                    form_n.data_s = text_s.Substring(pos, next_pos - pos);
                    form_n.line = i;
                    form_n.column = col;
                    // When the literal runs right up to the field, one extra column of gap is
                    // counted.
                    if ((0 < next_pos) && (' ' != text_s[next_pos - 1])) {
                        col++;
                    }
                    col += z_n.form_length(form_n.data_s);
                    form_n.data_s = form_n.data_s.TrimEnd();
                    form_n.length0 = z_n.form_length(form_n.data_s);
                    form_n.length1 = z_n.form_length(form_n.data_s);
                    form_n.org_color_v("N", z_n);
                    if (0 < form_n.length0) {
                        form_data_a.Add(form_n);
                    }
                    if (form_x_max < col) {
                        form_width_v(col);
                    }
                }
                if (next_pos == text_s.Length) {
                    break;
                }
                // Skips hidden "N" items, starting from data_a[1]. If runs remain after the last
                // item, the rest of this form line is dropped.
                for (data_idx++; data_idx < data_a.Count && ((data_l)data_a[data_idx]).mark2_c == 'N'; data_idx++) {
                }
                if (data_idx >= data_a.Count) {
                    break;
                }
                if (0 == ((data_l)data_a[data_idx]).line) {
                    ((data_l)data_a[data_idx]).line = i;
                }
                if (0 == ((data_l)data_a[data_idx]).column) {
                    ((data_l)data_a[data_idx]).column = col;
                }
                // field_len is the "@" run length read back from the character after the tab.
                field_len = text_s[next_pos + 1];
                if (0 == ((data_l)data_a[data_idx]).length0) {
                    ((data_l)data_a[data_idx]).length0 = field_len;
                    ((data_l)data_a[data_idx]).length1 = ((data_l)data_a[data_idx]).length0;
                    // For numeric fields the run width includes sign, point and separators, so
                    // length1 shrinks. A "-" run of 10 with length2 2 gives adjust 2, then (10 - 2
                    // - 2) / 4 = 1 more, so length1 is 7, as in "-12,345.67".
                    if (z_n.equal_b(((data_l)data_a[data_idx]).type1_s[0], '+', '-')) {
                        int adjust = 0;
                        if ('-' == ((data_l)data_a[data_idx]).type1_s[0]) {
                            adjust++;
                        }
                        if (0 < ((data_l)data_a[data_idx]).length2) {
                            adjust++;
                        }
                        if (!z_n.equal_b(((data_l)data_a[data_idx]).type2_c, 'C', 'E')) {
                            adjust += (((data_l)data_a[data_idx]).length1 - adjust - ((data_l)data_a[data_idx]).length2) / 4;
                        }
                        ((data_l)data_a[data_idx]).length1 = ((data_l)data_a[data_idx]).length1 - adjust;
                    }
                }
                // Moves past the tab and length character. A field wider than its run absorbs up
                // to that many following blanks, and col gains one more when text then follows
                // directly.
                pos = next_pos + 2;
                col += ((data_l)data_a[data_idx]).length0;
                if (field_len > ((data_l)data_a[data_idx]).length0) {
                    col += field_len - ((data_l)data_a[data_idx]).length0;
                } else {
                    for (j = ((data_l)data_a[data_idx]).length0 - field_len; (0 < j && pos < text_s.Length); j--, pos++) {
                        if (' ' != text_s[pos]) {
                            break;
                        }
                    }
                    if (pos < text_s.Length && ' ' != text_s[pos]) {
                        col++;
                    }
                }
                if (form_x_max < col) {
                    form_width_v(col);
                }
            }
        }
        // Visible DATA items that got no "@" run each get a new empty form line. Only the first is
        // indented; the rest start at column 1.
        if (0 != form_a.Count) {
            for (data_idx++; data_idx < data_a.Count; data_idx++) {
                if (((data_l)data_a[data_idx]).mark2_c != 'N') {
                    if (first_b) {
                        first_b = false;
                        ((data_l)data_a[0]).line = i;
                        if (-1 == form_occurs_start) {
                            form_occurs_start = i;
                        }
                    }
                    if (0 == ((data_l)data_a[data_idx]).line) {
                        ((data_l)data_a[data_idx]).line = i;
                    }
                    if (0 == ((data_l)data_a[data_idx]).column) {
                        ((data_l)data_a[data_idx]).column = indent + 1;
                    }
                    indent = 0;
                    form_a.Add(string.Empty);
                    i++;
                }
            }
        }
        // No form lines means an automatic layout by format_l. Menus and NOT programs draw the
        // form once, unscrolled. INPUT and OUTPUT programs repeat the record part below the SET
        // area.
        if (0 == form_a.Count) {
            format_l.format(z_n);
        } else if (('M' == z_n.program_c) || ("NOT" == program_s)) {
            scroll_y_line_top = 4;
            for (i = 0; i < form_data_a.Count; i++) {
                display_v(1, (data_l)form_data_a[i], line_offset + line_start - 1, column_offset);
            }
            line_max = line_start + form_a.Count - 1;
            if (line_max > form_y_max) {
                form_high_v(line_max);
            } else {
                if (0 == CONTROL_IX[C_HIGH]) {
                    form_y_max = line_max;
                    sw_resize_b = true;
                }
            }
            for (i = data_start; i < data_a.Count; i++) {
                display_v(1, (data_l)data_a[i], line_offset + line_start - 1, column_offset);
            }
        } else {
            sw_y_scroll = 2;
            sw_resize_b = true;
            y_largechange = 1;
            y_maximum = 0;
            if (-1 == line_start) {
                line_offset = 1;
                line_start = 3;
            } else {
                // line_offset is the number of form lines in one record, counted from
                // form_occurs_start to the end.
                line_offset = form_a.Count - form_occurs_start;
                if (4 > click_set_bottom) {
                    line_start = 5;
                } else {
                    line_start = click_set_bottom + 2;
                }
                click_data_top = line_start - 1;
                if ((0 != line_offset) && ("NOT" != program_s)) {
                    // Records are as many as fit between the top separator and the screen height,
                    // limited by LINE=. If the height were 30, with click_data_top 6,
                    // form_occurs_start 1 and 2 lines per record, (30 - 6 - 1 - 1) / 2 gives 11.
                    line_occurs = ((((CONTROL_IX[C_HIGH] != 0) ? form_y_max : z_n.form_y_desktop) - click_data_top) - 1 - form_occurs_start) / line_offset;
                    if (0 != line_default && line_occurs > line_default) {
                        line_occurs = line_default;
                    }
                }
                if (0 < form_occurs_start) {
                    // Form lines before the repeated part are drawn once, just above the records.
                    form_display_v(0, (form_occurs_start - 1), line_start);
                }
                if (0 == line_occurs) {
                    line_occurs = 1;
                }
                // data_idx is reused here as the screen line where each record copy starts.
                for (data_idx = line_start, i = 0; i < line_occurs; i++) {
                    form_display_v(form_occurs_start, form_a.Count, data_idx);
                    data_idx = data_idx + line_offset;
                }
                // A row of "=" is drawn above the records and another below them. The bottom row
                // also sets form_y_max and the lower click bound.
                work_s = string.Empty.PadRight(z_n.X_MAX, '=');
                paint_list_n.add_v(
                    work_s,
                    click_data_top,
                    1,
                    z_n.X_MAX,
                    z_n.font_s,
                    z_n.Font_n,
                    z_n.Brush_nx[z_n.BACKCOLOR],
                    z_n);
                data_idx = data_idx + form_occurs_start;
                form_y_max = data_idx + 1;
                click_data_bottom = data_idx;
                paint_list_n.add_v(
                    work_s,
                    click_data_bottom,
                    1,
                    z_n.X_MAX,
                    z_n.font_s,
                    z_n.Font_n,
                    z_n.Brush_nx[z_n.BACKCOLOR],
                    z_n);
                column_occurs = 1;
            }
        }
        if (!form_data_b(0)) {
            return false;
        }
        // Paints a background for every SET field that is visible and has a width.
        for (set_idx = 1; set_a.Count > set_idx; set_idx++) {
            w_data_n = (data_l)set_a[set_idx];
            if (w_data_n.mark2_c != 'N' && ((0 != w_data_n.length0))) {
                paint_list_n.add_v(string.Empty, w_data_n.line, w_data_n.column, w_data_n.length0, w_data_n.font_s, w_data_n.Font_n, w_data_n.org_Brush_n, z_n);
            }
        }
        // form_max is the number of records on screen; INPUT uses it to size its arrays.
        form_max = line_occurs * column_occurs;
        record_limit = record_down_limit = 0;
        sql0_a.Clear();
        // For INPUT, each record gets one entry in msg_a, set to -1, and three empty strings in
        // sql0_a for each DATA item. data_a[0] becomes the one-wide "_START" item at column 12, or
        // column 1 for other kinds.
        if ("INPUT" == program_s) {
            ((data_l)data_a[0]).column = 12;
            msg_a.Clear();
            record_limit = form_max;
            if (0 == CONTROL_IX[C_2] && 0 == CONTROL_IX[C_MAX]) {
                record_down_limit = record_limit;
            }
            for (i = 0; i < form_max; i++) {
                msg_a.Add(-1);
                for (j = 0; data_a.Count > j; j++) {
                    sql0_a.Add(string.Empty);
                    sql0_a.Add(string.Empty);
                    sql0_a.Add(string.Empty);
                }
            }
        } else {
            ((data_l)data_a[0]).column = 1;
        }
        ((data_l)data_a[0]).length0 = 1;
        ((data_l)data_a[0]).length1 = 1;
        ((data_l)data_a[0]).title_s = "_START";
        // Scroll paging: the page is the visible line count, and y_maximum is rounded up to whole
        // pages minus one. With line_max 50, top 4 and form_y_max 24, the page is 21 and 47 lines
        // need 3 pages, giving 62.
        if (1 == sw_y_scroll) {
            sw_resize_b = true;
            scroll_y_line_top = 4;
            if (0 == CONTROL_IX[C_HIGH]) {
                form_y_max = z_n.form_y_desktop;
            }
            form_max = y_largechange = form_y_max - scroll_y_line_top + 1;
            y_maximum = line_max - scroll_y_line_top + 1;
            y_maximum = (y_maximum / y_largechange) + ((0 == y_maximum % y_largechange) ? 0 : 1);
            y_maximum = y_maximum * y_largechange - 1;
            scroll_cnt_start = 0;
            scroll_cnt_max = line_max - form_y_max;
        }
        if (sw_resize_b) {
            z_n.sc_n.resize_v(1);
        }
        z_n.title_bar_v();
        // Test mode shows a red "TEST" banner in place of the person name, and head_c carries that
        // color to the job or title text.
        if ("TEST" == z_n.test_s) {
            display_v("****[ TEST ]****", 1, 1, 16, 'R');
            z_n.head_c = 'R';
        } else {
            display_v(z_n.person_name_s, 1, 1, 16, 'N');
            z_n.head_c = 'N';
        }
        display_v((('M' != z_n.program_c) ? '(' + z_n.job_name_s + ')' : '[' + z_n.title_s + ']'), 1, 28, 32, z_n.head_c);
        // Applies only to the first program of a non-menu, non-'F' job when menu security is not
        // "X". A pass date that is empty or differs from the first eight characters of
        // z_n.datetime_s for now clears person_security_s, which forces the prompt below.
        if ("X" != z_n.menu_security_s && 'M' != z_n.program_c && 'F' != z_n.program_c && 1 == program_no) {
            if (string.Empty == z_n.pass_date_s || z_n.pass_date_s !=
                z_n.datetime_s(DateTime.Now, 0).Substring(0, 8)) {
                z_n.person_security_s = "";
            }
            // Shows person and password fields from z_n.security_a, clears the password, fills in
            // the person and enters main_v directly. In this path begin2_v is not called.
            if ("A" == z_n.menu_security_s || string.Empty == z_n.person_security_s || !password_b(1)) {
                column = line = 0;
                display_v((string) z_n.lang_a[z_n.txt_person], 2, 4, z_n.txt_person_cnt, 'N');
                display_v((string) z_n.lang_a[z_n.txt_password], 2, 14 + z_n.txt_person_cnt, z_n.txt_password_cnt, 'N');
                now_a = z_n.security_a;
                now_kind_s = "PASSWORD";
                now_n = (data_l) z_n.security_a[PASSWORD];
                now_n.data_s = string.Empty;
                display_v(2);
                now_cnt = PERSON;
                now_n = (data_l) now_a[now_cnt];
                now_n.data_s = z_n.person_s;
                display_v(2);
                main_v(Keys.None, false, 0);
                return true;
            }
        }
        // Without a prompt, begin2_v continues to the normal screen start.
        begin2_v();
        return true;
    }
}
}
