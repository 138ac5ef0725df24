/*
 * Runs SQL text through one database back end, picked and bound on the first call to sql() from
 * the code in z_n.db_s, and builds DDL and GRANT/REVOKE statements from column and index metadata
 * read back from catalog views and a dictionary table. define_table_b splits a dotted object name
 * into the table_* fields, and most other methods read those fields, so it must run before
 * get_table, get_index, create_index and the grant helpers. get_table and get_dictionary replace
 * table_a with flat result rows, get_index adds (index number, position, column) triples to
 * index_a, and set_table and set_dictionary2 turn those rows into named entries in a caller's
 * list. Errors come back as non-zero return codes, with the message left in z_n.err_s.
 */
using System;

public class sql_l {
    /// <summary>
    /// One field per back-end class; only the one matching z_n.db_s at bind time is created, and
    /// sql_g and close_g point at its methods.
    /// </summary>
    private sql_m_l	sql_m_n;
    private sql_p_l	sql_p_n;
    private sql_o_l	sql_o_n;
    private sql_i_l	sql_i_n;
    private sql_l_l	sql_l_n;
    private sql_x_l	sql_x_n;
    /// <summary>
    /// Shared context from the constructor, read for settings, error fields and helper calls all
    /// through the class.
    /// </summary>
    private z_l		z_n;

    /// <summary>
    /// Delegate to the bound back end's sql method; it stays null until sql() has bound a back end.
    /// </summary>
    private sql		   sql_g =null;
    private close_v	close_g=null;
    /// <summary>
    /// 0 means no back end is bound. sql() sets it to 1 and binds, and sql_close_v sets it to its
    /// sw_ii argument, so closing with sw_ii 0 makes the next sql() call bind again.
    /// </summary>
    private int		sw_sql=0;

    /// <summary>
    /// Offsets of the fields in one 23-value row of table_a as get_table(2) or get_dictionary fill
    /// it; field k of the row that starts at i is table_a[i+k]. Rows from get_table with sw_ii 1
    /// hold only the first seven of these.
    /// </summary>
    public readonly int	ZZZZZZ_DATA_NAME		=0;
    public readonly int	ZZZZZZ_DEFAULT_TYPE		=1;
    public readonly int	ZZZZZZ_DEFAULT_LENGTH1	=2;
    public readonly int	ZZZZZZ_DEFAULT_LENGTH2	=3;
    public readonly int	ZZZZZZ_DEFAULT			=4;
    public readonly int	ZZZZZZ_NULL				=5;
    public readonly int	ZZZZZZ_NO				=6;
    public readonly int	ZZZZZZ_TYPE1			=7;
    public readonly int	ZZZZZZ_TYPE2			=8;
    public readonly int	ZZZZZZ_LENGTH1			=9;
    public readonly int	ZZZZZZ_LENGTH2			=10;
    public readonly int	ZZZZZZ_TITLE			=11;
    public readonly int	ZZZZZZ_MESSAGE			=12;
    public readonly int	ZZZZZZ_CHECK			=13;
    public readonly int	ZZZZZZ_CHECK61			=14;
    public readonly int	ZZZZZZ_CHECK62			=15;
    public readonly int	ZZZZZZ_CHECK63			=16;
    public readonly int	ZZZZZZ_CHECK64			=17;
    public readonly int	ZZZZZZ_CHECK65			=18;
    public readonly int	ZZZZZZ_CHECK66			=19;
    public readonly int	ZZZZZZ_DICTIONARY_TYPE	=20;
    public readonly int	ZZZZZZ_DICTIONARY_LENGTH1=21;
    public readonly int	ZZZZZZ_DICTIONARY_LENGTH2=22;

    /// <summary>
    /// These table_* fields are rewritten by every define_table_b call and describe the last name
    /// it parsed.
    /// </summary>
    public string table_top_s	="";
    public string table_top_sys_s	="";
    public string table_top_real_s	="";
    public string table_use_s		="";
    public string table_real_test_s	="REAL";
    public string table_mast_work_s	="";
    public string table_name_s		="";
    public string table_user_s		="";
    public string table_permission_s	="";
    public string user_table_name_s	="";

    /// <summary>
    /// user_s collects comma-separated grantee names in grant_user2_v; err_s and db_error_s keep
    /// the last failure from grant_v; login_id_s and real_s hold the login and environment last
    /// used by sql().
    /// </summary>
    public string usr_s				="";
    public string user_s				="";
    public string permission_s		="";
    public string grant_revoke_s		="";
    public string err_s				="";
    public string db_error_s			="";
    public string grant_object_s		="";
    public string login_id_s			="";
    public string real_s				="";

    /// <summary>
    /// Types that take a length in parentheses in a column definition; only DECIMAL also takes a
    /// scale.
    /// </summary>
    private String[] char_decimal_sx=new String[]{"CHAR","DECIMAL","VARCHAR","VARCHAR2","NCHAR","NVARCHAR","NVARCHAR2","MCHAR","MVARCHAR"};

    /// <summary>
    /// Column names that set_table leaves out of its column lists and reports as "0"/"1" flags
    /// instead; z_value_sx holds the flags at the same positions.
    /// </summary>
    private readonly String[] Z_NAME_SX=new String[]{"Z_CANCEL","Z_CANCEL_PERSON","Z_CHANGE","Z_CHANGE_PERSON",
                                                     "Z_ADD"   ,"Z_ADD_PERSON"    ,"Z_LAST_COMPUTER","Z_LAST_JOB"};
    private String[] z_value_sx      =new String[]{"0","0","0","0","0","0","0","0"};

    /// <summary>
    /// Flat result rows. Each of get_table, get_dictionary and get_permission replaces this list on
    /// success, so a later call drops the earlier rows.
    /// </summary>
    public System.Collections.ArrayList table_a=new System.Collections.ArrayList();
    /// <summary>
    /// Triples of (index number, position, column name) ordered by index number and then position;
    /// create_table and set_table group consecutive triples with the same number.
    /// </summary>
    public System.Collections.ArrayList index_a=new System.Collections.ArrayList();

    /// <summary>
    /// Result list for the wrappers that take no list of their own, such as sql_same; it is read
    /// right after each call, so another query in between replaces what was there.
    /// </summary>
    public	System.Collections.ArrayList	sql_a	=new System.Collections.ArrayList();
    public	System.Collections.ArrayList	types_a	=new System.Collections.ArrayList();

	/// <summary>
	/// No back end is bound here; the first call to sql() binds it.
	/// </summary>
	public sql_l(z_l z_ni)
	{
		z_n=z_ni;
	}

    /// <summary>
    /// Runs as the REAL environment with user "DBO" and permission "ZZZZ", so sql() builds the
    /// login id from those three values.
    /// </summary>
    public int sql_dbo_zzzz(string sql_si)
    {
        return sql(sql_a,"SQL" ,"REAL"       ,"DBO","ZZZZ",sql_si,"","","");
    }
    public int sql_dbo_zzzz(System.Collections.ArrayList a_ai,string sql_si)
    {
        return sql(a_ai ,"SQL" ,"REAL"       ,"DBO","ZZZZ",sql_si,"","","");
    }
    /// <summary>
    /// Same as sql_dbo_zzzz but with the environment taken from z_n.test_s.
    /// </summary>
    public int sql_dbo_zzzz_real_test(string sql_si)
    {
        return sql(sql_a,"SQL" ,z_n.test_s,"DBO","ZZZZ",sql_si,"","","");
    }
    public int sql_usr(string sql_si,string usr_si)
    {
        return sql_usr(sql_a,sql_si,usr_si);
    }
    /// <summary>
    /// "LOGIN" passes an empty environment, so sql() uses the id as given: the program login id, or
    /// db_n.admin_s when that is empty. The login password goes in the encoding slot, which sql()
    /// sends in the password position when the environment is empty.
    /// </summary>
    public int sql_usr(System.Collections.ArrayList a_ai,string sql_si,string usr_si)
    {
        if("LOGIN"==usr_si)	return sql(a_ai ,"SQL" ,""           ,""==z_n.program_n.login_id_s ? z_n.db_n.admin_s : z_n.program_n.login_id_s ,""                           ,sql_si,"","",z_n.program_n.login_password_s);
        else				return sql(a_ai ,"SQL" ,z_n.real_test_s,usr_si,""                           ,sql_si,"","","");
    }
    /// <summary>
    /// With an empty user, sql() skips the login-id step, so this reuses login_id_s and real_s from
    /// the previous call.
    /// </summary>
    public int sql_same(string sql_si)
    {
        return sql(sql_a,"SQL" ,z_n.real_test_s,"","",sql_si,"","","");
    }
    /// <summary>
    /// Same choice as sql_usr, with the result list given by the caller.
    /// </summary>
    public int sql(System.Collections.ArrayList a_ai,string usr_si,string sql_si)
    {
        if("LOGIN"==usr_si)	return sql(a_ai ,"SQL" ,""           ,""==z_n.program_n.login_id_s ? z_n.db_n.admin_s : z_n.program_n.login_id_s ,""                           	,sql_si,"","",z_n.program_n.login_password_s);
        else				return sql(a_ai ,"SQL" ,z_n.real_test_s,usr_si,""                           	,sql_si,"","","");
    }
    /// <summary>
    /// Like sql_usr but passes program_n.sql_permission_s as the permission part of the login id;
    /// an empty test_si falls back to z_n.real_test_s.
    /// </summary>
    public int sql_sel(System.Collections.ArrayList a_ai,string usr_si,string test_si,string sql_si)
    {
        if("LOGIN"==usr_si)	return sql(a_ai ,"SQL" ,""           ,""==z_n.program_n.login_id_s ? z_n.db_n.admin_s : z_n.program_n.login_id_s ,z_n.program_n.sql_permission_s,sql_si,"","",z_n.program_n.login_password_s);
        else				return sql(a_ai ,"SQL" ,""==test_si ? z_n.real_test_s : test_si,usr_si,z_n.program_n.sql_permission_s,sql_si,"","","");
    }
    /// <summary>
    /// Note the order: the SQL text comes second and the environment third, unlike the
    /// nine-argument overload.
    /// </summary>
    public int sql(System.Collections.ArrayList a_ai,string sql_si,string real_test_si,string usr_si)
    {
        return sql(a_ai ,"SQL" ,real_test_si,usr_si,"",sql_si,"","","");
    }
    /// <summary>
    /// Every wrapper ends here. It sets the login id, rejects empty SQL, binds a back end once,
    /// then hands everything to sql_g. It returns 9 for empty SQL, 5 when no back end is bound or
    /// the call throws, and otherwise whatever the back end returns.
    /// </summary>
    public int sql(System.Collections.ArrayList a_ai,string option_si,string real_si,string usr_si,string permission_si,string sql_si,string file_si,string add_si,string encoding_si)
    {
        string			option_s;
        int			rc=0;

        // The else below belongs to the inner if, so the login fields change only when usr_si is
        // non-empty; otherwise the last login is reused.
        if(""!=usr_si)
        if(""==real_si)
        {
            login_id_s		=usr_si;
            real_s			="";
        }
        else
        {
            // Both real_si and usr_si are non-empty here, so Substring(0,1) always has a
            // character. Example: with user_sep_s "_", system_s "AB", real "REAL", user "DBO" and
            // permission "ZZZZ", the id is "I_AB_R_D_ZZZZ".
            login_id_s		="I"+z_n.db_n.user_sep_s+z_n.system_s+z_n.db_n.user_sep_s+real_si.Substring(0,1)+z_n.db_n.user_sep_s+usr_si.Substring(0,1)+z_n.db_n.user_sep_s+(""==permission_si ? z_n.sql_permission_s() : permission_si);
            real_s			=real_si;
        }

        z_n.trace_v(0,"sql("+login_id_s+"):"+sql_si);

        // Only the upper-cased copy is tested; the back end gets option_si as passed.
        option_s	=option_si.ToUpper();
        // Empty text is refused only for options that start with "SQL"; other options go through
        // with empty text.
        if(""==sql_si && option_s.StartsWith("SQL"))
        {
            z_n.err_s	="SQL IS NULL";
            return 9;
        }

        // sql_si is passed by ref, so the text sent on is whatever set_password_v leaves in it.
        z_n.set_password_v(ref sql_si);

        try
        {
            // Binding happens once. sw_sql is set to 1 before the back-end constructor runs; if it
            // throws, the catch puts it back to 0 so the next call tries again.
            if(0==sw_sql)
            {
                // With an empty db_s, sw_sql stays 0 even though the final else still binds
                // sql_odbc, so the check below returns 5 and the next call binds again.
                if(""!=z_n.db_s)	sw_sql=1;

                if     ("M"==z_n.db_s)	sql_mssql();
                else if("O"==z_n.db_s)	sql_oracle();
                else if("I"==z_n.db_s)	sql_ibmdb2();
                else if("P"==z_n.db_s)	sql_postgresql();
                else if("L"==z_n.db_s)	sql_mysql();
                else					sql_odbc();
            }
        }
        catch(Exception e)
        {
            // The exception message is kept in err_s and sw_sql is reset, so the next call tries
            // the binding again.
            z_n.err_s	="RDBMS("+z_n.db_s+")"+e.Message;
            sw_sql	=0;
            return 5;
        }

        // Reached with 0 only when db_s is empty; a bind that throws has already returned above.
        if(0==sw_sql)
        {
            z_n.err_s	="SQL No good(RDBMS NOT READY)";
            return 5;
        }


        rc=0;
        try
        {
          // With an empty environment the encoding argument doubles as the password. Otherwise the
          // password comes from password_l.pwddb_s with z_n.password_real_s when real_s is "REAL"
          // and z_n.password_test_s for any other value.
          rc	=sql_g(a_ai,option_si ,login_id_s ,""==real_s ? encoding_si : password_l.pwddb_s(real_s=="REAL" ? z_n.password_real_s : z_n.password_test_s ,"_PASSWORD_"+real_s,z_n,"OUT") ,sql_si ,file_si ,add_si ,encoding_si);
        }
        catch(Exception)
        {
            // Any exception from the back end becomes 5 with a fixed message; the exception's own
            // text is not kept.
            z_n.err_s	="SQL Error";
            rc		=5;
        }

        return rc;
    }

