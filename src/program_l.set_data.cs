/*
 * Resolves one data-name expression into a text value (s_sr) and a one-character type (type_cr):
 * '-' for numeric literals, '+' for counts and other integers, ' ' for text, or the first type1_s
 * character of a found data item. set_data_b tries these in turn: quoted literals, an optional
 * [position;length] suffix, numeric and hex literals, an optional @property suffix, then a table
 * of underscore-prefixed system names. Next come sigil-prefixed lookups (^, @, &, $, #, !) against
 * item lists, with data_a, set_a and work_a as the fallback. Apart from empty, quoted and numeric
 * input, which return early, successful branches funnel through shared labels that set the type,
 * cut the substring and apply the property. Several names read and advance shared clause state
 * (where_and_s, order_by_s, group_by_s, z_n.x_s), so numbered calls such as _WHERE1, _WHERE2 or
 * _ORDER1, _ORDER2 must come in order. Failures detected here write a message to z_n.err_s and
 * return false.
 */
using System;

public partial class program_l
{
    //**************************************************************
    // Module:  セット
    //   out   s_sr         // ここへセット
    //         s_si         // コモンor@$#!
    //   out   type_cr      // +：数字  ' '：テキスト
    // Function: 引数はエディットコモンの値
    //**************************************************************
    public bool set_data_b(
        ref string s_sr
      , ref char type_cr
      , string s_si
      , int sw_ii
    ) {
        // idx is reused as a scan position, a parsed number and a search index; each branch
        // reassigns it before relying on it.
        int idx = 0;
        // x stays -1 unless a bracket suffix was parsed, and label_end treats -1 as "no substring
        // to cut".
        int x = -1;                                 // 名前[位置;字数]の位置
        int y = -1;                                 // 字数(-1:終りまで)
        int fix_width = 1;                          // 1:字数まで空白を足す(;;で0)
        string expr_s = "";                         // 演算文字列
        string value_s = "";                        // 編集文字列
        string prop_s = "";                         // プロパティ名
        string key_s;
        char delim_c = ' ';                         // 演算区切り
        // Both outputs are cleared first, so the early returns below hand back an empty value with
        // a blank type unless they set these themselves.
        type_cr = ' ';
        s_sr = "";
        // find_n starts as a fresh item rather than null; label_skip nulls it, and the property
        // step at the end treats null as having no item to describe.
        data_l find_n = new data_l();
        int dot_pos = 0;
        string value_mode_s = "";
        string mark_s = "";
        string op_s = "";
        string op2_s = "";

        // Empty input is a valid empty value, not an error.
        if ("" == s_si) {
          s_sr = "";
          return true;
        }

        // 'ＸＹＺ'
        if (1 < s_si.Length
         && '\'' == s_si[0]
         && '\'' == s_si[s_si.Length - 1]
        ) {
          // A quoted literal is returned without its outer quotes and with doubled quotes
          // collapsed: 'IT''S' gives IT'S. The type stays blank, and no substring or property
          // suffix applies.
          s_sr = s_si.Substring(1, s_si.Length - 2).Replace("''", "'");
          return true;
        }

        // Names are matched after upper-casing the key; s_si keeps its case for the literal checks
        // and error messages.
        key_s = s_si.ToUpper().Trim();
        // Ｘ[@Ａ;4:3]
        if (0 < (idx = s_si.IndexOf('['))) {
          key_s = s_si.Substring(0, idx).Trim().ToUpper();
          idx++;
          // Only blanks precede '[': the bracketed text is not a position spec, so the whole
          // trimmed string becomes the key and idx is reset.
          if ("" == key_s) {
            // [$_WW_REAL_O;7:8:-3]
            key_s = s_si.ToUpper().Trim();
            idx = 0;
          }
          else {
            // @個数(除く全角半角スペース)
            if (!z_n.word_b(
                  ref expr_s
                , ref idx
                , ref delim_c
                , s_si
                , ";]"
                , 1
            )) return false;
            if (';' == delim_c) {
              while (true) {
                // Characters with codes up to ' ' at idx are skipped before looking for a second
                // ';' that turns padding off.
                if (s_si.Length > idx && ' ' >= s_si[idx]) idx++;
                else break;
              }
              if (s_si.Length > idx && ';' == s_si[idx]) {
                fix_width = 0;
                idx++;
              }
            }
            // compute_b evaluates the expression to an int. Position 0 is rejected with its own
            // message; any other result, including a negative one, is passed on to set_unicode_s.
            if (!compute_b(ref x, expr_s)) return false;
            if (0 == x) {
              z_n.err_s
                = $"\"({expr_s})=0\" is not right(Zero,Position)";
              return false;
            }
            // A length is read only after ';'. X[3] leaves y at -1.
            if (';' == delim_c) {
              if (!z_n.word_b(
                    ref expr_s
                  , ref idx
                  , ref delim_c
                  , s_si
                  , "]"
                  , 1
              )) return false;
              if (!compute_b(ref y, expr_s)) return false;
            }
            // Jumping to label_at skips the numeric and hex literal tests, so text with a position
            // spec is always resolved as a name.
            goto label_at;
          }
        }

        {
          // 123.45
          decimal w = 0M;
          double d = 0.0;
          int i = 0;
          // A value that to_decimal_b accepts is returned unchanged with type '-'. label_return
          // bypasses the substring and property steps, which play no part for this input.
          if (z_n.to_decimal_b(ref w, s_si, '-', 0)) {
            s_sr = s_si;
            type_cr = '-';
            goto label_return;
          }
          // Text that is not a decimal but that to_double_b accepts is handled the same way.
          if (z_n.to_double_b(ref d, s_si, 0)) {
            s_sr = s_si;
            type_cr = '-';
            goto label_return;
          }
          // 0xAB00
          value_s = s_si.ToUpper();
          // 0x followed by one to four characters (total length 3 to 6) becomes a single UTF-16
          // character: 0x41 gives 4*16+1 = 65, the character A. The type stays blank.
          if (value_s.StartsWith("0X")
           && 3 <= value_s.Length && 6 >= value_s.Length
          ) {
            for (idx = 2; value_s.Length > idx; idx++) {
              // A character that z_n.hex rejects abandons the literal, and the text is treated as
              // a name instead.
              if (-1 == z_n.hex(value_s[idx])) goto label_at;
              i = i * 16 + z_n.hex(value_s[idx]);
            }
            s_sr = Convert.ToString((char)i);
            goto label_return;
          }
        }
        label_at:

        // 【Ｙ&=@Ａ】【Ｙ&R@Ａ】
        // 【＠会社ＤＢ_顧客＿”顧客ＣＤ”&GR$＿０１】
        if (2 < key_s.Length
         && -1 != (idx = key_s.IndexOf('@', 1))
        ) {
          prop_s = key_s.Substring(idx).ToUpper();
          key_s = key_s.Substring(0, idx).ToUpper();
        }

      // Underscore names are system values. The switch handles exact names; a case that breaks
      // lands on label_skip, so the result has no item and keeps a blank type unless that case set
      // one, and cases that jump to label_int are typed '+'.
      if (key_s.StartsWith("_")) {
      switch (key_s) {
        case "_":
          value_s = " ";
          break;
        case "_A":
          value_s = "@";
          break;
        case "_ARG":
          value_s = arg_s;
          break;
        case "_C":
          value_s = z_n.db_n.c_s;
          break;
        case "_CGI_INFO":
          value_s = z_n.cgi_info_s;
          break;
        case "_CGI_INFO_BEGIN":
          value_s = z_n.cgi_info_begin_s;
          break;
        case "_CGI_INFO_JOB":
          value_s = z_n.cgi_info_job_s;
          break;
        case "_CGI_INFO_END":
          value_s = z_n.cgi_info_end_s;
          break;
        case "_CHECK1_TYPE":
          value_s = z_n.db_n.CHECK1_TYPE_S;
          break;
        case "_CHECK2_TYPE1":
          value_s
            = z_n.CHECK2_TYPE1_CHAR_S + ","
            + z_n.CHECK2_TYPE1_NCHAR_S + ","
            + z_n.CHECK2_TYPE1_DECIMAL_S + ","
            + z_n.CHECK2_TYPE1_DATETIME_S + ","
            + z_n.CHECK2_TYPE1_FLOAT_S
          ;
          break;
        case "_CHECK2_TYPE1_CHAR":
          value_s = z_n.CHECK2_TYPE1_CHAR_S;
          break;
        case "_CHECK2_TYPE1_NCHAR":
          value_s = z_n.CHECK2_TYPE1_NCHAR_S;
          break;
        case "_CHECK2_TYPE1_DECIMAL":
          value_s = z_n.CHECK2_TYPE1_DECIMAL_S;
          break;
        case "_CHECK2_TYPE1_FLOAT":
          value_s = z_n.CHECK2_TYPE1_FLOAT_S;
          break;
        case "_CHECK2_TYPE1_DATETIME":
          value_s = z_n.CHECK2_TYPE1_DATETIME_S;
          break;
        case "_CHECK2_TYPE1_INT":
          value_s = z_n.CHECK2_TYPE1_INT_S;
          break;
        case "_CHECK2_TYPE2_CHAR":
          value_s = z_n.CHECK2_TYPE2_CHAR_S;
          break;
        case "_CHECK2_TYPE2_NCHAR":
          value_s = z_n.CHECK2_TYPE2_NCHAR_S;
          break;
        case "_CHECK2_TYPE2_DECIMAL":
          value_s = z_n.CHECK2_TYPE2_DECIMAL_S;
          break;
        case "_CL":
          value_s = z_n.db_n.cl_s;
          break;
        case "_CODE":
          value_s = code_s;
          break;
        case "_CODE39":
          value_s = code39_s;
          break;
        case "_COMPUTER":
          // _COMPUTER differs from _COMPUTER_NAME only by turning '-' into '_'.
          value_s
            = Environment.MachineName.ToUpper().Replace('-', '_');
          break;
        case "_COMPUTER_NAME":
          value_s
            = Environment.MachineName.ToUpper();
          break;
        case "_COUNTER":
          // _COUNTER reads the first common item and takes its type from the first character of
          // type1_s, so that item needs a non-empty type1_s.
          value_s = ((data_l)z_n.common_a[0]).data_s;
          type_cr = ((data_l)z_n.common_a[0]).type1_s[0];
          break;
        case "_CR":
          value_s = z_n.db_n.cr_s;
          break;
        case "_D":
          value_s = z_n.db_n.d_s;
          break;
        case "_DATA":
          // _DATA copies the current item now_n through label_now, keeping its type and leaving it
          // in find_n for a property suffix. This happens only when now_kind_b() is true;
          // otherwise the name is an error.
          if (now_kind_b()) {
            find_n = now_n;
            goto label_now; 
          }
          goto label_err;
        case "_DATA_COUNT":
          // Counts over data_a subtract one because entry 0 is not counted (_START reads it
          // separately). _GROUP_COUNT, _SELECT_COUNT and _LEFT_COUNT use the same formula.
          value_s = $"{data_a.Count - 1}";
          goto label_int;
        case "_DATA_ALL":
          value_s = data_name_all_s;
          break;
        case "_DATE":
          value_s = date_s;
          break;
        case "_DATE_GOOD":
          value_s = date_good_s;
          break;
        case "_DATETIME":
          value_s = datetime_s;
          break;
        case "_DATETIME_GOOD":
          value_s = datetime_good_s;
          break;
        case "_DIGIT11":
          value_s = digit11_s;
          break;
        case "_DB":
          value_s = z_n.db_s;
          break;
        case "_DB_ERROR":
          value_s = z_n.db_error_s;
          break;
        case "_DB_I_ERROR":
          value_s = z_n.db_i_error_s;
          break;
        case "_DB_SOFT":
          value_s = z_n.db_soft_s;
          break;
        case "_DRIVES":
          // ドライブ一覧 e.g.〝ＣＥ〟
          value_s = "";
          foreach (var drive in Environment.GetLogicalDrives()) {
            value_s += drive[0];
          }
          break;
        case "_E":
          value_s = z_n.db_n.e_s;
          break;
        case "_EC":
          value_s = z_n.db_n.ec_s;
          break;
        case "_EDIT":
          value_s = edit_s;
          break;
        case "_EDIT_ERROR":
          value_s = edit_error_s;
          break;
        case "_ENVIRONMENT":
          value_s = environment_s;
          break;
        case "_ERROR":
          value_s = z_n.err_s;
          break;
        case "_EXE_NAME":
          value_s = z_n.exe_name_s;
          break;
        case "_EXE_OPTION":
          value_s = z_n.exe_option_s;
          break;
        case "_EXE_PARAM":
          value_s = z_n.exe_param_s;
          break;
        case "_EXE_PATH":
          value_s = z_n.exe_path_s;
          break;
        case "_FIND_CHAR":
          value_s = find_char_s;
          goto label_int;
        case "_FIND_CHAR_NOT":
          value_s = find_char_not_s;
          goto label_int;
        case "_FIND_CHAR_LAST":
          value_s = find_char_last_s;
          goto label_int;
        case "_FIND_CHAR_LAST_NOT":
          value_s = find_char_last_not_s;
          goto label_int;
        case "_FIND_STRING":
          value_s = find_string_s;
          goto label_int;
        case "_FIND_STRING_NOT":
          value_s = find_string_not_s;
          goto label_int;
        case "_FIND_STRING_LAST":
          value_s = find_string_last_s;
          goto label_int;
        case "_FIND_STRING_LAST_NOT":
          value_s = find_string_last_not_s;
          goto label_int;
        case "_PART":
          value_s = z_n.part_s;
          break;
        case "_SETUP":
          value_s = z_n.setup_s;
          break;
        case "_SPACE":
          value_s = space_s;
          break;
        case "_SQL_FILE":
          // _SQL_FILE joins the job text with the hour and minute texts held in z_n.
          value_s = $"{z_n.job_s}{z_n.hh_s}{z_n.mm_s}";
          break;
        case "_SQL_FILE_COUNT":
          value_s = $"{file_record_cnt}";
          goto label_int;
        case "_SQL_FILE_COLUMN":
          value_s = $"{file_column_cnt}";
          goto label_int;
        case "_FONT":
          // A null font name is returned as empty rather than passed on.
          value_s = z_n.font_org_s ?? "";
          break;
        case "_FONT_SIZE":
          value_s = $"{z_n.font_org_i}";
          goto label_int;
        case "_FRAMEWORK":
          value_s = z_n.FRAMEWORK_S;
          break;
        case "_FROM_WORK":
          value_s = "";
          goto label_int;
        case "_FROM_COUNT":
          value_s = $"{join_a.Count}";
          goto label_int;
        case "_FROM_DUAL":
          // _FROM_DUAL takes z_n.db_n.from_dual_s and replaces each '*' with the system name
          // followed by the first letter of real_test_s.
          value_s = z_n.db_n.from_dual_s.Replace(
            "*", z_n.system_s + z_n.real_test_s.Substring(0,1)
          );
          break;
        case "_FULL_SIZE":
          value_s = full_size_s;
          break;
        case "_GROUP_COUNT":
          value_s = $"{data_a.Count - 1}";
          goto label_int;
        case "_HAVING":
          value_s = having_s;
          break;
        case "_HHMM":
          value_s = $"{z_n.hh_s}{z_n.mm_s}";
          break;
        case "_INP_OUT":
          value_s = z_n.inp_out_s;
          break;
        case "_INSTANCE":
          value_s = z_n.instance_s;
          break;
        case "_I":
          value_s
            = z_n.os_drive_s + z_n.DIR_S
            + "I" + z_n.DIR_S
            + "BIN" + z_n.DIR_S
          ;
          break;
        case "_IV":
          value_s = z_n.iv_s;
          break;
        case "_JAN":
          value_s = jan_s;
          break;
        case "_JOB":
          value_s = z_n.job_s;
          break;
        case "_JOB_NAME":
          value_s = z_n.job_name_s;
          break;
        case "_JOB_PERMISSION":
          value_s = job_permission_s;
          break;
        case "_SELECT_COUNT":
          value_s = $"{data_a.Count - 1}";
          goto label_int;
        case "_SQL_PERMISSION":
          value_s = sql_permission_s;
          break;
        case "_L":
          value_s = "{";
          break;
        case "_LANG":
          value_s = z_n.lang_s;
          break;
        case "_LANG_SYSTEM":
          value_s = z_n.lang_system_s;
          break;
        case "_LIST_BOX_COMMENT":
          value_s = z_n.listbox_n.comment_s;
          break;
        case "_LEFT_COUNT":
          value_s = $"{data_a.Count - 1}";
          goto label_int;
        case "_LOCK1":
          value_s = z_n.db_n.lock1_s;
          break;
        case "_LOCK2":
          value_s = z_n.db_n.lock2_s;
          break;
        case "_LOGIN_ID":
          value_s = login_id_s;
          break;
        case "_LOGIN_ID_ADMIN":
          value_s = z_n.db_n.admin_s;
          break;
        case "_LOWER":
          value_s = lower_s;
          break;
        case "_M":
        // _M, _MM and _MX pass the key itself to _pmx_s with the current real_test_s, an empty
        // in/out part and job_permission_s.
        case "_MM":
        case "_MX":
          value_s
            = _pmx_s(
                key_s
              , z_n.real_test_s
              , ""
              , job_permission_s
          );
          break;
        // The middle word is cut from the key: "_M_REAL".Substring(3, 4) is REAL and "_M_TEST"
        // gives TEST. The _MM_ forms below cut from index 4 for the same reason.
        case "_M_REAL":
        case "_M_TEST":
          value_s
            = _pmx_s(
                key_s
              , key_s.Substring(3, 4)
              , ""
              , job_permission_s
          );
          break;
        case "_MM_REAL":
        case "_MM_TEST":
          value_s
            = _pmx_s(
                key_s
              , key_s.Substring(4, 4)
              , ""
              , job_permission_s
          );
          break;
        case "_MENU_KIND":
          value_s = z_n.menu_kind_s;
          break;
        case "_MENU_PERMISSION":
          value_s = z_n.menu_permission_s;
          break;
        case "_MENU_SECURITY":
          value_s = z_n.menu_security_s;
          break;
        case "_N":
          value_s = z_n.db_n.n_s;
          break;
        case "_NAME":
          // Without a current item, _NAME is not an error here: it continues at label_next and may
          // still resolve through the later lookups.
          if (now_kind_b()) {
            value_s = now_n.name_s;
            break;
          }
          goto label_next;
        case "_NEXT":
          value_s = next_s;
          break;
        case "_NEW_LINE":
          value_s = Environment.NewLine;
          break;
        case "_NOW_DATE":
          value_s = z_n.db_n.now_date_s;
          break;
        case "_NOW0":
          value_s = z_n.db_n.now0_s;
          break;
        case "_NOW8":
          value_s = z_n.db_n.now8_s;
          break;
        case "_NOW17":
          value_s = z_n.db_n.now17_s;
          break;
        case "_O":
          value_s = o_o_s;
          break;
        case "_ORDER_COUNT":
          value_s
            = $"{(0 == order_count ? data_a.Count - 1 : order_count)}";
          goto label_int;
        case "_OS":
          value_s = z_n.OS_S;
          break;
        case "_OS_DRIVE":
          value_s = z_n.os_drive_s;
          break;
        case "_OS_VERSION":
          value_s = z_n.os_ver_s;
          break;
        case "_P":
          value_s = z_n.DIR_S;
          break;
        case "_PASS_DAY":
          value_s
            = "" == z_n.pass_date_s ? "" : z_n.pass_date_s.Substring(6, 2);
          break;
        case "_PASSWORD":
          value_s = z_n.password_s;
          break;
        case "_PASSWORD64_CHECK":
          value_s = z_n.password64_check_s;
          break;
        case "_PASSWORD_LINK":
          value_s = z_n.password_s;
          break;
        case "_PAGE_SW":
          value_s = z_n.page_sw_s;
          break;
        case "_PATH":
          value_s = z_n.path_s;
          break;
        case "_PERMISSION":
        case "_PERSON":
        case "_SECURITY":
        case "_PERSON_NAME":
          // These four person values are refused with NOT READY until sw_security_b is set.
          if (!sw_security_b) {
            z_n.err_s = $"NOT READY({key_s})";
            return false;
          }
          switch (key_s) {
            case "_PERMISSION":
              value_s = z_n.person_permission_s;
              break;
            case "_PERSON":
              value_s = z_n.person_s;
              break;
            case "_SECURITY":
              value_s = z_n.person_security_s;
              break;
            case "_PERSON_NAME":
              value_s = z_n.person_name_s;
              break;
          }
          break;
        case "_PROGRAM_COUNT":
          value_s
            = $"{sql_record_cnt_ix[3]}";
          goto label_int;
        case "_PROGRAM_DATA":
          value_s = program_name_data_s;
          break;
        case "_PROGRAM_KEY":
          value_s = program_name_key_s;
          break;
        case "_PROGRAM_NO":
          value_s = $"{z_n.program_list_n.a.Count}";
          goto label_int;
        case "_Q":
          value_s = "?";
          break;
        case "_R":
          value_s = "}";
          break;
        case "_READ1_DATA":
          value_s = read1_n.data_s;
          break;
        case "_READ2_DATA":
          value_s = read2_n.data_s;
          break;
        case "_REAL_TEST":
          value_s = z_n.real_test_s;
          break;
        case "_RECEIVE_LANG":
          value_s = z_n.receive_lang_s;
          break;
        case "_RECEIVE_SYSTEM":
          value_s = z_n.receive_system_s;
          break;
        case "_RECEIVE_JOB":
          value_s = z_n.receive_job_s;
          break;
        case "_RECEIVE_PERSON":
          value_s = z_n.receive_person_s;
          break;
        case "_RECEIVE_COMPUTER_NAME":
          value_s = z_n.receive_computer_name_s;
          break;
        case "_RECEIVE":
          value_s = z_n.receive_s;
          break;
        case "_RECEIVE_SW":
          value_s = z_n.receive_sw_s;
          break;
        case "_REGISTRY":
          value_s = z_n.registry_s;
          break;
        case "_REPEAT":
          value_s = z_n.db_n.repeat_s;
          break;
        case "_S":
          value_s = "#";
          break;
        case "_PERSON_ADMIN":
          if (!sw_security_b) {
            z_n.err_s = $"NOT READY({key_s})";
            return false;
          }
          // && binds tighter than ||, so this reads (the security test and the permission test) or
          // GUEST. The value is the security text itself; otherwise it is empty.
          if (z_n.equal_b(z_n.person_security_s, "PERSON", "ADMIN")
           && z_n.equal_b(z_n.menu_permission_s, "ZZZZ", z_n.person_permission_s)
           || "GUEST" == z_n.person_security_s
          ) {
            value_s = z_n.person_security_s;
          }
          else {
            value_s = "";
          }
          goto label_int;
        case "_SERVER":
          value_s = z_n.server_name_s.Replace('-', '_');
          break;
        case "_SERVER_NAME":
          value_s = z_n.server_name_s;
          break;
        case "_SET":
          value_s = z_n.set_s;
          break;
        case "_SET_COUNT":
          // 【_SET_COUNT】
          value_s = $"{set_a.Count - 1}";
          goto label_int;
        case "_SET1":
          value_s = z_n.db_n.set1_s ?? "";
          break;
        case "_SET2":
          value_s = z_n.db_n.set2_s ?? "";
          break;
        case "_SPLIT_COUNT":
          value_s = $"{z_n.split_count}";
          goto label_int;
        case "_SQL_1_UPDATE":
          value_s
            = $"{z_n.db_record_cnt}";
          goto label_int;
        case "_SQL_COUNT":
          value_s
            = $"{sql_record_cnt_ix[0]}";
          goto label_int;
        case "_SQL_COUNT_123":
          value_s
            = $"{z_n.sql_count_123}";
          goto label_int;
        case "_SQL_COLUMN":
          value_s
            = $"{sql_column_cnt_ix[0]}";
          goto label_int;
        case "_SQL_DATETIME":
          value_s = z_n.db_n.sql_datetime_s;
          break;
        case "_SQL_LENGTH":
          value_s = z_n.db_n.sql_length_s;
          goto label_int;
        case "_SQL_NCHAR":
          value_s = z_n.db_n.sql_nchar_s;
          break;
        case "_SQL_NULL":
          value_s = z_n.db_n.sql_null_s;
          break;
        case "_SQL_NVARCHAR":
          value_s = z_n.db_n.sql_nvarchar_s;
          break;
        case "_SQL_VARCHAR":
          value_s = z_n.db_n.sql_varchar_s;
          break;
        case "_SQL1_COUNT":
          value_s
            = $"{sql_record_cnt_ix[1]}";
          goto label_int;
        case "_SQL1_COLUMN":
          value_s
            = $"{sql_column_cnt_ix[1]}";
          goto label_int;
        case "_SQL2_COUNT":
          value_s
            = $"{sql_record_cnt_ix[2]}";
          goto label_int;
        case "_SQL2_COLUMN":
          value_s
            = $"{sql_column_cnt_ix[2]}";
          goto label_int;
        case "_START":
          value_s = ((data_l)data_a[0]).data_s;
          break;
        case "_STRING_0_9":
          value_s = "0123456789";
          break;
        case "_STRING_A_Z":
          value_s = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
          break;
        case "_SUBSTR":
          value_s = z_n.db_n.substr_s;
          break;
        case "_SYSTEM":
          value_s = z_n.system_s;
          break;
        case "_TT":
          value_s = "~~";
          break;
        case "_T":
          // _T and _TABLE are errors while the alias or table name is empty; otherwise the name
          // goes through z_n.edit_b into value_s.
          if ("" == table_alias_s) goto label_err;
          z_n.edit_b(ref value_s, table_alias_s);
          break;
        case "_TABLE":
          if ("" == table_s) goto label_err;
          z_n.edit_b(ref value_s, table_s);
          break;
        case "_TIMEOUT_CONNECT":
          value_s = $"{z_n.timeout_connect}";
          goto label_int;
        case "_TIMEOUT_SQL":
          value_s = $"{z_n.timeout_sql}";
          goto label_int;
        case "_TODAY":
          value_s = z_n.sql_n.sql_date_s();
          break;
        case "_TODAY_CLIENT":
          // The client clock is formatted by z_n.datetime_s and cut to its first 8 characters here
          // and to its first 17 in _TODAY_TIME_CLIENT. _TODAY and _TODAY_TIME ask z_n.sql_n
          // instead.
          value_s = z_n.datetime_s(DateTime.Now, 0).Substring(0, 8);
          break;
        case "_TODAY_TIME":
          value_s = z_n.sql_n.sql_time_s();
          break;
        case "_TODAY_TIME_CLIENT":
          value_s = z_n.datetime_s(DateTime.Now, 0).Substring(0, 17);
          break;
        case "_TRIM":
          value_s = z_n.trim_s;
          break;
        case "_UPPER":
          value_s = upper_s;
          break;
        case "_USER":
          value_s = Environment.UserName;
          break;
        case "_USER_DOMAIN":
          value_s = Environment.UserDomainName;
          break;
        case "_VERSION1":
          value_s = $"{version_l.VERSION1}";
          goto label_int;
        case "_VERSION2":
          value_s = $"{version_l.VERSION2}";
          goto label_int;
        case "_W":
        case "_WW":
        case "_WX":
          value_s
            = _pmx_s(
                key_s
              , z_n.real_test_s
              , z_n.inp_out_s
              , job_permission_s
          );
          break;
        case "_W_I":
        case "_W_INP":
        case "_W_O":
        case "_W_OUT":
          value_s
            = _pmx_s(
                key_s
              , z_n.real_test_s
              , key_s.Substring(3, 1)
              , job_permission_s
          );
          break;
        case "_W_REAL":
        case "_W_TEST":
          value_s
            = _pmx_s(
                key_s
              , key_s.Substring(3, 4)
              , z_n.inp_out_s
              , job_permission_s
          );
          break;
        case "_W_REAL_I":
        case "_W_REAL_INP":
        case "_W_REAL_O":
        case "_W_REAL_OUT":
        case "_W_TEST_I":
        case "_W_TEST_INP":
        case "_W_TEST_O":
        case "_W_TEST_OUT":
          // For "_W_REAL_INP" the cuts are REAL (index 3, length 4) and I (index 8). The _WW_
          // forms below shift both cuts by one.
          value_s
            = _pmx_s(
                key_s
              , key_s.Substring(3, 4)
              , key_s.Substring(8, 1)
              , job_permission_s
          );
          break;
        case "_WW_I":
        case "_WW_INP":
        case "_WW_O":
        case "_WW_OUT":
          value_s
            = _pmx_s(
                key_s
              , z_n.real_test_s
              , key_s.Substring(4, 1)
              , job_permission_s
          );
          break;
        case "_WW_REAL":
        case "_WW_TEST":
          value_s
            = _pmx_s(
                key_s
              , key_s.Substring(4, 4)
              , z_n.inp_out_s
              , job_permission_s
          );
          break;
        case "_WW_REAL_I":
        case "_WW_REAL_INP":
        case "_WW_REAL_O":
        case "_WW_REAL_OUT":
        case "_WW_TEST_I":
        case "_WW_TEST_INP":
        case "_WW_TEST_O":
        case "_WW_TEST_OUT":
          value_s
            = _pmx_s(
                key_s
              , key_s.Substring(4, 4)
              , key_s.Substring(9, 1)
              , job_permission_s
          );
          break;
        case "_WHERE_COUNT":
          // 【_WHERE_COUNT】
          value_s = $"{set_a.Count - 1}";
          goto label_int;
        case "_WHERE_AND":
          // _WHERE_AND returns the current connective and then sets it to AND. The first call
          // after _WHERE## gives WHERE, and later calls give AND.
          value_s = where_and_s;
          where_and_s = "AND";
          break;
        case "_WINDOW":
          value_s = z_n.window_s;
          break;
        case "_WMI":
          value_s = wmi_s;
          break;
        case "_WORK":
          value_s
            = job_permission_s + z_n.inp_out_s.Substring(0,1) + "M"
            + z_n.computer_s + z_n.window_s
          ;
          break;
        case "_WORK_TABLE":
          // _WORK_TABLE builds the _pmx_s name for the _WP key, then appends the same M, computer
          // and window suffix as _WORK.
          value_s
            = _pmx_s(
                "_WP"
              , z_n.real_test_s
              , z_n.inp_out_s
              , job_permission_s
            )
            + "M" + z_n.computer_s + z_n.window_s
          ;
          break;
        case "_X":
          value_s = z_n.x_s;
          break;
        case "_YEN":
          value_s = "\\";
          break;
        case "_Z_ALL_NAME":
          value_s = z_n.z_all_name_s("");
          break;
        case "_Z_ALL_NAME_VALUE":
          value_s = z_n.z_all_name_s("'");
          break;
        case "_Z_CREATE":
          value_s = z_n.z_create_s();
          break;
        case "_Z_INSERT_NAME":
          value_s = z_n.z_insert_name_s();
          break;
        case "_Z_INSERT_VALUE":
          value_s = z_n.z_insert_value_s();
          break;
        case "_Z_UPDATE_ADD":
          value_s = z_n.z_update_s("ADD", "", "");
          break;
        case "_Z_UPDATE_CANCEL":
          value_s = z_n.z_update_s("CANCEL", "", "");
          break;
        case "_Z_UPDATE_CHANGE":
          value_s = z_n.z_update_s("CHANGE", "", "");
          break;
        default:
          // Unknown underscore names are not errors yet: they go on to the operator form and the
          // numbered prefixes below.
          goto label_next;
      }
      // Every case that breaks out of the switch ends here, dropping find_n.
      goto label_skip;
      label_next:

        // 【＠会社ＤＢ_顧客＿”顧客ＣＤ”&R&=　＿０１】
        idx = 1;
        if (0 < key_s.IndexOf('&')) {          // '＆'位置
          if (!(idx < key_s.Length)) goto label_err;
          if (z_n.equal_b(key_s[idx], 'L', 'I', 'E')) {
            value_mode_s = "?";
            op_s = " LIKE ";
            mark_s = $"{key_s[idx]}";
          }
          else if ('N' == key_s[idx]) dot_pos = 1;
          else if ('V' == key_s[idx]) value_mode_s = "?";
          else goto label_err;
          if (!((idx = idx + 1) < key_s.Length)) goto label_err;
          if ('R' == key_s[idx]) {
            if (0 == dot_pos) {
              dot_pos = 1;
              idx++;
            }
            else goto label_err;
          }
          if ('C' == key_s[idx]) {
            dot_pos = -9;
            idx++;
          }
          if (idx > key_s.Length) goto label_err;
          // Without LIKE, the operator letters are E (=), G (> and GE >=) and L (< with LE <= and
          // LG <>). When '&' follows directly, op_s stays empty and the name is joined straight to
          // the value.
          if ("" == op_s) {
            if ('E' == key_s[idx]) {
              op_s = "=";
              idx++;
            }
            else if ('G' == key_s[idx]) {
              op_s = ">";
              if ((idx = idx + 1) < key_s.Length) {
                if ('E' == key_s[idx]) {
                  op2_s = "=";
                  idx++;
                }
              }
            }
            else if ('L' == key_s[idx]) {
              op_s = "<";
              if ((idx = idx + 1) < key_s.Length) {
                if ('E' == key_s[idx]) {
                  op2_s = "=";
                  idx++;
                }
                else if ('G' == key_s[idx]) {
                  op2_s = ">";
                  idx++;
                }
              }
            }
          }
          if (!(idx < key_s.Length)) goto label_err;
          if (!('&' == key_s[idx])) goto label_err;
          idx++;
          // name_w and value_w start as the same text after '&'. In the N mode value_w is never
          // resolved, so the name text appears on both sides.
          var name_w = key_s.Substring(idx);
          var value_w = key_s.Substring(idx);
          // N or R: dot_pos becomes the position of the name's last '.', and only the text after
          // it is used below. With no '.', LastIndexOf gives -1 and the whole name is kept.
          if (1 == dot_pos) dot_pos = name_w.LastIndexOf('.');
          if ("?" == value_mode_s) {
            // The value is looked up in order: through old_data_b for a $ name, then in data_a,
            // set_a and work_a through the five-argument set_data_b overload. The first hit is
            // formatted by z_n.sql_data_s with the mark, and find_n keeps that item for a property
            // suffix.
            if (name_w.StartsWith("$") && old_data_b(ref find_n, ref value_w, ref type_cr, name_w.Substring(1))) {
              value_w = z_n.sql_data_s(find_n, mark_s);
            }
            else if (set_data_b(ref find_n, ref value_w, ref type_cr, name_w, data_a)) {
              value_w = z_n.sql_data_s(find_n, mark_s);
            }
            else if (set_data_b(ref find_n, ref value_w, ref type_cr, name_w, set_a)) {
              value_w = z_n.sql_data_s(find_n, mark_s);
            }
            else if (set_data_b(ref find_n, ref value_w, ref type_cr, name_w, work_a)) {
              value_w = z_n.sql_data_s(find_n, mark_s);
            }
            else goto label_err;
          }
          // Worked case: _NGE&T.A gives dot_pos 1, so the name part is A and the result is A>=T.A.
          // _VE&X gives X= followed by the formatted value of X, and with C the name part is
          // empty.
          value_s = (-9 != dot_pos ? name_w.Substring(1 <= dot_pos ? 1 + dot_pos : 0) : "") + op_s + op2_s + value_w;
          goto label_end;
        }

      if (key_s.StartsWith("_A_")) {
        value_s = "";
        // _A_<letter> gives the letter's place in A..Z as an integer: _A_C is 3.
        if (4 == key_s.Length && 'A' <= key_s[3] && 'Z' >= key_s[3]) {
          value_s = $"{key_s[3] - 'A' + 1}";
          goto label_int;
        }
        goto label_err;
      }
      if (key_s.StartsWith("_A") && 2 < key_s.Length) {
        value_s = "";
        // _A<number> is the reverse: 1 to 26 become A to Z ('@' + 3 is C), and anything else is an
        // error. Plain _A and _ARG were already taken by the switch.
        if (2 < key_s.Length && z_n.to_int_b(ref idx, key_s.Substring(2), '-')) {
          if (0 < idx && 27 > idx) {
            value_s = $"{(char)('@' + idx)}";
            goto label_skip;
          }
        }
        goto label_err;
      }
      if (key_s.StartsWith("_SELECT")) {
        //【_SELECT】【_SELECT1】【_SELECT$】【_SELECT##】【_SELECT$$】
        if (z_n.equal_b(key_s, "_SELECT##", "_SELECT$$")) {
          value_s = "SELECT ' '";
          goto label_skip;
        }
        // _SELECT<n> needs n from 1 to data_a.Count - 1. The column text is the item's edited
        // select_s, or its name when select_s is blank. _SELECT1 opens with SELECT and any edited
        // sql_select_s, and every other number opens with a comma, so _SELECT1 then _SELECT2 read
        // SELECT a,b.
        if (7 < key_s.Length && z_n.to_int_b(ref idx, key_s.Substring(7), '-')) {
          if (1 > idx || data_a.Count <= idx) {
            z_n.err_s = $"data count[{idx}]";
            return false;
          }
        }
        else goto label_err;
        if ("" == ((data_l)data_a[idx]).select_s.Trim()) {
          value_s = ((data_l)data_a[idx]).name_s;
        }
        else {
          value_s = z_n.edit_s(((data_l)data_a[idx]).select_s.Trim());
        }
        value_s = ("_SELECT1" == key_s ? $"SELECT {("" == sql_select_s ? "" : z_n.edit_s(sql_select_s) + " ")}" : ",") + value_s;
        goto label_skip;
      }
      if (key_s.StartsWith("_TEXT")) {
        value_s = "";
        if (5 < key_s.Length) {
          if (z_n.to_int_b(ref idx, key_s.Substring(5), '-')) {
            if (0 < idx && 7 > idx) {
              // _TEXT1 to _TEXT6 index text_sx directly, so slot 0 is never read here.
              z_n.edit_b(ref value_s, text_sx[idx]);
              goto label_skip;
            }
          }
        }
        goto label_err;
      }
      if (key_s.StartsWith("_EXE_PARAMETER")) {
        value_s = "";
        // _EXE_PARAMETER<n> is 1-based into z_n.parameter_sx. A missing array or an out-of-range n
        // gives an empty value rather than an error.
        if (z_n.to_int_b(ref idx, key_s.Substring(14), '-')) {
          if (0 < idx && null != z_n.parameter_sx && idx - 1 < z_n.parameter_sx.Length) value_s = z_n.parameter_sx[idx - 1];
        }
        goto label_skip;
      }
      if (key_s.StartsWith("_ORDER_BY")) {
        //【_ORDER_BY】【_ORDER_BY1】【_ORDER_BY$】【_ORDER_BY##】【_ORDER_BY$$】
        value_s = "_ORDER_BY1" == key_s ? "ORDER BY 1"
           : z_n.equal_b(key_s, "_ORDER_BY##", "_ORDER_BY$$") ? " "
           : $",{key_s.Substring(9)}"
        ;
        goto label_skip;
      }
      if (key_s.StartsWith("_ORDER")) {
        //【_ORDER##】【_ORDER$$】【_ORDER1～n】"_ORDER-記号指定"
        if (z_n.equal_b(key_s, "_ORDER##", "_ORDER$$")) {
          value_s = " ";
          order_by_s = "ORDER BY ";
          goto label_skip;
        }
        // _ORDER<n> emits the number as written after order_by_s, then sets order_by_s to a comma;
        // _ORDER1 and the ## or $$ forms reset it to ORDER BY. An item marked C in mark3_s is
        // skipped without using up the prefix, and D adds DESC, so _ORDER1 then _ORDER2 (marked D)
        // give ORDER BY 1 and ,2 DESC. A number past data_a is emitted with no mark check.
        if (6 < key_s.Length && z_n.to_int_b(ref idx, key_s.Substring(6), '-')) {
          if (1 == idx) order_by_s = "ORDER BY ";
          string w = "";
          if (data_a.Count > idx) {
            if ("C" == ((data_l)data_a[idx]).mark3_s) {
              value_s = "";
              goto label_skip;
            }
            if ("D" == ((data_l)data_a[idx]).mark3_s) w = " DESC";
          }
          value_s = $"{order_by_s}{key_s.Substring(6)}{w}";
          order_by_s = ",";
          goto label_skip;
        }
      }
      if (key_s.StartsWith("_GROUP")) {
        //【_GROUP##】【_GROUP$$】【_GROUP1～n】"GROUP_BY-登録済グループ"
        if (z_n.equal_b(key_s, "_GROUP##", "_GROUP$$")) {
          value_s = " ";
          group_by_s = "GROUP BY ";
          goto label_skip;
        }
        // _GROUP<n> works like _ORDER<n> with GROUP BY, with three differences: the number must
        // lie inside data_a, only items whose mark4_s is G are emitted, and the text is the item's
        // name or its edited select_s in parentheses.
        if (6 < key_s.Length && z_n.to_int_b(ref idx, key_s.Substring(6), '-')) {
          if (1 == idx) group_by_s = "GROUP BY ";
          if (data_a.Count > idx) {
            if ("G" != ((data_l)data_a[idx]).mark4_s) {
              value_s = "";
              goto label_skip;
            }
          }
          else goto label_err;
          if ("" == ((data_l)data_a[idx]).select_s.Trim()) {
            value_s = ((data_l)data_a[idx]).name_s;
          }
          else {
            value_s = $"({z_n.edit_s(((data_l)data_a[idx]).select_s.Trim())})";
          }
          value_s = $"{group_by_s}{value_s}";
          group_by_s = ",";
          goto label_skip;
        }
      }
      if (key_s.StartsWith("_SQL_VALUE_")) {
        //【_SQL_VALUE_】
        if (11 < key_s.Length && z_n.to_int_b(ref idx, key_s.Substring(11), '-')) {
          if (1 > idx) {
            z_n.err_s = $"_SQL_VALUE_[{idx}]";
            return false;
          }
        }
        else goto label_err;
        // The modulo treats sql0_a as values laid out row by row, with sql_column_cnt_ix[0] values
        // per row. With 3 columns, _SQL_VALUE_5 reads sql0_a[4] and takes its type from data item
        // 1 + 4 % 3 = 2. A number past the end gives an empty value.
        if (sql0_a.Count < idx)
          value_s = "";
        else
          value_s = (string)sql0_a[idx = idx - 1];
        idx = 1 + idx % sql_column_cnt_ix[0];
        if (data_a.Count > idx)
          type_cr = ((data_l)data_a[idx]).type1_s[0];
        goto label_skip;
      }
      //【_MP_～】"自プログラム"
      //【_MX_～】"自プログラム"
      //【_WP_～】"自プログラム"
      //【_WX_～】"自プログラム"
      if (key_s.StartsWith("_MP_")
       || key_s.StartsWith("_MX_")
       || key_s.StartsWith("_WP_")
       || key_s.StartsWith("_WX_")
      ) {
        // These forms pass the key and up to three parts cut from it to _pmx_s, with the layout
        // chosen by total length and underscore positions. _MP_ and _MX_ keys are accepted only in
        // the 8- and 13-character layouts; other shapes are errors for them.
        if (8 == key_s.Length) {
          // 【_MP_/】【_MP_R/】【_MP_T/】
          value_s = _pmx_s(key_s, z_n.real_test_s, z_n.inp_out_s, key_s.Substring(4, 4));
          goto label_skip;
        }
        if (13 == key_s.Length && '_' == key_s[8]) {
          // 【_MP_R/_MP_R】【_MP_R/_MP_T】【_MP_R/_MP_R_I】
          value_s = _pmx_s(key_s, key_s.Substring(4, 4), z_n.inp_out_s, key_s.Substring(9, 4));
          goto label_skip;
        }
        if ('M' == key_s[1]) goto label_err;
        if (10 == key_s.Length && '_' == key_s[5]) {
          // 【_WP/_CMS[WK]】【_WP/_CMS_R】
          value_s = _pmx_s(key_s, z_n.real_test_s, key_s.Substring(4, 1), key_s.Substring(6, 4));
          goto label_skip;
        }
        if (12 == key_s.Length && '_' == key_s[7]) {
          // 【_WP/_CM_SWK】【_WP/_CM_SWK】【_WP/_CM_S_I_INP】
          value_s = _pmx_s(key_s, z_n.real_test_s, key_s.Substring(4, 3), key_s.Substring(8, 4));
          goto label_skip;
        }
        if (15 == key_s.Length && '_' == key_s[8] && '_' == key_s[10]) {
          // 【_MP_R/_MP_R_I】【_MP_R/_MP_R_O_MYMEMU】
          value_s = _pmx_s(key_s, key_s.Substring(4, 4), key_s.Substring(9, 1), key_s.Substring(11, 4));
          goto label_skip;
        }
        if (17 == key_s.Length && '_' == key_s[8] && '_' == key_s[12]) {
          // 【_WP_R/_CM_S_I_INP_MYMEMU】【_WP_R/_CM_SWK_MYMEMU】
          value_s = _pmx_s(key_s, key_s.Substring(4, 4), key_s.Substring(9, 3), key_s.Substring(13, 4));
          goto label_skip;
        }
        goto label_err;
      }
      if (key_s.StartsWith("_UNION")) {
        // Only _UNION1 and the ## and $$ forms give no keyword; every other _UNION name gives
        // UNION.
        if (z_n.equal_b(key_s, "_UNION1", "_UNION##", "_UNION$$")) value_s = "";
        else value_s = "UNION";
        goto label_skip;
      }
      if (key_s.StartsWith("_FROM")) {
        if (z_n.equal_b(key_s, "_FROM##", "_FROM$$")) {
          value_s = " ";
          goto label_skip;
        }
        if (5 < key_s.Length && z_n.to_int_b(ref idx, key_s.Substring(5), '-')) {
          // n is 1-based against the 0-based join_a, so the upper bound join_a.Count is inclusive
          // here.
          if (1 > idx || join_a.Count < idx) {
            z_n.err_s
              = $"_FROM{idx} _FROM_COUNT({join_a.Count}) OVER";
            return false;
          }
          // _FROM<n> also sets z_n.x_s to the alias of that join before returning the edited join
          // text, so a following _X reads this join's alias.
          z_n.x_s = z_n.alias_s((string)join_alias_my_a[idx - 1]);
          value_s = (string)join_a[idx - 1];
          z_n.edit_b(ref value_s, value_s);
          goto label_skip;
        }
      }
      if (key_s.StartsWith("_WHERE")) {
        //【_WHERE##】【_WHERE$$】【_WHERE1～n】
        if (z_n.equal_b(key_s, "_WHERE##", "_WHERE$$")) {
          value_s = " ";
          where_and_s = "WHERE";
          goto label_skip;
        }
        if (6 < key_s.Length && z_n.to_int_b(ref idx, key_s.Substring(6), '-')) {
          // set_a is indexed directly by n, so entry 0 is out of range and n must stay below
          // set_a.Count.
          if (1 > idx || set_a.Count <= idx) {
            z_n.err_s
              = $"_WHERE{idx} _SET_COUNT({set_a.Count - 1}) OVER";
            return false;
          }
          // _WHERE1 resets the connective, and blank conditions give empty text without using it
          // up. With conditions A=1, blank and B=2 on items 1 to 3, _WHERE1, _WHERE2 and _WHERE3
          // give " WHERE(A=1)", "" and " AND  (B=2)".
          if (1 == idx) where_and_s = "WHERE";
          if ("" == ((data_l)set_a[idx]).where_s.Trim()) {
            value_s = "";
          }
          else {
            value_s
              = $" {where_and_s}"
              + ("AND" == where_and_s ? "  " : "")
              + $"({((data_l)set_a[idx]).where_s.Trim()})";
            where_and_s = "AND";
          }
          goto label_skip;
        }
      }
      if (key_s.StartsWith("_LEFT")) {
        //【_LEFT##】【_LEFT$$】【_LEFT1】
        if (z_n.equal_b(key_s, "_LEFT##", "_LEFT$$")) {
          value_s = " ";
          goto label_skip;
        }
        if (5 < key_s.Length && z_n.to_int_b(ref idx, key_s.Substring(5), '-')) {
          if (1 > idx || data_a.Count <= idx) {
            z_n.err_s
              = $"_LEFT{idx} _DATA_COUNT({data_a.Count - 1}) OVER";
            return false;
          }
          var alias1_flg = 0;
          var alias2_flg = 0;
          var alias3_flg = 0;
          var alias4_flg = 0;
          // alias_s fills four flags and sets z_n.x_s for the item. A join is built only when flag
          // 4 is set and flags 1 to 3 are clear, and only for items whose dictionary_check_s
          // starts with SECTION2 or LISTBOX2; otherwise the value is empty.
          z_n.x_s = z_n.alias_s(ref alias1_flg, ref alias2_flg, ref alias3_flg, ref alias4_flg, (data_l)data_a[idx]);
          if (0 != alias3_flg || 0 == alias4_flg || 0 != alias2_flg || 0 != alias1_flg) {
            value_s = "";
            goto label_skip;
          }
          if (!((data_l)data_a[idx]).dictionary_check_s.StartsWith("SECTION2")
           && !((data_l)data_a[idx]).dictionary_check_s.StartsWith("LISTBOX2")
          ) {
            value_s = "";
            goto label_skip;
          }
          value_s
            = $"LEFT OUTER JOIN {((data_l)data_a[idx]).dictionary_table_s} ?_X?{Environment.NewLine}"
            + $" ON  {z_n.set_alias_s(((data_l)data_a[idx]).name_s.Trim())}." + z_n.dot_string_s(((data_l)data_a[idx]).name_s).Trim() + $"=?_X?.{((data_l)data_a[idx]).dictionary_left_s}";
          // The assembled join text is passed through z_n.edit_b, like the other generated clause
          // text in this method.
          z_n.edit_b(ref value_s, value_s);
          goto label_skip;
        }
      }
      // _<n> with nothing else returns the name of data item n (1 to data_a.Count - 1).
      if (1 < key_s.Length && z_n.to_int_b(ref idx, key_s.Substring(1), '-')) {
        if (1 > idx || data_a.Count <= idx) {
          z_n.err_s = $"data count[{idx}]";
          return false;
        }
        value_s = ((data_l)data_a[idx]).name_s;
        goto label_skip;
      }
      }

      // This point is reached by non-underscore names and by underscore names that no branch above
      // claimed. One-character keys go straight to the list lookups.
      idx = 0;
      if (2 > key_s.Length) goto label_else;

      {
        var link_flg = 0;
        // ^ names are rewritten into an @ fixed-item name. ^FSA becomes @ZZZZZZ_LINK_FSA_ plus the
        // first letter of real_test_s, then _ and job_permission_s, while ^FSA_FSB puts FSB in
        // that last place. An underscore at index 0 or 1, or at the very end, counts as none.
        if (key_s.StartsWith("^")) {
          link_flg = 1;
          var under_i = key_s.IndexOf('_');
          //【＾～】 e.g.【＾FSA Ａ】【＾_FSA Ａ】【＾FSA_FSB Ａ】
          if (2 > under_i || under_i + 1 == key_s.Length) {
            key_s
              = $"@ZZZZZZ_LINK_{key_s.Substring(1)}_{z_n.real_test_s.Substring(0, 1)}_{job_permission_s}";
          }
          else {
            key_s
              = $"@ZZZZZZ_LINK_{key_s.Substring(1, under_i - 1)}_{z_n.real_test_s.Substring(0, 1)}_{key_s.Substring(under_i + 1)}";
          }
        }

        //【＠会社ＤＢ_顧客】
        if (key_s.StartsWith("@")) {
          // @ names are refused when z_n.program_c is 'F'.
          if ('F' == z_n.program_c) {
            z_n.err_s
              = $"FILE JOB Data name \"{s_si}\" is not right(@...)";
            return false;
          }
          // A found link item yields I_<system>_<its data> with a blank type instead of its own
          // value; other found items go through label_now. When the item is not found, a non-zero
          // CONTROL_IX[C_ERROR] turns the miss into an empty value.
          if (find_name_b(ref idx, ref find_n, key_s.Substring(1), z_n.fix_a)) {
            if (1 == link_flg) {
              value_s = $"I_{z_n.system_s}_{find_n.data_s}";
              goto label_skip;
            }
            goto label_now;
          }
          if (0 != CONTROL_IX[C_ERROR]) {
            value_s = "";
            goto label_skip;
          }
          goto label_err;
        }

        //【＆ＤＢ_顧客.顧客ＣＤ】--【&.顧客ＣＤ】
        if (key_s.StartsWith("&")) {
          // &.COL is completed with the current table alias, so it is looked up in table_a as & +
          // table_alias_s + .COL.
          if (find_name_b(
                ref idx
              , ref find_n
              , key_s.StartsWith("&.")
              ? $"&{table_alias_s}{key_s.Substring(1)}" : key_s
              , table_a
          )) goto label_now;
          goto label_err;
        }

        //【＄計算（ＤＢ_印字ラベル.印字欄名＝"TEST"）】
        if (key_s.StartsWith("$")) {
          // $ names are refused when z_n.program_c is 'T'.
          if ('T' == z_n.program_c) {
            z_n.err_s
              = $"TIME Data name \"{s_si}\" is not right($...)";
            return false;
          }
          // old_data_b writes value_s and type_cr itself. The item it fills is w_dummy_n, not
          // find_n, and label_skip then clears find_n.
          if (old_data_b(ref w_dummy_n, ref value_s, ref type_cr, key_s.Substring(1))) goto label_skip;
          if (z_n.equal_b(key_s, "$_SQL_COUNT", "$_SQL_COLUMN") || key_s.StartsWith("$_SQL_VALUE_")) {
            value_s = "";
            // $_SQL_COUNT, $_SQL_COLUMN and $_SQL_VALUE_<n> read another entry of
            // z_n.program_list_n. The scan starts at the second-to-last entry, moves toward the
            // start, skips entries whose program_s is NOT, and uses the first other one; with
            // none, the value is empty.
            for (int i = z_n.program_list_n.a.Count - 2; 0 <= i; i--) {
              if ("NOT" == ((program_l)z_n.program_list_n.a[i]).program_s) continue;
              if (key_s.StartsWith("$_SQL_VALUE_")) {
                //【$_SQL_VALUE_】
                if (12 < key_s.Length && z_n.to_int_b(ref idx, key_s.Substring(12), '-')) {
                  if (1 > idx) goto label_err;
                }
                else goto label_err;
                // This uses the same row-by-row indexing as _SQL_VALUE_, against that program's
                // sql0_a, column count and data_a.
                if (((program_l)z_n.program_list_n.a[i]).sql0_a.Count >= idx) value_s = (string)((program_l)z_n.program_list_n.a[i]).sql0_a[idx = idx - 1];
                idx = 1 + idx % ((program_l)z_n.program_list_n.a[i]).sql_column_cnt_ix[0];
                if (((program_l)z_n.program_list_n.a[i]).data_a.Count > idx) type_cr = ((data_l)((program_l)z_n.program_list_n.a[i]).data_a[idx]).type1_s[0];
                goto label_skip;
              }
              if ("$_SQL_COUNT" == key_s) {
                value_s = $"{((program_l)z_n.program_list_n.a[i]).sql_record_cnt_ix[0]}";
                goto label_int;
              }
              if ("$_SQL_COLUMN" == key_s) {
                value_s = $"{((program_l)z_n.program_list_n.a[i]).sql_column_cnt_ix[0]}";
                goto label_int;
              }
            }
            goto label_skip;
          }
          goto label_err;
        }

        //【＃予約ジョブＤＢ_実行.設定＿実行】--【#設定＿実行】
        if (key_s.StartsWith("#")) {
          // # names are refused when z_n.program_c is 'T', unless z_n.sw_cgi is non-zero.
          if ('T' == z_n.program_c && 0 == z_n.sw_cgi) {
            z_n.err_s
              = $"TIME Data name \"{s_si}\" is not right(#...)";
            return false;
          }
          if (find_name_b(
                ref idx
              , ref find_n
              , key_s.Substring(1)
              , z_n.common_a
          )) goto label_now;
          // A missing # item is an error only when sw_ii is 1; otherwise it resolves to empty.
          if (1 == sw_ii) {
            z_n.err_s = $"\"#{s_si}\" is not found";
            return false;
          }
          value_s = "";
          goto label_skip;
        }

        if (key_s.StartsWith("!")) {
          //【！実行時代表＿会社】
          if ('T' == z_n.program_c) {
            z_n.err_s
              = $"TIME Data name \"{s_si}\" is not right(!...)";
            return false;
          }
          // ! names are refused for 'T' programs and while now_kind_s starts with STOP.
          if (now_kind_s.StartsWith("STOP")) {
            z_n.err_s
              = $"STOP Data name \"{s_si}\" is not right(!...)";
            return false;
          }
          get_keep(key_s.Substring(1));
          // After get_keep, z_n.sql_n.sql_a is read. Only exactly two entries with an empty second
          // one count as a value; anything else gives empty.
          if (2 == z_n.sql_n.sql_a.Count && "" == (string)z_n.sql_n.sql_a[1])
            value_s = (string)z_n.sql_n.sql_a[0];
          else
            value_s = "";
          goto label_skip;
        }
      }

label_else:
      //【計算（Ｙ）】【Ｙ】【福岡＿“福岡ＣＤ”】
      if (set_data_b(ref find_n, ref value_s, ref type_cr, key_s, data_a)) goto label_end;
      if (set_data_b(ref find_n, ref value_s, ref type_cr, key_s, set_a)) goto label_end;
      if (set_data_b(ref find_n, ref value_s, ref type_cr, key_s, work_a)) goto label_end;

// These are the error exits: label_err is for a name that no branch resolved, and label_err2 for a
// property suffix that is unknown or needs an item when none is left.
label_err:
      z_n.err_s = $"Data name \"{s_si}\" is not found";
      return false;
label_err2:
      z_n.err_s = $"Property name \"{prop_s}\" is not found";
      return false;
// find_n stays set here so that a property suffix can still describe the found item; an empty
// type1_s gives a blank type.
label_now:
      value_s = find_n.data_s;
      type_cr = 1 > find_n.type1_s.Length ? ' ' : find_n.type1_s[0];
      goto label_end;
// label_int falls through into label_skip, so integer results also drop find_n.
label_int:
      type_cr = '+';
label_skip:
      find_n = null;
// The substring is cut before the property is applied, so @LENGTH, @FORM_LENGTH and @COUNT measure
// the cut text, while item properties replace it outright.
label_end:

      //【Ｙ[＠番号;4]】【福岡＿“福岡ＣＤ”[＠番号;4:-3]】
      if (-1 == x)
        s_sr = value_s;
      else {
        // X[3;4] reaches this call as set_unicode_s(value, 3, 4, 1).
        s_sr = z_n.set_unicode_s(value_s, x, y, fix_width);
      }

      //【福岡＿“福岡ＣＤ”--TITLE】
      if ("" != prop_s) {
        // 属性
        if ("@LENGTH" == prop_s) {
          // @LENGTH counts the UTF-16 code units of the result, @COUNT uses z_n.unicode_length and
          // @FORM_LENGTH uses z_n.form_length. These three work with or without an item.
          s_sr = $"{s_sr.Length}"; type_cr = '+';
        }
        else if ("@FORM_LENGTH" == prop_s) {
          s_sr = $"{z_n.form_length(s_sr)}"; type_cr = '+';
        }
        else if ("@COUNT" == prop_s) {
          s_sr = $"{z_n.unicode_length(s_sr)}"; type_cr = '+';
        }
        else if (null == find_n) goto label_err2;
        else if ("@MARK1" == prop_s) {
          // From here on an item is needed. Results that passed label_skip or label_int carry none
          // and end at label_err2, so Y@TITLE works for a found item but _DATE@TITLE does not.
          s_sr = find_n.mark1_c.ToString(); type_cr = ' ';
        }
        else if ("@MARK2" == prop_s) {
          s_sr = find_n.mark2_c.ToString(); type_cr = ' ';
        }
        else if ("@MARK3" == prop_s) {
          s_sr = find_n.mark3_s; type_cr = ' ';
        }
        else if ("@MARK4" == prop_s) {
          s_sr = find_n.mark4_s; type_cr = ' ';
        }
        else if ("@SELECT" == prop_s) {
          s_sr = find_n.select_s; type_cr = ' ';
        }
        else if ("@TITLE" == prop_s) {
          s_sr = find_n.title_s; type_cr = ' ';
        }
        else if ("@TYPE1" == prop_s) {
          s_sr = find_n.type1_s; type_cr = ' ';
        }
        else if ("@TYPE2" == prop_s) {
          s_sr = find_n.type2_c.ToString(); type_cr = ' ';
        }
        else if ("@LENGTH0" == prop_s) {
          s_sr = find_n.length0.ToString(); type_cr = '+';
        }
        else if ("@LENGTH1" == prop_s) {
          s_sr = find_n.length1.ToString(); type_cr = '+';
        }
        else if ("@LENGTH2" == prop_s) {
          s_sr = find_n.length2.ToString(); type_cr = '+';
        }
        else if ("@WHERE" == prop_s) {
          s_sr = find_n.where_s; type_cr = ' ';
        }
        else if ("@OLD" == prop_s) {
          // @OLD returns data_save_s with the item's type, the way label_now does for data_s.
          s_sr = find_n.data_save_s;
          type_cr = 1 > find_n.type1_s.Length ? ' ' : find_n.type1_s[0];
        }
        else goto label_err2;
      }

// Numeric literals jump here directly, past the substring and property steps.
label_return:
      return true;

    }
}
