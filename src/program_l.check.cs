/*
 * Two checks on a program before it works on data. table_1 takes a comma-separated key list, finds
 * other tables that have a column for every listed data name, and fails when any of them still has
 * an uncancelled row with the current key values. read_etc_b requires both init steps to have
 * passed and the version values in fix_a to fit version_l.
 */
using System.Collections;

public partial class program_l
{
    //183.02.11 SELECT ? EXISTS(SELECT FROM ?_COLUMN_VIEW C WHERE C.ZZZZZZ_DATA_NAME='YYYY')
    int table_1() // 103.08.09
    {
        string table_name_s = "";
        int k = 0;
        // An empty key list, or a table that define_table_b does not mark as MAST, ends the check
        // with 0, so nothing is blocked.
        if ("" == program_name_key_s) //empty input ignore
            return 0;

        string[] table_key_s = program_name_key_s.Split(',');	//split table
        //SELECT ? EXISTS(SELECT FROM ?_COLUMN_VIEW C WHERE C.ZZZZZZ_DATA_NAME='YYYY')
        z_n.edit_b(ref table_name_s, table_s);
        z_n.sql_n.define_table_b(table_name_s, usr_s);
        if ("MAST" != z_n.sql_n.table_mast_work_s) //46=MAST not work : menu localhost exists
            return 0;		//skip

        // Lists objects of kind TABLE other than the current table. Each key adds an EXISTS
        // clause, so with "CODE,BRANCH" a table must have columns for both data names. The system
        // prefix is lower-cased when db_s is "L".
        table_name_s = "SELECT ZZZZZZZZ_NAME FROM "
                + ((z_n.db_s == "L") ? z_n.sql_n.table_top_sys_s.ToLower() : z_n.sql_n.table_top_sys_s)
                + "ZZZZZZ_M_" + z_n.sql_n.table_permission_s + "_OBJECT_VIEW O WHERE ZZZZZZ_KIND='TABLE' AND ZZZZZZ_NAME<>"
                + z_n.db_n.n_s + "'" + z_n.sql_n.table_name_s + "'";
        //2016.02.25 1_TABLE(ZZZZ004999?CRACKID)
        for (k = 0; k < table_key_s.Length; k++) // 103.06.23 ?to? column all
            table_name_s = table_name_s + " AND EXISTS(SELECT ZZZZZZ_NAME FROM "
                + ((z_n.db_s == "L") ? z_n.sql_n.table_top_sys_s.ToLower() : z_n.sql_n.table_top_sys_s)
                + "ZZZZZZ_M_" + z_n.sql_n.table_permission_s + "_COLUMN_VIEW C WHERE C.ZZZZZZ_DATA_NAME="
                + z_n.db_n.n_s + "'" + table_key_s[k].Replace("'", "''") + "' AND C.ZZZZZZ_NAME=O.ZZZZZZ_NAME)";

        ArrayList table_line_a = new ArrayList(); //104.01.27
        rc = z_n.sql_n.sql_usr(table_line_a, table_name_s, z_n.inp_out_s);
        // A failed query is passed back as the return code and also kept in sw_err.
        if (z_n.SW_OFF != rc) {
            z_n.sw_err = rc;
            return rc;
        }
        for (k = 0; k < table_line_a.Count; k++) {
            // Counts uncancelled rows whose key columns equal this program's key values. The first
            // table with a non-zero count stops the loop with SW_ERROR, and err_s names that table
            // and its count.
            table_name_s = "SELECT COUNT(*) FROM " + z_n.sql_n.table_top_s + table_line_a[k] + " WHERE Z_CANCEL=' ' AND "
                    + sql_data_all_s(" AND ", 'K', 1, "");
            rc = z_n.sql_n.sql_usr(table_name_s, z_n.inp_out_s);
            if (z_n.SW_OFF != rc) {
                z_n.sw_err = rc;
                return rc;
            }
            if ("0" != (string)z_n.sql_n.sql_a[0]) {
                z_n.err_s = "1_TABLE(" + table_line_a[k] + ") COUNT(" + z_n.sql_n.sql_a[0] + ")";
                z_n.sw_err = z_n.SW_ERROR;
                return z_n.sw_err;
            }
        }

        return 0;
    }
    //105.05.31 unless ZZZZ010511 ZZZZ010531 ZZZZ010121 ZZZZ010137, cancel when version too old
    public bool read_etc_b() // j070,j73
    {
        int i = 0, k = 0;
        data_l w = new data_l();

        // Fails at once, leaving err_s as it was, until both init checks pass; VERSION1 must then
        // be present, numeric and exactly equal to version_l.VERSION1.
        if (!z_n.init_sw_b()) return false; //111.12.30 init not yet
        if (!z_n.init_fix_b()) return false; //106.03.13
        if (!find_name_b(ref i, ref w, "ZZZZZZ_VERSION1", z_n.fix_a)) //106.03.13 no inp/out z_n.init_fix_a()
        {
            z_n.err_s = "\"@ZZZZZZ_VERSION1\" is not found"; return false;
        }
        if (!z_n.to_int_b(ref k, w.data_s, '+')) {
            z_n.err_s = "@ZZZZZZ_VERSION1 NOT NUMERIC"; return false;
        }
        if (k != version_l.VERSION1) //than must equal
        {
            z_n.err_s = "@ZZZZZZ_VERSION1(" + k + ") != " + version_l.VERSION1 + " UNMATCH";
            return false;
        }
        // The four listed jobs skip the VERSION2 check. For any other job the value must exist, be
        // numeric and not exceed version_l.VERSION2; e.g. with VERSION2 at 5, a value of 6 fails
        // and 4 passes.
        if ("ZZZZ010511" != z_n.job_s && "ZZZZ010531" != z_n.job_s
            && "ZZZZ010121" != z_n.job_s && "ZZZZ010137" != z_n.job_s) //ZZZZ010121 ZZZZ010137 ok
            {
                if (!find_name_b(ref i, ref w, "ZZZZZZ_VERSION2", z_n.fix_a)) //106.03.13 no inp/out
                {
                    z_n.err_s = "\"@ZZZZZZ_VERSION2\" is not found"; return false;
                }
                if (!z_n.to_int_b(ref k, w.data_s, '+')) {
                    z_n.err_s = "@ZZZZZZ_VERSION2 NOT NUMERIC"; return false;
                }
                if (k > version_l.VERSION2) //less than old version
                {
                    z_n.err_s = "@ZZZZZZ_VERSION2(" + k + ") > " + version_l.VERSION2 + "OLD VERSION(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 OK)";
                    return false;
                }
            }
        return true; //106.03.13
    }
}