    /// <summary>
    /// Each of the six binders creates its back-end object with z_n and points sql_g and close_g at
    /// that object's sql and close_v, replacing any earlier binding.
    /// </summary>
    private void sql_mssql()
    {
        sql_m_n	=new sql_m_l(z_n);
        sql_g	=new sql(sql_m_n.sql);
        close_g	=new close_v(sql_m_n.close_v);
    }

    private void sql_oracle()
    {
        sql_o_n	=new sql_o_l(z_n);
        sql_g	=new sql(sql_o_n.sql);
        close_g	=new close_v(sql_o_n.close_v);
    }

    private void sql_ibmdb2()
    {
        sql_i_n	=new sql_i_l(z_n);
        sql_g	=new sql(sql_i_n.sql);
        close_g	=new close_v(sql_i_n.close_v);
    }

    private void sql_postgresql()
    {
        sql_p_n	=new sql_p_l(z_n);
        sql_g	=new sql(sql_p_n.sql);
        close_g	=new close_v(sql_p_n.close_v);
    }

    private void sql_mysql()
    {
        sql_l_n	=new sql_l_l(z_n);
        sql_g	=new sql(sql_l_n.sql);
        close_g	=new close_v(sql_l_n.close_v);
    }

    private void sql_odbc()
    {
        sql_x_n	=new sql_x_l(z_n);
        sql_g	=new sql(sql_x_n.sql);
        close_g	=new close_v(sql_x_n.close_v);
    }

	/// <summary>
	/// The first eight characters of sql_time_s; when the query fails this is "????????".
	/// </summary>
	public string sql_date_s()
	{
		return sql_time_s().Substring(0,8);
	}

	public string sql_time_s()
	{
		// With no bound back end the local clock is formatted instead, so this call never binds a
		// back end itself.
		if(0==sw_sql)return z_n.datetime_s(System.DateTime.Now,0);
		// Uses the previous login through sql_same. Each "*" in from_dual_s is replaced by
		// system_s plus the first letter of real_test_s, and a result is accepted only if it is at
		// least 8 characters long.
		if(0==sql_same("SELECT "+z_n.db_n.now17_s+" "+z_n.db_n.from_dual_s.Replace("*",z_n.system_s+z_n.real_test_s.Substring(0,1))))
		if(0<sql_a.Count && 8<=((string)sql_a[0]).Length)	return (string)sql_a[0];
		return "????????????????";
	}


    /// <summary>
    /// Builds and runs CREATE TABLE from comma lists of definition groups (see the private
    /// overload), then adds the primary key through create_index with index number "0". Returns 9
    /// when define_table_b refuses the name.
    /// </summary>
    public int create_table(string table_si, string key_si,string data_si,string public_si,string usr_si,string cmd2_si)
    {
        int			rc=0;

        string			index_s="";

        if(!define_table_b(table_si,usr_si))return 9;

        string			sql_s="CREATE TABLE "+table_si+"(";
        string			comma_s;

        // "CREATE_TABLE2" leaves out the z_n.z_create_s() columns, so the first definition gets no
        // leading comma.
        if("CREATE_TABLE2"==cmd2_si)
        {
            comma_s	="";
        }
        else
        {
            sql_s	+=z_n.z_create_s();
            comma_s	=",";
        }

        if(""!=key_si)
        {
            // The "K" flag makes the helper add each key column name to index_s, which becomes the
            // primary key list.
            if(0!=(rc=create_table(ref sql_s,ref index_s,key_si.Split(','),"K",usr_si,ref comma_s)))return rc;
        }

        if(""!=data_si)
        {
            if(0!=(rc=create_table(ref sql_s,ref index_s,data_si.Split(','),"",usr_si,ref comma_s)))return rc;
        }

        sql_s	+=")";

        // "H" writes the primary key inside the statement, which is why create_index returns 0 for
        // index 0 on "H". "F" adds " ON " and the first four characters of table_top_s.
        if     ("H"==z_n.db_s)
        {
            sql_s	+=z_n.db_n.rd_data_s+(""==index_s ? "" : "PRIMARY KEY ("+index_s+")"+z_n.db_n.rd_index_s);
        }
        else if("F"==z_n.db_s)
        {
            sql_s	+=" ON "+table_top_s.Substring(0,4);
        }


        if(0!=(rc=sql_usr(sql_s,usr_si)))return rc;

        // Index "0" makes create_index issue ALTER TABLE ... ADD CONSTRAINT ... PRIMARY KEY over
        // the key columns.
        if(""!=index_s)return create_index(table_si,"0",index_s,"UNIQUE",usr_si);
        return rc;
    }


    /// <summary>
    /// Reads a flat array of groups: name, type and, for length types, a length and, for DECIMAL, a
    /// scale. The group width j is 4 for DECIMAL, 3 for the other char_decimal_sx types and 2
    /// otherwise. Example: "CODE,C,5,AMT,D,9,2" gives CODE CHAR(5) and AMT DECIMAL(9,2), using 3
    /// and 4 entries. sep_sr is shared by ref with the caller, so the key and data lists join with
    /// one comma.
    /// </summary>
    private int create_table(ref string sql_sr,ref string keys_sr,string[] s_sxi,string k_si,string usr_si,ref string sep_sr)
    {
        int			i,j,rc;
        int			int_ii=0;
        string			type_s;

        string			length_s="";
        string			length2_s="";

        for(i=0;i<s_sxi.Length;i+=j)
        {
            System.Collections.ArrayList	a_a	=new System.Collections.ArrayList();

            if(""!=k_si)keys_sr+=(""==keys_sr ? "" : ",")+s_sxi[i].Trim();
            // When the name is the last entry, type_s is "" and j becomes 2, so the count check
            // below fails with "define count miss".
            type_s			=i+1<s_sxi.Length ? get_type_long_s(s_sxi[i+1].Trim()) : "";

            length_s		="";
            length2_s		="";

            if     ("DECIMAL"==type_s)j=4;
            else if(z_n.equal_b(type_s,char_decimal_sx))j=3;
            else
            {
                j=2;

                if("*"==type_s)
                {
                    // "*" as the type looks up the name's default type, length and scale in the
                    // dictionary table. Anything but exactly three values, meaning no row or more
                    // than one, returns 5.
                    rc	=sql_dbo_zzzz(a_a,"SELECT ZZZZZZ_DEFAULT_TYPE,ZZZZZZ_DEFAULT_LENGTH1,ZZZZZZ_DEFAULT_LENGTH2"+
                                            " FROM "+m_real_dbo_zzzzzz_s()+"_I_DICTIONARY_TABLE"+
                                    " WHERE ZZZZZZ_DATA_NAME="+z_n.db_n.n_s+"'"+s_sxi[i].Trim()+
                                    "' AND ZZZZZZ_LANG='"+z_n.lang_system_s+"' AND Z_CANCEL=' '");
                    if(0!=rc || 3!=a_a.Count)
                    {
                        z_n.err_s	="Dictionary \""+s_sxi[i]+"\" is not found";
                        return 5;
                    }

                    type_s		=(string)a_a[0];
                    length_s	=(string)a_a[1];
                    length2_s	=(string)a_a[2];

                    sql_sr	+=sep_sr+define_s(s_sxi[i].Trim(),type_s,length_s,length2_s,"*","*");
                    sep_sr	=",";
                    // j is 2 here, so the loop moves past the name and the "*".
                    continue;
                }

                // A type that to_int_b accepts as a number becomes sql_nchar_s with that text as
                // its length; "NAME,10" takes two entries and gives NAME with length 10.
                if(z_n.to_int_b(ref  int_ii,type_s,'0'))
                {
                    type_s			=z_n.db_n.sql_nchar_s;
                    length_s		=i+1<s_sxi.Length ? s_sxi[i+1].Trim() : "0";
                }
            }

            // The whole group must be inside the array before its length and scale entries are
            // read.
            if(i+j>s_sxi.Length)
            {
                z_n.err_s	="table("+table_name_s+") define count miss";
                return 5;
            }

            if(""==s_sxi[i].Trim())
            {
                z_n.err_s	="define_s("+table_name_s+")["+i+"]data name is null";
                return 5;
            }

            if(2<j)
            {
				// The length is checked with the '0' flag and the scale with the '+' flag of
				// to_int_b; a refusal returns 5 with the entry in the message.
				if(!z_n.to_int_b(ref int_ii,s_sxi[i+2].Trim(),'0'))
				{
                	z_n.err_s	="define_s("+table_name_s+")["+i+"]not digit or zero("+s_sxi[i+2].Trim()+")";
                	return 5;
				}
				
                length_s	=s_sxi[i+2].Trim();
            }

            if(3<j)
            {
				if(!z_n.to_int_b(ref int_ii,s_sxi[i+3].Trim(),'+'))
				{
					z_n.err_s	="define_s("+table_name_s+")["+i+"]not digit("+s_sxi[i+3].Trim()+")";
					return 5;
				}

				length2_s	=s_sxi[i+3].Trim();
            }

			sql_sr	+=sep_sr+define_s(s_sxi[i].Trim(),type_s,length_s,length2_s,"*","*");
			sep_sr	=",";
        }

        return 0;
    }

    /// <summary>
    /// Builds CREATE TABLE from table_a and index_a as they stand, so the caller must fill them
    /// first with get_table(...,1,...). That call gives the 7-value rows this loop steps over and
    /// also loads index_a. define_table_b here only sets the context for the new name.
    /// </summary>
    public int create_table(string table_si,string public_si,string usr_si)
    {
        int			i,rc=0;
        string			index_s="",unique_s="",keys_s="";

        if(!define_table_b(table_si,usr_si))return 9;

        string			sql_s="",sep_s="";
        types_a.Clear();
        for(i=0;i<table_a.Count;i+=7)
        {
            // A non-empty ZZZZZZ_NO marks a primary key column; these names become the inline key
            // for "H".
            if(""!=(string)table_a[i+ZZZZZZ_NO])keys_s	+=(""==keys_s ? "" : ",")+(string)table_a[i];
            sql_s						+=sep_s+define_s((string)table_a[i+ZZZZZZ_DATA_NAME]  ,(string)table_a[i+ZZZZZZ_DEFAULT_TYPE],(string)table_a[i+ZZZZZZ_DEFAULT_LENGTH1],(string)table_a[i+ZZZZZZ_DEFAULT_LENGTH2],(string)table_a[i+ZZZZZZ_DEFAULT],(string)table_a[i+ZZZZZZ_NULL]);
            sep_s						=",";
        }

        sql_s	="CREATE TABLE "+table_si+"("+sql_s+")";

        if     ("H"==z_n.db_s)
        {
            sql_s	+=z_n.db_n.rd_data_s+(""==keys_s ? "" : "PRIMARY KEY ("+keys_s+")"+z_n.db_n.rd_index_s);
        }
        else if("F"==z_n.db_s)
        {
            sql_s	+=" ON "+table_top_s.Substring(0,4);
        }


        if(0!=(rc=sql_usr(sql_s,usr_si)))return rc;

        keys_s		="";

        // Groups consecutive triples with the same index number and runs create_index for each
        // group when the number changes or the list ends. The group's first triple decides
        // uniqueness: "0" in its second field gives UNIQUE. Example: (0,1,A),(0,2,B),(1,1,C) gives
        // index 0 on "A,B" and index 1 on "C".
        for(i=0;;i+=3)
        {
            if(i>=index_a.Count || index_s!=(string)index_a[i])
            {
                if(""!=keys_s)
                if(0!=create_index(table_si,index_s,keys_s,unique_s,usr_si))
                return 5;

                // The last group has just been flushed.
                if(!(i<index_a.Count))break;

                index_s	=(string)index_a[i+0];
                unique_s=("0"==(string)index_a[i+1] ? "UNIQUE" : "");
                keys_s	=(string)index_a[i+2];
            }
            else keys_s+=","+(string)index_a[i+2];
        }

        return rc;
    }

