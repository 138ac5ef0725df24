/*
 * Interprets a small command script held on a data item and runs it against the shared context
 * z_n, which holds the database, files, serial ports, mail and registry access. section() replaces
 * the $$, $- and $+ counter placeholders, records the offset of every label that ends in ':', and
 * then reads one command word at a time. Each command reads only as many brace operands as it
 * needs before it acts, so the cursor z_n.prog always lands on the next command. Commands form
 * chains ended by ';': IF-type commands and the sw_if_i state decide which commands run, a success
 * skips the rest of the chain, and a soft failure passes control to the next command in it. The
 * helpers program, replace, compute, read, output, write_b and insert build SQL or copy values
 * into data items through w_data_set_b.
 */
using System;
using System.Collections;
using System.Threading;
using System.Management;
using System.Net.Mail;
using Microsoft.Win32;

/// <summary>
/// Holds the parse state for one script run; fields such as opt1_s..opt6_s, edit_s and w_data_n are
/// shared by section() and the helper methods, so a helper must be called only after section() has
/// parsed the operands it reads.
/// </summary>
public class section_l {
	/// <summary>
	/// Shared program context; commands read and write its fields and its collaborators (sql_n,
	/// program_n, db_n).
	/// </summary>
	public z_l z_n;
	/// <summary>
	/// The data item and kind string that the next w_data_set_b call writes to, chosen by
	/// set_name_b; later set_name_b calls replace it.
	/// </summary>
	data_l w_data_n;
	read_l read_n;
	/// <summary>
	/// Option letters after the PROGRAM mode digit: E is accepted only when the mode is not '0', P
	/// only for modes '1' and '3', N for any mode. All three flags are cleared at the start of
	/// every PROGRAM command.
	/// </summary>
	bool sw_e_program_b = false; // BIT OFF
	bool sw_p_program_b = false; // BIT OFF
	bool sw_n_program_b = false; // BIT OFF
	/// <summary>
	/// Operand text that edit_word_b and edit_left_b scan, with edit as the cursor; prog_edit1_b
	/// and prog_edit2_b replace it and reset edit to 0.
	/// </summary>
	string edit_s;
	string w_kind_s;
	/// <summary>
	/// cmd_s is the uppercased command word as written; cmd2_s is the same word with any DBO_,
	/// LOGIN_ or OUT_ prefix removed, and the switches dispatch on it.
	/// </summary>
	string cmd_s, cmd2_s;
	/// <summary>
	/// User selector passed to sql_usr: set from the command prefix, or from z_n.inp_out_s when
	/// there is no prefix.
	/// </summary>
	string usr_s;
	/// <summary>
	/// States of sw_if_i: NOT_SKIP_IF and SKIP_IF come straight from an IF-type command and turn
	/// into NOT_SKIP_NORMAL or SKIP_NORMAL when the next command is read; SKIP_NORMAL keeps
	/// skipping commands until a ';' resets it.
	/// </summary>
	readonly int NOT_SKIP_IF    = -1;
	readonly int NOT_SKIP_NORMAL=  0;
	readonly int SKIP_NORMAL    =  1;
	readonly int SKIP_IF        =  2;
	/// <summary>
	/// When true, NEXT reloads counter from the _COUNTER item; set_name_b sets it whenever _COUNTER
	/// is named, so a write to _COUNTER makes the placeholders get replaced again.
	/// </summary>
	bool   sw_counter_b = true;
	bool   sw_data_b = false;
	/// <summary>
	/// Digit counts of counter, counter-1 and counter+1, now and at the last replacement; a change
	/// in any of them means the replaced text has shifted and z_n.prog must be remapped.
	/// </summary>
	int counter=1, counter_len_0=1, counter_len_m=1, counter_len_p=1,
	   counter_len_old_0=1, counter_len_old_m=1, counter_len_old_p=1;
	/// <summary>
	/// edit is the operand cursor; prog_cmd is the offset of the current command, used to put the
	/// rest of the script into err3_s after an abort.
	/// </summary>
	int edit=0, prog_cmd=0;
	/// <summary>
	/// Names that SET handles itself instead of writing a data item; a name found here leaves
	/// reserv_i at its index, and -1 means an ordinary item.
	/// </summary>
	readonly string[] RESERV_SX={"_PART","_JOB_PERMISSION","_SQL_PERMISSION","_WMI",
		"_CLICK","_CODE","_CODE39","_DATE","_DATE_GOOD","_DIGIT11","_EDIT","_DATETIME",
		"_DATETIME_GOOD","_EDIT_ERROR","_ENVIRONMENT","_SPACE","_ESC","_RETURN_SQL",
		"_FULL_SIZE","_JAN","_NEXT","_REAL_TEST","_TRACE","_JOB","_HEAD","_TITLE",
		"_PASSWORD","_SQL_LIMIT","_PAGE_SW","_LOGIN_PASSWORD","_LOGIN_ID","_UPPER",
		"_LOWER","_X","_SET","_DATA","_TRIM","_HAVING","_ARG","_FIND_CHAR",
		"_FIND_CHAR_NOT","_FIND_CHAR_LAST","_FIND_CHAR_LAST_NOT","_FIND_STRING",
		"_FIND_STRING_NOT","_FIND_STRING_LAST","_FIND_STRING_LAST_NOT"};
	/// <summary>
	/// Further reserved names that SET accepts only when z_n.program_c is 'F'.
	/// </summary>
	readonly string[] RESERV2_SX={"_SETUP","_DB_SOFT","_INSTANCE","_SYSTEM","_SYSTEM_NAME",
		"_PASSWORD_LINK","_PASSWORD_REAL","_PASSWORD_TEST","_PASSWORD64_CHECK","_REGISTRY",
		"_REGISTRY_WRITE","_LANG_SYSTEM","_PERSON"};
	/// <summary>
	/// Characters refused in WRITE1_OPEN and WRITE2_OPEN file names when program_c is 'T'.
	/// </summary>
	readonly char[] FILE_CX={':','/','\\'};
	char edit_c='\0';
	/// <summary>
	/// Edited operands of the current command; they keep their values until the next command
	/// overwrites them, and program(), replace() and SMTP read them directly.
	/// </summary>
	string opt1_s="", opt2_s="", opt3_s="", opt4_s="", opt5_s="", opt6_s="";
	/// <summary>
	/// Parallel lists for PROGRAM: names from split_data_b and, at the same index in key_a/data_a,
	/// their SQL literals. split_data_b always yields at least one key.
	/// </summary>
	string[] key_sx={""}, data_sx={""};
	ArrayList key_a=new ArrayList(), data_a=new ArrayList();
	/// <summary>
	/// read_n is a private reader used by IF_FILE and INSERT_FILE, separate from the script's
	/// read1_n and read2_n.
	/// </summary>
	public section_l(z_l z_ni) {
		z_n=z_ni;
		read_n=new read_l(z_n);
	}
	/// <summary>
	/// Builds the "(columns)VALUES(values)" tail of an INSERT from the key lists and, when
	/// sw_data_b is set, the data lists; sw_z_bi puts z_n's standard insert columns and values
	/// first. Example: keys A,B and data C give "(A,B,C)VALUES(a,b,c)", with each name passed
	/// through dot_string_s.
	/// </summary>
	public string sql_insert_s(bool sw_z_bi) {
		string sep_s="";
		int i;
		string sql_s="(";
		if(sw_z_bi) {
			sql_s+=z_n.z_insert_name_s(); sep_s=",";
		}
		for(i=0;i<key_sx.Length;i++) {
			sql_s=sql_s+sep_s+z_n.dot_string_s(key_sx[i]); sep_s=",";
		}
		if(sw_data_b) {
			for(i=0;i<data_sx.Length;i++) {
				sql_s=sql_s+sep_s+z_n.dot_string_s(data_sx[i]); sep_s=",";
			}
		}
		// The separator is cleared so the value list starts without a leading comma, the same way
		// the column list did.
		sep_s="";
		sql_s+=")VALUES(";
		if(sw_z_bi) {
			sql_s+=z_n.z_insert_value_s(); sep_s=",";
		}
		for(i=0;i<key_a.Count;i++) {
			sql_s=sql_s+sep_s+(string)key_a[i]; sep_s=",";
		}
		if(sw_data_b) {
			// Data values always take a leading comma, because at least one key value has been
			// written before them.
			for(i=0;i<data_a.Count;i++) sql_s=sql_s+","+(string)data_a[i];
		}
		return sql_s+")";
	}
	/// <summary>
	/// Runs PROGRAM and PROGRAM2 on table opt1_s. It first selects the row matching the keys, then
	/// by the mode digit opt4_s[0] reads it ('0'), cancels or deletes it ('1'), inserts it ('2', or
	/// '3' with E) or updates it. PROGRAM keeps rows with a Z_CANCEL column (blank means live) and
	/// adds the standard change columns; PROGRAM2 (sw_b false) selects a blank literal and deletes
	/// rows outright. Returns 0 on success, 1 with err_s set, or 9 for a bad item name.
	/// </summary>
	public int program() {
		string sql_s;
		string s_s="";
		// Result slot 3 of sql_cnt_ix/sql_record_cnt_ix receives this query's cursor and row
		// count.
		int cnt_i=3;
		bool sw_b=true;
		if("PROGRAM2"==cmd2_s) sw_b=false;
		z_n.program_n.sql_cnt_ix[cnt_i]=0;
		// Except when reading data in mode '0', only Z_CANCEL (or a blank literal) is selected,
		// which is enough to learn whether a row exists and whether it is cancelled. With P, or in
		// mode '0', only live rows are selected.
		if('0'!=opt4_s[0] || ""==data_sx[0] && 1==data_sx.Length)
			sql_s="SELECT "+(sw_b ? "Z_CANCEL":"' '")+" FROM "+opt1_s+z_n.db_n.lock1_s+
					sql_data_s(" WHERE "," AND ",key_sx,"=",key_a)+
					((('0'==opt4_s[0] || sw_p_program_b) && sw_b) ? " AND Z_CANCEL=' '":"")+
					z_n.db_n.lock2_s;
		else sql_s="SELECT "+sql_data_s("",",",data_sx)+" FROM "+opt1_s+z_n.db_n.lock1_s+
					sql_data_s(" WHERE "," AND ",key_sx,"=",key_a)+
					((('0'==opt4_s[0] || sw_p_program_b) && sw_b) ? " AND Z_CANCEL=' '":"")+
					z_n.db_n.lock2_s;
		if(0!=z_n.sql_n.sql_usr(sql_s,usr_s)) return 1;
		z_n.program_n.sql_record_cnt_ix[cnt_i]=z_n.db_record_cnt;
		// Mode '0' copies each selected column, in order, into the item named at the same index of
		// data_sx; with no row found, every item gets an empty string.
		if('0'==opt4_s[0]) {
			if(""==data_sx[0] && 1==data_sx.Length) return 0;
			for (int i=0;i<data_sx.Length;i++) {
				if(!set_name_b(ref w_data_n,ref w_kind_s,data_sx[i])) return 9;
				if(0!=w_data_set_b(z_n.db_record_cnt==0 ? "" : (string)z_n.sql_n.sql_a[i]))
					return 9;
			}
			return 0;
		}
		// N option: return quietly when the row is already in the wanted state, meaning it is
		// missing or cancelled for modes '1' and '3', or it is live for mode '2'.
		if(sw_n_program_b) {
			if(z_n.db_record_cnt==0 || ""!=(string)z_n.sql_n.sql_a[0]) {
				if(z_n.equal_b(opt4_s[0],'1','3')) return 0;
			} else if('2'==opt4_s[0]) return 0;
		}
		// Unless P is given, more than one matching row is an error, and so is a live existing row
		// in mode '2' without E. Example: mode '2' with one live row reports "DATA COUNT[1]".
		if(!sw_p_program_b && (1<z_n.db_record_cnt || 0<z_n.db_record_cnt && '2'==opt4_s[0] &&
				!sw_e_program_b && ""==(string)z_n.sql_n.sql_a[0])) {
			z_n.err_s="DATA COUNT["+z_n.db_record_cnt+"]"; return 1;
		}
		// A missing or cancelled row in mode '1' or '3' is an error unless E is given; with E,
		// mode '1' stops here, mode '3' stops only when P is also given, and otherwise mode '3'
		// goes on to insert or update.
		if((z_n.db_record_cnt==0 || ""!=(string)z_n.sql_n.sql_a[0]) &&
				z_n.equal_b(opt4_s[0],'1','3')) {
			if(!sw_e_program_b) {z_n.err_s="DATA COUNT[0]"; return 1;}
			if('1'==opt4_s[0] || '3'==opt4_s[0] && sw_p_program_b && sw_e_program_b)
				return 0;
		}
		// Mode '1': PROGRAM marks the live row cancelled through z_update_s("CANCEL"); PROGRAM2
		// deletes it.
		if('1'==opt4_s[0]) {
			if(sw_b) sql_s="UPDATE "+opt1_s+" SET "+z_n.z_update_s("CANCEL","","")+
					sql_data_s(" WHERE "," AND ",key_sx,"=",key_a)+" AND Z_CANCEL=' '";
			else sql_s="DELETE FROM "+opt1_s+
					sql_data_s(" WHERE "," AND ",key_sx,"=",key_a);
		}
		else if(z_n.db_record_cnt==0 && ('2'==opt4_s[0] ||
				'3'==opt4_s[0] && sw_e_program_b))
			sql_s="INSERT INTO "+opt1_s+sql_insert_s(sw_b);
		else if(sw_data_b || 0<z_n.db_record_cnt && ""!=(string)z_n.sql_n.sql_a[0]) {
			sql_s="UPDATE "+opt1_s+" SET ";
			if(sw_b) {sql_s+=z_n.z_update_s("ADD_CHANGE_PROGRAM","",""); s_s=",";}
			sql_s+=(sw_data_b ? sql_data_s(s_s,",",data_sx,"=",data_a):"")+
					 sql_data_s(" WHERE "," AND ",key_sx,"=",key_a)+
					 (('3'==opt4_s[0] && sw_p_program_b && sw_b) ?
					 " AND Z_CANCEL=' '":"")+
					 (sw_data_b ? sql_data_s(" AND("," OR ",data_sx,"<>",data_a)+
					 (sw_b ? " OR Z_CANCEL<>' '":"")+")":"");
		}
		// The status of the final statement is returned unchanged, so 0 means it succeeded.
		return z_n.sql_n.sql_usr(sql_s,usr_s);
	}
	/// <summary>
	/// Reads the first operand, up to '}', into org_sr (kept raw in opt_org_sx[1]) and edits it
	/// with z_n.edit_b into s_sr, lowercasing it first when lower_bi is set. The opening '{' has
	/// already been consumed with the command word.
	/// </summary>
	bool prog_edit1_b(ref string s_sr,ref string org_sr,bool lower_bi) {
		bool prog_b=true;
		edit=0; s_sr="";
		if(prog_b=z_n.prog_word_b(ref org_sr,"}")) prog_b=z_n.edit_b(ref s_sr,
				lower_bi ? org_sr.ToLower():org_sr);
		edit_s=s_sr;
		return prog_b;
	}
	/// <summary>
	/// Reads a later operand, which must begin with '{'. If parsing fails and cmd2_s is not in
	/// z_n.COMMAND_SX, the message becomes "COMMAND[...] is not found", so an unknown word is
	/// reported as such and not as a missing operand.
	/// </summary>
	bool prog_edit2_b(ref string s_sr,ref string org_sr) {
		bool prog_b=true;
		edit=0; s_sr="";
		if(!(prog_b=z_n.prog_left_b("{"))) z_n.err_s="'{' is not found ["+cmd_s+"]";
		else if(prog_b=z_n.prog_word_b(ref org_sr,"}")) prog_b=z_n.edit_b(ref s_sr,org_sr);
		edit_s=s_sr;
		if(!prog_b) if(0>Array.IndexOf(z_n.COMMAND_SX,cmd2_s))
				z_n.err_s="COMMAND["+cmd_s+"] is not found";
		return prog_b;
	}
	/// <summary>
	/// Splits a comma list of names, with newlines removed, looks each one up through
	/// program_n.find_name_b, and stores its SQL literal at the same index of data_ar; the first
	/// unknown name sets err_s and returns false. name_sxr keeps the untrimmed pieces, while
	/// lookups use trimmed ones.
	/// </summary>
	bool split_data_b(ref string[] name_sxr,ArrayList data_ar,string s_si) {
		data_l data_n=new data_l();
		string kind_s="";
		name_sxr=s_si.Replace(Environment.NewLine,"").Split(',');
		data_ar.Clear();
		for(int i=0;i<name_sxr.Length;i++) {
			if(!z_n.program_n.find_name_b(ref data_n,ref kind_s,name_sxr[i].Trim())) {
				z_n.err_s="NAME ["+name_sxr[i].Trim()+"] is not found"; return false;
			}
			data_ar.Add(z_n.sql_data_s(data_n,""));
		}
		return true;
	}
	/// <summary>
	/// Joins name/value pairs: sep1 before the first, sep2 between the rest, and pat between each
	/// name and value. Example: (" WHERE "," AND ",{A,B},"=",{1,2}) gives " WHERE A=1 AND B=2". An
	/// empty name list gives "".
	/// </summary>
	string sql_data_s(string sep1_si,string sep2_si,string[] name_sxi,string pat_si,
			ArrayList data_ai) {
		int j;
		string s_s="";
		for(j=0;j<name_sxi.Length;j++)
			s_s=s_s+(j==0 ? sep1_si : sep2_si)+z_n.dot_string_s(name_sxi[j])+pat_si+
				data_ai[j];
		return s_s;
	}
	/// <summary>
	/// Same joining for a plain column list without values, used for the SELECT list in program().
	/// </summary>
	string sql_data_s(string sep1_si,string sep2_si,string[] name_sxi) {
		int j;
		string s_s="";
		for(j=0;j<name_sxi.Length;j++)
			s_s=s_s+(j==0 ? sep1_si : sep2_si)+z_n.dot_string_s(name_sxi[j]);
		return s_s;
	}
	/// <summary>
	/// Tests whether edit_s at the cursor starts with s_si; the cursor is passed by reference, and
	/// callers read the next word right after a match.
	/// </summary>
	public bool edit_left_b(string s_si) {
		return z_n.equal_left_b(ref edit,s_si,edit_s);
	}
	/// <summary>
	/// Reads the next word of edit_s up to any character in s_si; a "}" is appended so the end of
	/// the operand also ends a word, and the stop character lands in edit_c.
	/// </summary>
	bool edit_word_b(ref string s_sr,string s_si) {
		return z_n.word_b(ref s_sr,ref edit,ref edit_c,edit_s+"}",s_si,1);
	}
	bool set_data_b(ref string s_sr, ref char c_cr,string s_si) {
		return z_n.program_n.set_data_b(ref s_sr,ref c_cr,s_si);
	}
	/// <summary>
	/// Resolves a name to a data item and a kind string. An empty name falls through to "not
	/// found"; _COUNTER is the shared counter item; known names come from find_name_b; names
	/// starting with W create a new work item; '#', '%' and '!' pick the COMMON, SW and KEEP
	/// stores; '@' names are refused.
	/// </summary>
	bool set_name_b(ref data_l data_nr,ref string kind_sr,string s_si) {
		if(""==s_si) {
		} else if("_COUNTER"==s_si) {
			// Naming _COUNTER flags the counter for a reload, so the next NEXT reads its new value
			// and replaces the placeholders again.
			sw_counter_b=true;
			data_nr=(data_l)z_n.common_a[0];
			kind_sr="WORK";
			return true;
		} else if(z_n.program_n.find_name_b(ref data_nr,ref kind_sr,s_si)) return true;
		else if('W'==char.ToUpper(s_si[0])) {
			z_n.program_n.work_a.Add(new data_l(s_si,z_n));
			data_nr=(data_l)z_n.program_n.work_a[z_n.program_n.work_a.Count-1];
			if(s_si.Length>1) if('0'<=s_si[1] && '9'>=s_si[1]) {
				int i=2;
				while(s_si.Length>i && '0'<=s_si[i] && '9'>=s_si[i]) i++;
				data_nr.length2=Convert.ToInt32(s_si.Substring(1,i-1));
				data_nr.type1_s="-";
			} else if(z_n.equal_b(s_si[1],'E','F')) data_nr.type1_s=""+s_si[1];
			else if(!('C'==s_si[1])) data_nr.type1_s="!";
			kind_sr="WORK";
			return true;
		}
		else if(1<s_si.Length) {
			if (s_si.StartsWith("#"))										// #data$ $$
			{
				// In a 'T' job a '#' name is refused unless z_n.sw_cgi is nonzero.
				if('T'==z_n.program_c) if(0==z_n.sw_cgi) {
					z_n.err_s="TIME JOB Data name \""+s_si+"\" is not right(#...)";
					return false;
				}
				data_nr=z_n.common_set_data_n(s_si.Substring(1),"");
				kind_sr="COMMON";
				return true;
			}
			// '%' names are resolved in z_n.sw_a through get_name_add_b and reported as kind SW.
			if(s_si.StartsWith("%")) {										// %data$
				z_n.get_name_add_b(ref data_nr,z_n.sw_a,s_si.Substring(1));
				kind_sr="SW";
				return true;
			}
			// '!' names are refused in 'T' jobs and while now_kind_s starts with STOP.
			if(s_si.StartsWith("!")) {										// !data$
				if('T'==z_n.program_c) {
					z_n.err_s="TIME JOB Data name ["+s_si+"] no good";
					return false;
				}
				if(z_n.program_n.now_kind_s.StartsWith("STOP")) {
					z_n.err_s="STOP_... Data name ["+s_si+"] no good";
					return false;
				} 
				// Every '!' name maps to the single shared item common_a[1], whose name_s is
				// overwritten with the requested name.
				data_nr=(data_l)z_n.common_a[1];
				data_nr.name_s=s_si;
				kind_sr="KEEP";
				return true;
			}
			if (s_si.StartsWith("@"))
			{
				z_n.err_s="Data name SET ["+s_si+"] no good"; return false;
			}
		}
		z_n.err_s="Data name \""+s_si+"\" is not found"; return false;
	}
	/// <summary>
	/// Runs the current entry now_a[now_cnt] with kind "?", which also makes the run clear
	/// z_n.receive_sw_s on exit.
	/// </summary>
	public int section() {  // section
		return section("?",(data_l)z_n.program_n.now_a[z_n.program_n.now_cnt]);
	}
	/// <summary>
	/// Interprets one script and returns 0 on success or 1 on failure, with z_n.sw_err and the
	/// error strings set. The interpreter is a goto state machine: commands end at DONE (success,
	/// skip the rest of the chain), NEXT (keep going), OPTION (soft failure), MATCH or ABORT
	/// (abort), or PROGRAM_END; every exit path passes through END.
	/// </summary>
	public int section(string kind_si,data_l data_ni) {  // section
		ArrayList sql_a=new ArrayList(), sub_a=new ArrayList(), row_a=new ArrayList();
		ArrayList tag_a=new ArrayList(), tag_p_a=new ArrayList();
		ArrayList values_a=null;
		char[] form_cx={' ',' '};
		char form_c=' ';
		bool tag_b=false, password_ok_b=false, not_b=false;
		int i=0,j=0,k=0,f_i=0,col_i=0,length_i=0,reserv_i=0,row_i=0,read_i=0;
		int quote_i=0,word_i=0,found_i=0,sql_cnt_i=0,port_i=0,status_i=0;
		int num_i=0,fin_i=0,fn_i=0;
		int rc=0;
		int sw_if_i=NOT_SKIP_NORMAL;
		string section_s="",s_s="",s1_s="",s2_s="",s3_s="",s4_s="",word_s="",org_s="";
		string edit1_s="",name_s="",out_s="",pat_s="",sep_s="";
		string names_s="",values_s="",dir_s="",file_s="";
		string[] cols_sx=null, names_sx=null;
		object data_o=null;
		RegistryKey registryKey_n=null;
		MailMessage mail_n=null;
		SmtpClient smtp_n=null;

		// Slots 1 to 6 of the operand arrays are cleared so no text from an earlier run carries
		// over into this one.
		for(i=1;i<7;i++) {
			z_n.program_n.text_sx[i]="";
			z_n.program_n.opt_org_sx[i]="";
		}
		z_n.prog=0;
		prog_cmd=0;
		// CLICK runs click_s; every other kind runs section1_s followed by section2_s. An empty
		// script succeeds without doing anything.
		if("CLICK"==kind_si) section_s=data_ni.click_s;
		else section_s=data_ni.section1_s+data_ni.section2_s;
		if(""==section_s) goto PROGRAM_END;
		// The counter starts at 1 and the _COUNTER item is set to match; jumping to COUNTER skips
		// the reload that NEXT would do.
		counter=1; sw_counter_b=true;
		((data_l)z_n.common_a[0]).data_s="1";
		goto COUNTER;
// A command that succeeded skips every later command up to the next ';', so only the first command
// in a chain to succeed takes effect.
DONE:
		sw_if_i=SKIP_NORMAL;
NEXT:
		if(!sw_counter_b) goto TAG;
		sw_counter_b=false;
		if(!z_n.to_int_b(ref counter,((data_l)z_n.common_a[0]).data_s,'+'))
			counter=1;
// $$, $- and $+ stand for counter, counter-1 and counter+1. When their digit counts change,
// z_n.prog, an offset into the previous replaced text, is remapped into the new text.
COUNTER:
		counter_len_0=(""+counter).Length;
		counter_len_m=(""+(counter-1)).Length;
		counter_len_p=(""+(counter+1)).Length;
		if(z_n.prog!=0 && (counter_len_0!=counter_len_old_0 ||
				counter_len_m!=counter_len_old_m ||
				counter_len_p!=counter_len_old_p)) {
			// i walks the old replaced text, j the raw script and k the new text; each placeholder
			// advances i by its old width and k by its new width. Example: for the script "$$;"
			// with prog 1 and the counter going from 9 to 10, the placeholder moves k to 2, so
			// prog becomes 2, just after "10".
			i=j=k=0;
			while(i<z_n.prog) {
				if('$'==section_s[j] && j+1<section_s.Length) {
					if('$'==section_s[j+1]) {
						j++; i+=counter_len_old_0-1;
						k+=counter_len_0-1;
					} else if('-'==section_s[j+1]) {
						j++; i+=counter_len_old_m-1;
						k+=counter_len_m-1;
					} else if('+'==section_s[j+1]) {
						j++; i+=counter_len_old_p-1;
						k+=counter_len_p-1;
					}
				}
				i++;
				j++;
				k++;
			}
			z_n.prog=k;
			// Label offsets shifted as well, so the label table is rebuilt.
			tag_b=false;
		}
		// $$ is replaced first, so in "$$-" the first two characters count as the counter, which
		// matches how the remap loop reads them.
		z_n.prog_s=section_s.Replace("$$",""+counter)
			.Replace("$-",""+(counter-1)).Replace("$+",""+(counter+1));
		counter_len_old_0=counter_len_0;
		counter_len_old_m=counter_len_m;
		counter_len_old_p=counter_len_p;
// One pass over the whole text records each label (the word before ':') in uppercase, with the
// offset just after it, for JUMP and BACK; z_n.prog is then restored. An empty label aborts.
TAG:
		if(false==tag_b) {
			i=z_n.prog;
			tag_a.Clear(); tag_p_a.Clear();
			z_n.prog=0;
			while(z_n.prog_word_b(ref cmd_s,"{}:;*")) {
				if(':'==z_n.prog_c) {
					if(""!=cmd_s) {
						tag_a.Add(cmd_s.ToUpper());
						tag_p_a.Add(z_n.prog);
					} else {z_n.err_s="TAG is null"; goto MATCH;}
				}
				// Brace contents are passed over, so a ':' inside an operand is not taken as a
				// label.
				if('{'==z_n.prog_c) z_n.prog_word_b(ref cmd_s,"}");
			}
			tag_b=true;
			z_n.prog=i;
		}
		prog_cmd=z_n.prog;

		// Reads the command word up to '{', ':', ';' or '*'; running out of text with nothing
		// left, or only a newline, ends the script normally.
		if(!z_n.prog_word_b(ref cmd_s,"{:;*")) {
			if(z_n.equal_b(cmd_s,"",Environment.NewLine)) goto PROGRAM_END;
			z_n.err_s="COMMAND["+cmd_s+"]"; goto MATCH;
		}
		cmd_s=cmd_s.ToUpper();
		// A word ending in ':' or '*' is not a command and is passed over.
		if(z_n.equal_b(z_n.prog_c,':','*')) goto NEXT;
		// ';' ends a chain and resets the state so the next command runs. A ';' while an IF result
		// is still pending is an error, because an IF must be followed by a command.
		if(';'==z_n.prog_c) {		// IF_NOT,SKIP_NOT
			if(z_n.equal_b(sw_if_i,NOT_SKIP_IF,SKIP_IF)) {
				z_n.err_s="IF...{...}; SEMICOLON is found "; goto MATCH;
			} else sw_if_i=NOT_SKIP_NORMAL;
		}
		// Any word ending at ';' other than an empty one or a newline is reported as an error,
		// with the word itself as the message.
		if('{'!=z_n.prog_c) {
			if(z_n.equal_b(cmd_s,"","\n")) goto NEXT;
			z_n.err_s=cmd_s; goto MATCH;
		}
		if(""==cmd_s) {
			z_n.err_s="COMMAND IS SPACE {"+z_n.prog_s.Substring(z_n.prog); goto MATCH;
		}
		// The one-command IF states turn into their lasting forms now that a command has been
		// read.
		if(NOT_SKIP_IF==sw_if_i) sw_if_i=NOT_SKIP_NORMAL;
		else if(SKIP_IF==sw_if_i) sw_if_i=SKIP_NORMAL;
		// If the previous command left sw_text_b set, its raw operands, still in opt_org_sx, are
		// copied into text_sx before the new operands overwrite them.
		if(z_n.program_n.sw_text_b) for(i=1;i<7;i++) {
			z_n.program_n.text_sx[i]=z_n.program_n.opt_org_sx[i];
		}
		// The first operand is always parsed, even when skipping, so the cursor moves past it; a
		// parse failure aborts only when the command would run. HEAD and BODY operands are
		// lowercased.
		if(false==prog_edit1_b(ref opt1_s,ref z_n.program_n.opt_org_sx[1],
				z_n.equal_b(cmd_s,"HEAD","BODY"))
				&& NOT_SKIP_NORMAL==sw_if_i) goto MATCH;
		if(NOT_SKIP_NORMAL==sw_if_i) z_n.trace_v(0,cmd_s+"{"+opt1_s+"}");
		// A DBO_, LOGIN_ or OUT_ prefix selects the database user, and the length test requires a
		// name after the prefix. Only prefixed commands go through menu_check_b.
		if(4<cmd_s.Length && cmd_s.StartsWith("DBO_")) {
			usr_s="DBO";
			cmd2_s=cmd_s.Substring(4);
		}
		else if(6<cmd_s.Length && cmd_s.StartsWith("LOGIN_")) {
			usr_s="LOGIN";
			cmd2_s=cmd_s.Substring(6);
		}
		else if(4<cmd_s.Length && cmd_s.StartsWith("OUT_")) {
			usr_s="OUT";
			cmd2_s=cmd_s.Substring(4);
		} else {
			cmd2_s=cmd_s;
			usr_s=z_n.inp_out_s;
			goto CMD;
		}
		if(!z_n.menu_check_b(cmd_s+"{",0)) goto MATCH;
CMD:	
		if(cmd2_s.StartsWith("REPLACE")) z_n.program_n.o_o_s="P"==z_n.db_s ?
			opt1_s+"." : "O.";
		if(""==cmd2_s) {
			z_n.err_s="COMMAND IS SPACE "+z_n.prog_s.Substring(z_n.prog);
			goto MATCH;
		}

		// Commands count as text-producing by default; cases that produce no text clear the flag.
		z_n.program_n.sw_text_b=true;
		switch(cmd2_s) {
			// SET assigns name=value pairs separated by commas; values joined by '+' are
			// concatenated, and "name+=" appends to the current value. Reserved names change
			// settings in z_n instead of writing an item.
			case "SET":
				z_n.program_n.sw_text_b=false;  // ﾃｷｽﾄへ出力しない
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				status_i=z_n.SW_OFF; out_s="";
				// The first target name is read up to '+' or '='.
				if(!edit_word_b(ref s_s,"+=")) goto MATCH;
				while(true) {
					edit1_s="";
					if(-1==(reserv_i=Array.IndexOf(RESERV_SX,s_s.ToUpper()))) {
						if(-1!=(reserv_i=Array.IndexOf(RESERV2_SX,s_s.ToUpper()))) {
							if('F'!=z_n.program_c) goto SET_NG;
						} else {
							// For an ordinary name, the text from the first '@' after the first
							// character is an attribute suffix (for example "W1@MARK2"), and the
							// part before it is the item name.
							if(""!=s_s && -1!=(i=s_s.IndexOf('@',1))) {
								edit1_s=s_s.Substring(i);
								name_s=s_s.Substring(0,i);
							} else name_s=s_s;
							// _DATA targets the item that owns this script, with the current kind.
							if("_DATA"==name_s) {
								w_data_n=data_ni;
								w_kind_s=z_n.program_n.now_kind_s;
							} else if(!set_name_b(ref w_data_n,ref w_kind_s,name_s))
								goto MATCH;
							// Writing a DATA-kind item without an attribute suffix is refused
							// outside DATA, START, SQL, STOP* and COLOR contexts, unless program_s
							// is "NOT".
							if("NOT"!=z_n.program_n.program_s && "DATA"==w_kind_s
									&& "DATA"!=z_n.program_n.now_kind_s
									&& "START"!=z_n.program_n.now_kind_s
									&& "SQL"!=z_n.program_n.now_kind_s
									&& !z_n.program_n.now_kind_s.StartsWith("STOP")
									&& "COLOR"!=kind_si) if(""==edit1_s) {
								z_n.err_s="\""+w_data_n.name_s+
									"\" is not right(SET{...=)"; goto MATCH;
							}
							s_s=w_data_n.name_s;
						}
					}
STOP_1:
					org_s="";
					// With "+=" the value starts from the target's current data; with "=" it
					// starts empty.
					if('+'==edit_c) {
						if(!edit_left_b("=")) goto MATCH;
						org_s=w_data_n.data_s;
					} else org_s="";
					// Every '+'-joined word but the last is appended to org_s; the last stays in
					// word_s. Reserved names that take two parts use org_s as the prefix and
					// word_s as the final argument. Example: "_REGISTRY=KEY\PATH+Name" gives org_s
					// "KEY\PATH" and word_s "Name".
					while(true) {
						if(!edit_word_b(ref word_s,"+,}")) goto MATCH;
						if(!set_data_b(ref word_s,ref form_cx[0],word_s)) goto MATCH;
						if(!('+'==edit_c)) break;
						org_s+=word_s;
					}
					switch(s_s.ToUpper()) {
						case "_PART":
							// _PART is accepted only in 'F' jobs and only as exactly two
							// characters.
							if('F'!=z_n.program_c || 2!=word_s.Length) goto MATCH;
							z_n.part_s=s1_s=word_s;
							goto TRACE;
						case "_JOB_PERMISSION":
							// _JOB_PERMISSION and _SQL_PERMISSION need menu_check_b approval and
							// exactly four characters; the job permission is reset to its default
							// when the script ends.
							if(!z_n.menu_check_b("_JOB_PERMISSIN",1) || 4!=word_s.Length) goto MATCH;
							z_n.program_n.job_permission_s=s1_s=word_s;
							goto TRACE;
						case "_SQL_PERMISSION":
							if(!z_n.menu_check_b("_SQL_PERMISSIN",1) || 4!=word_s.Length) goto MATCH;
							z_n.program_n.sql_permission_s=s1_s=word_s;
							goto TRACE;
						case "_WMI":
							// Reads property word_s of the WMI object at path org_s; any exception
							// yields "".
							try {
								s1_s=new ManagementObject(org_s)[word_s].ToString();
							} catch(Exception) {
								s1_s="";
							}
							z_n.program_n.wmi_s=s1_s;
							goto TRACE;
						case "_REGISTRY":
							// Reads value word_s under the LocalMachine subkey org_s; a failure
							// records SW_ERROR and the message, which are reported when the SET
							// ends, and clears the remembered key path.
							try {
								registryKey_n=
									Microsoft.Win32.Registry.LocalMachine.OpenSubKey(org_s);
								z_n.registry_s=s1_s=registryKey_n.GetValue(word_s,"").ToString();
								registryKey_n.Close();
								if(null==s1_s) z_n.registry_s=s1_s="";
							} catch(Exception ex1_n) {
								status_i=z_n.SW_ERROR; out_s=ex1_n.Message;
								org_s="";
							}
							// The key path is remembered for a later _REGISTRY_WRITE.
							z_n.registry_key_s=org_s;
							goto TRACE;
						case "_REGISTRY_WRITE":
							// Only in setup mode; writes value name org_s under the key remembered
							// by the last _REGISTRY, with data word_s.
							if(1!=z_n.sw_setup) {z_n.err_s="NOT SETUP"; goto MATCH;}
							s1_s=org_s+"+"+word_s;
							// Text that parses as an integer is stored as an Int32, which
							// RegistryKey.SetValue writes as a DWORD; other text is stored as a
							// string.
							try {data_o=Convert.ToInt32(word_s);} catch(Exception) {
								data_o=word_s;
							}
							try {
								registryKey_n=
									Microsoft.Win32.Registry.LocalMachine.CreateSubKey(
									z_n.registry_key_s);
								registryKey_n.SetValue(org_s,data_o);
								registryKey_n.Close();
							} catch(Exception ex1_n) {
								status_i=z_n.SW_ERROR; out_s=ex1_n.Message;
							}
							goto TRACE;
						case "_UPPER":
							z_n.program_n.upper_s=s1_s=
								org_s.ToUpper()+word_s.ToUpper();
							goto TRACE;
						case "_LOWER":
							z_n.program_n.lower_s=s1_s=
								org_s.ToLower()+word_s.ToLower();
							goto TRACE;
						case "_PERSON":
							z_n.person_s=s1_s=word_s;
							goto TRACE;
						case "_PASSWORD":
							// The password is computed only after a successful _PASSWORD64_CHECK
							// in this same run, or for two specific job_s values; otherwise the
							// result is blank.
							if(password_ok_b || z_n.equal_b(z_n.job_s,"ZZZZ010121",
									"ZZZZ010124"))
								z_n.password_s=s1_s=password_l.pwd_s(org_s,z_n.setup_s,
									word_s);
							else z_n.password_s=s1_s="";
							goto TRACE;
						case "_LANG_SYSTEM":
							z_n.lang_system_s=s1_s=org_s+word_s;
							goto TRACE;
						// 1-based position of the first character of org_s that appears in word_s,
						// or 0 if none does. Example: org "abc", word "cb" gives 2.
						case "_FIND_CHAR":
							for(i=0; org_s.Length>i; i++) {
								for(j=0; word_s.Length>j; j++) if(org_s[i]==word_s[j]) break;
								if(word_s.Length>j) break;
							}
							if(org_s.Length==i) i=-1;
							z_n.program_n.find_char_s=s1_s=""+(i+1);
							goto TRACE;
						// 1-based position of the first character of org_s not in word_s, or 0.
						// Example: org "aab", word "a" gives 3.
						case "_FIND_CHAR_NOT":
							for(i=0; org_s.Length>i; i++) {
								for(j=0; word_s.Length>j; j++) if(org_s[i]==word_s[j]) break;
								if(word_s.Length==j) break;
							}
							if(org_s.Length==i) i=-1;
							z_n.program_n.find_char_not_s=s1_s=""+(i+1);
							goto TRACE;
						case "_FIND_CHAR_LAST":
							// Searches from the end, so the position found is the last one; a loop
							// that runs out leaves i at -1, which gives 0.
							for(i=org_s.Length-1; 0<=i; i--) {
								for(j=0; word_s.Length>j; j++) if(org_s[i]==word_s[j]) break;
								if(word_s.Length>j) break;
							}
							z_n.program_n.find_char_last_s=s1_s=""+(i+1);
							goto TRACE;
						case "_FIND_CHAR_LAST_NOT":
							for(i=org_s.Length-1; 0<=i; i--) {
								for(j=0; word_s.Length>j; j++) if(org_s[i]==word_s[j]) break;
								if(word_s.Length==j) break;
							}
							z_n.program_n.find_char_last_not_s=s1_s=""+(i+1);
							goto TRACE;
						case "_FIND_STRING":
							// IndexOf plus one, so not found gives 0; an empty word or text gives
							// 0 directly.
							z_n.program_n.find_string_s=s1_s=""+((""==word_s ||
								""==org_s) ? 0:org_s.IndexOf(word_s)+1);
							goto TRACE;
						case "_FIND_STRING_NOT":
							// Steps through org_s in word-sized chunks from the start and gives
							// the 1-based start of the first chunk that differs. Example: "ababx"
							// and "ab" give 5; "abab" gives 0. Empty text gives 0; an empty word,
							// or one longer than the text, gives 1.
							if(""==org_s) i=-1;
							else if(""==word_s || word_s.Length>org_s.Length) i=0;
							else {
								j=org_s.Length-word_s.Length+1;
								for(i=0; j>i; i+=word_s.Length) if(
									org_s.Substring(i,word_s.Length)!=word_s) break;
								if(org_s.Length==i) i=-1;
							 	else if(org_s.Length<i) i-=word_s.Length;
							}
							z_n.program_n.find_string_not_s=s1_s=""+(i+1);
							goto TRACE;
						case "_FIND_STRING_LAST":
							z_n.program_n.find_string_last_s=s1_s=""+((""==word_s ||
								""==org_s) ? 0:org_s.LastIndexOf(word_s)+1);
							goto TRACE;
						case "_FIND_STRING_LAST_NOT":
							// Same chunk test stepping back from the end. Example: "xabab" and
							// "ab" reach i=-1, which becomes 0, giving 1; "abab" ends at i=-2 with
							// i+length 0, giving 0. An empty word gives the text length.
							if(""==word_s) i=org_s.Length-1;
							else if(word_s.Length>org_s.Length) i=0;
							else {
								i=org_s.Length-word_s.Length;
								while(0<=i) {
									if(org_s.Substring(i,word_s.Length)!=word_s) break;
									i-=word_s.Length;
								}
								if(0==i+word_s.Length) i=-1;
								else if(0>i) i=0;
							}
							z_n.program_n.find_string_last_not_s=s1_s=""+(""==org_s
								? 0 : i+1);
							goto TRACE;
						default:
							break;
					}
					// For every other name the value is the '+' prefix followed by the last word.
					org_s+=word_s;
					if(-1==reserv_i) {
						if(""==edit1_s) {
							// The first failed write is kept in status_i and out_s while later
							// assignments still run; the SET reports it when it ends.
							if(0!=w_data_set_b(org_s) && z_n.SW_OFF==status_i) {
								status_i=z_n.SW_ERROR; out_s=z_n.err_s;
							}
							goto STOP_2;
						}
						s1_s=org_s;
						switch(edit1_s.ToUpper()) {
						case "@MARK2":
							// @MARK2 accepts only "", " ", "/", "!" or "O", stores an empty value
							// as a blank, and is refused when the item's mark2_c is 'N'.
							if('N'==w_data_n.mark2_c || !z_n.equal_b(org_s,"",
									" ","/","!","O")) {
								z_n.err_s="SET{..@MARK2='"+org_s+
									"' is not right"; goto MATCH;
					 		}
					 		s1_s=""==org_s ? " " : org_s;
							w_data_n.mark2_c=s1_s[0];
							break;
						case "@MARK3":
							// @MARK3 accepts only blank or a comparison operator; a single space
							// is stored as empty.
							if(!z_n.equal_b(org_s,"",
									" ","=","<",">","<=",">=","<>")) {
								z_n.err_s="SET{..@MARK3='"+org_s+
									"'  is not right"; goto MATCH;
					 		}
							s1_s=" "==org_s ? "" : org_s;
							w_data_n.mark3_s=s1_s;
							break;
						case "@MARK4":
							if(!z_n.equal_b(org_s,"",
									" ","G")) {
								z_n.err_s="SET{..@MARK4='"+org_s+
									"'  is not right"; goto MATCH;
					 		}
							s1_s=" "==org_s ? "" : org_s;
							w_data_n.mark4_s=s1_s;
							break;
						case "@TYPE1":
							s1_s=""==org_s ? " " : org_s;
							w_data_n.type1_s=s1_s;
							break;
						case "@TYPE2":
							s1_s=""==org_s ? " " : org_s;
							// When TYPE1 is + or -, TYPE2 may change only within {' ','Z'} or
							// within {'C','E'}; for other types it must be one of " ILK*X".
							if(z_n.find_char_b(w_data_n.type1_s[0],"+-")
									? !(z_n.find_char_b(w_data_n.type2_c,
									" Z") && z_n.find_char_b(s1_s[0],
									" Z") || z_n.find_char_b(
									w_data_n.type2_c,"CE") && z_n.
									find_char_b(s1_s[0],"CE"))
									: !z_n.find_char_b(s1_s[0]," ILK*X")) {
								z_n.err_s="SET{..@TYPE2='"+s1_s+
									"'  is not right"; goto MATCH;
							}
							w_data_n.type2_c=s1_s[0];
							break;
						case "@LENGTH0":
							// @LENGTH0 and @LENGTH1 apply only to items whose name starts with
							// "W".
							if(!w_data_n.name_s.StartsWith("W")) {
								z_n.err_s="\""+w_data_n.name_s+
									"@LENGTH0\" is not right(W...)";
								goto MATCH;
							} if(!z_n.to_int_b(ref w_data_n.length0,
									org_s,'+')) goto MATCH;
							break;
						case "@LENGTH1":
							if(!w_data_n.name_s.StartsWith("W")) {
								z_n.err_s="\""+w_data_n.name_s+
									"@LENGTH1\"  is not right(W...)";
								goto MATCH;
							} if(!z_n.to_int_b(ref w_data_n.length1,
									org_s,'+')) goto MATCH;
							break;
						case "@LENGTH2":
							if(z_n.equal_b(w_data_n.type1_s,"+","-")) {
								z_n.err_s="\""+w_data_n.name_s+
									"@LENGTH2\"  is not right("+
									"TYPE1!='+','-')"; goto MATCH;
							}
							if(!z_n.to_int_b(ref w_data_n.length2,org_s,
									'+')) goto MATCH;
							break;
						case "@COLOR":
							break;
						case "@WHERE":
							w_data_n.where_s=org_s;
							break;
						case "@SELECT":
							w_data_n.select_s=org_s;
							break;
						default:
							z_n.err_s="\".."+edit1_s+"\" is not right";
							goto MATCH;
						}
						goto TRACE;
					}
					// Reserved names that take the whole concatenated value org_s.
					switch(s_s.ToUpper()) {
						case "_CODE":
							// _CODE gives "1" for an empty value, otherwise the kind code of the
							// first character.
							z_n.program_n.code_s=s1_s=""==org_s ? "1" : ""+
								z_n.kind_code(org_s[0]);
							break;
						case "_CODE39":
							z_n.program_n.code39_s=s1_s=z_n.code39_s(org_s);
							break;
						case "_DIGIT11":
							z_n.program_n.digit11_s=s1_s=
								z_n.digit11_s(org_s);
							break;
						case "_DATE":
							z_n.program_n.date_s=s1_s=
								z_n.date_good_s(org_s,0);
							break;
						case "_DATE_GOOD":
							z_n.program_n.date_good_s=s1_s=
								z_n.date_good_s(org_s,0);
							break;
						case "_DATETIME":
							z_n.program_n.datetime_s=s1_s=
								z_n.datetime_edit_s(org_s,2);
							break;
						case "_DATETIME_GOOD":
							z_n.program_n.datetime_good_s=s1_s=
								z_n.datetime_good_s(org_s);
							break;
						case "_EDIT":
							if(!z_n.edit_b(ref s1_s,org_s)) goto MATCH;
							z_n.program_n.edit_s=s1_s;
							break;
						case "_EDIT_ERROR":
							z_n.edit_b(ref s1_s,org_s);
							z_n.program_n.edit_error_s=s1_s;
							break;
						case "_ENVIRONMENT":
							z_n.program_n.environment_s=s1_s=Environment.
								GetEnvironmentVariable(org_s);
							break;
						case "_ESC":
							z_n.program_n.sw_esc_b="1"==org_s;
							s1_s=org_s;
							break;
						case "_FULL_SIZE":
							z_n.program_n.full_size_s=s1_s=
								z_n.full_size_s(org_s);
							break;
						case "_RETURN_SQL":
							z_n.sw_return_sql=("1"==org_s ? 1:0);
							s1_s=org_s;
							break;
						case "_SPACE":
							s1_s="";
							// Characters below space are replaced with spaces. Example: "a\tb"
							// becomes "a b".
							for(k=0;k<org_s.Length;k++)
								s1_s=s1_s+(' '>org_s[k] ? ' ': org_s[k]);
							z_n.program_n.space_s=s1_s;
							break;
						case "_HAVING":
							org_s=org_s.Trim();
							// The value is trimmed and gets a "HAVING " prefix unless it is empty
							// or already starts with one.
							z_n.program_n.having_s=s1_s=
								(""==org_s || org_s.StartsWith("HAVING ")
								? "" : "HAVING ")+org_s;
							break;
						case "_JAN":
							z_n.program_n.jan_s=s1_s=z_n.jan_s(org_s);
							break;
						case "_NEXT":
							z_n.program_n.next_s=s1_s=z_n.next_s(org_s);
							break;
						case "_REAL_TEST":
							// "ALTER" swaps test_s between REAL and TEST for one job value and
							// calls init_fix_b. Otherwise, for permitted jobs, REAL keeps
							// real_test_s at REAL only if test_s is REAL, and any other value sets
							// TEST. real_test_s goes back to test_s at END.
							if("ALTER"==org_s) {
								if("ZZZZ010220"==z_n.job_s) {
									if("REAL"==z_n.test_s) z_n.real_test_s=
											z_n.test_s=s1_s="TEST";
									else z_n.real_test_s=z_n.test_s=s1_s="REAL";
									z_n.init_fix_b();
								}
							} else if(z_n.job_s.StartsWith("ZZZZ01") ||
									z_n.job_s.StartsWith("ZZZZ99") ||
									1==z_n.sw_setup ||
									"ZZZZ"==z_n.menu_permission_s) {
								if("REAL"==org_s) {
									if("REAL"==z_n.test_s)
										z_n.real_test_s=s1_s="REAL";
								} else z_n.real_test_s=s1_s="TEST";
							}
							break;
						case "_SQL_LIMIT":
							// The limit is only staged in sql_limit_org; the next SQL1, SQL2,
							// SQL_FILE or SQL_FILE2 moves it into sql_limit and clears it, so it
							// applies to one query.
							z_n.to_int_b(ref z_n.program_n.sql_limit_org,
								org_s,'+');
							s1_s=org_s;
							break;
						case "_TRACE":
							// Tracing changes only from 0 to 1 or from 1 to 0; any other request
							// leaves the traced value blank.
							if("0"==z_n.sw_trace_s && "1"==org_s)
								z_n.sw_trace_s=s1_s="1";
							else if("1"==z_n.sw_trace_s && "0"==org_s)
								z_n.sw_trace_s=s1_s="0";
							else s1_s="";
							break;
						case "_TRIM":
							z_n.trim_s=org_s.Trim();
							break;
						case "_JOB":
							// _JOB is allowed only in 'M' and 'F' jobs, and it refreshes the title
							// bar.
							if(!z_n.equal_b(z_n.program_c,'M','F')) {
								z_n.err_s="_JOB is not right(NOT Menu,File)";
								goto MATCH;
							}
							z_n.job_s=s1_s=org_s;
							z_n.title_bar_v();
							break;
						case "_ARG":
							z_n.program_n.arg_s=s1_s=z_n.arg_set_s(org_s);
							break;
						case "_SETUP":
							if(1==z_n.sw_setup) z_n.setup_s=s1_s=org_s;
							break;
						case "_DB_SOFT":
							s1_s=org_s;
							z_n.set_db_soft_v(s1_s);
							break;
						case "_INSTANCE":
							z_n.instance_s=s1_s=org_s;
							// Changing the instance calls sql_close_v with COMMIT.
							z_n.sql_n.sql_close_v(z_n.COMMIT,0);
							break;
						case "_LOGIN_PASSWORD":
							z_n.program_n.login_password_s=s1_s=org_s;
							break;
						case "_LOGIN_ID":
							z_n.program_n.login_id_s=s1_s=org_s;
							break;
						case "_SYSTEM":
							z_n.system_s=s1_s=org_s;
							z_n.set_db_v();
							z_n.title_bar_v();
							// exe_option_s gets the same "<server>_<system>.I" name that
							// WRITE_SYSTEM writes.
							z_n.exe_option_s=z_n.exe_param_s+" "+
								z_n.server_name_s+"_"+z_n.system_s+
								".I";
							break;
						case "_SYSTEM_NAME":
							z_n.system_name_s=s1_s=org_s;
							break;
						case "_PASSWORD_LINK":
							// The three database passwords are stored only in setup mode;
							// otherwise the traced result is blank.
							if(1==z_n.sw_setup) z_n.password_link_s=s1_s=
								password_l.pwddb_s(org_s,s_s,z_n,"IN");
							else s1_s="";
							break;
						case "_PASSWORD_REAL":
							if(1==z_n.sw_setup) z_n.password_real_s=s1_s=
								password_l.pwddb_s(org_s,s_s,z_n,"IN");
							else s1_s="";
							break;
						case "_PASSWORD_TEST":
							if(1==z_n.sw_setup) z_n.password_test_s=s1_s=
								password_l.pwddb_s(org_s,s_s,z_n,"IN");
							else s1_s="";
							break;
						case "_PASSWORD64_CHECK":
							// "NG" unless in setup mode with a non-empty value; a result of "OK"
							// allows _PASSWORD for the rest of this run.
							z_n.password64_check_s=s1_s=(1==z_n.sw_setup &&
								""!=org_s) ? password_l.
								pwd64_s(org_s,z_n) : "NG";
							if("OK"==z_n.password64_check_s) password_ok_b=true;
							break;
						case "_X":
							z_n.x_s=s1_s=org_s;
							break;
						case "_SET":
							z_n.set_s=s1_s=org_s;
							break;
						default:
							z_n.err_s="PROGRAM MISS ["+s_s.ToUpper()+"]";
							goto MATCH;
					}
TRACE:
					z_n.trace_v(0,s_s+edit1_s.ToUpper()+"="+"\""+
						(s_s.ToUpper().Contains("PASSWORD") ? "****" : s1_s)+"\"");
STOP_2:
					if('}'==edit_c) {
						rc=status_i;
						z_n.err_s=out_s; goto STOP_3;
					}
					if(!edit_word_b(ref s_s,"+=")) goto MATCH;
					// An empty name after a comma reuses the previous target and suffix, so
					// "SET{W1=A,+=B}" appends B to W1.
					if(""==s_s) goto STOP_1;
				}
			case "IF": case "IF_NOT":
				z_n.program_n.sw_text_b=false;
				// A skipped IF still sets SKIP_IF, so the command it guards is skipped too.
				if(NOT_SKIP_NORMAL!=sw_if_i) {sw_if_i=SKIP_IF; goto NEXT;}
				not_b=false;
				// '!' is one of the operator delimiters, so a leading '!' that is not part of "!="
				// is stepped over and put back onto the word, letting a '!' item be the left
				// operand.
				if(edit_s.Length>edit+2 && '!'==edit_s[edit] &&
						'='!=edit_s[edit+1]) {
					edit++;
					not_b=true;
				}
				if(!edit_word_b(ref word_s,"=><!/%")) goto MATCH;
				if(not_b) word_s="!"+word_s;
val1:
				if(!set_data_b(ref s1_s,ref form_cx[0],word_s)) goto MATCH;
				f_i=0;
				if(word_s.Length>1) {
					if('$'==word_s[0]) j=1;
					else j=0;
					// f_i picks which operand's form character compare() gets: the right one when
					// the left word, after an optional '$', starts with '#', '!' or '@'.
					if(z_n.equal_b(word_s[j],'#','!','@')) f_i=1;
				}
fin1:
				num_i=fin_i=fn_i=0; pat_s="";
				// '<' sets fn_i, '>' sets num_i and '=' sets fin_i, and a compound operator sets
				// the union, so "<=" sets fn_i and fin_i while "<>" and "!=" set num_i and fn_i.
				// '/' and '%' test starts-with and ends-with.
				if('!'==edit_c) {
					if(edit_left_b("<")) {
						num_i=fin_i=1; goto val2;
					}
					if(edit_left_b(">")) {
						fin_i=fn_i=1; goto val2;
					}
					if(edit_left_b("=")) {
						num_i=fn_i=1; goto val2;
					}
					if(edit_left_b("/")) {
						pat_s="/"; goto val2;
					}
					if(edit_left_b("%")) {
						pat_s="%"; goto val2;
					}
					goto MATCH;
				}
				if('='==edit_c) fin_i=1;
				else if('/'==edit_c) {
					fin_i=1; pat_s="/"; goto val2;
				}
				else if('%'==edit_c) {
					fin_i=1; pat_s="%"; goto val2;
				}
				else if('<'==edit_c) {
					fn_i=1;
					if(edit_left_b(">")) {
						num_i=1; goto val2;
					}
				} else {
					num_i=1;
					if(edit_left_b("<")) {fn_i=1; goto val2;}
				}
				if(edit_left_b("=")) fin_i=1;
val2:
				if(!edit_word_b(ref word_s,",}")) goto MATCH;
				if(!set_data_b(ref s2_s,ref form_cx[1],word_s)) goto MATCH;
				// rc 0 means the condition holds; a pattern test is inverted when it is negated
				// (fin_i 0).
				if(""==pat_s)
					rc=z_n.compare(ref s_s,s1_s,form_cx[f_i],num_i,fin_i,
						fn_i,s2_s);
				else {
					if("/"==pat_s) {
						if(s1_s.StartsWith(s2_s)) rc=0;
						else rc=1;
					}
					else if(s1_s.EndsWith(s2_s)) rc=0;
					else rc=1;
					if(0==fin_i) if(0==rc) rc=1;else rc=0;
					s_s=(0==fin_i ? "!" :"")+pat_s;
				}
				z_n.trace_v(0,""+form_cx[f_i]+"\""+s1_s.Replace("\"","\"\"")+"\""+
					s_s+(0==rc ? "(True)":"(False)")+"\""+
					s2_s.Replace("\"","\"\"")+"\"");
				// Conditions separated by commas are alternatives: the first true one ends the IF
				// as true, and only when '}' follows a false one is the IF false.
				if(0==rc) {
					sw_if_i=NOT_SKIP_IF; goto IF_END;
				}
				if(9==rc) goto MATCH;
				if('}'==edit_c) {sw_if_i=SKIP_IF; goto IF_END;}
				not_b=false;
				if(edit_s.Length>edit+2 && '!'==edit_s[edit] &&
						'='!=edit_s[edit+1]) {
					edit++;
					not_b=true;
				}
				if(!edit_word_b(ref word_s,"=><!/%")) goto MATCH;
				if(not_b) word_s="!"+word_s;
				// An empty left word after a comma reuses the previous left value. Example:
				// "IF{A=1,=2}" tests A against 1, then against 2.
				if(""!=word_s) goto val1;
				goto fin1;
			case "JUMP":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(""==opt1_s) goto MATCH1;
				opt1_s=opt1_s.ToUpper();
				// JUMP goes to the first matching label after the cursor, BACK to the nearest one
				// before it; both continue through NEXT, which may replace the counter
				// placeholders again.
				for(i=0;tag_a.Count>i;i++) if(opt1_s==(string)tag_a[i] && (int)
						tag_p_a[i]>z_n.prog) {
					z_n.prog=(int)tag_p_a[i];
					goto NEXT;
				}
				z_n.err_s="TAG \""+opt1_s+"\" is not found"; goto MATCH;
			case "BACK":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(""==opt1_s) goto MATCH1;
				opt1_s=opt1_s.ToUpper();
				for(i=tag_a.Count-1;0<=i;i--) if(opt1_s==(string)tag_a[i] && (int)
						tag_p_a[i]<z_n.prog) {
					z_n.prog=(int)tag_p_a[i];
					goto NEXT;
				}
				z_n.err_s="TAG \""+opt1_s+"\" is not found"; goto MATCH;
			case "COMPUTE":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// compute(0) rounds results to the target's scale, and compute(1) truncates them.
				rc=compute(0);
				goto STOP_3;
			case "COMPUTE_CUT":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				rc=compute(1);
				goto STOP_3;
			case "EXIT":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// With no operand, EXIT ends this script with success. "_END" selects the last
				// program-list index, "+1" sets -2, "-n" counts back from the list length (not
				// below 0), and "n" selects index n up to the list length. Any other number is an
				// error.
				if(""==opt1_s) goto PROGRAM_END;
				opt1_s=opt1_s.ToUpper();
				if("_END"==opt1_s) {
					z_n.sw_program=z_n.program_list_n.a.Count-1; goto PROGRAM_END;
				}
				if(z_n.equal_b(opt1_s[0],'-','+')) i=1; else i=0;
				try {
					i=Convert.ToInt32(opt1_s.Substring(i));
					if('+'==opt1_s[0]) {
						if(1!=i) goto EXIT_NG;
						z_n.sw_program=-2; goto PROGRAM_END;
					}
					if('-'==opt1_s[0]) {
						z_n.sw_program=z_n.program_list_n.a.Count-i;
						if(0>z_n.sw_program) z_n.sw_program=0;
					} else {
						if(i>z_n.program_list_n.a.Count) goto EXIT_NG;
						z_n.sw_program=i;
					}
					goto PROGRAM_END;
EXIT_NG:						
					z_n.err_s="EXIT NUMBER ["+i+"]";
				} catch(Exception) {
					// Text that does not parse as a number is passed to exit_b, with sw_exit set
					// to 1.
					goto STOP_4;
				}
				goto MATCH;
STOP_4:					
				if(!z_n.program_n.exit_b(opt1_s,cmd2_s)) goto MATCH;
				z_n.sw_exit=1;
				goto PROGRAM_END;
			case "EXIT2":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				opt1_s=opt1_s.ToUpper();
				if(!z_n.program_n.exit_b(opt1_s,cmd2_s)) goto MATCH;
				z_n.sw_exit=2;
				goto PROGRAM_END;
			case "EXIT3":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				opt1_s=opt1_s.ToUpper();
				if(!z_n.program_n.exit_b(opt1_s,cmd2_s)) goto MATCH;
				z_n.sw_exit=3;
				goto PROGRAM_END;
			case "SQL":
				// The SQL commands are refused in 'M' jobs; the affected-row count is kept in
				// sql_count_123.
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				rc=z_n.sql_n.sql_usr(opt1_s,usr_s);
				z_n.sql_count_123=z_n.db_affected_cnt;
				goto SQL_FN;
			case "SQL1":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				sql_cnt_i=1;
				sql_a=z_n.program_n.sql1_a;
				goto SQL_RUN;
			case "SQL1_MENU":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// Builds a menu query from job_s, read as four characters and then two
				// two-character levels. If the first level is "00" it lists level-1 entries up to
				// opt1_s; if the second is "00", level-2 entries; otherwise level-3 entries. The
				// result fills slot 1 for SQL1_NEXT.
				if("00"==z_n.job_s.Substring(4,2)) {
					s1_s="1"; s2_s="<='"+opt1_s+"' AND ZZZZZZ_MENU2='00' AND "+
						"ZZZZZZ_MENU3='00'";
				}
				else if("00"==z_n.job_s.Substring(6,2)) {
					s1_s="2";
					s2_s="='"+z_n.job_s.Substring(4,2)+
						"' AND ZZZZZZ_MENU2<='"+opt1_s+"' AND ZZZZZZ_MENU3='00'";
				} else {
					s1_s="3";
					s2_s="='"+z_n.job_s.Substring(4,2)+"' AND ZZZZZZ_MENU2 "+
						"in('00','"+z_n.job_s.Substring(6,2)+
						"') AND ZZZZZZ_MENU3<='"+opt1_s+"'";
				}
				opt1_s="SELECT ZZZZZZ_MENU"+s1_s+
					",ZZZZZZ_MENU1,ZZZZZZ_MENU2,ZZZZZZ_MENU3,ZZZZZZ_MENU,"+
					"ZZZZZZ_SECURITY,"+
					((""==z_n.person_security_s) ? "'='" :
					"CASE WHEN ZZZZZZ_SECURITY IN('X',' ') OR ('"+
						z_n.person_security_s+
						"'='ADMIN' OR ZZZZZZ_SECURITY='P' AND '"+
						z_n.person_security_s+"'='PERSON') AND ZZZZZZ_PERMISSION"+
						" IN('ZZZZ','"+z_n.person_permission_s+"') OR "+
						"(EXISTS (SELECT 'A' FROM "+z_n.sql_n.m_real_dbo_zzzzzz_s()+
						"_I_SECURITY_J_TABLE X2 WHERE "+z_n.db_n.cl_s+
						"ZZZZZZ_MENU0"+z_n.db_n.c_s+
						"ZZZZZZ_MENU1"+z_n.db_n.c_s+
						"ZZZZZZ_MENU2"+z_n.db_n.c_s+
						"ZZZZZZ_MENU3"+z_n.db_n.cr_s+
						"=ZZZZZZ_JOB AND ZZZZZZ_PERSON='"+z_n.person_s+
						"' AND X2.Z_CANCEL=' ' AND (ZZZZZZ_END_DATE=' ' OR "+
						"ZZZZZZ_END_DATE>="+z_n.db_n.now8_s+") AND "+
						"(ZZZZZZ_BEGIN_DATE=' ' OR ZZZZZZ_BEGIN_DATE<="+
						z_n.db_n.now8_s+")) OR EXISTS (SELECT 'A' FROM "+
						z_n.sql_n.m_real_dbo_zzzzzz_s()+
						"_I_SECURITY_G_J_TABLE X2 WHERE "+z_n.db_n.cl_s+
						"ZZZZZZ_MENU0"+z_n.db_n.c_s+
						"ZZZZZZ_MENU1"+z_n.db_n.c_s+
						"ZZZZZZ_MENU2"+z_n.db_n.c_s+
						"ZZZZZZ_MENU3"+z_n.db_n.cr_s+
						"=ZZZZZZ_JOB  AND X2.Z_CANCEL=' ' AND EXISTS (SELECT 'A' FROM "+
						z_n.sql_n.m_real_dbo_zzzzzz_s()+
						"_I_SECURITY_G_TABLE X3 WHERE X3.ZZZZZZ_GROUP=X2.ZZZZZZ_GROUP "+
						"AND X3.ZZZZZZ_PERSON='"+z_n.person_s+
						"' AND X3.Z_CANCEL=' ' AND (ZZZZZZ_END_DATE=' ' OR "+
						"ZZZZZZ_END_DATE>="+z_n.db_n.now8_s+") AND (ZZZZZZ_BEGIN_DATE"+
						"=' ' OR ZZZZZZ_BEGIN_DATE<="+z_n.db_n.now8_s+")))) THEN '-' "+
						(("REAL"==z_n.test_s || "GUEST"==z_n.person_security_s)
						? "":"WHEN ('"+z_n.person_permission_s+
						"' IN ('ZZZZ',ZZZZZZ_PERMISSION) OR ZZZZZZ_PERMISSION IN"+
						"('ZZZZ','"+z_n.person_permission_s+
						"')) AND ('A'<>ZZZZZZ_SECURITY OR 'ADMIN'='"+
						z_n.person_security_s+"') THEN '+' ")+
						"ELSE '*' END")+
					" FROM "+z_n.sql_n.m_real_dbo_zzzzzz_s()+
					"_I_MENU_TABLE X1 WHERE ZZZZZZ_LANG='"+z_n.lang_s+
					"' AND (ZZZZZZ_MENU0='"+z_n.job_s.Substring(0,4)+
					"' AND (ZZZZZZ_MENU1"+s2_s+
					" OR ZZZZZZ_MENU1='00' AND ZZZZZZ_MENU2='00') OR ZZZZZZ_MENU0='"+
					z_n.job_s.Substring(0,4)+
					"' AND ZZZZZZ_MENU1='00' AND ZZZZZZ_MENU2='00' AND ZZZZZZ_MENU3"+
					" IN('98','99')) AND ZZZZZZ_TEST IN(' '"+
					(("REAL"==z_n.test_s) ? ""  : ",'TEST'")+")"+
					" AND Z_CANCEL=' ' ORDER BY 2,3,4";
				sql_cnt_i=1;
				sql_a=z_n.program_n.sql1_a;
				// Unlike SQL_RUN, this path leaves any staged _SQL_LIMIT untouched.
				z_n.program_n.sw_sql_ix[sql_cnt_i]=1;
				z_n.program_n.sql_cnt_ix[sql_cnt_i]=0;
				rc=z_n.sql_n.sql_dbo_zzzz(sql_a,opt1_s);
				z_n.program_n.sql_record_cnt_ix[sql_cnt_i]=z_n.db_record_cnt;
				z_n.program_n.sql_column_cnt_ix[sql_cnt_i]=z_n.db_column_cnt;
				goto STOP_3;
			case "SQL1_FIRST":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(z_n.program_n.sw_sql_ix[1]!=1) goto SQL_NG;
				sql_cnt_i=1;
				// FIRST rewinds the slot's row cursor; it and NEXT require the slot to have been
				// filled by its query command.
				z_n.program_n.sql_cnt_ix[sql_cnt_i]=0;
				goto NEXT;
			case "SQL1_NEXT":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(z_n.program_n.sw_sql_ix[1]!=1) goto SQL_NG;
				sql_cnt_i=1;
				sql_a=z_n.program_n.sql1_a;
				goto next;
			case "SQL2":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				sql_cnt_i=2;
				sql_a=z_n.program_n.sql2_a;
				goto SQL_RUN;
			case "SQL2_FIRST":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(z_n.program_n.sw_sql_ix[2]!=1) goto SQL_NG;
				sql_cnt_i=2;
				z_n.program_n.sql_cnt_ix[sql_cnt_i]=0;
				goto NEXT;
			case "SQL2_NEXT":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(z_n.program_n.sw_sql_ix[2]!=1) goto SQL_NG;
				sql_cnt_i=2;
				sql_a=z_n.program_n.sql2_a;
				goto next;
			case "DROP_TABLE":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// The table name must be a single word; with db_s "P", CASCADE is added, and a
				// NOT_EXIST error counts as success.
				opt1_s=opt1_s.Trim(); if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s)
					goto TABLE_SPACE;
				rc=z_n.sql_n.sql_usr("DROP TABLE "+opt1_s+
					("P"==z_n.db_s ? " CASCADE":""),usr_s);
				if(z_n.equal_b(z_n.db_i_error_s,"NOT_EXIST")) {
					z_n.db_error_s=""; rc=0;
				}
				goto SQL_FN;
			case "SLEEP":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(!z_n.to_int_b(ref j,opt1_s,'+')) {
					z_n.err_s="["+opt1_s+"] NOT NUMERIC"; goto MATCH;
				}
				// The operand is a number of seconds.
				Thread.Sleep(j*1000);
				goto NEXT;
			case "CHANGE_DIR":
				if('F'!=z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				rc=z_n.change_dir(""==opt1_s ? z_n.path_s : opt1_s);
				goto STOP_3;
			case "COMMAND":
				if('T'==z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				z_n.set_password_v(ref opt1_s);
				// The operand passes through set_password_v, and line breaks become spaces before
				// it runs as a command.
				rc=z_n.command(opt1_s.Replace('\n',' ').Replace('\r',' '));
				goto STOP_3;
			case "DIR":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// A blank operand lists z_n.path_s; a failed open gives rc 5, a soft failure.
				if(z_n.program_n.dir_n.open_b(""==opt1_s ? z_n.path_s : opt1_s))
					rc=0; else rc=5;
				goto STOP_3;
			case "DIR_DIR":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(z_n.program_n.dir_dir_n.open_b(""==opt1_s ? z_n.path_s : opt1_s))
					rc=0; else rc=5;
				goto STOP_3;
			case "DIR_DIR_NEXT":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// When no entry is left the chain carries on through NEXT instead of DONE, so a
				// loop can end with the next command. The name goes to the first item; a comma
				// after it is an error.
				if(!z_n.program_n.dir_dir_n.next_b()) goto NEXT;
				if(!edit_word_b(ref s_s,",}")) goto MATCH;
				if(','==edit_c) {
					z_n.err_s="\",\" is found"; goto MATCH;
				}
				if(""!=s_s) {
					if(!set_name_b(ref w_data_n,ref w_kind_s,s_s)) goto MATCH;
					w_data_set_b(z_n.program_n.dir_dir_n.dir_s);
				}
				goto DONE;
			case "DIR_NEXT":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(!z_n.program_n.dir_n.next_b()) goto NEXT;
				if(!edit_word_b(ref s_s,",}")) goto MATCH;
				if(""!=s_s) {
					if(!set_name_b(ref w_data_n,ref w_kind_s,s_s)) goto MATCH;
					// DIR_NEXT can take a second item, which receives the last write time.
					w_data_set_b(z_n.program_n.dir_n.file_s);
				}
				if('}'==edit_c) goto DONE;
				if(!edit_word_b(ref s_s,",}")) goto MATCH;
				if(','==edit_c) {
					z_n.err_s="\",\" is found"; goto MATCH;
				}
				if(""!=s_s) {
					if(!set_name_b(ref w_data_n,ref w_kind_s,s_s)) goto MATCH;
					w_data_set_b(z_n.program_n.dir_n.last_write_time_s);
				}
				goto DONE;
			case "ERASE_FILE":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				try {
					// The path is relative to z_n.path_s; a failure is soft.
					System.IO.File.Delete(z_n.path_s+z_n.DIR_S+opt1_s);
				} catch(Exception ex1_n) {
					z_n.err_s=ex1_n.Message; goto OPTION;
				}
				goto DONE;
			case "ERROR":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(""!=opt1_s) z_n.err_s=opt1_s;
				z_n.sw_err=z_n.SW_ERROR;
				// Sets SW_ERROR and returns 1 at once, skipping the location text that aborts
				// record.
				goto RETURN1;
			case "IF_FILE": case "IF_FILE_NOT":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) {sw_if_i=SKIP_IF; goto NEXT;}
				// Existence is tested by opening the file with read_n and closing it.
				if(read_n.open_b(opt1_s,"/")) {
					read_n.close_v(); sw_if_i=NOT_SKIP_IF;
				} else sw_if_i=SKIP_IF;
				goto IF_END;
			case "IF_NAME": case "IF_NAME_NOT":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) {sw_if_i=SKIP_IF; goto NEXT;}
				if(z_n.program_n.set_data_b(ref s_s,ref form_cx[0],
						opt1_s,1)) sw_if_i=NOT_SKIP_IF;
				else sw_if_i=SKIP_IF;
				goto IF_END;
			case "IF_TABLE": case "IF_TABLE_NOT":
				z_n.program_n.sw_text_b=false;
				opt1_s=opt1_s.Trim();
				// The table name is checked even when skipping. get_table returns 0 when found,
				// which also sets a "found" message through table_found_v, and 1 when not found;
				// any other result aborts.
				if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto TABLE_SPACE;
				if(NOT_SKIP_NORMAL!=sw_if_i) {sw_if_i=SKIP_IF; goto NEXT;}
				if(0==(rc=z_n.sql_n.get_table(opt1_s,0,usr_s))) {
					z_n.sql_n.table_a.Clear();
					table_found_v(opt1_s);
					sw_if_i=NOT_SKIP_IF;
				} else if(1==rc) sw_if_i=SKIP_IF; else goto MATCH;
				goto IF_END;
			case "MAKE_DIR":
				if('F'!=z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				try {
					System.IO.Directory.CreateDirectory(opt1_s);
				} catch(Exception ex1_n) {
					z_n.err_s=ex1_n.Message; goto OPTION;
				}
				goto DONE;
			case "MESSAGE":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// Logs opt1_s, or the current err_s when it is blank, with line breaks turned into
				// spaces.
				z_n.insert_time_log("",z_n.job_s,"",""==opt1_s ? z_n.err_s
					: opt1_s.Replace('\n',' ').Replace('\r',' '));
				goto NEXT;
			case "NOP":
				z_n.program_n.sw_text_b=false;
				goto NEXT;
			case "OUTPUT_CLEAR":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				output_clear_v();
				goto NEXT;
			case "OUTPUT":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				rc=output();
				goto SQL_FN;
			case "READ1_CLOSE":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				z_n.program_n.read1_n.close_v();
				goto NEXT;
			case "READ1_NEXT":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// read() returns 0 for a row (DONE), 1 at end of file (NEXT, so the loop can end),
				// 5 for a read error (SW_ERROR), and any other code aborts.
				if(0==(rc=read(z_n.program_n.read1_n))) goto DONE;
				if(1==rc) goto NEXT;
				if(5==rc) goto ERROR_J;
				goto MATCH;
			case "READ2_CLOSE":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				z_n.program_n.read2_n.close_v();
				goto NEXT;
			case "READ2_NEXT":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(0==(rc=read(z_n.program_n.read2_n))) goto DONE;
				if(1==rc) goto NEXT;
				if(5==rc) goto ERROR_J;
				goto MATCH;
			case "SET_DICTIONARY":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				rc=z_n.sql_n.set_dictionary(z_n.program_n.table_a,opt1_s);
				goto STOP_3;
			case "SQL_REAL_TEST":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(0!=(rc=z_n.sql_n.sql_usr(opt1_s,usr_s))) goto SQL_FN;
				z_n.sql_count_123=z_n.db_affected_cnt;
				// When both test_s and real_test_s are REAL, the raw operand is edited again and
				// run a second time with real_test_s temporarily TEST.
				if("REAL"==z_n.test_s && "REAL"==z_n.real_test_s) {
					z_n.real_test_s="TEST";
					if(!z_n.edit_b(ref opt1_s,z_n.program_n.opt_org_sx[1])) goto MATCH;
					rc=z_n.sql_n.sql_usr(opt1_s,usr_s);
					z_n.real_test_s="REAL"; goto SQL_FN;
				}
				goto SQL_FN;
			case "WRITE_SYSTEM":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// Only in setup mode, and only when the server's .CFG file exists and pwd64_s
				// accepts opt1_s, it writes one tab-separated line of system settings to
				// "<server>_<system>.I". Every failure ends as DONE.
				if(1!=z_n.sw_setup) goto DONE;
				if(!z_n.program_n.read1_n.open_b(z_n.server_file_path_s()+
						z_n.DIR_S+"BIN"+z_n.DIR_S+z_n.server_name_s+"_"+
						z_n.system_s+".CFG","/")) goto DONE;
				z_n.program_n.read1_n.close_v();
				if("OK"!=password_l.pwd64_s(opt1_s,z_n)) goto DONE;
				if(!z_n.program_n.write1_n.open_b(z_n.server_file_path_s()+
						z_n.DIR_S+"BIN"+z_n.DIR_S+z_n.server_name_s+"_"+
						z_n.system_s+".I","","UTF-8,W")) goto DONE;
				if("OK"==password_l.pwd64_s(opt1_s,z_n))
					z_n.program_n.write1_n.write_b(
						z_n.lang_s+"\t"+
						z_n.server_name_s+"\t"+
						z_n.system_s+"\t"+
						z_n.db_soft_s+"\t"+
						z_n.setup_s+"\t"+
						z_n.instance_s+"\t"+
						z_n.system_name_s+"\t"+
						z_n.password_real_s+"\t"+
						z_n.password_test_s+"\t"+
						z_n.password_link_s+"\t"+
						password_l.pwd32set_s(opt1_s,z_n));
				z_n.program_n.write1_n.close_v();
				goto DONE;
			case "WRITE1":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(0==(rc=write_b(z_n.program_n.write1_n))) goto DONE;
				if(5==rc) goto OPTION;
				goto MATCH;
			case "WRITE1_CLOSE":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				z_n.program_n.write1_n.close_v();
				goto NEXT;
			case "WRITE2":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(0==(rc=write_b(z_n.program_n.write2_n))) goto DONE;
				if(5==rc) goto OPTION;
				goto MATCH;
			case "WRITE2_CLOSE":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				z_n.program_n.write2_n.close_v();
				goto NEXT;
			case "SERIALPORT1_CLOSE":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// Closing sets the port to null, so a later OPEN may create it again.
				if(null!=z_n.program_n.serialport1_n) {
					z_n.program_n.serialport1_n.close_v();
					z_n.program_n.serialport1_n=null;
				}
				goto NEXT;
			case "SERIALPORT1_WRITE":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(!set_data_b(ref s_s,ref form_cx[0],opt1_s)) goto MATCH;
				if(null==z_n.program_n.serialport1_n) {
					z_n.err_s="SERIALPORT1_OPEN is not found"; goto OPTION;
				}
				if(!z_n.program_n.serialport1_n.write_b(s_s)) goto OPTION;
				goto NEXT;
			case "SERIALPORT2_CLOSE":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(null!=z_n.program_n.serialport2_n) {
					z_n.program_n.serialport2_n.close_v();
					z_n.program_n.serialport2_n=null;
				}
				goto NEXT;
			case "SERIALPORT2_WRITE":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(!set_data_b(ref s_s,ref form_cx[0],opt1_s)) goto MATCH;
				if(null==z_n.program_n.serialport2_n) {
					z_n.err_s="SERIALPORT2_OPEN is not found"; goto OPTION;
				}
				if(!z_n.program_n.serialport2_n.write_b(s_s)) goto OPTION;
				goto NEXT;
			case "SERVER_PUT":
				if('T'==z_n.program_c) goto MENU_FILE;
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// SERVER_PUT sends file opt1_s with an empty directory, which S_BAT changes to
				// "TMP".
				dir_s=""; file_s=opt1_s; goto S_BAT;
			case "RECEIVE":
				if('T'==z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				goto DONE;
			case "RECEIVE_BEEP":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// RECEIVE_BEEP only sets sw_beep to 2 before running RECEIVE.
				z_n.sw_beep=2; goto case "RECEIVE";
			case "BEEP":
				z_n.program_n.sw_text_b=false;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				z_n.beep_v();
				goto NEXT;
			case "BODY":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				z_n.cgi_body_v();
				Console.WriteLine(opt1_s);
				goto NEXT;
			case "HEAD":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				Console.WriteLine(opt1_s);
				goto NEXT;
			default:
				break;
		}
		// A second operand is read only for commands not handled above, so each command takes
		// exactly its own operands.
		if(false==prog_edit2_b(ref opt2_s,
				ref z_n.program_n.opt_org_sx[2]) &&
				NOT_SKIP_NORMAL==sw_if_i) goto MATCH;
		switch(cmd2_s) {
			case "SQL_SET":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// Runs opt2_s into sql3_a. A failure without a database message is soft; one with
				// a message aborts. On success, opt1_s becomes the name list, and the first row is
				// loaded as if by a NEXT.
				rc=z_n.sql_n.sql_usr(z_n.program_n.sql3_a,
					opt2_s,usr_s);
				z_n.program_n.sql_column_cnt_ix[3]=z_n.db_column_cnt;
				if(0!=rc) {
					if(""==z_n.db_error_s) goto SQL_FN; else goto MATCH;
				}
				sql_a=z_n.program_n.sql3_a;
				sql_cnt_i=3;
				edit_s=opt1_s;
				goto SQL_FIRST;
			case "BAT_SERVER":
				if('T'!=z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// Only in 'T' jobs: runs a batch file from the server BAT directory with
				// bat_param_s and opt2_s appended.
				rc=z_n.command(z_n.server_file_path_s()+z_n.DIR_S+"BAT"+
					z_n.DIR_S+opt1_s.Replace('\n',' ').Replace('\r',' ')+
					z_n.bat_param_s()+opt2_s.Replace('\n',' ').Replace('\r',' '));
				goto STOP_3;
			case "COPY_FILE":
				if('T'==z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				try {
					// Copies opt2_s to opt1_s, overwriting an existing file.
					System.IO.File.Copy(opt2_s,opt1_s,true);
				} catch(Exception ex1_n) {
					z_n.err_s=ex1_n.Message; goto OPTION;
				}
				goto DONE;
			case "DROP_OBJECT":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				opt1_s=opt1_s.Trim(); if(""==opt1_s) goto MATCH1;
				i=j=0;
				// Spaces in the object name are allowed only inside parentheses, for example in a
				// parameter list.
				while(i<opt1_s.Length) {
					if(0==j && ' '==opt1_s[i]) goto OBJECT_SPACE;
					if('('==opt1_s[i]) j=1;
					else if(')'==opt1_s[i]) j=0;
					i++;
				}
				if("VIEW"!=opt2_s && "FUNCTION"!=opt2_s && "PROCEDURE"!=opt2_s
						&& "TRIGGER"!=opt2_s && "FUNC"!=opt2_s &&
						"PROC"!=opt2_s && "TRIG"!=opt2_s) {
					z_n.err_s="OBJECT ["+opt2_s+"]"; goto OPTION;
				}
				rc=z_n.sql_n.drop_object(opt1_s,opt2_s,usr_s);
				if(z_n.equal_b(z_n.db_i_error_s,"NOT_EXIST"))
					rc=0;
				goto SQL_FN;
			case "DROP_INDEX":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				opt1_s=opt1_s.Trim();
				if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s)
					goto TABLE_SPACE;
				if(""==opt2_s) {
					rc=z_n.sql_n.drop_index(opt1_s,1,usr_s);
					if(z_n.equal_b(z_n.db_i_error_s,"NOT_EXIST"))
						rc=0;
					goto SQL_FN;
				}
				// Without opt2_s the default index is dropped; otherwise opt2_s must be an index
				// number no greater than 9.
				if(!z_n.to_int_b(ref i,opt2_s,'+')) goto OPTION;
				if(9<i) {
					z_n.err_s="INDEX ["+opt2_s+"]"; goto OPTION;
				}
				rc=z_n.sql_n.drop_index(opt1_s,i,1,usr_s);
				goto SQL_FN;
			case "EXE":
				if('T'==z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				rc=z_n.process(opt1_s,opt2_s,false);
				goto STOP_3;
			case "EXE_I":
				if('T'==z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				rc=z_n.process_i(opt1_s,opt2_s,z_n.test_s);
				goto STOP_3;
			case "EXE_WAIT":
				if('T'==z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				rc=z_n.process(opt1_s,opt2_s,true);
				goto STOP_3;
			case "INSERT":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				opt1_s=opt1_s.Trim(); if(-1!=opt1_s.IndexOf(' ') ||
					""==opt1_s) goto TABLE_SPACE;
				rc=insert(opt1_s,opt2_s);
				goto SQL_FN;
			case "READ1_OPEN":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(z_n.program_n.read1_n.open_b(opt1_s,opt2_s))
					rc=0; else rc=5;
				goto STOP_3;
			case "READ2_OPEN":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(z_n.program_n.read2_n.open_b(opt1_s,opt2_s))
					rc=0; else rc=5;
				goto STOP_3;
			case "SERIALPORT1_OPEN":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(null!=z_n.program_n.serialport1_n) {
					z_n.err_s="SERIALPORT1_OPEN USE"; goto OPTION;
				}
				z_n.program_n.serialport1_n=new serialport_l(z_n);
				if(z_n.program_n.serialport1_n.open_b(opt1_s,
						opt2_s)) rc=0;
				else rc=5;
				goto STOP_3;
			case "SERIALPORT1_READ":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(!set_name_b(ref w_data_n,ref w_kind_s,
						opt1_s)) goto MATCH;
				if(!z_n.to_int_b(ref i,opt2_s,'0'))
					goto OPTION;
				if(null==z_n.program_n.serialport1_n) {
					z_n.err_s="SERIALPORT1_OPEN is not found"; goto OPTION;
				}
				if(0!=z_n.program_n.serialport1_n.read(
						i)) goto OPTION;
				if(0!=w_data_set_b(z_n.program_n.serialport1_n.
						data_s)) goto OPTION;
				goto NEXT;
			case "SERIALPORT2_OPEN":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(null!=z_n.program_n.serialport2_n) {
					z_n.err_s="SERIALPORT2_OPEN USE"; goto OPTION;
				}
				z_n.program_n.serialport2_n=new serialport_l(z_n);
				if(z_n.program_n.serialport2_n.open_b(opt1_s,
						opt2_s)) rc=0;
				else rc=5;
				goto STOP_3;
			case "SERIALPORT2_READ":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(!set_name_b(ref w_data_n,ref w_kind_s,
						opt1_s)) goto MATCH;
				if(!z_n.to_int_b(ref i,opt2_s,'0'))
					goto OPTION;
				if(null==z_n.program_n.serialport2_n) {
					z_n.err_s="SERIALPORT2_OPEN is not found"; goto OPTION;
				}
				if(0!=z_n.program_n.serialport2_n.read(
						i)) goto OPTION;
				if(0!=w_data_set_b(z_n.program_n.serialport2_n.
						data_s)) goto OPTION;
				goto NEXT;
			case "SERVER_BAT":
				if('M'==z_n.program_c) goto MENU_NG;
				if('F'==z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				dir_s=opt1_s;
				file_s=opt2_s.Replace('\n',' ').Replace('\r',' ');
				goto S_BAT;
			case "SERVER_GET":
				if('M'==z_n.program_c) goto MENU_NG;
				if('F'==z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				dir_s=opt1_s;
				file_s=opt2_s;
				goto S_BAT;
			case "SET_TABLE":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// The table name is resolved through alias_s and passed with a leading '&'.
				opt1_s=z_n.alias_s(opt1_s.Trim());
				z_n.edit_b(ref opt2_s,opt2_s);
				rc=z_n.sql_n.set_table(z_n.program_n.table_a,"&"+opt1_s,
					opt2_s,usr_s);
				goto STOP_3;
			default:
				break;
		}
		if(false==prog_edit2_b(ref opt3_s,
				ref z_n.program_n.opt_org_sx[3]) &&
				NOT_SKIP_NORMAL==sw_if_i) goto MATCH;
		switch(cmd2_s) {
			case "CREATE_TABLE": case "CREATE_TABLE2":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				opt1_s=opt1_s.Trim();
				if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto TABLE_SPACE;
				rc=z_n.sql_n.create_table(opt1_s,opt2_s,
					opt3_s,"",usr_s,cmd2_s);
				goto SQL_FN;
			case "COPY_TABLE":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				opt1_s=opt1_s.Trim();
				if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto TABLE_SPACE;
				// Reads the definition of source opt2_s, creates opt1_s from it, then copies rows
				// unless opt3_s is "NOT"; a blank opt3_s copies without the "I" alias argument.
				if(0!=(rc=z_n.sql_n.get_table(opt2_s,1,
						usr_s))) goto SQL_FN;
				if(0!=(rc=z_n.sql_n.create_table(opt1_s,
						"",usr_s))) goto SQL_FN;
				if("NOT"!=opt3_s) rc=z_n.sql_n.sql_usr(
					"INSERT INTO "+opt1_s+" "+z_n.sql_n.link_set_s(
					"SELECT * FROM",opt2_s,z_n.equal_b(opt3_s,""," ") ? "" :
					"I",opt3_s),usr_s);
				goto SQL_FN;
			case "GRANT":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// opt3_s must be empty, PUBLIC or LINK.
				if("PUBLIC"!=opt3_s && ""!=opt3_s && "LINK"!=opt3_s) {
					z_n.err_s="GRANT{}{}{"+opt3_s+"}"; goto OPTION;
				}
				opt1_s=opt1_s.Trim();
				if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto TABLE_SPACE;
				z_n.sql_n.define_table_b(opt1_s,usr_s);
				rc=z_n.sql_n.grant_all(opt1_s,
					opt2_s,opt3_s,usr_s,1);
				goto SQL_FN;
			case "CREATE_OBJECT":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				opt1_s=opt1_s.Trim();
				if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto OBJECT_SPACE;
				if("VIEW"!=opt2_s && "FUNCTION"!=opt2_s && "PROCEDURE"!=opt2_s
						&& "TRIGGER"!=opt2_s && "FUNC"!=opt2_s &&
						"PROC"!=opt2_s && "TRIG"!=opt2_s) {
					z_n.err_s="OBJECT ["+opt2_s+"]";
					goto OPTION;
				}
				rc=z_n.sql_n.create_object(opt1_s,opt2_s,opt3_s,
					"",usr_s);
				goto SQL_FN;
			case "SEND":
				if('F'==z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				try {
					// opt1_s is a channel number from 1 to 99, sent as two digits. Both outcomes
					// wait three seconds before continuing.
					j=Convert.ToInt32(opt1_s);
				} catch(Exception ex1_n) {
					z_n.err_s=cmd_s+"{"+opt1_s+"}"+ex1_n.Message;
					goto OPTION;
				}
				if(1>j || 99<j) {
					z_n.err_s=cmd_s+"{"+opt1_s+"} Number";
					goto OPTION;
				}
				if(0!=z_n.socket_n.send(j.ToString("D2"),opt2_s,opt3_s,z_n)) {
					Thread.Sleep(3000); goto OPTION;
				}
				Thread.Sleep(3000); goto DONE;
			case "SPLIT_CHAR":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// Splits opt2_s on any character of opt3_s (space by default) into the items
				// opt1_s+"1", opt1_s+"2", and so on; z_n.split_count counts them. Separators
				// between single quotes do not split, and the quotes stay in the piece.
				z_n.split_count=0;
				if(""==opt3_s) opt3_s=" ";
				if(""==opt1_s) goto MATCH1;
				i=j=k=word_i=quote_i=0;
				while(true) {
					if(i>=opt2_s.Length) org_s="";
					else while(true) {
						if(i<opt2_s.Length) if('\''==opt2_s[i]) {
							if(0==quote_i) word_i=quote_i=1;
							else quote_i=0;
						}
						if(i>=opt2_s.Length || 0==quote_i &&
							-1!=(k=opt3_s.IndexOf(opt2_s[i]))) {
							if(i>=j) org_s=opt2_s.Substring(j,i-j).Trim();
							j=i=i+1; word_i=0; break;
						}
						// Outside quotes, leading spaces before a piece move its start j forward.
						if(i<opt2_s.Length) if(0==quote_i &&
								0==word_i && opt2_s[i]==' ') j=i+1;
							else word_i=1;
						if(i>=opt2_s.Length) {org_s=""; break;}
						i++;
					}
					// With the default space separator, empty pieces produce no item.
					if(" "!=opt3_s || ""!=org_s) {
						if(!set_name_b(ref w_data_n,ref w_kind_s,
								opt1_s+(++z_n.split_count)))
							goto OPTION;
						if(0!=w_data_set_b(org_s)) goto OPTION;
					}
					if(i>=opt2_s.Length) {
						if(-1!=k && 0<i && ' '!=opt3_s[k]) {
							if(!set_name_b(ref w_data_n,ref w_kind_s,
									opt1_s+(++z_n.split_count)))
								goto OPTION;
							if(0!=w_data_set_b("")) goto OPTION;
						}
						goto DONE;
					}
				}
			case "SPLIT_FORM":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// Cuts opt2_s into pieces whose display width from form_length and whose character
				// count both stay within opt3_s (80 by default), writing them to opt1_s+"1",
				// opt1_s+"2", and so on. Surrogate pairs and following UNION-kind characters stay
				// with their base character.
				z_n.split_count=i=0;
				if(""==opt3_s) opt3_s="80";
				if(!set_data_b(ref word_s,ref form_c,opt3_s))
					goto OPTION;
				if(!z_n.to_int_b(ref length_i,word_s,'+'))
					goto OPTION;
				if(""==opt1_s) goto MATCH1;
				while(true) {
					k=0; col_i=j=i;
					while(i<opt2_s.Length) {
						k+=z_n.form_length(opt2_s[col_i]);
						if(col_i<opt2_s.Length && z_n.SURROGATE==
								z_n.kind_code(opt2_s[col_i])) {
							col_i++; col_i++;
						} else {
							col_i++;
							while(true) if(col_i<opt2_s.Length &&
									z_n.UNION==z_n.kind_code(opt2_s[
									col_i])) col_i++; else break;
						}
						// A piece ends before the group that would exceed either limit.
						if(col_i-j>length_i || k>length_i) break;
						i=col_i;
					}
					// An empty piece from non-empty text means a single group is wider than the
					// limit, which is an error; empty input gives one empty item.
					if(i==j) {
						if(0!=opt2_s.Length) {
							z_n.err_s="length==0 is found";
							goto OPTION;
						}
						org_s="";
					} else org_s=opt2_s.Substring(j,i-j);
					if(!set_name_b(ref w_data_n,ref w_kind_s,opt1_s+
							(++z_n.split_count))) goto OPTION;
					if(0!=w_data_set_b(org_s)) goto OPTION;
					if(i>=opt2_s.Length) goto DONE;
				}
			case "WRITE1_OPEN":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// Open mode opt2_s must be "", "ADD" or "OT".
				if('T'==z_n.program_c) if(-1!=opt1_s.IndexOfAny(FILE_CX)) {
					z_n.err_s="File name \""+
						(new string(FILE_CX))+"\" is found"; goto OPTION;
				}
				if(!z_n.equal_b(opt2_s,"","ADD","OT")) {
					z_n.err_s="(Space) or ADD or OT"; goto OPTION;
				}
				if(z_n.program_n.write1_n.open_b(opt1_s,opt2_s,opt3_s))
					rc=0; else rc=5;
				goto STOP_3;
			case "WRITE2_OPEN":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(!z_n.equal_b(opt2_s,"","ADD","OT")) {
					z_n.err_s="(NULL) or ADD or OT"; goto OPTION;
				}
				if('T'==z_n.program_c) if(-1!=opt1_s.IndexOfAny(FILE_CX)) {
					z_n.err_s="File name \""+
						(new string(FILE_CX))+"\" is found"; goto OPTION;
				}
				if(z_n.program_n.write2_n.open_b(opt1_s,opt2_s,opt3_s))
					rc=0; else rc=5;
				goto STOP_3;
			default:
				break;
		}
		if(false==prog_edit2_b(ref opt4_s,
				ref z_n.program_n.opt_org_sx[4]) &&
				NOT_SKIP_NORMAL==sw_if_i) goto MATCH;
		switch(cmd2_s) {
			case "CREATE_INDEX":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				opt1_s=opt1_s.Trim();
				if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto TABLE_SPACE;
				z_n.sql_n.define_table_b(opt1_s,usr_s);
				rc=z_n.sql_n.create_index(opt1_s,opt2_s,opt3_s,
					opt4_s,usr_s);
				goto SQL_FN;
			case "SQL_FILE":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(!z_n.equal_b(opt2_s,"","ADD","OT")) {
					z_n.err_s="(NULL) or ADD or OT"; goto OPTION;
				}
				// The staged _SQL_LIMIT is used for this export. SQL_FILE prefixes the file name
				// with job_s and the hour and minute; SQL_FILE2 uses opt1_s as given and is
				// refused in 'T' jobs.
				z_n.sql_limit=z_n.program_n.sql_limit_org;
				z_n.program_n.sql_limit_org=0;
				rc=z_n.sql_n.sql(z_n.sql_n.sql_a,"FILE",
					z_n.real_test_s,usr_s,"",opt4_s,
					z_n.job_s+z_n.hh_s+z_n.mm_s+opt1_s,opt2_s,opt3_s);
				z_n.program_n.file_record_cnt=z_n.db_record_cnt;
				z_n.program_n.file_column_cnt=z_n.db_column_cnt;
				goto SQL_FN;
			case "SQL_FILE2":
				if('M'==z_n.program_c) goto MENU_NG;
				if('T'==z_n.program_c) goto MENU_FILE;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(!z_n.equal_b(opt2_s,"","ADD","OT")) {
					z_n.err_s="(NULL) or ADD or OT"; goto OPTION;
				}
				z_n.sql_limit=z_n.program_n.sql_limit_org;
				z_n.program_n.sql_limit_org=0;
				rc=z_n.sql_n.sql(z_n.sql_n.sql_a,"FILE2",
					z_n.real_test_s,usr_s,"",opt4_s,opt1_s,opt2_s,opt3_s);
				z_n.program_n.file_record_cnt=z_n.db_record_cnt;
				z_n.program_n.file_column_cnt=z_n.db_column_cnt;
				goto SQL_FN;
			case "REVOKE_PERMISSION":
			case "GRANT_PERMISSION":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// opt4_s must be "", "LNK" or "L", and a blank opt3_s is reported as a missing
				// operand.
				if(!z_n.equal_b(opt4_s,"","LNK","L")) {
					z_n.err_s=cmd_s+"{}{}{}{"+opt4_s+"}";
					goto OPTION;
				}
				if(""==opt3_s) goto MATCH3;
				opt1_s=opt1_s.Trim();
				if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto TABLE_SPACE;
				z_n.sql_n.define_table_b(opt1_s,usr_s);
				rc=z_n.sql_n.grant_permission(cmd2_s,opt1_s,
					opt2_s,opt3_s,opt4_s,usr_s);
				goto SQL_FN;
			case "INSERT_FILE":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				opt1_s=opt1_s.Trim();
				if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto TABLE_SPACE;
				if(""==opt1_s) goto MATCH1;
				if(""==opt2_s) goto MATCH2;
				if(""==opt3_s) goto MATCH3;
				// Loads CSV file opt3_s (read options opt4_s) into table opt1_s for the columns
				// listed in opt2_s. table_a holds column names at even indexes and their types at
				// odd ones.
				cols_sx=opt2_s.Split(',');
				names_s=""; values_s="";
				row_a.Clear();
				if(0!=(rc=z_n.sql_n.get_table(opt1_s,0,
						usr_s))) goto SQL_FN;
				found_i=0;
				foreach(string s in cols_sx) {
					s1_s=s.Trim();
					if(""==s1_s) {row_a.Add(" "); continue;}
					for(i=0;;i+=2) {
						if(z_n.sql_n.table_a.Count<=i) {
							z_n.err_s=cmd_s+"{} Table data name \""+s1_s+
								"\" is not found"; goto OPTION;
						}
						if(s1_s==(string)z_n.sql_n.table_a[i]) {
							row_a.Add(z_n.type_s((string)
								z_n.sql_n.table_a[i+1])); names_s+=
								("" == names_s ? "" : ",")+s1_s; found_i=1;
							break;
						}
					}
				}
				if(0==found_i) {
					z_n.err_s=cmd_s+"{.}{} DATA NAME IS NULL";
					goto OPTION;
				}
				// Columns Z_ADD, Z_ADD_PERSON, Z_LAST_COMPUTER and Z_LAST_JOB, when present, are
				// filled automatically; empty person, computer and job values are stored as a
				// blank.
				for(i=0;z_n.sql_n.table_a.Count>i;i+=2)
					if("Z_ADD"==(string)z_n.sql_n.table_a[i]) {
					names_s+=("" == names_s ? "" : ",")+
						(string)z_n.sql_n.table_a[i];
					values_s+=","+z_n.db_n.now17_s;
				}
				else if("Z_ADD_PERSON"==(string)z_n.sql_n.table_a[i]) {
					names_s+=("" == names_s ? "" : ",")+(string)
						z_n.sql_n.table_a[i];
					values_s+=",'"+("" == z_n.person_s ? " " : z_n.person_s)+
						"'";
				}
				else if("Z_LAST_COMPUTER"==(string)
						z_n.sql_n.table_a[i]) {
					names_s+=("" == names_s ? "" : ",")+(string)
						z_n.sql_n.table_a[i];
					values_s+=",'"+("" == z_n.computer_s ? " " :
						z_n.computer_s)+"'";
				}
				else if("Z_LAST_JOB"==(string)z_n.sql_n.table_a[i]) {
					names_s+=("" == names_s ? "" : ",")+(string)
						z_n.sql_n.table_a[i];
					values_s+=",'"+("" == z_n.job_s ? " " : z_n.job_s)+
						"'";
				}
				z_n.sql_n.table_a.Clear();
				if(!read_n.open_b(opt3_s,opt4_s)) goto OPTION;
				s3_s=""; s4_s="SELECT "; read_i=0; row_i=0;
				while(true) {
					// Rows are collected as SELECT ... UNION SELECT ... and sent as one INSERT
					// each time 63 rows are collected or reading stops; the line just read is then
					// added to the new batch.
					if(!(0==(read_i=read_n.read()) && 63!=row_i)) {
						if(""!=s3_s) {
							if(0!=(rc=z_n.sql_n.sql_usr(
									"INSERT INTO "+opt1_s+"("+names_s+")"+
									Environment.NewLine+s3_s,usr_s))) {
								read_n.close_v(); goto OPTION;
							}
						}
						if(0!=read_i) break;
						s4_s="SELECT "; s3_s=""; row_i=0;
					}
					z_n.csv_in_v(sub_a,read_n.data_s,opt3_s);
					for(i=0;row_a.Count>i;i++) {
						s1_s=(sub_a.Count<=i) ? "" : (string)sub_a[i];
						// Values are quoted by column type: " " through sql_char_s, "/" through
						// sql_nchar_s, and "E" edited as a datetime first; other types are
						// inserted bare, with an empty value becoming 0.
						switch((string)row_a[i]) {
							case " ":
								s1_s=z_n.sql_char_s(s1_s);
								break;
							case "/":
								s1_s=z_n.sql_nchar_s(s1_s);
								break;
							case "E":
								s1_s=z_n.sql_char_s(
									z_n.datetime_edit_s(s1_s,2));
								break;
							default:
								if(""==s1_s) s1_s="0";
								break;
						}
						s3_s=s3_s+s4_s+s1_s;
						s4_s=",";
					}
					// The "*" in from_dual_s is replaced by system_s followed by the first letter
					// of real_test_s.
					s3_s=s3_s+values_s+" "+z_n.db_n.from_dual_s.
						Replace("*",z_n.system_s+
						z_n.real_test_s.Substring(0,1));
					s4_s=Environment.NewLine+"UNION SELECT ";
					row_i++;
				}
				row_a.Clear();
				z_n.sql_n.sql_a.Clear();
				read_n.close_v();
				goto DONE;
			case "PROGRAM": case "PROGRAM2":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				// Checks the operands: opt4_s must start with a mode digit 0 to 3 and be at most
				// three characters, mode '3' needs a data list in opt3_s, and each letter after
				// the digit must fit its mode.
				sw_e_program_b=sw_p_program_b=sw_n_program_b=false;
				opt1_s=opt1_s.Trim();
				if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s)
					goto TABLE_SPACE;
				if(""==opt2_s) goto MATCH2;
				key_sx=new string[1];
				data_sx=new string[1];
				key_sx[0]=data_sx[0]="";
				if(""==opt4_s) goto MATCH4;
				if(""==opt3_s) {
					sw_data_b=false;
					if('3'==opt4_s[0]) {
						z_n.err_s="OPERAND3 IS NULL [CHANGE]";
						goto OPTION;
					}
				} else sw_data_b=true;
				if(('0'!=opt4_s[0] && '1'!=opt4_s[0] && '2'!=
						opt4_s[0] && '3'!=opt4_s[0]) || 3<opt4_s.Length) {
					z_n.err_s="OPERAND4 {"+opt4_s+"} is not right";
					goto OPTION;
				}
				for(i=1;i<opt4_s.Length;i++) {
					if('E'==opt4_s[i] && '0'!=opt4_s[0]) sw_e_program_b=true;
					else if('P'==opt4_s[i] && z_n.equal_b(opt4_s[0],'1','3'))
						sw_p_program_b=true;
					else if('N'==opt4_s[i]) sw_n_program_b=true;
					else {z_n.err_s="OPERAND4 {"+opt4_s[i]
						+"}  is not right"; goto OPTION;}
				}
				// Resolves the key names and, when a data list is given, the data names into the
				// parallel lists that program() reads.
				if(!split_data_b(ref key_sx,key_a,opt2_s)) goto OPTION;
				if(sw_data_b) if(!split_data_b(ref data_sx,
						data_a,opt3_s)) goto OPTION;
				rc=program();
				goto SQL_FN;
			case "UPDATE":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				opt1_s=opt1_s.Trim();
				if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto TABLE_SPACE;
				if(""==opt2_s) goto MATCH2;
				if(""==opt3_s) goto MATCH3;
				if(""==opt4_s) goto MATCH4;
				// Builds an UPDATE of table opt1_s (alias O) from source opt4_s, with columns
				// opt2_s and values opt3_s, whose counts must match. The SQL form depends on db_s.
				names_sx=opt2_s.Split(',');
				values_a=z_n.split_comma_a(opt3_s);
				sep_s=" ";
				if(names_sx.Length!=values_a.Count) {
					z_n.err_s="name_count="+names_sx.Length+
						",values_count="+values_a.Count; goto OPTION;
				}
				// For "O" and "I" a tuple assignment from a subquery is used; "M" leaves the table
				// name out of the UPDATE line and adds it in the FROM list.
				s1_s="UPDATE"+
					("M"==z_n.db_s ? "" : " "+opt1_s)+
					" O SET"+
					(z_n.equal_b(z_n.db_s,"O","I") ? "("+opt2_s+")=" +
						"(SELECT "+opt3_s+" FROM "+opt4_s+")" : "");
				// "P" and "M" assign each column and join the source with FROM.
				if(z_n.equal_b(z_n.db_s,"P","M")) {
					for(i=0;i<names_sx.Length;i++) {
						s1_s=s1_s+sep_s+names_sx[i]+"="+values_a[i];
					  	sep_s=",";
					}
					s1_s+=" FROM ";
					if("M"==z_n.db_s) s1_s=s1_s+opt1_s+" O,";
					s1_s+=opt4_s;
				} else if("L"==z_n.db_s) {
					// "L" assigns each column from its own scalar subquery.
					for(i=0;i<names_sx.Length;i++) {
						s1_s=s1_s+sep_s+names_sx[i]+"=(SELECT "+values_a[i]+
							" FROM "+opt4_s+")";
					  	sep_s=",";
					}
				}
				// "O", "I" and "L" limit the update to rows for which the source subquery returns
				// any row.
				s1_s+=(z_n.equal_b(z_n.db_s,"O","I","L") ? " WHERE "+
					"EXISTS(SELECT "+opt3_s+" FROM "+opt4_s+")" : "");
				rc=z_n.sql_n.sql_usr(s1_s,usr_s);
				z_n.sql_count_123=z_n.db_affected_cnt;
				goto SQL_FN;
			default:
				break;
		}
		if(false==prog_edit2_b(ref opt5_s,
				ref z_n.program_n.opt_org_sx[5]) &&
				NOT_SKIP_NORMAL==sw_if_i) goto MATCH;
		if("LINK_SET"==cmd2_s) {
			if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
			// LINK_SET writes data_s directly, not through w_data_set_b, so no conversion or trace
			// is done; an unknown name returns 9 straight through END.
			if(!set_name_b(ref w_data_n,ref w_kind_s,opt1_s)) {
				rc=9; goto END;
			}
			w_data_n.data_s=z_n.sql_n.link_set_s(opt2_s,opt3_s,opt4_s,
				opt5_s);
			goto NEXT;
		}
		// In REPLACE conditions, "*O*." in opt5_s is replaced by the output-table qualifier.
		if(cmd2_s.StartsWith("REPLACE")) opt5_s=opt5_s.
			Replace("*O*.",z_n.program_n.o_o_s);
		if(false==prog_edit2_b(ref opt6_s,
				ref z_n.program_n.opt_org_sx[6]) &&
				NOT_SKIP_NORMAL==sw_if_i) goto MATCH;
		switch(cmd2_s) {
			case "REPLACE_ALL": case "REPLACE_ALL2": case "REPLACE_PART":
			case "REPLACE_PART2": case "REPLACE_PART_ADD":
			case "REPLACE_PART_ADD2": case "REPLACE_PART_CHANGE":
			case "REPLACE_PART_CHANGE2": case "REPLACE_PART_CANCEL":
				if('M'==z_n.program_c) goto MENU_NG;
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				rc=replace();
				goto SQL_FN;
			case "SMTP":
				if(NOT_SKIP_NORMAL!=sw_if_i) goto NEXT;
				if(""==opt3_s) goto MATCH3;
				if(""==opt4_s) goto MATCH4;
				// Server and port default to the fixed items ZZZZZZ_SMTP_SERVER and ZZZZZZ_PORT
				// when left blank; the server, recipients and sender are lowercased.
				if(""==opt1_s) {
					i=0;
					if(!z_n.program_n.find_name_b(ref i,ref w_data_n,
							"ZZZZZZ_SMTP_SERVER",z_n.fix_a)) {
						z_n.err_s="\"@ZZZZZZ_SMTP_SERVER\" is not found";
						goto OPTION;
					}
					opt1_s=w_data_n.data_s.ToLower();
				}
				opt1_s=opt1_s.ToLower();
				port_i=0;
				if(""==opt2_s) {
					i=0;
					if(!z_n.program_n.find_name_b(ref i,ref w_data_n,
							"ZZZZZZ_SMTP_PORT",z_n.fix_a)) {
						z_n.err_s="\"@ZZZZZZ_SMTP_PORT\" is not found";
						goto OPTION;
					}
					opt2_s=w_data_n.data_s.ToLower();
				}
				try {
					port_i=Convert.ToInt32(opt2_s);
				} catch(Exception) {
					z_n.err_s="PORT NOT NUMERIC";
					goto OPTION;
				}
				opt3_s=opt3_s.ToLower();
				opt4_s=opt4_s.ToLower();
				// Outside REAL mode, the subject and body start with "*(TEST)*".
				if("REAL"!=z_n.real_test_s) {
					opt5_s="*(TEST)*"+opt5_s;
					opt6_s="*(TEST)*"+opt6_s;
				}
				i=0;
				// opt3_s holds recipients separated by ';'; each non-blank one gets its own
				// message and client, and the first failure stops the rest.
				while(true) {
					j=opt3_s.IndexOf(';',i);
					word_s=(-1==j ? opt3_s.Substring(i) :
						opt3_s.Substring(i,j-i)).Trim();
					try {
						if(""!=word_s) {
							mail_n=new MailMessage(opt4_s,word_s,opt5_s,opt6_s);
							smtp_n=new SmtpClient(opt1_s,port_i);
							smtp_n.Send(mail_n);
							mail_n.Dispose(); smtp_n.Dispose();
						}
					} catch(Exception ex1_n) {
						z_n.err_s=ex1_n.Message;
						goto OPTION;
					}
					i=j+1;
					if(-1==j || opt3_s.Length<=i) break;
				}
				goto DONE;
			default:
				break;
		}
		// A command that no case handled is reported here, after all six operands have been read.
		z_n.err_s="COMMAND \""+cmd_s+"\" is not right"; goto MATCH;
// The _NOT forms swap the result; a skipped IF goes straight to NEXT and keeps SKIP_IF.
IF_END:
		if(cmd2_s.EndsWith("_NOT")) sw_if_i=
			(SKIP_IF==sw_if_i ?  NOT_SKIP_IF : SKIP_IF);
		goto NEXT;
// The directory must contain no spaces, and both names must pass dot_dot_check_b; a blank
// directory becomes "TMP".
S_BAT:
		if(-1!=dir_s.IndexOf(' ')) {
			z_n.err_s="Space is found ["+dir_s+"]"; goto OPTION;
		}
		if(!z_n.dot_dot_check_b(dir_s)) goto OPTION;
		if(!z_n.dot_dot_check_b(file_s)) goto OPTION;
		if(""==dir_s) dir_s="TMP";
		if(0!=z_n.socket_n.client(cmd2_s,dir_s,file_s,z_n)) goto OPTION;
		goto DONE;
// Marks the slot as filled, moves the staged limit into sql_limit, rewinds the row cursor, runs
// the query, and records row and column counts.
SQL_RUN:
		z_n.program_n.sw_sql_ix[sql_cnt_i]=1;
		z_n.sql_limit=z_n.program_n.sql_limit_org;
		z_n.program_n.sql_limit_org=0;
		z_n.program_n.sql_cnt_ix[sql_cnt_i]=0;
		rc=z_n.sql_n.sql_usr(sql_a,opt1_s,usr_s);
		z_n.program_n.sql_record_cnt_ix[sql_cnt_i]=z_n.db_record_cnt;
		z_n.program_n.sql_column_cnt_ix[sql_cnt_i]=z_n.db_column_cnt;
		goto STOP_3;
SQL_FIRST:
		z_n.program_n.sql_cnt_ix[sql_cnt_i]=0;
// Assigns columns of the current row, in order, to the comma list of names in edit_s; an empty
// name consumes a column without storing it. Example: with 3 columns, "SQL1_NEXT{A,B}" sets A and
// B, then skips the third column so the cursor lands on the next row.
next:
		col_i=0;
next_sql:
		if(sql_a.Count<=z_n.program_n.sql_cnt_ix[sql_cnt_i]) goto NEXT;
		if(!edit_word_b(ref word_s,",}")) goto MATCH;
		if(""!=word_s && !set_name_b(ref w_data_n,ref w_kind_s,word_s))
			goto MATCH;
		col_i++;
		// Names beyond the column count get "" without moving the cursor.
		if(sql_a.Count<=z_n.program_n.sql_cnt_ix[sql_cnt_i] ||
			col_i>z_n.program_n.sql_column_cnt_ix[sql_cnt_i]) org_s="";
		else org_s=(string)sql_a[z_n.program_n.sql_cnt_ix[sql_cnt_i]++];
		if(""!=word_s && 0!=w_data_set_b(org_s)) goto MATCH;
		if(','==edit_c) goto next_sql;
		if(col_i<z_n.program_n.sql_column_cnt_ix[sql_cnt_i]) 
			z_n.program_n.sql_cnt_ix[sql_cnt_i]+=
				z_n.program_n.sql_column_cnt_ix[sql_cnt_i]-col_i;
		goto DONE;
SQL_NG:
		z_n.err_s="\""+cmd_s+"{\" is not right"; goto MATCH;
SET_NG:
		z_n.err_s="\"SET{"+s_s+"=...}\" is not right"; goto MATCH;
MENU_FILE:
		if('M'==z_n.program_c)
			z_n.err_s="MENU JOB COMMAND \""+cmd_s+"\" is not right";
		else if('T'==z_n.program_c)
			z_n.err_s="TIME JOB COMMAND \""+cmd_s+"\" is not right";
		else
			z_n.err_s="FILE JOB COMMAND \""+cmd_s+"\" is not right";
		goto MATCH;
// Traces the database error for any nonzero result.
SQL_FN:
		if(0!=rc) z_n.trace_v(0,"db_error="+z_n.db_error_s);
// rc 0 is success, 9 aborts, and any other code is a soft failure.
STOP_3:
		if(0==rc) goto DONE;
		if(9==rc) goto ABORT;
		goto OPTION;
MATCH1:
		z_n.err_s=" OPERAND1 IS NULL"; goto OPTION;
MATCH2:
		z_n.err_s=" OPERAND2 IS NULL"; goto OPTION;
MATCH3:
		z_n.err_s=" OPERAND3 IS NULL"; goto OPTION;
MATCH4:
		z_n.err_s=" OPERAND4 IS NULL";
// Soft failure: if another '{' comes before the next ';', the chain has a further command, which
// runs instead and the error is dropped. Otherwise the C_ERROR control flag chooses between
// SW_ERROR and an abort.
OPTION:
		rc=0;
		for(i=z_n.prog;z_n.prog_s.Length>i;i++) {
			if(';'==z_n.prog_s[i]) break;
			if('{'==z_n.prog_s[i]) goto NEXT;
		}
		if(1==z_n.program_n.CONTROL_IX[z_n.program_n.C_ERROR]) goto ERROR_J;
		goto MATCH;
TABLE_SPACE:
		z_n.err_s="Table name space is found ["+cmd_s+"{"+opt1_s+"}]";
		goto MATCH;
OBJECT_SPACE:
		z_n.err_s="Object name space is found ["+cmd_s+"{"+opt1_s+"}]";
		goto MATCH;
MENU_NG:
		z_n.err_s="MENU NOT USE ("+cmd_s+"{})";
// Abort: db_error_s is cleared and sw_err becomes SW_ABORT; ERROR_J sets SW_ERROR instead. Both
// record the script's item name in err2_s.
MATCH:
		z_n.db_error_s="";
ABORT:
		z_n.sw_err=z_n.SW_ABORT;
		goto MATCH_J;
ERROR_J:
		z_n.sw_err=z_n.SW_ERROR;
MATCH_J:						
		z_n.err2_s="["+data_ni.name_s+"]";
		// Outside CGI, and when there is no database message, err3_s gets the script text from the
		// failing command onward.
		if(""==z_n.db_error_s && 0==z_n.sw_cgi) z_n.err3_s=z_n.prog_s.Substring(prog_cmd);
RETURN1:
		rc=1;
		goto END;
// Normal end clears every error string.
PROGRAM_END:
		rc=0; z_n.err_s=""; z_n.db_error_s=""; z_n.db_i_error_s="";
// Every return resets the job permission and real_test_s, so SET{_JOB_PERMISSION} and _REAL_TEST
// last only for this run.
END:
		z_n.program_n.job_permission_s=z_n.program_n.job_permission_default_s;
		z_n.real_test_s=z_n.test_s;
		if("?"==kind_si) z_n.receive_sw_s="";
		return rc;
	}
	/// <summary>
	/// Runs COMPUTE: "target=a op b" or "target op= b", where op is + - * / %, and a comma starts
	/// the next step. A step with an empty name after the comma reuses the last target, so
	/// "W1=2+3,*=4" leaves 20. Returns 0, 9 for syntax or name errors, or 5 for conversion,
	/// arithmetic or write errors.
	/// </summary>
	int compute(int compute_cut_ii) {	// 0:= 1:=CUT
		string s_s="", a_s="";
		char cn_c;
		decimal z_o=0, y_o=0;
		double zf_o=0, yf_o=0;
		char type1_c=' ', type2_c=' ';
		int length_i, i;
		if(!edit_word_b(ref s_s,"+-*=/%")) return 9;
		while(true) {
			if(!set_name_b(ref w_data_n,ref w_kind_s,s_s)) return 9;
			while(true) {
				// Targets of type + or - use decimals with length2 fractional digits; other
				// targets use scale 0 with no rounding or cutting, and type F uses double
				// arithmetic.
				if(z_n.equal_b(w_data_n.type1_s,"+","-")) {
					type1_c=Convert.ToChar(w_data_n.type1_s);
					length_i=w_data_n.length2;
				} else {
					length_i=0; compute_cut_ii=-1;
					if("F"==w_data_n.type1_s) type1_c=Convert.ToChar(w_data_n.type1_s);
					else type1_c='+';
				}
				// With '=' the left operand is read from the script; otherwise it is the target's
				// current value, and an '=' must follow the operator.
				if('='==edit_c) {
					if(!edit_word_b(ref s_s,"+*-/%")) return 9;
					if(!set_data_b(ref s_s,ref type2_c,s_s)) return 9;
				}
				else {
					s_s=w_data_n.data_s;
					if(!edit_left_b("=")) return 9;
				}
				cn_c=edit_c;
				if('F'==type1_c) {if(!z_n.to_double_b(ref yf_o,s_s,1)) return 5;}
				else if(!z_n.to_decimal_b(ref y_o,s_s,type1_c,1)) return 5;
				if(!edit_word_b(ref s_s,",}")) return 9;
				if(!set_data_b(ref s_s,ref type2_c,s_s)) return 9;
				if('F'==type1_c) {
					if(!z_n.to_double_b(ref zf_o,s_s,1)) return 5;
					if('+'==cn_c) yf_o+=zf_o;
					else if('-'==cn_c) yf_o-=zf_o;
					else if('*'==cn_c) yf_o*=zf_o;
					else if('/'==cn_c) yf_o/=zf_o;
					else if('%'==cn_c) yf_o%=zf_o;
					a_s=""+yf_o;
				}
				else {
					if(!z_n.to_decimal_b(ref z_o,s_s,'-',1)) return 5;
					// A decimal divide or remainder by zero returns 5 with err_s set.
					if(0==z_o && z_n.equal_b(cn_c,'/','%')) {z_n.err_s="\""+s_s+"\" is not right(Zero)"; return 5;}
					if('+'==cn_c) y_o+=z_o;
					else if('-'==cn_c) y_o-=z_o;
					else if('*'==cn_c) y_o*=z_o;
					else if('/'==cn_c) y_o/=z_o;
					else if('%'==cn_c) y_o%=z_o;
					// Example: length2=2 and 10/3 round to 3.33.
					if(0==compute_cut_ii) y_o=decimal.Round(y_o,length_i);
					a_s=""+y_o;
					// Cut mode cuts the text after length2 decimals: 3.333... with length2=2 keeps
					// four characters, giving "3.33"; with length2=0 it cuts at the point, giving
					// "3".
					if(1==compute_cut_ii) if(-1!=(i=a_s.IndexOf('.'))) {
						if(0<length_i) i+=length_i+1;
						a_s=a_s.Substring(0,Math.Min(i,a_s.Length));
					}
				}
				if(0!=w_data_set_b(a_s)) return 5;
				if('}'==edit_c) return 0;
				// After a comma, a non-empty word starts a new target; an empty one continues with
				// the same target.
				if(!edit_word_b(ref s_s,"+*-/%=")) return 9;
				if(""!=s_s) break;
			}
		}
	}
	/// <summary>
	/// Reads one line, splits it into CSV fields with csv_in_v, and assigns the fields in order to
	/// the listed names; an empty name skips a field, and missing fields give "". Returns 1 at end
	/// of file, 5 for other read failures, and 9 for a bad name.
	/// </summary>
	int read(read_l read_ni) {
		string s_s="",a_s="";
		int i, k=0;
		ArrayList l_a=new ArrayList();
		if(0!=(i=read_ni.read())) {
			if(1==i) return 1; return 5;
		}
		z_n.csv_in_v(l_a,read_ni.data_s,read_ni.file_s);
		while(true) {
			if(!edit_word_b(ref s_s,",}")) return 9;
			if(""!=s_s) {
				if(!set_name_b(ref w_data_n,ref w_kind_s,s_s)) return 9;
				if(k<l_a.Count) a_s=(string)l_a[k]; else a_s="";
				if(0!=w_data_set_b(a_s)) return 5;
			}
			if(','!=edit_c) break; k++;
		}
		return 0;
	}
	/// <summary>
	/// Merges input table opt2_s (alias I) into output table opt1_s by key columns opt3_s and value
	/// columns opt4_s; opt5_s adds conditions on the output and opt6_s on the input. It runs up to
	/// three statements (cancel, update, insert), and the command name chooses which run and how
	/// cancelled rows are treated.
	/// </summary>
	int replace() {
		string[] key_sx, value_sx;
		string sql_s="", add_key_s="", add_value_s="", from_s="";
		string con1_s="", con2_s="";
		int rc=0;
		if(""==opt1_s) {
			z_n.err_s="OUTPUT TABLE NAME IS NULL"; return 1;
		}
		if(""==opt2_s) {
			z_n.err_s="INPUT TABLE NAME IS NULL"; return 1;
		}
		if(""==opt3_s) {
			z_n.err_s="KEYS NAME IS NULL"; return 1;
		}
		key_sx=opt3_s.Split(',');
		value_sx=opt4_s.Split(',');
		// Extra conditions are wrapped in parentheses, so OR inside them cannot escape the AND.
		if(""!=opt5_s) con1_s=" AND ("+opt5_s+")";
		if(""!=opt6_s) con2_s=" AND ("+opt6_s+")";
		// Cancel step: REPLACE_ALL cancels live output rows with no live input match (REPLACE_ALL2
		// with no match at all), and REPLACE_PART and REPLACE_PART_CANCEL cancel live rows whose
		// input match is cancelled. REPLACE_PART_CANCEL stops after this.
		if(!z_n.equal_b(cmd2_s,"REPLACE_PART2","REPLACE_PART_ADD","REPLACE_PART_ADD2",
				"REPLACE_PART_CHANGE","REPLACE_PART_CHANGE2")) {
			sql_s="UPDATE "+("M"==z_n.db_s ? "" : opt1_s+" ")+
				("P"==z_n.db_s ? "" : "O ")+" SET "+z_n.z_update_s("CANCEL","","")+
				("M"==z_n.db_s ? " FROM "+opt1_s+" O" : "")+" WHERE"+
				(z_n.equal_b(cmd2_s,"REPLACE_ALL","REPLACE_ALL2") ? " NOT" : "")+
				" EXISTS(SELECT "+key_sx[0]+" FROM "+opt2_s+" "+"I";
			add_key_s=" WHERE ";
			foreach(string s in key_sx) {
				sql_s=sql_s+add_key_s+z_n.program_n.o_o_s+s+"=I."+s;
			  	add_key_s=" AND ";
			}
			if(z_n.equal_b(cmd2_s,"REPLACE_PART","REPLACE_PART_CANCEL")) sql_s+=
				" AND I.Z_CANCEL<>' '"; else if("REPLACE_ALL"==cmd2_s) sql_s+=
				" AND I.Z_CANCEL=' '";
			sql_s=sql_s+con2_s+")AND "+z_n.program_n.o_o_s+"Z_CANCEL=' '"+con1_s;
			if(0!=(rc=z_n.sql_n.sql_usr(sql_s,usr_s))) goto SQL_END;
			if("REPLACE_PART_CANCEL"==cmd2_s) goto SQL_END;
		}
		add_key_s=""; add_value_s="";
		add_key_s=" FROM "+("M"!=z_n.db_s ? "" : opt1_s+" "+"O,")+opt2_s+" "+
			"I"+" WHERE ";
		foreach(string s in key_sx) {
			add_key_s=add_key_s+add_value_s+
				z_n.program_n.o_o_s+s+"=I."+s;
		  	add_value_s=" AND ";
		}
		from_s=add_key_s+con2_s;
		// Update step: a row qualifies when any value column differs, with NULL against non-NULL
		// counting as a difference, or when the output row is cancelled; with no value columns,
		// only cancelled output rows qualify.
		if(""!=opt4_s.Trim()) {
			add_value_s=" AND(";
			foreach(string s in value_sx) {
				add_key_s=add_key_s+add_value_s+
				z_n.program_n.o_o_s+s+"<>"+"I."+s+" OR "+
				z_n.program_n.o_o_s+s+" IS NULL "+
					"AND I."+s+" IS NOT NULL OR "+z_n.program_n.o_o_s+s+
					" IS NOT NULL AND I."+s+" IS NULL";
			  	add_value_s=" OR ";
			}
			add_key_s+=" OR "+z_n.program_n.o_o_s+"Z_CANCEL<>' ')";
		} else add_key_s+=" AND "+z_n.program_n.o_o_s+"Z_CANCEL<>' '";
		// Names not ending in "2" require the input row to be live.
		if(!cmd2_s.EndsWith("2")) add_key_s+=" AND I.Z_CANCEL=' '";
		add_key_s=add_key_s+con2_s+(z_n.equal_b(z_n.db_s,"M","P","L") ? "" : ")")+con1_s;
		// CHANGE variants update only live output rows, ADD variants only cancelled ones.
		if(z_n.equal_b(cmd2_s,"REPLACE_PART_CHANGE","REPLACE_PART_CHANGE2")) add_key_s+=
			" AND "+z_n.program_n.o_o_s+"Z_CANCEL=' '";
		else if(z_n.equal_b(cmd2_s,"REPLACE_PART_ADD","REPLACE_PART_ADD2")) add_key_s+=
			" AND "+z_n.program_n.o_o_s+"Z_CANCEL<>' '";
		sql_s="UPDATE "+("M"==z_n.db_s ? "" : opt1_s)+("P"==z_n.db_s ? "" : " O")+" SET ";
		// "M" and "P" use UPDATE ... FROM, "O" and "I" a tuple assignment from a correlated
		// subquery, and other dialects a correlated subquery per column; the non-FROM forms wrap
		// the match in WHERE EXISTS.
		if(z_n.equal_b(z_n.db_s,"M","P")) {
			sql_s=sql_s+z_n.z_update_s("ADD_CHANGE",z_n.program_n.o_o_s,"");
			if(""!=opt4_s.Trim()) foreach(string s in value_sx) {
				sql_s=sql_s+","+s+"="+"I."+s;
			}
		} else {
			if(z_n.equal_b(z_n.db_s,"O","I")) {
				sql_s=sql_s+"("+z_n.z_update_s("ADD_CHANGE1",z_n.program_n.o_o_s,"");
				if(""!=opt4_s.Trim()) foreach(string s in value_sx) {
					sql_s=sql_s+","+s;
				}
				sql_s=sql_s+")=(SELECT "+
					z_n.z_update_s("ADD_CHANGE2",z_n.program_n.o_o_s,"");
				if(""!=opt4_s.Trim()) foreach(string s in value_sx) {
					sql_s=sql_s+",I."+s;
				}
				add_value_s=" FROM "+opt2_s+" "+"I"+" WHERE ";
				foreach(string s in key_sx) {
				sql_s=sql_s+add_value_s+
					z_n.program_n.o_o_s+s+"=I."+s;
			  		add_value_s=" AND ";
				}
				sql_s=sql_s+con2_s+")";
			} else {
				sql_s=sql_s+z_n.z_update_s("ADD_CHANGE",z_n.program_n.o_o_s,"");
				if(""!=opt4_s.Trim()) foreach(string s in value_sx) {
					sql_s=sql_s+","+s+"=(SELECT I."+
					s+from_s+")";
				}
			}
			sql_s=sql_s+" WHERE EXISTS(SELECT 'X' ";
		}
		sql_s=sql_s+add_key_s;
		if("L"==z_n.db_s) sql_s=sql_s+")";
		if(0!=(rc=z_n.sql_n.sql_usr(sql_s,usr_s))) goto SQL_END;
		if(z_n.equal_b(cmd2_s,"REPLACE_PART_CHANGE","REPLACE_PART_CHANGE2",
				"REPLACE_PART_CANCEL")) goto SQL_END;
		// Insert step: input rows with no output row for the same keys are inserted with the
		// standard insert columns; names not ending in "2" take only live input rows.
		sql_s="INSERT INTO "+opt1_s+"("+z_n.z_insert_name_s()+","+opt3_s+
			("" == opt4_s ? "" : ","+opt4_s)+")SELECT "+
			z_n.z_insert_value_s()+","+opt3_s+("" == opt4_s ? "" : ","+opt4_s)+
			" FROM "+opt2_s+" "+"I"+" WHERE NOT EXISTS(SELECT "+key_sx[0]+
			" FROM "+opt1_s;
		add_key_s=("P"==z_n.db_s ? "" : " O")+" WHERE ";
		foreach(string s in key_sx) {
			sql_s=sql_s+add_key_s+z_n.program_n.o_o_s+s+"=I."+s;
		  	add_key_s=" AND ";
		}
		sql_s=sql_s+")";
		if(!cmd2_s.EndsWith("2")) sql_s=sql_s+"AND I.Z_CANCEL=' '";
		sql_s=sql_s+con2_s;
		rc=z_n.sql_n.sql_usr(sql_s,usr_s);
SQL_END:
		return rc;
	}
	/// <summary>
	/// Writes the value through the item's set_i, traces the stored data with quotes doubled, and
	/// returns set_i's code, where 0 means success.
	/// </summary>
	int w_data_set_b(string s_si) {
		int rc=w_data_n.set_i(s_si,z_n);
		z_n.trace_v(0,w_data_n.name_s+"=\""+w_data_n.data_s.Replace("\"","\"\"")+"\"");
		return rc;
	}
	/// <summary>
	/// Empties the rows that OUTPUT collects.
	/// </summary>
	void output_clear_v() {
		z_n.program_n.output_record_cnt=0;
		z_n.program_n.output_column_cnt=0;
		z_n.program_n.sql0_a.Clear();
	}
	/// <summary>
	/// Adds one row to sql0_a, one column per comma-separated operand value; the column count
	/// reflects the last row added.
	/// </summary>
	int output() {
		string s_s="", out_s="";
		char form_c=' ';
		z_n.program_n.output_column_cnt=0;
		while(true) {
			if(!edit_word_b(ref s_s,",}")) return 9;
			if(!set_data_b(ref out_s,ref form_c,s_s)) return 9;
			z_n.program_n.sql0_a.Add(out_s);
			z_n.program_n.output_column_cnt++;
			if(','==edit_c) continue;
			z_n.program_n.output_record_cnt++;
			return 0;
		}
	}
	/// <summary>
	/// Builds one line from the operand values with csv_out_s, which also returns the separator
	/// placed before the next field, then writes it; returns 5 when the write fails.
	/// </summary>
	int write_b(write_l write_ni) {
		string s_s="", s1_s="", out_s="", sep1_s="", sep2_s="";
		char form_c=' ';
		while(true) {
			if(!edit_word_b(ref s_s,",}")) return 9;
			if(!set_data_b(ref out_s,ref form_c,s_s)) return 9;
			s1_s=s1_s+sep1_s+z_n.csv_out_s(ref sep2_s,out_s,write_ni.file_s);
			sep1_s=sep2_s;
			if(','==edit_c) continue;
			if(!write_ni.write_b(s1_s)) return 5;
			return 0;
		}
	}
	/// <summary>
	/// Sets the "found" message and puts db_n.found_s into db_error_s.
	/// </summary>
	void table_found_v(string s_si) {
		z_n.err_s="Table \""+s_si+"\" is found"; z_n.db_error_s=z_n.db_n.found_s;
	}
	/// <summary>
	/// Inserts one row into table_si with the standard insert columns plus the named items' SQL
	/// literals, and returns 9 as soon as a name is not found.
	/// </summary>
	public int insert(string table_si,string datas_si) {
		string[] datas_sx;
		string sql_s="";
		data_l data_n=new data_l();
		string kind_s="";
		sql_s="INSERT INTO "+table_si+"("+z_n.z_insert_name_s();
		datas_sx=datas_si.Split(',');
		foreach(string s in datas_sx) sql_s=sql_s+","+z_n.dot_string_s(s);
		sql_s=sql_s+")VALUES("+z_n.z_insert_value_s();
		foreach(string s in datas_sx) {
			if(!z_n.program_n.find_name_b(ref data_n,ref kind_s,s)) return 9;
			sql_s=sql_s+","+z_n.sql_data_s(data_n,"");
		}
		sql_s=sql_s+")";
		return z_n.sql_n.sql_usr(sql_s,usr_s);
	}
}
