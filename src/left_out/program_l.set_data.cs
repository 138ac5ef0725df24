/*
 * Resolves one data expression string into its text value and a one-character type code, and
 * signals failure by returning false with a message in z_n.err_s. set_data_b first handles an
 * empty string, a quoted literal, an optional [start;end] slice suffix and a number or 0x
 * character code. It then runs a single-pass loop that tries fixed underscore items, patterned
 * underscore forms, prefixed names (^, @, &, $, #, !) and finally the list-taking set_data_b
 * overload over data_a, set_a and work_a. The loop records its outcome in end_t, and a closing
 * switch turns that into the value and type; the slice and any @PROPERTY suffix are then applied
 * to that result. Several items read and update instance fields such as where_and_s, order_by_s
 * and group_by_s, so numbered items like _WHERE1 and _WHERE2 must be resolved in order.
 */
using System;

public partial class program_l
{
    /// <summary>
    /// Returns true with the value in s_sr and a type code in type_cr, or false with z_n.err_s set.
    /// The type code is '-' for numbers, '+' for counts and lengths, and otherwise ' ' or the first
    /// letter of the item's type1_s. s_si is the expression; sw_ii equal to 1 makes an unfound
    /// #Name an error instead of an empty value.
    /// </summary>
    public bool set_data_b(ref string s_sr, ref char type_cr,
      string s_si, int sw_ii)
    {
        // Shared cursor. It is a position in s_si while the bracket suffix is parsed, then the
        // number parsed out of item names, and a position in s0 while a condition item is parsed.
        int ix = 0;
        // Slice bounds from the [..] suffix. x1_i stays -1 when there is no suffix, which the end
        // of the method uses to skip z_n.set_unicode_s; x2_i stays -1 when only one bound is
        // given.
        int x1_i = -1, x2_i = -1;
        // Becomes 0 when the bounds are separated by two semicolons, as in "NAME[2;;3]", and is
        // passed to z_n.set_unicode_s as its last argument.
        int sw_not_i = 1;
        string s2_t = string.Empty;
        string s3_t = string.Empty;
        string s4_t = string.Empty;
        string s0;
        char c0 = ' ';
        // Set only after a bracket suffix parses, and then suppresses the number and hex checks.
        bool sw_unicode_b = false;
        // Cleared by the default branch of the item switch, and by _NAME, so that the loop goes on
        // to the patterned underscore forms.
        bool sw_case_b = true;
        // Outcome label read by the switch after the loop. "OVER" reports not found, "Data" copies
        // value and type from data_n, and "Integer" sets type '+'. "Set", the default, keeps s4_t
        // as built. "Next" matches no case and leaves s4_t and data_n as the lookup set them.
        string end_t = "Set";

        // Outputs are reset first, so every early return leaves a blank type and, apart from the
        // literal and number returns, an empty value.
        type_cr = ' ';
        s_sr = string.Empty;
        // Starts as an empty object rather than null. The property checks after the loop therefore
        // fail only when the closing switch nulls it for "Integer" or "Set".
        data_l data_n = new data_l();
        // 0 means no column split, 1 asks for the text after the last '.', and -9 (from the C
        // letter) drops the column part entirely.
        int dot_pos = 0;
        // A value of "?" makes the condition form resolve the right-hand name to a value through
        // z_n.sql_data_s; mark_s carries the LIKE letter into that call.
        string value_mode_s = string.Empty;
        string op_s = string.Empty;
        string mark_s = string.Empty;
        string op2_s = string.Empty;

        // NULL
        if (string.Empty == s_si) // NULL
        {
            s_sr = string.Empty;

            return true;
        }

        // STRING
        else if (1 < s_si.Length && '\'' == s_si[0] &&
          '\'' == s_si[s_si.Length - 1]) // STRING
        {
            // Strips the outer quotes and turns each doubled quote back into one, so 'it''s'
            // yields it's; the type code stays blank.
            s_sr = s_si.Substring(1, s_si.Length - 2).Replace("''", "'");

            return true;
        }

        // Upper-cased, trimmed working copy used for every name comparison below. s_si itself is
        // still used for the number tests and the error messages.
        s0 = s_si.ToUpper().Trim();
        // Position 0 is excluded, so only a '[' that follows some text starts a slice suffix.
        if (0 < (ix = s_si.IndexOf('['))) // Unicode?
        {
            // For "NAME[2;3]" the name becomes "NAME" and ix points just past the bracket.
            s0 = s_si.Substring(0, ix).Trim().ToUpper();
            ix++;
            // A bracket preceded only by spaces is not a slice: the whole text is used as the name
            // and ix is reset.
            if (string.Empty == s0) // Not Name
            {
                s0 = s_si.ToUpper().Trim();
                ix = 0;
            }
            else // Unicode?
            {
                // Reads the first bound text into s2_t. c0 receives the character that ended it,
                // and ';' means a second bound follows.
                if (!z_n.word_b(ref s2_t, ref ix, ref c0, s_si,
                  ";]", 1))
                {
                    return false;
                }

                // Only after a ';' can a second ';' appear, which switches sw_not_i to 0.
                if (';' == c0) // 2 Unicode?
                {
                    // Skips whitespace and control characters (code at most a space) after the
                    // first ';' before looking for a second one.
                    while (true) // SPACE
                    {
                        if (s_si.Length > ix && ' ' >= s_si[ix])
                        {
                            ix++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (s_si.Length > ix && ';' == s_si[ix])
                    {
                        sw_not_i = 0;
                        ix++;
                    }
                }

                // The bound text is evaluated by compute_b, so it may be an expression rather than
                // only a literal number.
                if (!compute_b(ref x1_i, s2_t))
                {
                    return false;
                }
                // A first bound of zero is rejected with its own message; any other value goes on
                // to z_n.set_unicode_s.
                if (0 == x1_i)
                {
                    z_n.err_s = "\"(" + s2_t + ")=0\" is not right(Zero,Position)";
                    return false;
                }
                // The second bound is read up to the closing ']' only when the first ended at ';'.
                // With "[2]", x2_i stays -1.
                if (';' == c0 && !z_n.word_b(ref s2_t, ref ix, ref c0,
                  s_si, "]", 1))
                {
                    return false;
                }
                if (';' == c0 && !compute_b(ref x2_i, s2_t))
                {
                    return false;
                }
                sw_unicode_b = true;
            }
        }

        // NUMBER
        if (!sw_unicode_b) // Not Unicode
        {
            // Decimal is tried before double, and either way the result is s_si as written,
            // untrimmed and not upper-cased, with type '-'.
            decimal d0 = 0; double d1 = 0; int i0 = 0;
            if (z_n.to_decimal_b(ref d0, s_si, '-', 0)) // Decimal?
            {
                s_sr = s_si;
                type_cr = '-';

                return true;
            }
            else if (z_n.to_double_b(ref d1, s_si, 0)) // Double?
            {
                s_sr = s_si;
                type_cr = '-';

                return true;
            }
            s4_t = s_si.ToUpper();
            // Accepts 0x plus one to four hex digits, so the value always fits in a char. For
            // "0x41", i0 = 4*16 + 1 = 65 and the result is the single character with code 65. A
            // non-hex digit leaves the text to the name rules below.
            if (s4_t.StartsWith("0X") && 3 <= s4_t.Length && 6 >= s4_t.Length)
            {
                bool sw_hex_b = true;
                for (ix = 2; s4_t.Length > ix; ix++)
                {
                    if (-1 == z_n.hex(s4_t[ix]))
                    {
                        sw_hex_b = false;
                        break;
                    }
                    i0 = i0 * 16 + z_n.hex(s4_t[ix]);
                }
                if (sw_hex_b)
                {
                    // The type code stays blank for a character produced this way.
                    s_sr = Convert.ToString((char)i0);

                    return true;
                }
            }
        }

        // Property name
        if (2 < s0.Length && -1 != (ix = s0.IndexOf('@', 1)))
        {
            s3_t = s0.Substring(ix).ToUpper();
            s0 = s0.Substring(0, ix).ToUpper();
        }

        // Runs once. Each rule ends with break, so the first rule that matches decides end_t, and
        // control reaches the closing switch unless a rule returns false.
        while (true) // single loop
        {
            // Item '_'
            if (s0.StartsWith("_")) // Item
            {
                // Fixed item names mapped straight to a value. Cases that only set s4_t leave
                // end_t as "Set"; the count-like ones switch it to "Integer" so the type becomes
                // '+'.
                switch (s0)
                {
                    //////// EMPTY ////////
                    // _
                    case "_": s4_t = " "; break;
                    // _A
                    case "_A": s4_t = "@"; break;
                    // _ARG
                    case "_ARG": s4_t = arg_s; break;
                    // _C
                    case "_C": s4_t = z_n.db_n.c_s; break;
                    // _CGI_INFO
                    case "_CGI_INFO": s4_t = z_n.cgi_info_s; break;
                    // _CGI_INFO_BEGIN
                    case "_CGI_INFO_BEGIN": s4_t = z_n.cgi_info_begin_s; break;
                    // _CGI_INFO_JOB
                    case "_CGI_INFO_JOB": s4_t = z_n.cgi_info_job_s; break;
                    // _CGI_INFO_END
                    case "_CGI_INFO_END": s4_t = z_n.cgi_info_end_s; break;
                    // _CHECK1_TYPE
                    case "_CHECK1_TYPE": s4_t = z_n.db_n.CHECK1_TYPE_S; break;
                    // _CHECK2_TYPE1
                    case "_CHECK2_TYPE1":
                        // Joins the five type names in this order, with commas and no spaces.
                        s4_t = z_n.CHECK2_TYPE1_CHAR_S +
                          "," + z_n.CHECK2_TYPE1_NCHAR_S +
                          "," + z_n.CHECK2_TYPE1_DECIMAL_S +
                          "," + z_n.CHECK2_TYPE1_DATETIME_S +
                          "," + z_n.CHECK2_TYPE1_FLOAT_S;
                        break;
                    // _CHECK2_TYPE1_CHAR
                    case "_CHECK2_TYPE1_CHAR": s4_t = z_n.CHECK2_TYPE1_CHAR_S; break;
                    // _CHECK2_TYPE1_NCHAR
                    case "_CHECK2_TYPE1_NCHAR": s4_t = z_n.CHECK2_TYPE1_NCHAR_S; break;
                    // _CHECK2_TYPE1_DECIMAL
                    case "_CHECK2_TYPE1_DECIMAL": s4_t = z_n.CHECK2_TYPE1_DECIMAL_S; break;
                    // _CHECK2_TYPE1_FLOAT
                    case "_CHECK2_TYPE1_FLOAT": s4_t = z_n.CHECK2_TYPE1_FLOAT_S; break;
                    // _CHECK2_TYPE1_DATETIME
                    case "_CHECK2_TYPE1_DATETIME": s4_t = z_n.CHECK2_TYPE1_DATETIME_S; break;
                    // _CHECK2_TYPE1_INT
                    case "_CHECK2_TYPE1_INT": s4_t = z_n.CHECK2_TYPE1_INT_S; break;
                    // _CHECK2_TYPE2_CHAR
                    case "_CHECK2_TYPE2_CHAR": s4_t = z_n.CHECK2_TYPE2_CHAR_S; break;
                    // _CHECK2_TYPE2_NCHAR
                    case "_CHECK2_TYPE2_NCHAR": s4_t = z_n.CHECK2_TYPE2_NCHAR_S; break;
                    // _CHECK2_TYPE2_DECIMAL
                    case "_CHECK2_TYPE2_DECIMAL": s4_t = z_n.CHECK2_TYPE2_DECIMAL_S; break;
                    // _CL
                    case "_CL": s4_t = z_n.db_n.cl_s; break;
                    // _CODE
                    case "_CODE": s4_t = code_s; break;
                    // _CODE39
                    case "_CODE39": s4_t = code39_s; break;
                    // _COMPUTER
                    case "_COMPUTER": s4_t = Environment.MachineName.ToUpper().Replace('-', '_'); break;
                    // _COMPUTER_NAME
                    case "_COMPUTER_NAME": s4_t = Environment.MachineName.ToUpper(); break;
                    // _COUNTER
                    case "_COUNTER":
                        // Reads entry 0 of z_n.common_a and copies its type letter. The "Set"
                        // outcome then keeps that type code instead of clearing it.
                        s4_t = ((data_l)z_n.common_a[0]).data_s;
                        type_cr = ((data_l)z_n.common_a[0]).type1_s[0];
                        break;
                    // _CR
                    case "_CR": s4_t = z_n.db_n.cr_s; break;
                    // _D
                    case "_D": s4_t = z_n.db_n.d_s; break;
                    // _DATA
                    case "_DATA":
                        // now_n becomes the source for the "Data" outcome only when now_kind_b
                        // succeeds; otherwise the item is reported as not found.
                        if (now_kind_b()) { data_n = now_n; end_t = "Data"; } else { end_t = "OVER"; }
                        break;
                    // _DATA_COUNT
                    case "_DATA_COUNT": s4_t = string.Empty + (data_a.Count - 1); end_t = "Integer"; break;
                    // _DATA_ALL
                    case "_DATA_ALL": s4_t = data_name_all_s; break;
                    // _DATE
                    case "_DATE": s4_t = date_s; break;
                    // _DATE_GOOD
                    case "_DATE_GOOD": s4_t = date_good_s; break;
                    // _DATETIME
                    case "_DATETIME": s4_t = datetime_s; break;
                    // _DATETIME_GOOD
                    case "_DATETIME_GOOD": s4_t = datetime_good_s; break;
                    // _DIGIT11
                    case "_DIGIT11": s4_t = digit11_s; break;
                    // _DB
                    case "_DB": s4_t = z_n.db_s; break;
                    // _DB_ERROR
                    case "_DB_ERROR": s4_t = z_n.db_error_s; break;
                    // _DB_I_ERROR
                    case "_DB_I_ERROR": s4_t = z_n.db_i_error_s; break;
                    // _DB_SOFT
                    case "_DB_SOFT": s4_t = z_n.db_soft_s; break;
                    // _DRIVES
                    case "_DRIVES":
                        s4_t = string.Empty;
                        // Collects the first character of each drive root, so roots C:\ and D:\
                        // give "CD".
                        foreach (string d in Environment.GetLogicalDrives())
                        {
                            s4_t += d[0];
                        }
                        break;
                    // _E
                    case "_E": s4_t = z_n.db_n.e_s; break;
                    // _EC
                    case "_EC": s4_t = z_n.db_n.ec_s; break;
                    // _EDIT
                    case "_EDIT": s4_t = edit_s; break;
                    // _EDIT_ERROR
                    case "_EDIT_ERROR": s4_t = edit_error_s; break;
                    // _ENVIRONMENT
                    case "_ENVIRONMENT": s4_t = environment_s; break;
                    // _ERROR
                    case "_ERROR": s4_t = z_n.err_s; break;
                    // _EXE_NAME
                    case "_EXE_NAME": s4_t = z_n.exe_name_s; break;
                    // _EXE_OPTION
                    case "_EXE_OPTION": s4_t = z_n.exe_option_s; break;
                    // _EXE_PARAM
                    case "_EXE_PARAM": s4_t = z_n.exe_param_s; break;
                    // _EXE_PATH
                    case "_EXE_PATH": s4_t = z_n.exe_path_s; break;
                    // _FIND_CHAR
                    case "_FIND_CHAR": s4_t = find_char_s; end_t = "Integer"; break;
                    // _FIND_CHAR_NOT
                    case "_FIND_CHAR_NOT": s4_t = find_char_not_s; end_t = "Integer"; break;
                    // _FIND_CHAR_LAST
                    case "_FIND_CHAR_LAST": s4_t = find_char_last_s; end_t = "Integer"; break;
                    // _FIND_CHAR_LAST_NOT
                    case "_FIND_CHAR_LAST_NOT": s4_t = find_char_last_not_s; end_t = "Integer"; break;
                    // _FIND_STRING
                    case "_FIND_STRING": s4_t = find_string_s; end_t = "Integer"; break;
                    // _FIND_STRING_NOT
                    case "_FIND_STRING_NOT": s4_t = find_string_not_s; end_t = "Integer"; break;
                    // _FIND_STRING_LAST
                    case "_FIND_STRING_LAST": s4_t = find_string_last_s; end_t = "Integer"; break;
                    // _FIND_STRING_LAST_NOT
                    case "_FIND_STRING_LAST_NOT": s4_t = find_string_last_not_s; end_t = "Integer"; break;
                    // _PART
                    case "_PART": s4_t = z_n.part_s; break;
                    // _SETUP
                    case "_SETUP": s4_t = z_n.setup_s; break;
                    // _SPACE
                    case "_SPACE": s4_t = space_s; break;
                    // _SQL_FILE
                    case "_SQL_FILE": s4_t = z_n.job_s + z_n.hh_s + z_n.mm_s; break;
                    // _SQL_FILE_COUNT
                    case "_SQL_FILE_COUNT": s4_t = string.Empty + file_record_cnt; end_t = "Integer"; break;
                    // _SQL_FILE_COLUMN
                    case "_SQL_FILE_COLUMN": s4_t = string.Empty + file_column_cnt; end_t = "Integer"; break;
                    // _FONT
                    case "_FONT": s4_t = string.Empty + z_n.font_org_s; break;
                    // _FONT_SIZE
                    case "_FONT_SIZE": s4_t = string.Empty + z_n.font_org_i; end_t = "Integer"; break;
                    // _FRAMEWORK
                    case "_FRAMEWORK": s4_t = z_n.FRAMEWORK_S; break;
                    // _FROM_WORK
                    case "_FROM_WORK": s4_t = string.Empty; end_t = "Integer"; break;
                    // _FROM_COUNT
                    case "_FROM_COUNT": s4_t = string.Empty + join_a.Count; end_t = "Integer"; break;
                    // _FROM_DUAL
                    case "_FROM_DUAL": s4_t = z_n.db_n.from_dual_s.Replace("*", z_n.system_s + z_n.real_test_s.Substring(0, 1)); break;
                    // _FULL_SIZE
                    case "_FULL_SIZE": s4_t = full_size_s; break;
                    // _GROUP_COUNT
                    case "_GROUP_COUNT": s4_t = string.Empty + (data_a.Count - 1); end_t = "Integer"; break;
                    // _HAVING
                    case "_HAVING": s4_t = having_s; break;
                    // _HHMM
                    case "_HHMM": s4_t = z_n.hh_s + z_n.mm_s; break;
                    // _INP_OUT
                    case "_INP_OUT": s4_t = z_n.inp_out_s; break;
                    // _INSTANCE
                    case "_INSTANCE": s4_t = z_n.instance_s; break;
                    // _I
                    case "_I": s4_t = z_n.os_drive_s + z_n.DIR_S + "I" + z_n.DIR_S + "BIN" + z_n.DIR_S; break;
                    // _IV
                    case "_IV": s4_t = z_n.iv_s; break;
                    // _JAN
                    case "_JAN": s4_t = jan_s; break;
                    // _JOB
                    case "_JOB": s4_t = z_n.job_s; break;
                    // _JOB_NAME
                    case "_JOB_NAME": s4_t = z_n.job_name_s; break;
                    // _JOB_PERMISSION
                    case "_JOB_PERMISSION": s4_t = job_permission_s; break;
                    // _SELECT_COUNT
                    case "_SELECT_COUNT": s4_t = string.Empty + (data_a.Count - 1); end_t = "Integer"; break;
                    // _SQL_PERMISSION
                    case "_SQL_PERMISSION": s4_t = sql_permission_s; break;
                    // _L
                    case "_L": s4_t = "{"; break;
                    // _LANG
                    case "_LANG": s4_t = z_n.lang_s; break;
                    // _LANG_SYSTEM
                    case "_LANG_SYSTEM": s4_t = z_n.lang_system_s; break;
                    // _LIST_BOX_COMMENT
                    case "_LIST_BOX_COMMENT": s4_t = z_n.listbox_n.comment_s; break;
                    // _LEFT_COUNT
                    case "_LEFT_COUNT": s4_t = string.Empty + (data_a.Count - 1); end_t = "Integer"; break;
                    // _LOCK1
                    case "_LOCK1": s4_t = z_n.db_n.lock1_s; break;
                    // _LOCK2
                    case "_LOCK2": s4_t = z_n.db_n.lock2_s; break;
                    // _LOGIN_ID
                    case "_LOGIN_ID": s4_t = login_id_s; break;
                    // _LOGIN_ID_ADMIN
                    case "_LOGIN_ID_ADMIN": s4_t = z_n.db_n.admin_s; break;
                    // _LOWER
                    case "_LOWER": s4_t = lower_s; break;
                    // _M
                    case "_M":
                    // _MM
                    case "_MM":
                    // _MX
                    case "_MX": s4_t = _pmx_s(s0, z_n.real_test_s, string.Empty, job_permission_s); break;
                    // _M_REAL
                    case "_M_REAL":
                    // _M_TEST
                    case "_M_TEST": s4_t = _pmx_s(s0, s0.Substring(3, 4), string.Empty, job_permission_s); break;
                    // _MM_REAL
                    case "_MM_REAL":
                    // _MM_TEST
                    case "_MM_TEST": s4_t = _pmx_s(s0, s0.Substring(4, 4), string.Empty, job_permission_s); break;
                    // _MENU_KIND
                    case "_MENU_KIND": s4_t = z_n.menu_kind_s; break;
                    // _MENU_PERMISSION
                    case "_MENU_PERMISSION": s4_t = z_n.menu_permission_s; break;
                    // _MENU_SECURITY
                    case "_MENU_SECURITY": s4_t = z_n.menu_security_s; break;
                    // _N
                    case "_N": s4_t = z_n.db_n.n_s; break;
                    // _NAME
                    case "_NAME":
                        // Without a current item the case counts as unmatched, and the name goes
                        // on to the later rules instead of failing here.
                        if (now_kind_b()) { s4_t = now_n.name_s; } else { sw_case_b = false; }
                        break;
                    // _NEXT
                    case "_NEXT": s4_t = next_s; break;
                    // _NEW_LINE
                    case "_NEW_LINE": s4_t = Environment.NewLine; break;
                    // _NOW_DATE
                    case "_NOW_DATE": s4_t = z_n.db_n.now_date_s; break;
                    // _NOW0
                    case "_NOW0": s4_t = z_n.db_n.now0_s; break;
                    // _NOW8
                    case "_NOW8": s4_t = z_n.db_n.now8_s; break;
                    // _NOW17
                    case "_NOW17": s4_t = z_n.db_n.now17_s; break;
                    // _O
                    case "_O": s4_t = o_o_s; break;
                    // _ORDER_COUNT
                    case "_ORDER_COUNT": s4_t = string.Empty + (0 != order_count ? order_count : data_a.Count - 1); end_t = "Integer"; break;
                    // _OS
                    case "_OS": s4_t = z_n.OS_S; break;
                    // _OS_DRIVE
                    case "_OS_DRIVE": s4_t = z_n.os_drive_s; break;
                    // _OS_VERSION
                    case "_OS_VERSION": s4_t = z_n.os_ver_s; break;
                    // _P
                    case "_P": s4_t = z_n.DIR_S; break;
                    // _PASS_DAY
                    case "_PASS_DAY": s4_t = string.Empty != z_n.pass_date_s ? z_n.pass_date_s.Substring(6, 2) : string.Empty; break;
                    // _PASSWORD
                    case "_PASSWORD": s4_t = z_n.password_s; break;
                    // _PASSWORD64_CHECK
                    case "_PASSWORD64_CHECK": s4_t = z_n.password64_check_s; break;
                    // _PASSWORD_LINK
                    case "_PASSWORD_LINK": s4_t = z_n.password_s; break;
                    // _PAGE_SW
                    case "_PAGE_SW": s4_t = z_n.page_sw_s; break;
                    // _PATH
                    case "_PATH": s4_t = z_n.path_s; break;
                    // _PERMISSION
                    case "_PERMISSION": if (!sw_security_b) { z_n.err_s = "NOT READY(" + s0 + ")"; return false; } s4_t = z_n.person_permission_s; break;
                    // _PERSON
                    case "_PERSON": if (!sw_security_b) { z_n.err_s = "NOT READY(" + s0 + ")"; return false; } s4_t = z_n.person_s; break;
                    // _SECURITY
                    case "_SECURITY": if (!sw_security_b) { z_n.err_s = "NOT READY(" + s0 + ")"; return false; } s4_t = z_n.person_security_s; break;
                    // _PERSON_NAME
                    case "_PERSON_NAME": if (!sw_security_b) { z_n.err_s = "NOT READY(" + s0 + ")"; return false; } s4_t = z_n.person_name_s; break;
                    // _PROGRAM_COUNT
                    case "_PROGRAM_COUNT": s4_t = string.Empty + sql_record_cnt_ix[3]; end_t = "Integer"; break;
                    // _PROGRAM_DATA
                    case "_PROGRAM_DATA": s4_t = program_name_data_s; break;
                    // _PROGRAM_KEY
                    case "_PROGRAM_KEY": s4_t = program_name_key_s; break;
                    // _PROGRAM_NO
                    case "_PROGRAM_NO": s4_t = string.Empty + z_n.program_list_n.a.Count; end_t = "Integer"; break;
                    // _Q
                    case "_Q": s4_t = "?"; break;
                    // _R
                    case "_R": s4_t = "}"; break;
                    // _READ1_DATA
                    case "_READ1_DATA": s4_t = read1_n.data_s; break;
                    // _READ2_DATA
                    case "_READ2_DATA": s4_t = read2_n.data_s; break;
                    // _REAL_TEST
                    case "_REAL_TEST": s4_t = z_n.real_test_s; break;
                    // _RECEIVE_LANG
                    case "_RECEIVE_LANG": s4_t = z_n.receive_lang_s; break;
                    // _RECEIVE_SYSTEM
                    case "_RECEIVE_SYSTEM": s4_t = z_n.receive_system_s; break;
                    // _RECEIVE_JOB
                    case "_RECEIVE_JOB": s4_t = z_n.receive_job_s; break;
                    // _RECEIVE_PERSON
                    case "_RECEIVE_PERSON": s4_t = z_n.receive_person_s; break;
                    // _RECEIVE_COMPUTER_NAME
                    case "_RECEIVE_COMPUTER_NAME": s4_t = z_n.receive_computer_name_s; break;
                    // _RECEIVE
                    case "_RECEIVE": s4_t = z_n.receive_s; break;
                    // _RECEIVE_SW
                    case "_RECEIVE_SW": s4_t = z_n.receive_sw_s; break;
                    // _REGISTRY
                    case "_REGISTRY": s4_t = z_n.registry_s; break;
                    // _REPEAT
                    case "_REPEAT": s4_t = z_n.db_n.repeat_s; break;
                    // _S
                    case "_S": s4_t = "#"; break;
                    // _PERSON_ADMIN
                    case "_PERSON_ADMIN":
                        // Needs sw_security_b. person_security_s is returned when it matches
                        // PERSON or ADMIN and menu_permission_s matches ZZZZ or
                        // person_permission_s (as tested by z_n.equal_b), or when it is GUEST.
                        // Otherwise the value is empty, and both results are typed '+'.
                        if (!sw_security_b) { z_n.err_s = "NOT READY(" + s0 + ")"; return false; }
                        else if ((z_n.equal_b(z_n.person_security_s, "PERSON", "ADMIN") &&
                          z_n.equal_b(z_n.menu_permission_s, "ZZZZ", z_n.person_permission_s)) ||
                          "GUEST" == z_n.person_security_s)
                        {
                            s4_t = z_n.person_security_s;
                        }
                        else
                        {
                            s4_t = string.Empty;
                        }
                        end_t = "Integer";
                        break;
                    // _SERVER
                    case "_SERVER": s4_t = z_n.server_name_s.Replace('-', '_'); break;
                    // _SERVER_NAME
                    case "_SERVER_NAME": s4_t = z_n.server_name_s; break;
                    // _SET
                    case "_SET": s4_t = z_n.set_s; break;
                    // _SET_COUNT
                    case "_SET_COUNT": s4_t = string.Empty + (set_a.Count - 1); end_t = "Integer"; break;
                    // _SET1
                    case "_SET1": s4_t = string.Empty + z_n.db_n.set1_s; break;
                    // _SET2
                    case "_SET2": s4_t = string.Empty + z_n.db_n.set2_s; break;
                    // _SPLIT_COUNT
                    case "_SPLIT_COUNT": s4_t = string.Empty + z_n.split_count; end_t = "Integer"; break;
                    // _SQL_1_UPDATE
                    case "_SQL_1_UPDATE": s4_t = string.Empty + z_n.db_record_cnt; end_t = "Integer"; break;
                    // _SQL_COUNT
                    case "_SQL_COUNT": s4_t = string.Empty + sql_record_cnt_ix[0]; end_t = "Integer"; break;
                    // _SQL_COUNT_123
                    case "_SQL_COUNT_123": s4_t = string.Empty + z_n.sql_count_123; end_t = "Integer"; break;
                    // _SQL_COLUMN
                    case "_SQL_COLUMN": s4_t = string.Empty + sql_column_cnt_ix[0]; end_t = "Integer"; break;
                    // _SQL_DATETIME
                    case "_SQL_DATETIME": s4_t = z_n.db_n.sql_datetime_s; break;
                    // _SQL_LENGTH
                    case "_SQL_LENGTH": s4_t = z_n.db_n.sql_length_s; end_t = "Integer"; break;
                    // _SQL_NCHAR
                    case "_SQL_NCHAR": s4_t = z_n.db_n.sql_nchar_s; break;
                    // _SQL_NULL
                    case "_SQL_NULL": s4_t = z_n.db_n.sql_null_s; break;
                    // _SQL_NVARCHAR
                    case "_SQL_NVARCHAR": s4_t = z_n.db_n.sql_nvarchar_s; break;
                    // _SQL_VARCHAR
                    case "_SQL_VARCHAR": s4_t = z_n.db_n.sql_varchar_s; break;
                    // _SQL1_COUNT
                    case "_SQL1_COUNT": s4_t = string.Empty + sql_record_cnt_ix[1]; end_t = "Integer"; break;
                    // _SQL1_COLUMN
                    case "_SQL1_COLUMN": s4_t = string.Empty + sql_column_cnt_ix[1]; end_t = "Integer"; break;
                    // _SQL2_COUNT
                    case "_SQL2_COUNT": s4_t = string.Empty + sql_record_cnt_ix[2]; end_t = "Integer"; break;
                    // _SQL2_COLUMN
                    case "_SQL2_COLUMN": s4_t = string.Empty + sql_column_cnt_ix[2]; end_t = "Integer"; break;
                    // _START
                    case "_START": s4_t = ((data_l)data_a[0]).data_s; break;
                    // _STRING_0_9
                    case "_STRING_0_9": s4_t = "0123456789"; break;
                    // _STRING_A_Z
                    case "_STRING_A_Z": s4_t = "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; break;
                    // _SUBSTR
                    case "_SUBSTR": s4_t = z_n.db_n.substr_s; break;
                    // _SYSTEM
                    case "_SYSTEM": s4_t = z_n.system_s; break;
                    // _TT
                    case "_TT": s4_t = "~~"; break;
                    // _T
                    case "_T":
                        // _T and _TABLE pass their stored name through z_n.edit_b; when no name is
                        // stored, the item is treated as not found.
                        if (string.Empty != table_alias_s)
                        {
                            z_n.edit_b(ref s4_t, table_alias_s);
                        }
                        else
                        {
                            end_t = "OVER";
                        }
                        break;
                    // _TABLE
                    case "_TABLE":
                        if (string.Empty != table_s)
                        {
                            z_n.edit_b(ref s4_t, table_s);
                        }
                        else
                        {
                            end_t = "OVER";
                        }
                        break;
                    // _TIMEOUT_CONNECT
                    case "_TIMEOUT_CONNECT": s4_t = string.Empty + z_n.timeout_connect; end_t = "Integer"; break;
                    // _TIMEOUT_SQL
                    case "_TIMEOUT_SQL": s4_t = string.Empty + z_n.timeout_sql; end_t = "Integer"; break;
                    // _TODAY
                    case "_TODAY": s4_t = z_n.sql_n.sql_date_s(); break;
                    // _TODAY_CLIENT
                    case "_TODAY_CLIENT": s4_t = z_n.datetime_s(DateTime.Now, 0).Substring(0, 8); break;
                    // _TODAY_TIME
                    case "_TODAY_TIME": s4_t = z_n.sql_n.sql_time_s(); break;
                    // _TODAY_TIME_CLIENT
                    case "_TODAY_TIME_CLIENT": s4_t = z_n.datetime_s(DateTime.Now, 0).Substring(0, 17); break;
                    // _TRIM
                    case "_TRIM": s4_t = z_n.trim_s; break;
                    // _UPPER
                    case "_UPPER": s4_t = upper_s; break;
                    // _USER
                    case "_USER": s4_t = Environment.UserName; break;
                    // _USER_DOMAIN
                    case "_USER_DOMAIN": s4_t = Environment.UserDomainName; break;
                    // _VERSION1
                    case "_VERSION1": s4_t = string.Empty + version_l.VERSION1; end_t = "Integer"; break;
                    // _VERSION2
                    case "_VERSION2": s4_t = string.Empty + version_l.VERSION2; end_t = "Integer"; break;
                    // _W, _WW, _WX
                    case "_W":
                    // This and the following _W groups differ only in where _pmx_s gets its second
                    // and third arguments: from z_n.real_test_s and z_n.inp_out_s, or from fixed
                    // positions in the item name itself.
                    case "_WW":
                    case "_WX": s4_t = _pmx_s(s0, z_n.real_test_s, z_n.inp_out_s, job_permission_s); break;
                    // _W_I, _W_INP, _W_O, _W_OUT
                    case "_W_I":
                    case "_W_INP":
                    case "_W_O":
                    // Only the letter at position 3 is taken, so _W_I and _W_INP both pass "I",
                    // and _W_O and _W_OUT both pass "O".
                    case "_W_OUT": s4_t = _pmx_s(s0, z_n.real_test_s, s0.Substring(3, 1), job_permission_s); break;
                    // _W_REAL, _W_TEST
                    case "_W_REAL":
                    // Positions 3 to 6 hold REAL or TEST, so that word is passed in place of
                    // z_n.real_test_s.
                    case "_W_TEST": s4_t = _pmx_s(s0, s0.Substring(3, 4), z_n.inp_out_s, job_permission_s); break;
                    // _W_REAL_I, _W_REAL_INP, _W_REAL_O, _W_REAL_OUT
                    // _W_TEST_I, _W_TEST_INP, _W_TEST_O, _W_TEST_OUT
                    case "_W_REAL_I":
                    case "_W_REAL_INP":
                    case "_W_REAL_O":
                    case "_W_REAL_OUT":
                    case "_W_TEST_I":
                    case "_W_TEST_INP":
                    case "_W_TEST_O":
                    case "_W_TEST_OUT":
                        // For "_W_TEST_OUT" this passes "TEST" from positions 3 to 6 and "O" from
                        // position 8.
                        s4_t = _pmx_s(s0, s0.Substring(3, 4), s0.Substring(8, 1), job_permission_s); break;
                    // _WW_I, _WW_INP, _WW_O, _WW_OUT
                    case "_WW_I":
                    case "_WW_INP":
                    case "_WW_O":
                    case "_WW_OUT":
                        // The doubled W shifts every position by one, so _WW_INP passes "I" from
                        // position 4.
                        s4_t = _pmx_s(s0, z_n.real_test_s, s0.Substring(4, 1), job_permission_s); break;
                    // _WW_REAL, _WW_TEST
                    case "_WW_REAL":
                    case "_WW_TEST":
                        s4_t = _pmx_s(s0, s0.Substring(4, 4), z_n.inp_out_s, job_permission_s); break;
                    // _WW_REAL_I, _WW_REAL_INP, _WW_REAL_O, _WW_REAL_OUT
                    // _WW_TEST_I, _WW_TEST_INP, _WW_TEST_O, _WW_TEST_OUT
                    case "_WW_REAL_I":
                    case "_WW_REAL_INP":
                    case "_WW_REAL_O":
                    case "_WW_REAL_OUT":
                    case "_WW_TEST_I":
                    case "_WW_TEST_INP":
                    case "_WW_TEST_O":
                    case "_WW_TEST_OUT":
                        // For "_WW_REAL_INP" this passes "REAL" from positions 4 to 7 and "I" from
                        // position 9.
                        s4_t = _pmx_s(s0, s0.Substring(4, 4), s0.Substring(9, 1), job_permission_s);
                        break;
                    // _WHERE_COUNT
                    case "_WHERE_COUNT": s4_t = string.Empty + (set_a.Count - 1); end_t = "Integer"; break;
                    // _WHERE_AND
                    case "_WHERE_AND":
                        // Returns the current connector and then sets it to "AND". After _WHERE##
                        // resets it to "WHERE", the first use yields "WHERE" and every later one
                        // "AND".
                        s4_t = where_and_s;
                        where_and_s = "AND";
                        break;
                    // _WINDOW
                    case "_WINDOW": s4_t = z_n.window_s; break;
                    // _WMI
                    case "_WMI": s4_t = wmi_s; break;
                    // _WORK
                    case "_WORK": s4_t = job_permission_s + z_n.inp_out_s.Substring(0, 1) + "M" + z_n.computer_s + z_n.window_s; break;
                    // _WORK_TABLE
                    case "_WORK_TABLE": s4_t = _pmx_s("_WP", z_n.real_test_s, z_n.inp_out_s, job_permission_s) + "M" + z_n.computer_s + z_n.window_s; break;
                    // _X
                    case "_X": s4_t = z_n.x_s; break;
                    // _YEN
                    case "_YEN": s4_t = "\\"; break;
                    // _Z_ALL_NAME
                    case "_Z_ALL_NAME": s4_t = z_n.z_all_name_s(string.Empty); break;
                    // _Z_ALL_NAME_VALUE
                    case "_Z_ALL_NAME_VALUE": s4_t = z_n.z_all_name_s("'"); break;
                    // _Z_CREATE
                    case "_Z_CREATE": s4_t = z_n.z_create_s(); break;
                    // _Z_INSERT_NAME
                    case "_Z_INSERT_NAME": s4_t = z_n.z_insert_name_s(); break;
                    // _Z_INSERT_VALUE
                    case "_Z_INSERT_VALUE": s4_t = z_n.z_insert_value_s(); break;
                    // _Z_UPDATE_ADD
                    case "_Z_UPDATE_ADD": s4_t = z_n.z_update_s("ADD", string.Empty, string.Empty); break;
                    // _Z_UPDATE_CANCEL
                    case "_Z_UPDATE_CANCEL": s4_t = z_n.z_update_s("CANCEL", string.Empty, string.Empty); break;
                    // _Z_UPDATE_CHANGE
                    case "_Z_UPDATE_CHANGE": s4_t = z_n.z_update_s("CHANGE", string.Empty, string.Empty); break;
                    // Names not listed fall through to the patterned forms below.
                    default: sw_case_b = false; break;
                }
                // A matched fixed item ends the loop here with end_t as its case left it.
                if (sw_case_b) // Found
                {
                    break;
                }

                // "_..&Name" (Condition)
                ix = 1;
                if (0 < s0.IndexOf('&'))
                {
                    if (s0.Length <= ix)
                    {
                        end_t = "OVER";
                        break;
                    }
                    if (z_n.equal_b(s0[ix], 'L', 'I', 'E'))
                    {
                        value_mode_s = "?";
                        op_s = " LIKE ";
                        // For LIKE the operator is fixed, and the mode letter is passed on to
                        // z_n.sql_data_s as mark_s.
                        mark_s = string.Empty + s0[ix];
                    }
                    else if ('N' == s0[ix])
                    {
                        // N alone asks for the column part to be taken after the last '.' of the
                        // name.
                        dot_pos = 1;
                    }
                    else if ('V' == s0[ix])
                    {
                        // V keeps the full name as the column part and resolves the name to a
                        // value.
                        value_mode_s = "?";
                    }
                    else
                    {
                        end_t = "OVER";
                        break;
                    }
                    // Every mode letter must be followed by more text.
                    if (s0.Length <= ++ix)
                    {
                        end_t = "OVER";
                        break;
                    }
                    // R also asks for the split at the last '.', and is refused after N because N
                    // already asked for it.
                    if ('R' == s0[ix])
                    {
                        if (0 == dot_pos)
                        {
                            dot_pos = 1;
                            ix++;
                        }
                        else
                        {
                            end_t = "OVER";
                            break;
                        }
                    }
                    // C drops the column part, so only the operator and the value remain.
                    if ('C' == s0[ix])
                    {
                        dot_pos = -9;
                        ix++;
                    }
                    if (s0.Length < ix)
                    {
                        end_t = "OVER";
                        break;
                    }
                    // LIKE has already set op_s, so comparison letters are read only for the other
                    // modes. If none of E, G or L follows, op_s stays empty and the column part is
                    // joined straight to the value.
                    if (string.Empty == op_s)
                    {
                        if ('E' == s0[ix])
                        {
                            op_s = "=";
                            ix++;
                        }
                        else if ('G' == s0[ix])
                        {
                            op_s = ">";
                            // After G, an E gives ">="; after L, an E or a G gives "<=" or "<>".
                            if (s0.Length > ++ix && 'E' == s0[ix])
                            {
                                op2_s = "=";
                                ix++;
                            }
                        }
                        else if ('L' == s0[ix])
                        {
                            op_s = "<";
                            if (s0.Length > ++ix)
                            {
                                if ('E' == s0[ix])
                                {
                                    op2_s = "=";
                                    ix++;
                                }
                                else if ('G' == s0[ix])
                                {
                                    op2_s = ">";
                                    ix++;
                                }
                            }
                        }
                    }
                    // The letters must be followed by '&'; for "_VGE&X", ix reaches 4 here.
                    if (s0.Length <= ix || '&' != s0[ix])
                    {
                        end_t = "OVER";
                        break;
                    }
                    ix++;
                    // s5_t keeps the name text for the column part. s6_t starts as the same text
                    // and is replaced by the value in value mode.
                    string s5_t = s0.Substring(ix);
                    string s6_t = s0.Substring(ix);
                    if (1 == dot_pos)
                    {
                        // For "T.COL" dot_pos becomes 1, so the column part below is "COL"; with
                        // no dot it is -1 and the full text is used.
                        dot_pos = s5_t.LastIndexOf('.');
                    }
                    if ("?" == value_mode_s) // Value
                    {
                        // The name is tried as a $-prefixed old value first, then in data_a, set_a
                        // and work_a, stopping at the first match. data_n and type_cr take that
                        // item's details.
                        if ((s5_t.StartsWith("$") && old_data_b(ref data_n, ref s6_t, ref type_cr, s5_t.Substring(1))) ||
                          set_data_b(ref data_n, ref s6_t, ref type_cr, s5_t, data_a) ||
                          set_data_b(ref data_n, ref s6_t, ref type_cr, s5_t, set_a) ||
                          set_data_b(ref data_n, ref s6_t, ref type_cr, s5_t, work_a))
                        {
                            // The value text is formatted from the found item, with mark_s
                            // carrying the LIKE letter.
                            s6_t = z_n.sql_data_s(data_n, mark_s);
                        }
                        else
                        {
                            end_t = "OVER";
                            break;
                        }
                    }
                    string s7_t;
                    if (-9 == dot_pos)
                    {
                        s7_t = string.Empty;
                    }
                    else
                    {
                        // "_NE&T.COL" gives dot_pos 1, s7_t "COL" and the result "COL=T.COL".
                        // "_VGE&X" gives "X>=" followed by the formatted value of X.
                        s7_t = s5_t.Substring(1 > dot_pos ? 0 : ++dot_pos);
                    }
                    s4_t = s7_t + op_s + op2_s + s6_t;
                    // "Next" leaves s4_t and data_n as they are set here when the closing switch
                    // runs.
                    end_t = "Next";
                    break;
                }

                // "_A_" + Alphabet
                if (s0.StartsWith("_A_"))
                {
                    s4_t = string.Empty;
                    // A single letter A to Z after "_A_" gives its alphabet position, so "_A_C"
                    // yields 3, typed '+'.
                    if (4 == s0.Length && 'A' <= s0[3] && 'Z' >= s0[3]) // Yes
                    {
                        s4_t = string.Empty + (s0[3] - 'A' + 1);
                        end_t = "Integer";
                        break;
                    }
                    end_t = "OVER";
                    break;
                }

                // "_A" + Number
                if (s0.StartsWith("_A") && 2 < s0.Length)
                {
                    s4_t = string.Empty;
                    // The reverse mapping: "_A3" yields "C", and numbers outside 1 to 26 report
                    // not found.
                    if (z_n.to_int_b(ref ix, s0.Substring(2), '-') &&
                      0 < ix && 27 > ix) // Yes
                    {
                        s4_t = string.Empty + (char)('A' + ix - 1);
                        break;
                    }
                    end_t = "OVER";
                    break;
                }

                // "_SELECT"
                if (s0.StartsWith("_SELECT"))
                {
                    // "_SELECT##" and "_SELECT$$" give a placeholder select list.
                    if (z_n.equal_b(s0, "_SELECT##", "_SELECT$$"))
                    {
                        s4_t = "SELECT ' '";
                        break;
                    }
                    else if (7 < s0.Length &&
                      z_n.to_int_b(ref ix, s0.Substring(7), '-'))
                    {
                        // The number must address an existing data_a entry from 1 to Count - 1.
                        // Anything else is a hard error rather than a not-found result.
                        if (1 > ix || data_a.Count <= ix)
                        {
                            z_n.err_s = "data count[" + ix + "]";
                            return false;
                        }
                    }
                    else
                    {
                        end_t = "OVER";
                        break;
                    }
                    // The item's select_s expression, passed through z_n.edit_s, is used when
                    // present; otherwise its name is used.
                    if (string.Empty == ((data_l)data_a[ix]).select_s.Trim())
                    {
                        s4_t = ((data_l)data_a[ix]).name_s;
                    }
                    else
                    {
                        s4_t = z_n.edit_s(((data_l)data_a[ix]).select_s.Trim());
                    }
                    // _SELECT1 starts the list with "SELECT " plus any sql_select_s text, and
                    // every other number adds a comma. So _SELECT1 then _SELECT2 over names A and
                    // B give "SELECT A" and ",B".
                    s4_t = ("_SELECT1" == s0 ? "SELECT " +
                      (string.Empty != sql_select_s ?
                        z_n.edit_s(sql_select_s) + " " : string.Empty) : ",") +
                      s4_t;
                    break;
                }

                // "_TEXT"
                if (s0.StartsWith("_TEXT"))
                {
                    s4_t = string.Empty;
                    // Only _TEXT1 to _TEXT6 are accepted, each passing text_sx at that index
                    // through z_n.edit_b.
                    if (5 < s0.Length &&
                      z_n.to_int_b(ref ix, s0.Substring(5), '-') &&
                      0 < ix && 7 > ix) // Yes
                    {
                        z_n.edit_b(ref s4_t, text_sx[ix]);
                        break;
                    }
                    end_t = "OVER";
                    break;
                }

                // "_EXE_PARAMETER"
                if (s0.StartsWith("_EXE_PARAMETER"))
                {
                    s4_t = string.Empty;
                    // "_EXE_PARAMETER3" reads z_n.parameter_sx[2]. A missing array or an
                    // out-of-range number gives an empty value rather than an error.
                    if (z_n.to_int_b(ref ix, s0.Substring(14), '-') &&
                      0 < ix && null != z_n.parameter_sx &&
                      (ix - 1) < z_n.parameter_sx.Length)
                    {
                        s4_t = z_n.parameter_sx[ix - 1];
                    }
                    break;
                }

                // "_ORDER_BY"
                if (s0.StartsWith("_ORDER_BY"))
                {
                    // Checked before "_ORDER" because these names share that prefix. "_ORDER_BY1"
                    // gives the fixed clause.
                    if ("_ORDER_BY1" == s0)
                    {
                        s4_t = "ORDER BY 1";
                    }
                    else if (z_n.equal_b(s0, "_ORDER_BY##", "_ORDER_BY$$"))
                    {
                        s4_t = " ";
                    }
                    else
                    {
                        // Any other suffix is appended after a comma, so "_ORDER_BY2" gives ",2".
                        s4_t = "," + s0.Substring(9);
                    }
                    break;
                }

                // "_ORDER"
                if (s0.StartsWith("_ORDER"))
                {
                    // "_ORDER##" and "_ORDER$$" reset order_by_s, so the next numbered item opens
                    // a new clause.
                    if (z_n.equal_b(s0, "_ORDER##", "_ORDER$$"))
                    {
                        s4_t = " ";
                        order_by_s = "ORDER BY ";
                        break;
                    }
                    else if (6 < s0.Length &&
                      z_n.to_int_b(ref ix, s0.Substring(6), '-'))
                    {
                        // Number 1 also restarts the clause, and after each item order_by_s
                        // becomes ",". With data_a[2] marked "D", _ORDER1 then _ORDER2 yield
                        // "ORDER BY 1" and ",2 DESC".
                        if (1 == ix)
                        {
                            order_by_s = "ORDER BY ";
                        }
                        string s4b_t = string.Empty;
                        if (data_a.Count > ix)
                        {
                            // An entry marked "C" yields nothing and leaves order_by_s unchanged,
                            // so the next item keeps the same prefix.
                            if ("C" == ((data_l)data_a[ix]).mark3_s)
                            {
                                s4_t = string.Empty;
                                break;
                            }
                            else if ("D" == ((data_l)data_a[ix]).mark3_s) // Descending
                            {
                                s4b_t = " DESC";
                            }
                        }
                        // The number is written as typed in the name, not as the item's name, so
                        // the clause refers to a column position.
                        s4_t = order_by_s + s0.Substring(6) + s4b_t;
                        order_by_s = ",";
                        break;
                    }
                }

                // "_GROUP"
                if (s0.StartsWith("_GROUP"))
                {
                    // Works like _ORDER with group_by_s, but only entries whose mark4_s is "G"
                    // contribute; others give an empty value. A suffix that is not a number falls
                    // through to the later rules, as with _ORDER, _FROM, _WHERE and _LEFT.
                    if (z_n.equal_b(s0, "_GROUP##", "_GROUP$$"))
                    {
                        s4_t = " ";
                        group_by_s = "GROUP BY ";
                        break;
                    }
                    else if (6 < s0.Length &&
                      z_n.to_int_b(ref ix, s0.Substring(6), '-'))
                    {
                        if (1 == ix)
                        {
                            group_by_s = "GROUP BY ";
                        }
                        if (data_a.Count > ix && "G" != ((data_l)data_a[ix]).mark4_s)
                        {
                            s4_t = string.Empty;
                            break;
                        }
                        else if (data_a.Count <= ix)
                        {
                            // A number past the end of data_a is reported as not found.
                            end_t = "OVER";
                            break;
                        }
                        else if (string.Empty == ((data_l)data_a[ix]).select_s.Trim())
                        {
                            s4_t = ((data_l)data_a[ix]).name_s;
                        }
                        else
                        {
                            // A select expression is wrapped in parentheses, so _GROUP1 over an
                            // item whose select text is "A+B" gives "GROUP BY (A+B)" after
                            // z_n.edit_s.
                            s4_t = "(" + z_n.edit_s(((data_l)data_a[ix]).select_s.Trim()) + ")";
                        }
                        s4_t = group_by_s + s4_t;
                        group_by_s = ",";
                        break;
                    }
                }

                // "_SQL_VALUE_"
                if (s0.StartsWith("_SQL_VALUE_"))
                {
                    // Value n is read from sql0_a at n - 1, and its type from the data_a column it
                    // falls in. With three columns, n = 5 reads sql0_a[4], then ix becomes 1 + 4 %
                    // 3 = 2 and the type comes from data_a[2].
                    if (11 < s0.Length &&
                      z_n.to_int_b(ref ix, s0.Substring(11), '-'))
                    {
                        if (1 > ix)
                        {
                            z_n.err_s = "_SQL_VALUE_[" + ix + "]";
                            return false;
                        }
                    }
                    else
                    {
                        end_t = "OVER";
                        break;
                    }
                    // When sql0_a is shorter than n, the value is empty and ix is not decremented
                    // before the column arithmetic.
                    if (sql0_a.Count < ix)
                    {
                        s4_t = string.Empty;
                    }
                    else
                    {
                        s4_t = (string)sql0_a[ix = ix - 1];
                    }
                    ix = 1 + ix % sql_column_cnt_ix[0];
                    if (data_a.Count > ix)
                    {
                        type_cr = ((data_l)data_a[ix]).type1_s[0];
                    }
                    break;
                }

                // "_MP_", "_MX_", "_WP_", "_WX_"
                if (s0.StartsWith("_MP_") || s0.StartsWith("_MX_") ||
                  s0.StartsWith("_WP_") || s0.StartsWith("_WX_"))
                {
                    // The length and the underscore positions choose the layout, as in "_MP_ABCD"
                    // (8) or "_MP_REAL_ABCD" (13). The last four letters are passed as the fourth
                    // argument of _pmx_s.
                    if (8 == s0.Length)
                    {
                        s4_t = _pmx_s(s0, z_n.real_test_s, z_n.inp_out_s, s0.Substring(4, 4));
                        break;
                    }
                    if (13 == s0.Length && '_' == s0[8])
                    {
                        s4_t = _pmx_s(s0, s0.Substring(4, 4), z_n.inp_out_s, s0.Substring(9, 4));
                        break;
                    }
                    // Names with M after the leading underscore allow only those two layouts.
                    if ('M' == s0[1])
                    {
                        end_t = "OVER";
                        break;
                    }
                    // The W names also allow a letter or word before the last four: "_WP_I_ABCD"
                    // (10), "_WP_INP_ABCD" (12), "_WP_REAL_I_ABCD" (15) and "_WP_REAL_INP_ABCD"
                    // (17). Unlike the _W items above, the 12 and 17 layouts pass all three
                    // letters.
                    if (10 == s0.Length && '_' == s0[5])
                    {
                        s4_t = _pmx_s(s0, z_n.real_test_s, s0.Substring(4, 1), s0.Substring(6, 4));
                        break;
                    }
                    if (12 == s0.Length && '_' == s0[7])
                    {
                        s4_t = _pmx_s(s0, z_n.real_test_s, s0.Substring(4, 3), s0.Substring(8, 4));
                        break;
                    }
                    if (15 == s0.Length && '_' == s0[8] && '_' == s0[10])
                    {
                        s4_t = _pmx_s(s0, s0.Substring(4, 4), s0.Substring(9, 1), s0.Substring(11, 4));
                        break;
                    }
                    if (17 == s0.Length && '_' == s0[8] && '_' == s0[12])
                    {
                        s4_t = _pmx_s(s0, s0.Substring(4, 4), s0.Substring(9, 3), s0.Substring(13, 4));
                        break;
                    }
                    end_t = "OVER";
                    break;
                }

                // "_UNION"
                if (s0.StartsWith("_UNION"))
                {
                    // _UNION1 and the placeholder forms yield no keyword, and every other suffix,
                    // such as _UNION2, yields "UNION".
                    if (z_n.equal_b(s0, "_UNION1", "_UNION##", "_UNION$$"))
                    {
                        s4_t = string.Empty;
                    }
                    else
                    {
                        s4_t = "UNION";
                    }
                    break;
                }

                // "_FROM"
                if (s0.StartsWith("_FROM"))
                {
                    if (z_n.equal_b(s0, "_FROM##", "_FROM$$"))
                    {
                        // The placeholder forms yield a single space.
                        s4_t = " ";
                        break;
                    }
                    else if (5 < s0.Length &&
                      z_n.to_int_b(ref ix, s0.Substring(5), '-'))
                    {
                        // Valid numbers run from 1 to join_a.Count and index join_a and
                        // join_alias_my_a from 1.
                        if (0 >= ix || ix > join_a.Count)
                        {
                            z_n.err_s = "_FROM" + ix + " _FROM_COUNT(" + join_a.Count + ") OVER";
                            return false;
                        }
                        // z_n.x_s is assigned before the join text goes through z_n.edit_b; the _X
                        // item of this method reads that same field.
                        z_n.x_s = z_n.alias_s((string)join_alias_my_a[ix - 1]);
                        s4_t = (string)join_a[ix - 1];
                        z_n.edit_b(ref s4_t, s4_t);
                        break;
                    }
                }

                // "_WHERE"
                if (s0.StartsWith("_WHERE"))
                {
                    // "_WHERE##" and "_WHERE$$" reset where_and_s, so the next condition opens
                    // with WHERE.
                    if (z_n.equal_b(s0, "_WHERE##", "_WHERE$$"))
                    {
                        s4_t = " ";
                        where_and_s = "WHERE";
                        break;
                    }
                    else if (6 < s0.Length &&
                      z_n.to_int_b(ref ix, s0.Substring(6), '-'))
                    {
                        // Valid numbers are 1 to set_a.Count - 1, matching the _SET_COUNT value
                        // shown in the message.
                        if (1 > ix || ix >= set_a.Count)
                        {
                            z_n.err_s = "_WHERE" + ix + " _SET_COUNT(" + (set_a.Count - 1) + ") OVER";
                            return false;
                        }
                        if (1 == ix)
                        {
                            where_and_s = "WHERE";
                        }
                        // Entries with a blank where_s give nothing and leave the connector
                        // unchanged, so the next non-blank entry still opens with WHERE. With
                        // where texts "A=1" and "B=2", _WHERE1 and _WHERE2 give " WHERE(A=1)" and
                        // " AND  (B=2)".
                        if (string.Empty == ((data_l)set_a[ix]).where_s.Trim())
                        {
                            s4_t = string.Empty;
                        }
                        else
                        {
                            s4_t = " " + where_and_s +
                              (("AND" == where_and_s) ? "  " : string.Empty) +
                              "(" + ((data_l)set_a[ix]).where_s.Trim() + ")";
                            where_and_s = "AND";
                        }
                        break;
                    }
                }

                // "_LEFT"
                if (s0.StartsWith("_LEFT"))
                {
                    if (z_n.equal_b(s0, "_LEFT##", "_LEFT$$"))
                    {
                        // The placeholder forms yield a single space.
                        s4_t = " ";
                        break;
                    }
                    else if (5 < s0.Length &&
                      z_n.to_int_b(ref ix, s0.Substring(5), '-'))
                    {
                        if (1 > ix || data_a.Count <= ix)
                        {
                            z_n.err_s = "_LEFT" + ix + " _DATA_COUNT(" + (data_a.Count - 1) + ") OVER";
                            return false;
                        }
                        int s1 = 0, a1 = 0, b1 = 0, c1 = 0;
                        // z_n.alias_s fills the four counters for this item, and its result is
                        // stored in z_n.x_s before the join text containing ?_X? is passed to
                        // z_n.edit_b.
                        z_n.x_s =
                          z_n.alias_s(
                            ref s1,
                            ref a1,
                            ref b1,
                            ref c1,
                            (data_l)data_a[ix]);
                        // A join is built only when c1 is non-zero, the other three counters are
                        // zero, and dictionary_check_s starts with SECTION2 or LISTBOX2. Otherwise
                        // the value is empty, not an error.
                        if (0 != b1 || 0 == c1 || 0 != a1 || 0 != s1)
                        {
                            s4_t = string.Empty;
                            break;
                        }
                        else if (!((data_l)data_a[ix]).dictionary_check_s.StartsWith("SECTION2") &&
                          !((data_l)data_a[ix]).dictionary_check_s.StartsWith("LISTBOX2"))
                        {
                            s4_t = string.Empty;
                            break;
                        }
                        else
                        {
                            // Joins the item's dictionary table, matching the item's column (alias
                            // from z_n.set_alias_s, column from z_n.dot_string_s) to
                            // dictionary_left_s of that table.
                            s4_t = "LEFT OUTER JOIN " +
                              ((data_l)data_a[ix]).dictionary_table_s +
                              " ?_X?" + Environment.NewLine +
                              " ON  " +
                              z_n.set_alias_s(((data_l)data_a[ix]).name_s.Trim()) +
                              "." + z_n.dot_string_s(((data_l)data_a[ix]).name_s).Trim() +
                              "=?_X?." + ((data_l)data_a[ix]).dictionary_left_s;
                            z_n.edit_b(ref s4_t, s4_t);
                            break;
                        }
                    }
                }

                // Number
                if (1 < s0.Length && z_n.to_int_b(ref ix, s0.Substring(1), '-'))
                {
                    // "_3" yields data_a[3].name_s; numbers outside 1 to Count - 1 are a hard
                    // error.
                    if (1 > ix || data_a.Count <= ix)
                    {
                        z_n.err_s = "data count[" + ix + "]";
                        return false;
                    }
                    s4_t = ((data_l)data_a[ix]).name_s;
                    break;
                }
            }

            // Reset before the prefix rules, which pass ix to find_name_b.
            ix = 0;
            // Single-character names skip the prefix rules and go straight to the list lookups.
            if (2 <= s0.Length)
            {
                int sw_link_i = 0;

                // "^Name" (Link)
                if (s0.StartsWith("^"))
                {
                    sw_link_i = 1;
                    // An underscore at position 1, or no underscore, or one at the end, counts as
                    // no suffix. "^ABC" becomes "@ZZZZZZ_LINK_ABC_" plus the first letter of
                    // z_n.real_test_s, "_" and job_permission_s; "^ABC_XY" uses XY in place of
                    // job_permission_s.
                    int i1 = s0.IndexOf('_');
                    if (2 > i1 || i1 + 1 == s0.Length)
                    {
                        s0 = "@ZZZZZZ_LINK_" + s0.Substring(1) + "_" + z_n.real_test_s.Substring(0, 1) + "_" + job_permission_s;
                    }
                    else
                    {
                        s0 = "@ZZZZZZ_LINK_" + s0.Substring(1, i1 - 1) + "_" + z_n.real_test_s.Substring(0, 1) + "_" + s0.Substring(i1 + 1);
                    }
                }

                // "@Name"
                if (s0.StartsWith("@")) // "@Name"
                {
                    // The rewritten link name also goes through this rule and is looked up in
                    // z_n.fix_a. When z_n.program_c is 'F', any @ name is refused.
                    if ('F' == z_n.program_c) // NG
                    {
                        z_n.err_s = "FILE JOB Data name \"" + s_si + "\" is not right(@...)";
                        return false;
                    }
                    else if (find_name_b(ref ix, ref data_n, s0.Substring(1), z_n.fix_a)) // OK
                    {
                        // A link returns "I_" plus z_n.system_s, "_" and the found value, instead
                        // of the item itself.
                        if (1 == sw_link_i)
                        {
                            s4_t = "I_" + z_n.system_s + "_" + data_n.data_s;
                        }
                        else
                        {
                            end_t = "Data";
                        }
                        break;
                    }
                    else if (0 != CONTROL_IX[C_ERROR]) // ? -> Space
                    {
                        // When CONTROL_IX[C_ERROR] is non-zero, an unknown @ name gives an empty
                        // value instead of an error.
                        s4_t = string.Empty;
                        break;
                    }
                    end_t = "OVER";
                    break;
                }

                // "&Name"
                if (s0.StartsWith("&")) // "&Name"
                {
                    // "&.COL" is expanded with the current table alias, so alias T gives "&T.COL".
                    // The text including '&' is searched in table_a.
                    if (find_name_b(ref ix, ref data_n, !s0.StartsWith("&.") ? s0 : "&" + table_alias_s + s0.Substring(1), table_a)) // OK
                    {
                        end_t = "Data";
                        break;
                    }
                    end_t = "OVER";
                    break;
                }

                // "$Name"
                if (s0.StartsWith("$")) // "$Name"
                {
                    // $ names are refused when z_n.program_c is 'T'.
                    if ('T' == z_n.program_c) // NG
                    {
                        z_n.err_s = "TIME Data name \"" + s_si + "\" is not right($...)";
                        return false;
                    }
                    else if (old_data_b(ref w_dummy_n, ref s4_t, ref type_cr,
                      s0.Substring(1))) // OK
                    {
                        // old_data_b has already filled s4_t and type_cr; w_dummy_n receives the
                        // item, so the "Set" outcome applies and properties other than the lengths
                        // fail.
                        break;
                    }
                    else if ("$_SQL_COUNT" == s0 || "$_SQL_COLUMN" == s0 ||
                      s0.StartsWith("$_SQL_VALUE_")) // Yes
                    {
                        s4_t = string.Empty;
                        // Scans z_n.program_list_n.a backwards from its second-last entry,
                        // skipping entries whose program_s is "NOT"; the first entry left answers.
                        // Each break inside this for loop leaves only the scan.
                        for (int i = z_n.program_list_n.a.Count - 2; 0 <= i; i--)
                        {
                            if ("NOT" == ((program_l)z_n.program_list_n.a[i]).program_s)
                            {
                                continue;
                            }

                            if (s0.StartsWith("$_SQL_VALUE_"))
                            {
                                if (12 < s0.Length &&
                                  z_n.to_int_b(ref ix, s0.Substring(12), '-'))
                                {
                                    if (1 > ix)
                                    {
                                        // A bad number sets "OVER", and the outer break below then
                                        // reports not found.
                                        end_t = "OVER";
                                        break;
                                    }
                                }
                                else
                                {
                                    end_t = "OVER";
                                    break;
                                }
                                // Same row-and-column arithmetic as _SQL_VALUE_, applied to that
                                // program's sql0_a, column count and data_a.
                                if (((program_l)z_n.program_list_n.a[i]).sql0_a.Count >= ix)
                                {
                                    s4_t = (string)(((program_l)z_n.program_list_n.a[i]).sql0_a[ix = ix - 1]);
                                }
                                ix = 1 + ix % (
                                  (program_l)z_n.program_list_n.a[i]).sql_column_cnt_ix[0];
                                if (((program_l)z_n.program_list_n.a[i]).data_a.Count > ix)
                                {
                                    type_cr = ((
                                      data_l)((program_l)z_n.program_list_n.a[i]).data_a[ix]).type1_s[0];
                                }
                                break;
                            }
                            else if ("$_SQL_COUNT" == s0)
                            {
                                // The count and column items come from slot 0 of that program's
                                // counters, typed '+'.
                                s4_t = string.Empty + ((program_l)z_n.program_list_n.a[i]).sql_record_cnt_ix[0];
                                end_t = "Integer";
                                break;
                            }
                            else if ("$_SQL_COLUMN" == s0)
                            {
                                s4_t = string.Empty + ((program_l)z_n.program_list_n.a[i]).sql_column_cnt_ix[0];
                                end_t = "Integer";
                                break;
                            }
                        }
                        // Leaves the single loop whatever the scan found. With no program left to
                        // read, s4_t stays empty and end_t stays "Set".
                        break;
                    }
                    end_t = "OVER";
                    break;
                }

                // "#Name"
                if (s0.StartsWith("#")) // "#Name"
                {
                    // When z_n.program_c is 'T', #Name is allowed only if z_n.sw_cgi is non-zero.
                    if ('T' == z_n.program_c && 0 == z_n.sw_cgi) // NG
                    {
                        z_n.err_s = "TIME Data name \"" + s_si + "\" is not right(#...)";
                        return false;
                    }
                    // The name is searched in z_n.common_a without its '#'.
                    if (find_name_b(ref ix, ref data_n, s0.Substring(1), z_n.common_a))
                    {
                        end_t = "Data";
                        break;
                    }
                    else if (1 == sw_ii) // NG
                    {
                        // A missing #Name is an error only when sw_ii is 1; otherwise it resolves
                        // to an empty value.
                        z_n.err_s = "\"#" + s_si + "\" is not found";
                        return false;
                    }
                    s4_t = string.Empty;
                    break;
                }

                // "!"
                if (s0.StartsWith("!")) // "!"
                {
                    // ! names are refused when z_n.program_c is 'T' or when now_kind_s starts with
                    // STOP.
                    if ('T' == z_n.program_c) // NG
                    {
                        z_n.err_s = "TIME Data name \"" + s_si + "\" is not right(!...)";
                        return false;
                    }
                    else if (now_kind_s.StartsWith("STOP")) // NG
                    {
                        z_n.err_s = "STOP Data name \"" + s_si + "\" is not right(!...)";
                        return false;
                    }
                    // get_keep leaves its result in z_n.sql_n.sql_a. Only a result of exactly two
                    // entries with the second empty is taken, and its first entry is the value.
                    get_keep(s0.Substring(1));
                    if (2 == z_n.sql_n.sql_a.Count && string.Empty == (string)z_n.sql_n.sql_a[1]) // OK
                    {
                        s4_t = (string)z_n.sql_n.sql_a[0];
                    }
                    else
                    {
                        s4_t = string.Empty;
                    }
                    break;
                }
            }

            // Last resort: the name is tried in data_a, then set_a, then work_a, and the first
            // list that has it wins.
            if (set_data_b(ref data_n, ref s4_t, ref type_cr, s0, data_a)) // Yes
            {
                end_t = "Next";
                break;
            }

            if (set_data_b(ref data_n, ref s4_t, ref type_cr, s0, set_a)) // Yes
            {
                end_t = "Next";
                break;
            }

            if (set_data_b(ref data_n, ref s4_t, ref type_cr, s0, work_a)) // Yes
            {
                end_t = "Next";
                break;
            }

            end_t = "OVER";
            break;
        } // single loop

        // Turns the loop's outcome into s4_t and type_cr. It nulls data_n for "Integer" and "Set",
        // so only item-backed results can answer the properties below.
        switch (end_t)
        {
            // The message uses the expression as given, including any slice or property suffix.
            case "OVER": // Not found
                z_n.err_s = "Data name \"" + s_si + "\" is not found";
                return false;
            case "Data": // Data
                s4_t = data_n.data_s;
                // An item with an empty type1_s gets a blank type code.
                type_cr = (1 <= data_n.type1_s.Length) ? data_n.type1_s[0] : ' ';
                break;
            case "Integer": // Integer
                // The '+' type code overrides anything a case set earlier.
                type_cr = '+';
                data_n = null;
                break;
            case "Set": // Set
                data_n = null;
                break;
        }

        // Without a bracket suffix, the resolved text is returned unchanged.
        if (-1 == x1_i) // Not Unicode
        {
            s_sr = s4_t;
        }
        else // Unicode
        {
            // The slice is applied before any @ suffix, so in "NAME@LENGTH[2;3]" the length is
            // that of the sliced text. The suffix has to come before the bracket, because only the
            // text before '[' is split at '@'.
            s_sr = z_n.set_unicode_s(s4_t, x1_i, x2_i, sw_not_i);
        }

        if (string.Empty != s3_t) // "Name@..."
        {
            // @LENGTH, @FORM_LENGTH and @COUNT measure s_sr itself, so they work for any outcome;
            // each is typed '+'.
            if ("@LENGTH" == s3_t)
            {
                s_sr = s_sr.Length.ToString();
                type_cr = '+';
            }
            else if ("@FORM_LENGTH" == s3_t)
            {
                s_sr = z_n.form_length(s_sr).ToString();
                type_cr = '+';
            }
            else if ("@COUNT" == s3_t)
            {
                s_sr = z_n.unicode_length(s_sr).ToString();
                type_cr = '+';
            }
            else if (null == data_n) // NG
            {
                // Every other property reads a field of the resolved item, so it fails for results
                // that ended as "Integer" or "Set".
                z_n.err_s = "Property name \"" + s3_t + "\" is not found";
                return false;
            }
            else if ("@MARK1" == s3_t)
            {
                s_sr = data_n.mark1_c.ToString();
                type_cr = ' ';
            }
            else if ("@MARK2" == s3_t)
            {
                s_sr = data_n.mark2_c.ToString();
                type_cr = ' ';
            }
            else if ("@MARK3" == s3_t)
            {
                s_sr = data_n.mark3_s;
                type_cr = ' ';
            }
            else if ("@MARK4" == s3_t)
            {
                s_sr = data_n.mark4_s;
                type_cr = ' ';
            }
            else if ("@SELECT" == s3_t)
            {
                s_sr = data_n.select_s;
                type_cr = ' ';
            }
            else if ("@TITLE" == s3_t)
            {
                s_sr = data_n.title_s;
                type_cr = ' ';
            }
            else if ("@TYPE1" == s3_t)
            {
                // type1_s is a string, so @TYPE1 returns all of it, while the type code elsewhere
                // uses only its first letter.
                s_sr = data_n.type1_s.ToString();
                type_cr = ' ';
            }
            else if ("@TYPE2" == s3_t)
            {
                s_sr = data_n.type2_c.ToString();
                type_cr = ' ';
            }
            else if ("@LENGTH0" == s3_t)
            {
                s_sr = data_n.length0.ToString();
                type_cr = '+';
            }
            else if ("@LENGTH1" == s3_t)
            {
                s_sr = data_n.length1.ToString();
                type_cr = '+';
            }
            else if ("@LENGTH2" == s3_t)
            {
                s_sr = data_n.length2.ToString();
                type_cr = '+';
            }
            else if ("@WHERE" == s3_t)
            {
                s_sr = data_n.where_s;
                type_cr = ' ';
            }
            else if ("@OLD" == s3_t)
            {
                // @OLD returns data_save_s with the same type code rule as the "Data" outcome.
                s_sr = data_n.data_save_s;
                type_cr = (1 <= data_n.type1_s.Length) ? data_n.type1_s[0] : ' ';
            }
            else // Property name is not found
            {
                z_n.err_s = "Property name \"" + s3_t + "\" is not found";
                return false;
            }
        }

        // Reached only after the value, slice and any property have all been applied.
        return true;
    }
}