    private int get_index(string usr_si)
    {
        // The view name is built from table_top_sys_s (lower-cased for "L"), the first letter of
        // table_mast_work_s and table_permission_s. The order by index number and position is what
        // the grouping loops depend on.
        string 				sql_s=link_set_s("SELECT ZZZZZZ_IX,ZZZZZZ_NO,ZZZZZZ_DATA_NAME FROM",
        							("L"==z_n.db_s ? table_top_sys_s.ToLower() : table_top_sys_s)+"ZZZZZZ_"+table_mast_work_s.Substring(0,1)+"_"+table_permission_s+"_INDEX_VIEW","XX","WHERE ZZZZZZ_NAME='"+table_name_s+"'")+
									("" != table_user_s ? " AND ZZZZZZ_USER='"+table_user_s+"'" : "")+" ORDER BY ZZZZZZ_IX,ZZZZZZ_NO";

        return sql_dbo_zzzz(index_a,sql_s);
    }

    /// <summary>
    /// For "M" with a four-part dotted name, wraps the query in OPENQUERY on the first part and
    /// doubles the quotes. Example: "SRV.DB.DBO.V" with "SELECT A FROM", "XX" and "WHERE N='T'"
    /// gives SELECT * FROM OPENQUERY(SRV,'SELECT A FROM DB.DBO.V XX WHERE N=''T''') AS XX.
    /// Otherwise the four parts are joined with spaces.
    /// </summary>
    public	string	link_set_s(string s2_si,string s3_si,string s4_si,string s5_si)
    {
    	string[]	s_sx=s3_si.Split('.');

		if("M"==z_n.db_s && 4==s_sx.Length)
		return			"SELECT * FROM OPENQUERY("+s_sx[0]+",'"+(s2_si+" "+s_sx[1]+("" == s_sx[1] ? "" : ".")+s_sx[2]+"."+s_sx[3]+" "+s4_si+" "+s5_si).Replace("'","''")+"') "+
						("" == s4_si ? "" : "AS ")+s4_si;
					
		return				s2_si+" "+             s3_si                                      +" "+s4_si+" "+s5_si;
    }

    /// <summary>
    /// Sets the context from s_si and loads the column rows in the width chosen by sw_ii; a
    /// non-zero sw_ii also loads index_a.
    /// </summary>
    public int get_table(string s_si,int sw_ii,string usr_si)
    {
        int			rc=0;

        define_table_b(s_si,usr_si);

        if(0!=(rc=get_table(sw_ii,usr_si)))				return rc;
        if(0!=sw_ii)	rc=get_index(usr_si);

        return rc;
    }

    /// <summary>
    /// Reads one dictionary entry as a row in the same 23-value layout as get_table(2). Column
    /// defaults come from the type: "(0)" for numbers, the dialect's now values for date types, and
    /// the text ' ' (quotes included) otherwise. NULL is set to "0" and NO to " ". table_a changes
    /// only when a row is found; otherwise 1 is returned.
    /// </summary>
    private int get_dictionary(string s_si)
    {
		int			rc;
		System.Collections.ArrayList	a_a	=new System.Collections.ArrayList();
		string			sql_s;

		sql_s="SELECT T.ZZZZZZ_DATA_NAME,T.ZZZZZZ_DEFAULT_TYPE,T.ZZZZZZ_DEFAULT_LENGTH1,T.ZZZZZZ_DEFAULT_LENGTH2,"+
			  "CASE WHEN T.ZZZZZZ_DEFAULT_TYPE IN('INT','DECIMAL','FLOAT') THEN '(0)' "+
			  "WHEN T.ZZZZZZ_DEFAULT_TYPE IN('DATETIME','TIMESTAMP') THEN '"+z_n.db_n.now0_s+"' "+
			  "WHEN T.ZZZZZZ_DEFAULT_TYPE IN('DATE') THEN '"+z_n.db_n.now_date_s+"' "+
			  "ELSE ''' '''"+
			  " END,"+
			  "'0',' ',T.ZZZZZZ_TYPE1,T.ZZZZZZ_TYPE2,"+
			  "T.ZZZZZZ_LENGTH1,T.ZZZZZZ_LENGTH2"+
			  ",T"+(z_n.lang_s!=z_n.lang_system_s ? "1" : "")+".ZZZZZZ_TITLE,T"+(z_n.lang_s!=z_n.lang_system_s ? "1" : "")+".ZZZZZZ_MESSAGE,"+			  "T.ZZZZZZ_CHECK,T.ZZZZZZ_CHECK61,T.ZZZZZZ_CHECK62,"+
			  "T.ZZZZZZ_CHECK63,T.ZZZZZZ_CHECK64,T.ZZZZZZ_CHECK65,"+
			  "T.ZZZZZZ_CHECK66,T.ZZZZZZ_DEFAULT_TYPE,"+
			  "T.ZZZZZZ_DEFAULT_LENGTH1,T.ZZZZZZ_DEFAULT_LENGTH2"+
			  " FROM  "+m_real_dbo_zzzzzz_s()+"_I_DICTIONARY_TABLE T";
		// For another language, title and message come from the T1 join for z_n.lang_s; every
		// other field still comes from the system-language row.
		if(z_n.lang_s!=z_n.lang_system_s)
			{
			sql_s+=" LEFT JOIN "+m_real_dbo_zzzzzz_s()+"_I_DICTIONARY_TABLE T1"+
							" ON T1.ZZZZZZ_LANG='"+z_n.lang_s+"' AND T1.ZZZZZZ_DATA_NAME=T.ZZZZZZ_DATA_NAME AND T1.Z_CANCEL=' '";
			}
		sql_s+=" WHERE T.ZZZZZZ_LANG='"+z_n.lang_system_s+"' AND T.ZZZZZZ_DATA_NAME="+
				   z_n.db_n.n_s+"'"+s_si+
				   "' AND T.Z_CANCEL=' '";

		if(0!=(rc=sql_dbo_zzzz(a_a,sql_s)))return rc;

		if(0==z_n.db_record_cnt)
        {
			z_n.db_error_s=z_n.db_n.not_found_s;
            z_n.err_s	="Dictionary \""+s_si+"\" is not found";
            return 1;
        }

        table_a	=a_a;
        return 0;
    }

    /// <summary>
    /// sw_ii picks the row width: 0 gives name and type, 1 gives 7 values, and 2 gives all 23 with
    /// dictionary fields. The index join keeps only index '0', so ZZZZZZ_NO is filled only for
    /// primary key columns.
    /// </summary>
    private int get_table(int sw_ii,string usr_si)
    {
        int			rc=0;
        System.Collections.ArrayList	a_a=new System.Collections.ArrayList();

        bool		b;

        string[]		s_sx;
        string			s_s,sql_s;

        s_s	=table_top_sys_s;
		s_sx=s_s.Split('.');

    	b	=false;

		// A table_top_sys_s such as "SRV.DB.DBO." splits into four parts, the last one empty, so
		// the prefix becomes "DB.DBO." and the finished query is wrapped in OPENQUERY on "SRV".
		if("M"==z_n.db_s && 4==s_sx.Length)
		{
			b		=true;
			s_s		=s_sx[1]+(""==s_sx[1] ? "" : ".")+s_sx[2]+".";
		}

		// For "P", a length that is not positive is taken from the dictionary row instead, which
		// is why the dictionary join below is also added for "P" when sw_ii is not 2.
		sql_s="SELECT C.ZZZZZZ_DATA_NAME,C.ZZZZZZ_DEFAULT_TYPE"+(sw_ii==0 ? "" : ("P"!=z_n.db_s ? ",C.ZZZZZZ_DEFAULT_LENGTH1,C.ZZZZZZ_DEFAULT_LENGTH2": ",CASE WHEN C.ZZZZZZ_DEFAULT_LENGTH1>0 THEN C.ZZZZZZ_DEFAULT_LENGTH1 ELSE COALESCE(T.ZZZZZZ_DEFAULT_LENGTH1,0) END,CASE WHEN C.ZZZZZZ_DEFAULT_LENGTH1>0 THEN C.ZZZZZZ_DEFAULT_LENGTH2 ELSE COALESCE(T.ZZZZZZ_DEFAULT_LENGTH2,0) END")+
		  		",C.ZZZZZZ_DEFAULT,C.ZZZZZZ_NULL,I.ZZZZZZ_NO")+
		  		(2==sw_ii ? ",T.ZZZZZZ_TYPE1,T.ZZZZZZ_TYPE2,T.ZZZZZZ_LENGTH1,T.ZZZZZZ_LENGTH2"+
		  					",T"+(z_n.lang_s!=z_n.lang_system_s ? "1" : "")+".ZZZZZZ_TITLE,T"+(z_n.lang_s!=z_n.lang_system_s ? "1" : "")+".ZZZZZZ_MESSAGE,"+
		  					"T.ZZZZZZ_CHECK,T.ZZZZZZ_CHECK61,T.ZZZZZZ_CHECK62,"+
							"T.ZZZZZZ_CHECK63,T.ZZZZZZ_CHECK64,T.ZZZZZZ_CHECK65,"+
							"T.ZZZZZZ_CHECK66,T.ZZZZZZ_DEFAULT_TYPE,"+
							"T.ZZZZZZ_DEFAULT_LENGTH1,T.ZZZZZZ_DEFAULT_LENGTH2"
						:"")+
		  		" FROM "+("L"==z_n.db_s ? s_s.ToLower() : s_s)+"ZZZZZZ_"+table_mast_work_s.Substring(0,1)+"_"+table_permission_s+"_COLUMN_VIEW  C"+
		  		(sw_ii==0 ? "" : " LEFT JOIN "+("L"==z_n.db_s ? s_s.ToLower() : s_s)+"ZZZZZZ_"+table_mast_work_s.Substring(0,1)+"_"+table_permission_s+"_INDEX_VIEW I"+
		  				" ON C.ZZZZZZ_NAME=I.ZZZZZZ_NAME AND C.ZZZZZZ_USER=I.ZZZZZZ_USER AND I.ZZZZZZ_IX='0' AND C.ZZZZZZ_DATA_NAME=I.ZZZZZZ_DATA_NAME")+
		  		(2==sw_ii || "P"==z_n.db_s ? " LEFT JOIN "+m_real_dbo_zzzzzz_s()+"_I_DICTIONARY_TABLE T ON T.ZZZZZZ_LANG='"+z_n.lang_system_s+"' AND T.ZZZZZZ_DATA_NAME=C.ZZZZZZ_DATA_NAME AND T.Z_CANCEL=' '"+
               	          (z_n.lang_s==z_n.lang_system_s ? "" : " LEFT JOIN "+m_real_dbo_zzzzzz_s()+"_I_DICTIONARY_TABLE T1 ON T1.ZZZZZZ_LANG='"+z_n.lang_s+"' AND T1.ZZZZZZ_DATA_NAME=C.ZZZZZZ_DATA_NAME AND T1.Z_CANCEL=' '")
               			:"")+
		  		" WHERE C.ZZZZZZ_NAME='"+table_name_s+"'"+("" != table_user_s ? " AND C.ZZZZZZ_USER='"+table_user_s+"'" : "")+" ORDER BY C.ZZZZZZ_SEQ";

		if(b)
		sql_s="SELECT * FROM OPENQUERY("+s_sx[0]+",'"+sql_s.Replace("'","''")+"')";

        if(0!=(rc=sql_dbo_zzzz(a_a,sql_s)))return rc;

        // Relies on z_n.db_record_cnt from the query above; 0 rows return 1 with not_found_s and
        // leave table_a as it was.
        if(z_n.db_record_cnt==0)
        {
			z_n.db_error_s=z_n.db_n.not_found_s;
            z_n.err_s	="Table \""+table_name_s+"\" is not found";
            return 1;
        }
		
        table_a	=a_a;
        return 0;
    }

    /// <summary>
    /// Loads (permission, user) pairs for table_name_s into table_a with no empty check, so an
    /// empty result still replaces the column rows held there.
    /// </summary>
    private int get_permission()
    {
        System.Collections.ArrayList	a_a=new System.Collections.ArrayList();
        string sql_s;


		sql_s="SELECT ZZZZZZ_PERMISSION,ZZZZZZ_USER FROM "+m_real_dbo_zzzzzz_s()+"_I_PERMISSION_TABLE"+
		   		" WHERE ZZZZZZ_NAME="+z_n.db_n.n_s+"'"+table_name_s+"' AND Z_CANCEL=' '"+" ORDER BY 1";

		int rc=sql_dbo_zzzz(a_a,sql_s);
        if(0!=rc)return rc;

        table_a	=a_a;
        return 0;
    }


    /// <summary>
    /// Updates the entry with the same name or adds one. On update an empty type1 is stored as " ";
    /// on insert it goes to the data_l constructor as passed.
    /// </summary>
    private void set_table_add_v(System.Collections.ArrayList a_ai,string name_si,string data_si,string type1_si)
    {
		int i;
		for(i=0;a_ai.Count>i;i++)
		{
			if(name_si==((data_l)a_ai[i]).name_s)
			{
				((data_l)a_ai[i]).data_s	=data_si;
				((data_l)a_ai[i]).type1_s	=""==type1_si ? " " : type1_si;

				return;
			}
		}

        a_ai.Add(new data_l(name_si,data_si,type1_si,z_n));
    }

    /// <summary>
    /// Works out display and check data for the table_a row that starts at i and writes about
    /// thirty entries, each named name_si plus a tag plus "&amp;" and the column name. It changes
    /// the row in place: lengths are clamped, type codes normalised and single spaces cleared.
    /// COLUMN_SX gives the tag for each of the 23 offsets.
    /// </summary>
    public int set_dictionary2(System.Collections.ArrayList a_ai,int i,string name_si)
    {
        int			int_ii=0,int_i2=0,iy_ii=0,iy_i2=0;
        string			type_s,keys1_s,keys2_s,ks_s,kb_s,and_s,sql_s;
		char		type_c,default_type_c;
		string[]	COLUMN_SX=new string[23]{"NANE","TABLE_TYPE","TABLE_LENGTH1","TABLE_LENGTH2",
																										"DEFAULT","NULL","NO",						"TYPE1","TYPE2","LENGTH1","LENGTH2","TITLE","MESSAGE",
																										"CHECK","CHECK61","CHECK62","CHECK63","CHECK64","CHECK65",
																										"CHECK66","DICTIONARY_TYPE","DICTIONARY_LENGTH1","DICTIONARY_LENGTH2"}; 

        keys1_s="";
        keys2_s="";
        ks_s="";
        kb_s="";
        and_s="";

        // For CHECK1, CHECK2 and SECTION the check text is stored across CHECK61 to CHECK66 and is
        // joined back here.
        if(z_n.equal_b((string)table_a[i+ZZZZZZ_CHECK],"CHECK1","CHECK2","SECTION"))
        keys1_s		=(string)table_a[i+ZZZZZZ_CHECK61]+
					 (string)table_a[i+ZZZZZZ_CHECK62]+
					 (string)table_a[i+ZZZZZZ_CHECK63]+
					 (string)table_a[i+ZZZZZZ_CHECK64]+
					 (string)table_a[i+ZZZZZZ_CHECK65]+
					 (string)table_a[i+ZZZZZZ_CHECK66] ;
        else
        {
        	// Names starting with this prefix keep "?_M" plus everything from index 9. With
        	// job_permission_s "ABCD", "?_MP_ABCD?T" becomes "?_M?T", so the program table and the
        	// referenced table compare equal in either form.
        	string	ts="?_MP_"+z_n.program_n.job_permission_s+"?";
        	
			string	table_s	=z_n.program_n.table_s.StartsWith(ts)						? "?_M"+z_n.program_n.table_s.Substring(9)						: z_n.program_n.table_s;
			string	table61_s	=((string)table_a[i+ZZZZZZ_CHECK61]).StartsWith(ts)	? "?_M"+((string)table_a[i+ZZZZZZ_CHECK61]).Substring(9)		: (string)table_a[i+ZZZZZZ_CHECK61];

			// No query is built when the check refers to the program's own table or to no table.
			if(table_s != table61_s && ""!=table61_s)
        	{
			kb_s	="";
			and_s	=z_n.check_and_s((string)table_a[i+ZZZZZZ_CHECK],(string)table_a[i+ZZZZZZ_CHECK63],(string)table_a[i+ZZZZZZ_CHECK64],(string)table_a[i+ZZZZZZ_CHECK65],(string)table_a[i+ZZZZZZ_CHECK66]) ;

			// Builds a DISTINCT query over CHECK62, plus CHECK63 unless the kind starts with
			// LISTBOX1. It sorts on column 2 for LISTBOX22 and on column 1 otherwise, descending
			// when the kind ends in "D". ?_X? is the alias placeholder.
			if(((string)table_a[i+ZZZZZZ_CHECK]).StartsWith("LISTBOX"))
			keys1_s	="SELECT DISTINCT ?_X?."+(string)table_a[i+ZZZZZZ_CHECK62]+
						 (((string)table_a[i+ZZZZZZ_CHECK]).StartsWith("LISTBOX1") ? "" : ",?_X?."+(string)table_a[i+ZZZZZZ_CHECK63])+
						 " FROM "+table61_s+" ?_X?"+
						 System.Environment.NewLine+" WHERE ?_X?.Z_CANCEL=' ' "+
						 					System.Environment.NewLine+and_s+
							" ORDER BY "+(((string)table_a[i+ZZZZZZ_CHECK]).StartsWith("LISTBOX22") ? "2" : "1")+
							(((string)table_a[i+ZZZZZZ_CHECK]).EndsWith("D") ? " DESC" : "");

			// SECTION1 and SECTION2 build a SQL_SET template that looks up the entered value
			// through the ?_DATA? placeholder; SECTION1 selects a blank and sets no field.
			if(z_n.equal_b((string)table_a[i+ZZZZZZ_CHECK],"SECTION1","SECTION2"))
			kb_s	="SQL_SET{"+("SECTION1"==(string)table_a[i+ZZZZZZ_CHECK] ? "" : "?_SET??_X?."+(string)table_a[i+ZZZZZZ_CHECK63])+"}"+
						 "{SELECT DISTINCT "+("SECTION1"==(string)table_a[i+ZZZZZZ_CHECK] ? "' '" : "?_X?."+(string)table_a[i+ZZZZZZ_CHECK63])+
						 " FROM "+table61_s+" ?_X?"+
						 System.Environment.NewLine+" WHERE ?_X?."+(string)table_a[i+ZZZZZZ_CHECK62]+"='?_DATA?'"+
						 					System.Environment.NewLine+and_s+" AND ?_X?.Z_CANCEL=' '}ERROR{};";

			// Kinds starting with LISTBOX2 set the CHECK63 field from _LIST_BOX_COMMENT; this does
			// not collide with the SECTION template above, since a kind cannot be both.
			if(((string)table_a[i+ZZZZZZ_CHECK]).StartsWith("LISTBOX2"))
			kb_s	="SET{?_SET??_X?."+(string)table_a[i+ZZZZZZ_CHECK63]+"=_LIST_BOX_COMMENT};";
			}
        }

        // For a plain SECTION the joined check text itself is the template.
        if("SECTION"==(string)table_a[i+ZZZZZZ_CHECK])kb_s=keys1_s.Trim();


        // The display length is capped at the column's length, and 0 takes the column's length.
        // FLOAT only replaces 0. Example: LENGTH1 20 on a CHAR(10) column becomes 10; on FLOAT it
        // stays 20.
        z_n.to_int_b(ref int_ii,(string)table_a[i+ZZZZZZ_LENGTH1],'+');
        z_n.to_int_b(ref iy_ii,(string)table_a[i+ZZZZZZ_DEFAULT_LENGTH1],'+');

           if(z_n.equal_b((string)table_a[i+ZZZZZZ_DEFAULT_TYPE],"FLOAT"))	{if(0==int_ii)int_ii=iy_ii;}
        else if(int_ii>iy_ii || 0==int_ii)	int_ii=iy_ii;


        // The column type sets TYPE1: "E" for date types, "-" for INT, BIGINT and DECIMAL unless
        // already "+", and "F" for FLOAT. Other types turn numeric codes into "9" and "E" into
        // "T". DECIMAL scale is capped the same way as the length.
        switch((string)table_a[i+ZZZZZZ_DEFAULT_TYPE])
        {
        case "DATETIME":
        case "DATE":
        case "TIMESTAMP":
            table_a[i+ZZZZZZ_TYPE1]	="E";
            break;

        case "INT":
        case "BIGINT":
            if("+"!=(string)table_a[i+ZZZZZZ_TYPE1])table_a[i+ZZZZZZ_TYPE1]	="-";
            table_a[i+ZZZZZZ_LENGTH2]	="0";
            break;

        case "FLOAT":
            table_a[i+ZZZZZZ_TYPE1]	="F";
            table_a[i+ZZZZZZ_LENGTH2]	="0";
            break;

        case "DECIMAL":
            if("+"!=(string)table_a[i+ZZZZZZ_TYPE1])table_a[i+ZZZZZZ_TYPE1]		="-";
            z_n.to_int_b(ref iy_i2,(string)table_a[i+ZZZZZZ_DEFAULT_LENGTH2],'+');
            z_n.to_int_b(ref int_i2,(string)table_a[i+ZZZZZZ_LENGTH2],'+');
            if(int_i2>iy_i2 || 0==int_i2)
            {
                int_i2	=iy_i2;
                table_a[i+ZZZZZZ_LENGTH2]	=""+int_i2;
            }
            break;

        default:
            switch((string)table_a[i+ZZZZZZ_TYPE1])
            {
            case "+":
            case "-":
            case "F":
                table_a[i+ZZZZZZ_TYPE1]	="9";
                break;

            case "E":
                table_a[i+ZZZZZZ_TYPE1]	="T";
                break;

            default :
                break;
            }

            break;
        }

        table_a[i+ZZZZZZ_LENGTH1]	=""+int_ii;

        // Writes all 23 fields under their COLUMN_SX tag, clearing single-space values in table_a
        // first. With name_si "&" and column CODE, TYPE1 goes under "&TYPE1&CODE".
        for(int_ii=0;23>int_ii;int_ii++)
        {
            if(" "==(string)table_a[i+int_ii])table_a[i+int_ii]="";
            set_table_add_v(a_ai,name_si+COLUMN_SX[int_ii]+"&"+(string)table_a[i],(string)table_a[i+int_ii],"");
        }

        type_c			=(""==(string)table_a[i+ZZZZZZ_TYPE1]         ? ' ' : ((string)table_a[i+ZZZZZZ_TYPE1]      )[0]);
        default_type_c	=(""==(string)table_a[i+ZZZZZZ_DEFAULT_TYPE] ? ' ' : ((string)table_a[i+ZZZZZZ_DEFAULT_TYPE])[0]);

        // get_create_s output always starts with a comma, which Substring(1) drops. Example: CODE
        // CHAR(10) gives C "CODE,C,10" and C2 "C,10".
        type_s			=get_create_s(i,type_set_s(i));

        set_table_add_v(a_ai,name_si+"C" +"&"+(string)table_a[i+ZZZZZZ_DATA_NAME],(string)table_a[i+ZZZZZZ_DATA_NAME]+","+type_s.Substring(1),"");
        set_table_add_v(a_ai,name_si+"C2"+"&"+(string)table_a[i+ZZZZZZ_DATA_NAME],                                          type_s.Substring(1),"");
        // Types starting with C, N, V or D get the column's length, and D types also the scale, as
        // in "DECIMAL(9,2)".
        set_table_add_v(a_ai,name_si+"C3"+"&"+(string)table_a[i+ZZZZZZ_DATA_NAME],(string)table_a[i+ZZZZZZ_DEFAULT_TYPE]+(z_n.equal_b(default_type_c,'C','N','V','D') ? "("+(string)table_a[i+ZZZZZZ_DEFAULT_LENGTH1]+('D'==default_type_c ? ","+(string)table_a[i+ZZZZZZ_DEFAULT_LENGTH2] : "")+")" : ""),"");

        // ks_s is used only by CHECK1. keys2_s is filled for CHECK2 and the LISTBOX1/LISTBOX2
        // kinds, but the CHECK2 entry below is written only for CHECK2; the list box text reaches
        // the DATA template instead.
        if("CHECK1"==(string)table_a[i+ZZZZZZ_CHECK])ks_s=keys1_s.Trim();
	if("CHECK2"==(string)table_a[i+ZZZZZZ_CHECK] || ((string)table_a[i+ZZZZZZ_CHECK]).StartsWith("LISTBOX1") || ((string)table_a[i+ZZZZZZ_CHECK]).StartsWith("LISTBOX2"))keys2_s=keys1_s.Trim();
        set_table_add_v(a_ai,name_si+"CHECK1&"+(string)table_a[i+ZZZZZZ_DATA_NAME],ks_s,"");
        set_table_add_v(a_ai,name_si+"CHECK2&"+(string)table_a[i+ZZZZZZ_DATA_NAME],"CHECK2"==(string)table_a[i+ZZZZZZ_CHECK] ? keys2_s : "","");

        set_table_add_v(a_ai,name_si+"SECTION&"+(string)table_a[i+ZZZZZZ_DATA_NAME],"SECTION"==(string)table_a[i+ZZZZZZ_CHECK] ? kb_s : "","");

        // type_s now holds "length1,length2,type1,type2", which is stored as the DEFINE entry.
        type_s	=(string)table_a[i+ZZZZZZ_LENGTH1]+","+(string)table_a[i+ZZZZZZ_LENGTH2]+","+(string)table_a[i+ZZZZZZ_TYPE1]+","+(string)table_a[i+ZZZZZZ_TYPE2];


        // For LISTBOX2 and SECTION2 kinds the LEFT entry holds the join column, the condition from
        // check_and_s and the cancel filter, on separate lines.
        keys1_s	=((string)table_a[i+ZZZZZZ_CHECK]).StartsWith("LISTBOX2") || ((string)table_a[i+ZZZZZZ_CHECK]).StartsWith("SECTION2") ? (string)table_a[i+ZZZZZZ_CHECK62]+System.Environment.NewLine+z_n.check_and_s((string)table_a[i+ZZZZZZ_CHECK],(string)table_a[i+ZZZZZZ_CHECK63],(string)table_a[i+ZZZZZZ_CHECK64],(string)table_a[i+ZZZZZZ_CHECK65],(string)table_a[i+ZZZZZZ_CHECK66])+System.Environment.NewLine+" AND ?_X?.Z_CANCEL=' '" : "";

        set_table_add_v(a_ai,name_si+"LEFT&"+(string)table_a[i+ZZZZZZ_DATA_NAME],keys1_s,"");

        // Template layout: {lengths and types}{check1}{check2}{message}{check kind}{referenced
        // table, except for SECTION/CHECK1/CHECK2}{left}{{section template}} followed by the
        // title. DATA puts the column name first; DATA2 does not.
        sql_s		="{"+type_s+"}{"+ks_s.Trim()+"}{"+keys2_s.Trim()+"}{"+(string)table_a[i+ZZZZZZ_MESSAGE]+"}{"+(string)table_a[i+ZZZZZZ_CHECK]+"}"+
        				"{"+(z_n.equal_b((string)table_a[i+ZZZZZZ_CHECK],"SECTION","CHECK1","CHECK2") ? "" : (string)table_a[i+ZZZZZZ_CHECK61])+"}"+
        				"{"+keys1_s+"}"+
        				"{{"+kb_s+"}}"+(string)table_a[i+ZZZZZZ_TITLE];
        set_table_add_v(a_ai,name_si+"DATA&" +(string)table_a[i+ZZZZZZ_DATA_NAME],(string)table_a[i+ZZZZZZ_DATA_NAME]+sql_s,"");
        set_table_add_v(a_ai,name_si+"DATA2&"+(string)table_a[i+ZZZZZZ_DATA_NAME],                                     sql_s,"");

        sql_s		=","+(z_n.equal_b(type_c,'+','-') ? (string)table_a[i+ZZZZZZ_LENGTH2] : "")+
        				","+(z_n.equal_b(type_c,'+','-','E','F','!') ? (string)table_a[i+ZZZZZZ_TYPE1] : (-1==z_n.TYPE1_NCHAR_S.IndexOf(type_c) ? "H" : "/"))+
        				","+(z_n.equal_b((string)table_a[i+ZZZZZZ_TYPE2],"I","X") ? "" : (string)table_a[i+ZZZZZZ_TYPE2])+
        				"}"+(string)table_a[i+ZZZZZZ_TITLE];

        // Length 1 is written as 2 in SET only; SET2 has no length at all.
        set_table_add_v(a_ai,name_si+"SET&" +(string)table_a[i+ZZZZZZ_DATA_NAME],(string)table_a[i+ZZZZZZ_DATA_NAME]+"{"+("1"==(string)table_a[i+ZZZZZZ_LENGTH1] ? "2" : (string)table_a[i+ZZZZZZ_LENGTH1])+sql_s,"");
        set_table_add_v(a_ai,name_si+"SET2&"+(string)table_a[i+ZZZZZZ_DATA_NAME],(string)table_a[i+ZZZZZZ_DATA_NAME]+"{"+sql_s,"");
        set_table_add_v(a_ai,name_si+"DEFINE&"+(string)table_a[i+ZZZZZZ_DATA_NAME],type_s,"");

        return 0;
    }


    /// <summary>
    /// Loads each comma-separated dictionary name into table_a and writes its entries with prefix
    /// "&amp;". The first missing name stops the loop and returns 1, and entries for earlier names
    /// stay in a_ai.
    /// </summary>
    public int set_dictionary(System.Collections.ArrayList a_ai,string s_si)
    {
        int			rc=0;
		string[]		s_sx=s_si.Split(',');
        int			i;

        for(i=0;i<s_sx.Length;i++)
        {
            if(0!=(rc=get_dictionary(s_sx[i])))return rc;
            set_dictionary2(a_ai,0,"&");
        }

        return 0;
    }

    /// <summary>
    /// Turns a table's columns and indexes into named entries for a_ai: lists of all, key and data
    /// columns, per-column definitions, index key lists up to INDEX_9, counts and Z_ flags. It
    /// calls get_table(2) and get_index itself, so only the table name is needed.
    /// </summary>
    public int set_table(System.Collections.ArrayList a_ai,string name_si,string s_si,string usr_si)
    {
        int			i,int_ii,rc=0;
		int			num_ii=0,keys_ii=0,data_ii=0,index_ii=0,no_ii=0;
		string			name_s="",keys_s="",data_s="",create_s="",kdefine_s="",ddefine_s="";
		string			work_s="",kwork_s="",dwork_s="",work1_s="";
		string			key_s="",prefix_s="",type_s="",short_s="";
		string			index_s="",index_keys_s="",unique_s="";

		// Prefix rules: "" becomes "&", and "T" or "&T" becomes "&T.", so entries look like
		// "&T.ALL" and "&T.TYPE1&CODE".
		if("" == name_si){	name_si="&";}else
		{
			if(!name_si.StartsWith("&"))name_si="&"+name_si;
			name_si+=".";
		}

		define_table_b(s_si,usr_si);
		if(0!=(rc=get_table(2,usr_si)))			return rc;
		if(0!=(rc=get_index(usr_si)))		return rc;

		set_table_add_v(a_ai,name_si+"TABLE",s_si,"");

        // Flags are reset on each call, so a column missing from this table reads "0".
        for(i=0;i<z_value_sx.Length;i++)z_value_sx[i]="0";

        for(int_ii=0;table_a.Count>int_ii;int_ii+=23)
        {
            // Z_ columns go into none of the lists or counters; only names found in Z_NAME_SX set
            // a flag.
            if(((string)table_a[int_ii]).StartsWith("Z_"))
            {
				if(-1!=(i=System.Array.IndexOf(Z_NAME_SX,(string)table_a[int_ii])))	z_value_sx[i]="1";
                continue;
            }

			num_ii++;
			name_s	+=(""==name_s ? "" : ",")+(string)table_a[int_ii];

            type_s		=type_set_s(int_ii);
            short_s		=get_type_short_s(type_s);
            // Work name: "W", then a code, then "." and the column name. The code is the scale for
            // DECIMAL, "0" for INT, "C" for VARCHAR and otherwise the first letter of the short
            // type. Examples: AMT DECIMAL(9,2) gives "W2.AMT" and CODE CHAR gives "WC.CODE".
            work1_s		="W"+("D"==short_s ? (string)table_a[int_ii+ZZZZZZ_DEFAULT_LENGTH2] : ("I"==short_s ? "0" : ("V"==short_s ? "C" : short_s.Substring(0,1))))+"."+(string)table_a[int_ii];
            work_s		+=(""==work_s ? "" : ",")+work1_s;
            create_s	=get_create_s(int_ii,type_s);

            // Key and data columns are numbered separately from 1, while num_ii counts all non-Z_
            // columns, so KEY_1 and DATA_1 can both exist next to ALL_1 and ALL_2.
            if(""==(string)table_a[int_ii+ZZZZZZ_NO])
            {
            	no_ii		=++data_ii;
            	key_s		="";
            	prefix_s	="DATA_";
            	data_s		+=(""==data_s ? "" : ",")+(string)table_a[int_ii];
            	ddefine_s	+=(""==ddefine_s ? "" : ",")+(string)table_a[int_ii]+create_s;
            	dwork_s		+=(""==dwork_s ? "" : ",")+work1_s;
            }
            else
            {
            	no_ii		=++keys_ii;
            	key_s		="K";
            	prefix_s	="KEY_";
            	keys_s		+=(""==keys_s ? "" : ",")+(string)table_a[int_ii];
            	kdefine_s	+=(""==kdefine_s ? "" : ",")+(string)table_a[int_ii]+create_s;
            	kwork_s		+=(""==kwork_s ? "" : ",")+work1_s;
            }

            set_dictionary2(a_ai,int_ii,name_si);
            set_table_add_v(a_ai,name_si+"KEY"+"&"+(string)table_a[int_ii]        ,key_s	,"");
            set_table_add_v(a_ai,name_si+"ALL_"+num_ii					,(string)table_a[int_ii]	,"");
            set_table_add_v(a_ai,name_si+"WORK_"+num_ii					,work1_s					,"");
            set_table_add_v(a_ai,name_si+prefix_s+no_ii					,(string)table_a[int_ii]	,"");
            set_table_add_v(a_ai,name_si+prefix_s+"KEY_"+no_ii			,key_s					,"");
            set_table_add_v(a_ai,name_si+prefix_s+"CREATE_"+no_ii		,(string)table_a[int_ii]+create_s,"");

			set_table_add_v(a_ai,name_si+"C" +"&"+(string)table_a[int_ii],(string)table_a[int_ii]+","+create_s.Substring(1),"");
			set_table_add_v(a_ai,name_si+"C2"+"&"+(string)table_a[int_ii],                  create_s.Substring(1),"");

			// The double negation means the length is added for types starting with C, N, V or D,
			// as in the C3 entry of set_dictionary2.
			set_table_add_v(a_ai,name_si+"C3"+"&"+(string)table_a[int_ii],type_s+(!('C'!=type_s[0] && 'N'!=type_s[0] && 'V'!=type_s[0] && 'D'!=type_s[0]) ? "("+(string)table_a[int_ii+ZZZZZZ_DEFAULT_LENGTH1]+('D'==type_s[0] ? ","+(string)table_a[int_ii+ZZZZZZ_DEFAULT_LENGTH2] : "")+")" : ""),"");
		}

        set_table_add_v(a_ai,name_si+"ALL",name_s,"");
        set_table_add_v(a_ai,name_si+"WORK",work_s,"");
        set_table_add_v(a_ai,name_si+"WORK_DATA",dwork_s,"");
        set_table_add_v(a_ai,name_si+"WORK_KEY",kwork_s,"");
        set_table_add_v(a_ai,name_si+"KEY"  ,keys_s,"");
        set_table_add_v(a_ai,name_si+"DATA" ,data_s,"");
        set_table_add_v(a_ai,name_si+"KEY_CREATE" ,kdefine_s,"");
        set_table_add_v(a_ai,name_si+"DATA_CREATE" ,ddefine_s,"");

        unique_s=""; index_s=""; index_keys_s="";
        // Same grouping as create_table, but here any triple with "0" in its second field makes
        // the group UNIQUE. Numbers that are skipped get empty entries: groups 0 and 2 write
        // INDEX_0, a blank INDEX_1 and INDEX_2. A group number that is not numeric counts as 9.
        for(int_ii=0,index_ii=(-1);;int_ii+=3)
        {
            if(index_a.Count<=int_ii || index_s!=(string)index_a[int_ii])
            {
                if(""!=index_s)
                {
                    try
                    {
                        i=System.Convert.ToInt32(index_s);
                    }
                    catch(Exception)
                    {
                        i=9;
                    }

                    while(i> ++index_ii)
                    {
                        set_table_add_v(a_ai,name_si+"INDEX_"+index_ii       ,""		,"");
                        set_table_add_v(a_ai,name_si+"INDEX_UNIQUE_"+index_ii,""		,"");
                    }

                    set_table_add_v(a_ai,name_si+"INDEX_"+index_ii       ,index_keys_s	,"");
                    set_table_add_v(a_ai,name_si+"INDEX_UNIQUE_"+index_ii,unique_s		,"");
                }

                if(!(index_a.Count>int_ii))
                {
                    break;
                }

                index_s		=(string)index_a[int_ii];
                index_keys_s=unique_s="";
            }

            if("0"==(string)index_a[int_ii+1])unique_s="UNIQUE";
            index_keys_s	+=(""==index_keys_s ? "" : ",")+(string)index_a[int_ii+2];
        }


        // Pads the remaining numbers up to 9 with empty entries, so INDEX_0 to INDEX_9 are always
        // present.
        for(int_ii=index_ii+1;10>int_ii;int_ii++)
        {
            set_table_add_v(a_ai,name_si+"INDEX_"+int_ii       ,""	,"");
            set_table_add_v(a_ai,name_si+"INDEX_UNIQUE_"+int_ii,""	,"");
        }

        set_table_add_v(a_ai,name_si+"ALL_COUNT"   ,""+num_ii	,"+");
        set_table_add_v(a_ai,name_si+"KEY_COUNT"   ,""+keys_ii	,"+");
        set_table_add_v(a_ai,name_si+"DATA_COUNT"  ,""+data_ii	,"+");
        // index_ii is the last index number written, not a count of groups: groups 0 and 2 give
        // "2", and no index gives "-1".
        set_table_add_v(a_ai,name_si+"INDEX_COUNT" ,""+index_ii,"+");

        for(i=0;i<z_value_sx.Length;i++) set_table_add_v(a_ai,name_si  +Z_NAME_SX[i]          ,z_value_sx[i] ,"+");

        return 0;
    }

    /// <summary>
    /// Turns one-letter or two-letter codes into type names, some of them per-dialect through db_n;
    /// "" and "C" both mean CHAR. Any other text comes back upper-cased as given.
    /// </summary>
    private string get_type_long_s(string type_si)
    {
        type_si=type_si.ToUpper();

             if  (z_n.equal_b(type_si,""            ,"C" ))  type_si="CHAR";
        else if(   "D"==type_si                               )  type_si="DECIMAL";
        else if(   "I"==type_si                               )  type_si="INT";
        else if(   "V"==type_si                               )  type_si=z_n.db_n.sql_varchar_s;
        else if(   "N"==type_si                               )  type_si=z_n.db_n.sql_nchar_s;
        else if(   "NV"==type_si                              )  type_si=z_n.db_n.sql_nvarchar_s;
        else if(   "F"==type_si                               )  type_si="FLOAT";
        else if(   "T"==type_si                               )  type_si=z_n.db_n.sql_datetime_s;
        else if(   "E"==type_si                               )  type_si=z_n.db_n.sql_datetime_s;

        return type_si;
    }

    /// <summary>
    /// Maps a type name back to a short code; DATE gives "DATE" and unknown names give "N".
    /// </summary>
    private string get_type_short_s(string s_si)
    {
        string			t_s="N";

        switch(s_si)
        {
        case "CHAR"     :t_s="C";break;

        case "MCHAR"    :
        case "NCHAR"    :t_s="N";break;

        case "DECIMAL"  :t_s="D";break;
        case "INT"      :t_s="I";break;
        case "FLOAT"    :t_s="F";break;

        case "VARCHAR"  :
        case "VARCHAR2" :t_s="V";break;

        case "MVARCHAR" :
        case "NVARCHAR2":
        case "NVARCHAR" :t_s="NV";break;

        case "DATE"     :t_s="DATE";break;

        case "DATETIME" :
        case "TIMESTAMP":t_s="E";break;

        default         :t_s="N";break;
        }
        return t_s;
    }

    /// <summary>
    /// Builds "NAME TYPE[(len[,scale])] [DEFAULT x] NULL|NOT NULL". The branch follows the code
    /// from z_n.type_s: "E" is treated as a date type, "/" becomes the dialect's national char
    /// types, and " " turns any type other than CHAR into sql_varchar_s.
    /// </summary>
    private string define_s(string name_si,string type_si,string length_si,
                                           string length2_si,string default_si,
                                           string null_si)
    {
		if(z_n.equal_b(default_si.ToUpper(),"GETDATE()","NOW()","CURRENT TIMESTAMP","SYSDATE")) default_si=z_n.db_n.now0_s;

        type_si	=get_type_long_s(type_si);

        string			type_s=z_n.type_s(type_si);

           if ( "E"==type_s)
           	{
           		if("DATE"==type_si)
				{
					// A current-date or current-time spelling on a date column becomes "*", which
					// the return line turns into now_date_s for DATE and now0_s otherwise.
					if(z_n.equal_b(default_si.ToUpper(),"GETDATE()","CURRENT_DATE","CURRENT DATE","SYSDATE"))
					default_si="*";
				}
				else
				{
					type_si=z_n.db_n.sql_datetime_s;
					if(z_n.equal_b(default_si.ToUpper(),"GETDATE()","NOW()","CURRENT TIMESTAMP","SYSDATE"))
					default_si="*";
				}

           	}
        else if ( "/"==type_s)
        		{
									   if(z_n.equal_b(type_si,"NCHAR","MCHAR"))type_si=z_n.db_n.sql_nchar_s;
					else											type_si=z_n.db_n.sql_nvarchar_s;
				}
        else if ( " "==type_s)	if("CHAR"!=type_si)				type_si=z_n.db_n.sql_varchar_s;

        // The length is added only when the final type name is in char_decimal_sx. A default of "
        // " or "" adds no DEFAULT clause. "*" gives "' '" for char codes, a now value for "E" and
        // "0" otherwise. null_si "1" gives sql_null_s; anything else gives NOT NULL.
        return name_si+" "+type_si+(-1!=System.Array.IndexOf(char_decimal_sx,type_si) ? "("+length_si+("DECIMAL"==type_si ? ","+length2_si: "")+")" : "")+
		(z_n.equal_b(default_si," ","") ? "" : " DEFAULT "+("*"!=default_si ? default_si : z_n.equal_b(type_s," ","/") ? "' '" : "E"==type_s ? ("DATE"==type_si ? z_n.db_n.now_date_s : z_n.db_n.now0_s) : "0" ))+
		" "+("1"==null_si ? z_n.db_n.sql_null_s : "NOT NULL");
    }

    /// <summary>
    /// Returns a leading-comma fragment of short type, length and scale; NCHAR and MCHAR leave out
    /// the type code. Examples: DECIMAL 9,2 gives ",D,9,2", NCHAR 10 gives ",10" and INT gives
    /// ",I".
    /// </summary>
    private string get_create_s(int i_ii,string type_si)
    {
        return (z_n.equal_b(type_si,"NCHAR","MCHAR") ? "" : ","+get_type_short_s(type_si))+
               (-1!=System.Array.IndexOf(char_decimal_sx,type_si) ? ","+(string)table_a[i_ii+ZZZZZZ_DEFAULT_LENGTH1] : "")+
               ("DECIMAL"==type_si ? ","+(string)table_a[i_ii+ZZZZZZ_DEFAULT_LENGTH2] : "");
    }

    /// <summary>
    /// The dictionary type is kept when it equals the column type, or when it is NCHAR over
    /// CHAR/MCHAR or NVARCHAR over VARCHAR/MVARCHAR. For any other mismatch the column's actual
    /// type wins, so dictionary INT over a DECIMAL column gives DECIMAL.
    /// </summary>
    private string type_set_s(int i_ii)
    {
        string		s_s	=(string)table_a[i_ii+ZZZZZZ_DEFAULT_TYPE];
        string		d_s	=(string)table_a[i_ii+ZZZZZZ_DICTIONARY_TYPE];

        return			  d_s!=s_s &&
          !("NCHAR"   ==d_s && z_n.equal_b(s_s,"CHAR"   ,"MCHAR")) &&
          !("NVARCHAR"==d_s && z_n.equal_b(s_s,"VARCHAR","MVARCHAR")) ? s_s :  d_s;

    }

    /// <summary>
    /// Index numbers run from 0 to 9; the name is table_name_s plus the number, so define_table_b
    /// must have set the table first. Index 0 becomes the primary key and the others CREATE
    /// [UNIQUE] INDEX. A database error "o1408" is still reported as 0.
    /// </summary>
    public int create_index(string table_si,string index_ii_s,
                                string keys_si,string unique_si,string usr_si)
    {
        string			index_s="";
        int			int_ii=0,index_ii=0;

        if(""==index_ii_s)
        {
            z_n.err_s	="INDEX("+index_ii_s+") NULL";
            return 5;
        }

        if(!z_n.to_int_b(ref index_ii,index_ii_s,'+'))return 5;
        if(9<index_ii)
        {
            z_n.err_s	="INDEX("+index_ii_s+") 9 Over";
            return 5;
        }

        index_s		=table_name_s+""+index_ii;

        // "", "UNIQUE" and "U" are accepted, in any case; either non-empty form becomes "UNIQUE".
        if(""!=unique_si && "UNIQUE"!=unique_si.ToUpper() && "U"!=unique_si.ToUpper())
        {
            z_n.err_s	="Space or UNIQUE("+unique_si+")";
            return 5;
        }

        if(""!=unique_si)unique_si="UNIQUE";

        // For "I" the name is "X", the number, the table name through set_form_length_s with 11,
        // and a counter. The counter is tried from 0 upward until SYSIBM.SYSINDEXES has no row
        // with that name, for at most 9999 tries.
        if("I"==z_n.db_s)
        {
            for(int_ii=0;9999>int_ii;int_ii++)
            {
                index_s="X"+index_ii+			z_n.set_form_length_s(table_name_s,11)+int_ii;
                if(0!=sql_same("SELECT TBNAME FROM SYSIBM.SYSINDEXES WHERE NAME='"+index_s+"'"))return 5;
                if(0==sql_a.Count)break;
            }

            if(9999<=int_ii)
            {
                z_n.err_s	="Index Name Over("+table_name_s+")";
                return 5;
            }
        }

        if(""==keys_si)
        {
            z_n.err_s	="INDEX KEYS NULL";
            return 5;
        }

        if(0==index_ii)
        {
            // "H" already wrote the primary key inside CREATE TABLE, so nothing is run.
            if("H"==z_n.db_s)return 0;

            index_s		="ALTER TABLE "+table_si+" ADD CONSTRAINT "+index_s+" PRIMARY KEY";
        }
        else
        {
            index_s		="CREATE "+unique_si+" INDEX "+index_s+" ON "+table_si;
        }

        index_s			+="("+keys_si+")";

        if(0!=sql_usr(index_s,usr_si))if("o1408"!=z_n.db_error_s)return 5;
        return 0;
    }

    /// <summary>
    /// FUNC, PROC and TRIG are written out in full. grant_object_s is set here for later grant_v
    /// calls. For "M", USE switches to the database part of the name, the object is created under
    /// its last part, and USE switches back afterwards, also after a failure.
    /// </summary>
    public int create_object(string object_si,string kind_si,string param_si,string public_si,string usr_si)
    {
        string			sql_s="";
        int			rc=0;


        // Only these three abbreviations are expanded; other kinds are passed on unchanged.
        if("FUNC"==kind_si)kind_si="FUNCTION"; else
        if("PROC"==kind_si)kind_si="PROCEDURE"; else
        if("TRIG"==kind_si)kind_si="TRIGGER";

        grant_object_v(kind_si);

        if("M"==z_n.db_s)
        {
            if(!define_table_b(object_si,usr_si))return 9;
            if(0!=(rc=use_on(usr_si)))return rc;
        }

        sql_s="CREATE "+kind_si+" "+("M"==z_n.db_s ? table_name_s : object_si)+" "+param_si;

        if(0!=(rc=sql_usr(sql_s,usr_si)))return use_off(usr_si,rc);
        if(0!=(rc=use_off(usr_si)))return rc;

        return rc;
    }

    /// <summary>
    /// Same flow as create_object, with DROP and without setting grant_object_s.
    /// </summary>
    public int drop_object(string object_si,string kind_si,string usr_si)
    {
        string			sql_s="";
        int			rc=0;


        if("FUNC"==kind_si)kind_si="FUNCTION"; else
        if("PROC"==kind_si)kind_si="PROCEDURE"; else
        if("TRIG"==kind_si)kind_si="TRIGGER";

        if("M"==z_n.db_s)
        {
            define_table_b(object_si,usr_si);
            if(0!=(rc=use_on(usr_si)))return rc;
        }

        sql_s="DROP "+kind_si+" "+("M"==z_n.db_s ? table_name_s : object_si);

        if(0!=(rc=sql_usr(sql_s,usr_si)))return use_off(usr_si,rc);
        if(0!=(rc=use_off(usr_si)))return rc;

        return rc;
    }

    /// <summary>
    /// Tries to drop indexes 0 to 9 and carries on after a failure; rc is 5 if any attempt failed.
    /// sw_ii 1 sets the table context once, and each inner call gets 0.
    /// </summary>
    public int drop_index(string table_si,int sw_ii,string usr_si)
    {
        int			i,rc=0;

        if(1==sw_ii)	define_table_b(table_si,usr_si);

        for(i=0;10>i;i++)
        if(0!=drop_index(table_si,i,0,usr_si))rc=5;

        return rc;
    }

    /// <summary>
    /// Builds the DROP statement for each dialect. Index 0 drops the primary key constraint, or
    /// runs DROP PRIMARY KEY on "L". For "M" the context is always set again, since the statement
    /// uses table_name_s.
    /// </summary>
    public int drop_index(string table_si,int index_ii,int sw_ii,string usr_si)
    {
		int			i,rc=0;
		string			index_s="",sql_s="";

		if(1==sw_ii || "M"==z_n.db_s)	define_table_b(table_si,usr_si);

		if("I"==z_n.db_s)
		{
		    // For "I" the creator is the part before the first dot, or a name built from system,
		    // environment and MAST/WORK when there is none; a dot at position 0 counts as none.
		    i=table_si.IndexOf('.');
		    if     (0< i )			index_s=table_si.Substring(0,i);
		    else 					index_s="I_"+z_n.system_s+"_"+table_real_test_s.Substring(0,1)+
		                                       ("MAST"==table_mast_work_s ? "_D_" : "_I_")+usr_si;

		    if(0!=	sql_same("SELECT NAME FROM SYSIBM.SYSINDEXES WHERE TBNAME='"+table_name_s+"' AND NAME LIKE 'X"+index_ii+"%' AND TBCREATOR='"+index_s+"'"))		return 5;
		    // No index with this number prefix means there is nothing to drop. The name found
		    // stays in sql_a[0] and is used in the statement below, so no other sql_same call may
		    // run in between.
		    if(0==		 sql_a.Count)		return 0;
		}

		if(0!=index_ii)
		sql_s	="DROP INDEX "+("M"==z_n.db_s ? table_name_s+"."+table_name_s+index_ii
						: "I"==z_n.db_s ? (string)sql_a[0]
						: "L"==z_n.db_s ? table_name_s+index_ii+" on "+table_si
						:                 table_si+index_ii);
		else
		sql_s	="ALTER TABLE "+("M"==z_n.db_s ? 	table_name_s : table_si)+("L"==z_n.db_s ? " DROP PRIMARY KEY" : " DROP CONSTRAINT "+("I"==z_n.db_s ? (string)sql_a[0] : table_name_s+"0"));

		if(0!=(rc=use_on(usr_si)))return rc;
		if(0!=(rc=sql_usr(sql_s,usr_si)))return use_off(usr_si,rc);
		if(0!=(rc=use_off(usr_si)))return rc;

		return rc;
    }

    /// <summary>
    /// Only "M" with a database part runs USE; otherwise 0 is returned without running SQL.
    /// </summary>
    private int use_on(string usr_si)
    {
        return ("M"!=z_n.db_s || ""==table_use_s)			? 0 : sql_usr("USE "+table_use_s,usr_si);
    }

    private int use_off(string usr_si)
    {
        // Switches back to the database built from system, environment letter and job permission.
        // Example: system "AB", "REAL" and "ABCD" give "USE I_AB_R_M_ABCD".
        return ("M"!=z_n.db_s || ""==table_use_s)			? 0 : sql_usr(" USE I_"+z_n.system_s+"_"+
                                         z_n.real_test_s.Substring(0,1)+"_M_"+
                                         z_n.program_n.job_permission_s
                                        ,usr_si);

    }

    // use_off() after a failed statement: the error of that statement stays for the callers
    private int use_off(string usr_si,int rc_ii)
    {
        // Returns rc_ii whatever the USE does, so callers can write return use_off(usr,rc).
        string[]		sx={z_n.err_s,z_n.err3_s,z_n.db_error_s,z_n.db_i_error_s};

        use_off(usr_si);
        z_n.err_s=sx[0];z_n.err3_s=sx[1];z_n.db_error_s=sx[2];z_n.db_i_error_s=sx[3];
        return rc_ii;
    }

    /// <summary>
    /// Sets the object keyword that grant_v puts in front of the object name on "I" and "L"; any
    /// value not in these pairs gives "".
    /// </summary>
    public void grant_object_v(string op_si)
    {
        if     (z_n.equal_b(op_si,"FUNC","FUNCTION" )) grant_object_s="FUNCTION";
        else if(z_n.equal_b(op_si,"PROC","PROCEDURE")) grant_object_s="PROCEDURE";
        else if(z_n.equal_b(op_si,"TRIG","TRIGER"   )) grant_object_s="TRIGER";
        else                                           grant_object_s="";
    }


    /// <summary>
    /// A first letter 'G' grants SELECT (with grant_add_s) on tables and views or EXECUTE on
    /// routines; any other letter revokes ALL. With no user_si the INP, OUT and DBO users get it,
    /// otherwise the LNK users; only whether user_si is empty matters.
    /// </summary>
    public	int grant_permission(string grant_revoke_si,
                                 string table_si,
                                 string op_si,
                                 string permission_si,
                                 string user_si,
                                 string usr_si)
    {
        int			rc=0;
        string			grant_s="";

        grant_object_v(op_si);

        if('G'==grant_revoke_si[0])
        {
            grant_revoke_s="GRANT";
            grant_s=(z_n.equal_b(op_si,"","TABLE","VIEW") ? z_n.db_n.grant_add_s+"SELECT" : "EXECUTE");
        }
        else
        {
            grant_revoke_s="REVOKE";
            grant_s="ALL";
        }

        user_s	="";

        if(""==user_si)
        {
            // grant_user2_v compares against the permission_s field, which only grant_all assigns,
            // so it holds whatever an earlier grant_all left, or "" before that.
            grant_user_v("INP",permission_si,"",usr_si);
            grant_user_v("OUT",permission_si,"",usr_si);
            grant_user_v("DBO",permission_si,"",usr_si);
        }
        else
        {
            grant_user_v("LNK",permission_si,"",usr_si);
        }

        grant_v(ref rc,table_si,grant_revoke_s,grant_s,user_s,usr_si);
        // grant_v moved its failure into err_s and db_error_s and cleared z_n's fields; they are
        // copied back for the caller.
        if(0!=rc)
        {
            z_n.err_s	=err_s;
            z_n.db_error_s	=db_error_s;
        }

        return rc;
    }

    /// <summary>
    /// Runs the full set of grants for one object in this order: optional revokes, fixed users for
    /// MAST objects, per-role users through grant_usr_sel_v, PUBLIC or LNK, and then the users
    /// listed in the permission table. rc holds the code of a failed grant, and err_s keeps the
    /// last failure message.
    /// </summary>
    public	int grant_all(string table_si,string op_si,string public_si,
                              string usr_si,int sw_ii_revoke)
    {
        int			i,rc=0;
        string			grant_s="";

        err_s	="";
        db_error_s	="";

        // The first four letters of the table name become the permission code, with "ZZZZ" for
        // names shorter than four.
        if(3<table_name_s.Length)permission_s=table_name_s.Substring(0,4);else permission_s="ZZZZ";
        grant_object_v(op_si);

        // sw_ii_revoke 1 first revokes from PUBLIC unless the object is to stay PUBLIC, and from
        // the LNK users unless it is to stay LINK.
        if(1==sw_ii_revoke)
        {
            if("PUBLIC"!=public_si)
            grant_v(ref rc,table_si,"REVOKE","ALL","PUBLIC",usr_si);

            if(	  "LINK"!=public_si)
            {
                user_s	="";
                grant_user_v("LNK",permission_s,"ZZZZ",usr_si);
                grant_v(ref rc,table_si,"REVOKE","ALL",user_s,usr_si);
            }
        }

        grant_revoke_s="GRANT";
        user_s			="";


        grant_s=(z_n.equal_b(op_si,"","TABLE","VIEW") ? z_n.db_n.grant_add_s+"ALL" : ("SELECT"==op_si ? z_n.db_n.grant_add_s+"SELECT" : "EXECUTE"));


        //L	 P is postgresql
		if("MAST"==table_mast_work_s && z_n.db_s!="M")
		{
					 // For a TEST table the REAL input user with ZZZZ is added; with "_" and
					 // system "AB" that is "I_AB_R_I_ZZZZ". The REAL DBO ZZZZ user is added too,
					 // unless the current call runs as that same user.
					 if("TEST"==table_real_test_s)user_s+="I"+z_n.db_n.user_sep_s+z_n.system_s+z_n.db_n.user_sep_s+"R"+z_n.db_n.user_sep_s+"I"+z_n.db_n.user_sep_s+"ZZZZ"+("REAL"==z_n.real_test_s && "DBO"==usr_si && "ZZZZ"==z_n.sql_permission_s()  ? "" : ",I"+z_n.db_n.user_sep_s+z_n.system_s+z_n.db_n.user_sep_s+"R"+z_n.db_n.user_sep_s+"D"+z_n.db_n.user_sep_s+"ZZZZ");
			// For "P" the DBO ZZZZ user of the table's own environment is also added.
			if(z_n.equal_b(z_n.db_s,"P"))	user_s+=(""==user_s ? "" : ",")+"I"+z_n.db_n.user_sep_s+z_n.system_s+z_n.db_n.user_sep_s+                          table_real_test_s.Substring(0,1) +z_n.db_n.user_sep_s+"D"+z_n.db_n.user_sep_s+"ZZZZ";
		}


        if(""!=user_s)grant_v(ref rc,table_si,grant_revoke_s,grant_s,user_s,usr_si);

        grant_usr_sel_v(ref rc,table_si,op_si,permission_s,"ZZZZ",usr_si,public_si);
        grant_s=(z_n.equal_b(op_si,"","TABLE","VIEW","SELECT") ? z_n.db_n.grant_add_s+"SELECT" : "EXECUTE");

        // user_s here holds the list grant_usr_sel_v built last, so PUBLIC is granted only when
        // that list was not empty.
        if("PUBLIC"==public_si && ""!=user_s)grant_v(ref rc,table_si,grant_revoke_s,grant_s,"PUBLIC",usr_si);
        if(        "LINK"==public_si)
        {
            user_s	="";
            grant_user_v("LNK",permission_s,"ZZZZ",usr_si);
            if(""!=user_s)grant_v(ref rc,table_si,grant_revoke_s,grant_s,user_s,usr_si);
        }

        // Only for non-PUBLIC MAST objects with no failure so far. get_permission replaces
        // table_a, and each (permission, user) row adds that role's users; an empty user stands
        // for DBO, INP and OUT. All of them are granted in one statement.
        if("PUBLIC"!=public_si && "WORK"!=table_mast_work_s && 0==rc)
        {
            if(0!=(rc=get_permission()))return rc;

            grant_revoke_s="GRANT";
            user_s		  ="";
            for(i=0;i<table_a.Count;i+=2)
            {
                if(""==(string)table_a[i+1])
                {
                    grant_user_v("DBO",(string)table_a[i],"",usr_si);
                    grant_user_v("INP",(string)table_a[i],"",usr_si);
                    grant_user_v("OUT",(string)table_a[i],"",usr_si);
                }
                else grant_user_v((string)table_a[i+1],(string)table_a[i],"",usr_si);
            }

            if(""!=user_s)grant_v(ref rc,table_si,grant_revoke_s,grant_s,user_s,usr_si);
        }

        if(0!=rc)
        {
            z_n.err_s	=err_s;
            z_n.db_error_s	=db_error_s;
        }

        return rc;
    }

    /// <summary>
    /// Gives each role its own rights on tables and views: DBO gets SELECT, INSERT, UPDATE and
    /// DELETE, INP gets all but DELETE, and OUT gets SELECT. WORK tables or a REVOKE use ALL, and
    /// for WORK, INP and OUT are named in one statement. LNK users are added for LINK or REVOKE,
    /// with the last grant_s.
    /// </summary>
    private	void grant_usr_sel_v(ref int rc_ir,string table_si,string op_si,
                                 string permission_si,string zzzz_si,
                                 string usr_si,string link_si)
    {
        string			grant_s="ALL";

        if("WORK"!=table_mast_work_s && "GRANT"==grant_revoke_s)
        grant_s=(z_n.equal_b(op_si,"","TABLE","VIEW") ? z_n.db_n.grant_add_s+"SELECT,INSERT,UPDATE,DELETE" : ("SELECT"==op_si ? z_n.db_n.grant_add_s+"SELECT" : "EXECUTE"));

        user_s="";
        grant_user_v("DBO",permission_si,zzzz_si,usr_si);
        if(""!=user_s) grant_v(ref rc_ir,table_si,grant_revoke_s,grant_s,user_s,usr_si);

        if("WORK"!=table_mast_work_s && "GRANT"==grant_revoke_s)
        grant_s=(z_n.equal_b(op_si,"","TABLE","VIEW") ? z_n.db_n.grant_add_s+"SELECT,INSERT,UPDATE" : ("SELECT"==op_si ? z_n.db_n.grant_add_s+"SELECT" : "EXECUTE"));

        user_s="";
        grant_user_v("INP",permission_si,zzzz_si,usr_si);
        if("WORK"==table_mast_work_s)grant_user_v("OUT",permission_si,zzzz_si,usr_si);
        if(""!=user_s)grant_v(ref rc_ir,table_si,grant_revoke_s,grant_s,user_s,usr_si);

        if("WORK"!=table_mast_work_s)
        {
                 if(                             "REVOKE"==grant_revoke_s)grant_s="ALL";
			else if(z_n.equal_b(op_si,"","TABLE","VIEW","SELECT"))grant_s=z_n.db_n.grant_add_s+"SELECT";
			else												 grant_s="EXECUTE";

            user_s="";
            grant_user_v("OUT",permission_si,zzzz_si,usr_si);
            if(""!=user_s) grant_v(ref rc_ir,table_si,grant_revoke_s,grant_s,user_s,usr_si);
        }

        if("LINK"==link_si || "REVOKE"==grant_revoke_s)
        {
            user_s="";
            grant_user_v("LNK",permission_si,zzzz_si,usr_si);
            if(""!=user_s)grant_v(ref rc_ir,table_si,grant_revoke_s,grant_s,user_s,usr_si);
        }
    }


    /// <summary>
    /// TEST tables also name the matching REAL-environment users, so both environments get the same
    /// rights.
    /// </summary>
    private	void grant_user_v(string s_si,string permission_si,
                              string zzzz_si,string usr_si)
    {
        if("TEST"==table_real_test_s)															     grant_user2_v("REAL",s_si,permission_si,zzzz_si,"");
        																				grant_user2_v(table_real_test_s,s_si,permission_si,zzzz_si,usr_si);
    }

    /// <summary>
    /// Appends up to two names to user_s: one with the ZZZZ suffix when zzzz_si is given, one with
    /// permission_si when permission_s is not ZZZZ. The name of the user running the call and REAL
    /// DBO ZZZZ are skipped. Example: "_", "AB", TEST, INP, ABCD and usr DBO add
    /// "I_AB_T_I_ZZZZ,I_AB_T_I_ABCD".
    /// </summary>
    private	void grant_user2_v(string s_si,string s2_si,
                               string permission_si,string zzzz_si,
                               string usr_si)
    {
        if(""!=zzzz_si)
        if("ZZZZ"!=permission_s || s2_si!=usr_si)
        if("REAL"!=s_si             || "DBO"!=s2_si )
        user_s+=(""==user_s ? "" : ",")+
                "I"+z_n.db_n.user_sep_s+z_n.system_s+z_n.db_n.user_sep_s+s_si.Substring(0,1)+z_n.db_n.user_sep_s+s2_si.Substring(0,1)+z_n.db_n.user_sep_s+"ZZZZ";

        if("ZZZZ"!=permission_s)
        if(permission_si!=permission_s || s2_si!=usr_si)
        if("REAL"!=s_si               || "DBO"!=s2_si || "ZZZZ"!=permission_si)
        user_s+=(""==user_s ? "" : ",")+
                "I"+z_n.db_n.user_sep_s+z_n.system_s+z_n.db_n.user_sep_s+s_si.Substring(0,1)+z_n.db_n.user_sep_s+s2_si.Substring(0,1)+z_n.db_n.user_sep_s+permission_si;
    }


    /// <summary>
    /// Runs one GRANT or REVOKE and sets rc_ir only on failure, so an earlier failure is not
    /// cleared by a later success.
    /// </summary>
    private	void grant_v(ref int rc_ir,
                         string table_si,string grant_revoke_si,
                                 string grant_si,string user_si,string usr_si)
    {
		int			rc=0,i;

        // On "L", PUBLIC is expanded to PUBLIC plus the users whose names start with
        // "I_"+system+"_R", and also "_T" for non-REAL tables; the LEFT length is the system name
        // length plus 4.
        if("L"==z_n.db_s && "PUBLIC"==user_si)
        {
			sql_same("SELECT DISTINCT user FROM mysql.user WHERE LEFT(user,"+(z_n.system_s.Length+4)+") IN('I_"+z_n.system_s+"_R'"+("REAL"==table_real_test_s ? "" : ",'I_"+z_n.system_s+"_T'")+")");
			user_si="PUBLIC";
			for(i=0;i<sql_a.Count;i++)user_si+=","+(string)sql_a[i];
        }

        // The else belongs to the inner if. When USE fails nothing more runs; when the statement
        // fails, use_off keeps that statement's error.
        if(0==(rc=use_on(usr_si)))
        if(0==(rc=sql_usr(grant_revoke_si+" "+grant_si+" ON "+(z_n.equal_b(z_n.db_s,"I","L") && z_n.equal_b(grant_object_s,"FUNCTION","PROCEDURE") ?	grant_object_s+" " : "")+
                                                           ("M"==z_n.db_s ? user_table_name_s :  table_si)+" "+
                      ("GRANT"==grant_revoke_si   ? "TO" : "FROM")+" "+user_si,usr_si)))use_off(usr_si);
        else use_off(usr_si,rc);

        if( 0!=rc )
        {
            // These database error codes are treated as success and their messages are cleared.
            if(z_n.equal_b(z_n.db_error_s,"I-556","L1144","L1147","L1403")){rc=0;z_n.err_s="";z_n.db_error_s="";}
        }



        // The failure moves into this object's err_s and db_error_s, and z_n's fields are cleared
        // so the next grant starts clean.
        if(0!=rc)
        {
            rc_ir=rc;
            err_s=z_n.err_s;
            db_error_s=z_n.db_error_s;
            z_n.err_s		="";
            z_n.db_error_s	="";
        }
    }

	/// <summary>
	/// Splits "[use.][top.]name" into the table_* fields. It returns false when the name is too
	/// long (28 form characters for names ending _TABLE or 実表, 30 otherwise), but the fields are
	/// set even then. Example: "DB.I_AB_R_M_ABCD.ORDERS" gives name ORDERS, permission ABCD, MAST,
	/// REAL, sys prefix "DB.I_AB_R_M_ZZZZ.", real prefix "DB.I_AB_R." and use "DB".
	/// </summary>
	public	bool define_table_b(string s_si,string usr_si)
	{
        int			i=(-1),i2=(-1);
        bool			b=true;

        table_top_s		="";
        table_top_sys_s	="";
        table_top_real_s="";
        table_use_s		="";
        user_table_name_s=table_name_s=s_si;
        table_real_test_s=z_n.real_test_s;
        table_user_s	="";
        table_mast_work_s="MAST";

        if(""!=s_si)
        if(-1!=(i=s_si.LastIndexOf('.')))
        {
            table_top_s		=s_si.Substring(0,i+1).ToUpper();
            table_name_s	=s_si.Substring(  i+1).ToUpper();
            if((table_name_s.ToUpper().EndsWith("_TABLE") || table_name_s.EndsWith("実表")) && z_n.form_length(table_name_s)>28)
            {
                z_n.err_s	="NAME Form length > 28 ("+table_name_s+")";
                b		=false;
            }
            else if(z_n.form_length(table_name_s)>30)
            {
                z_n.err_s	="NAME Form length > 30 ("+table_name_s+")";
                b		=false;
            }


            table_top_sys_s =table_top_s;
        }

        // This default from the table name is replaced below when the prefix carries its own
        // permission code.
        table_permission_s	=(3<table_name_s.Length ? table_name_s.Substring(0,4) : "ZZZZ");

        // user_table_name_s keeps the last two parts, and "M" grants use it as the object name.
        if(-1!=i)
        if(-1!=(i2=s_si.LastIndexOf('.',i-1)))	user_table_name_s=s_si.Substring(i2+1).ToUpper();


        string					type_s="M";
        // A prefix ending in ".DBO." must be longer than 13 characters; the permission, MAST/WORK
        // and REAL/TEST letters are read at fixed distances from its end.
        if   (table_top_s.EndsWith(".DBO."))
        {
            if(13<table_top_s.Length)
            {
                table_permission_s	=table_top_s.Substring(table_top_s.Length-9,4);

                table_mast_work_s	='M'==table_top_s[table_top_s.Length-11] ? "MAST": "WORK";
                table_real_test_s	='R'==table_top_s[table_top_s.Length-13] ? "REAL": "TEST";

                table_top_real_s	=table_top_s.Substring(0,table_top_s.Length-13)+"R"+
                                         table_top_s.Substring(table_top_s.Length-12);

                table_top_sys_s	=table_top_s.Substring(0,table_top_s.Length-11)+"M_ZZZZ"+
                                         table_top_s.Substring(table_top_s.Length-5);
            }
        }
        else if(9<table_top_s.Length)
        {

            // 'M' or 'W' at this spot gives a MAST or WORK prefix. Anything else gives a "D" sys
            // prefix: 'D' means MAST with the permission taken from the table name, and any other
            // letter means WORK, with that letter kept as table_user_s.
            if(z_n.equal_b(table_top_s[table_top_s.Length-7],'M','W'))
            {
                table_permission_s	=table_top_s.Substring(table_top_s.Length-5,4);
                table_mast_work_s	='M'==table_top_s[table_top_s.Length-7] ? "MAST": "WORK";
            }
            else
            {
                type_s				="D";
                if('D'==table_top_s[table_top_s.Length-7])
                {
                    if(3<table_name_s.Length)table_permission_s=table_name_s.Substring(0,4);else table_permission_s="ZZZZ";
					table_mast_work_s	="MAST";
                }
                else
                {
                    table_permission_s	=table_top_s.Substring(table_top_s.Length-5,4);
                    table_mast_work_s	="WORK";
                    table_user_s		=table_top_s.Substring(table_top_s.Length-7,1);
                }
            }

            table_real_test_s	='R'==table_top_s[table_top_s.Length-9] ? "REAL": "TEST";

            table_top_real_s	=table_top_s.Substring(0,table_top_s.Length-9)+"R"+
                                     table_top_s.Substring(table_top_s.Length-1);

            table_top_sys_s	=table_top_s.Substring(0,table_top_s.Length-7)+type_s+"_ZZZZ"+
                                     table_top_s.Substring(table_top_s.Length-1);
        }
        else if(""==z_n.db_n.user_sep_s && 9==table_top_s.Length)
        {
            type_s				="D";
            if('D'==table_top_s[table_top_s.Length-6])
            {
                if(3<table_name_s.Length)table_permission_s=table_name_s.Substring(0,4);else table_permission_s="ZZZZ";
                table_mast_work_s="MAST";
            }
            else
            {
                table_permission_s	=table_top_s.Substring(table_top_s.Length-5,4);
                table_mast_work_s	="WORK";
                table_user_s	=table_top_s.Substring(table_top_s.Length-6,1);
            }

            table_real_test_s	='R'==table_top_s[table_top_s.Length-7] ? "REAL": "TEST";

            table_top_real_s	=table_top_s.Substring(0,table_top_s.Length-7)+"R"+
                                     table_top_s.Substring(table_top_s.Length-1);

            table_top_sys_s		=table_top_s.Substring(0,table_top_s.Length-6)+type_s+"ZZZZ"+
                                     table_top_s.Substring(table_top_s.Length-1);
        }

        if(""==table_real_test_s)table_real_test_s=z_n.real_test_s;
        if(0<i2)table_use_s	=s_si.Substring(0,i2);

        return b;
	}

    /// <summary>
    /// Fills a_ai with (key, value) pairs from the ETC table for key "ZZZZZZ_"+s_si and returns 1,
    /// leaving a_ai empty, when the query fails. For "@" the entry "ZZZZZZ_DATE_"+lang_s also sets
    /// the date order from its first letter (M, D, else Y) and the separator from its second ("-"
    /// by default); "D/" gives D and "/".
    /// </summary>
    public int select_etc(System.Collections.ArrayList a_ai,string s_si)
    {
        int			i;
        string			i_s;

        a_ai.Clear();

		if(0!=sql_dbo_zzzz_real_test(
			"SELECT ZZZZZZ_KEY2,ZZZZZZ_ETC FROM "+
			("REAL"==z_n.test_s ? m_real_dbo_zzzzzz_s() : m_test_dbo_zzzzzz_s())+
			"_ETC_TABLE WHERE ZZZZZZ_KEY1='ZZZZZZ_"+s_si+"' AND Z_CANCEL=' ' ORDER BY 1"
			))		return 1;

		for(i=0;sql_a.Count>i;i+=2)
   		{
			a_ai.Add(new data_l((string)sql_a[i],(string)sql_a[i+1],"",z_n));

			if("@"==s_si) if("ZZZZZZ_DATE_"+z_n.lang_s==(string)sql_a[i])
						  {
						  	i_s=((string)sql_a[i+1]).ToUpper();
							z_n.date_ymd_s=0<i_s.Length ? i_s.Substring(0,1) : "Y";
							if("M"!=z_n.date_ymd_s && "D"!=z_n.date_ymd_s)z_n.date_ymd_s="Y";

							z_n.date_sep_s=1<i_s.Length ? i_s.Substring(1,1) : "-";
						  }

   		}

   		return 0;
    }



    /// <summary>
    /// Calls the back end's close only while one is bound. Afterwards sw_sql takes sw_ii even if
    /// close threw, so 0 makes the next sql() bind a new back end.
    /// </summary>
    public void sql_close_v(int commit_ii,int sw_ii)
    {
        if(0!=sw_sql)
        {
        	try
        	{
				close_g(commit_ii);
        	} catch(Exception e){z_n.err_s="SQL Close("+e.Message+")";}

            sw_sql=sw_ii;
        }
    }

	/// <summary>
	/// Prefix of the REAL DBO ZZZZ system tables that the dictionary, permission and ETC table
	/// names are appended to; m_test_dbo_zzzzzz_s gives the TEST one.
	/// </summary>
	public	string	m_real_dbo_zzzzzz_s()
	{
    	return			z_n.db_n.db_s("_MM","REAL","DBO","ZZZZ","ZZ",z_n.db_s);
	}

	public	string	m_test_dbo_zzzzzz_s()
	{
    	return			z_n.db_n.db_s("_MM","TEST","DBO","ZZZZ","ZZ",z_n.db_s);
	}

}
