/*
 * Keeps a stack of program_l entries in a, with z_n.program_n always set to the last entry, or
 * null once the stack is empty. add_last_v pushes a new entry built from the previous last one.
 * del_last_v closes the current entry's readers, writers and serial ports, then pops it. Both
 * clear z_n.mouse_paint_n and cancel socket receiving.
 */
using System.Collections;

//separate z_program_l object to program_l and program_list_l
public class program_list_l
{
    z_l z_n;
    public ArrayList a = new ArrayList();

    public program_list_l(z_l z_ni)
    {//152.12.22 program only 1 it first add_last_v()
        z_n = z_ni;
        // The constructor pushes the first entry at once, so a starts with one element and
        // z_n.program_n is never null after construction.
        add_last_v();
    }
    public void del_last_v()
    {		//156.01.02
        //155.10.29 close read1_n
        if (0 < a.Count)
        {
            // Resources are closed on z_n.program_n, so this relies on it being the last element
            // of a, which add_last_v and the end of this method keep true.
            z_n.program_n.read1_n.close_v(); //152.12.22 for 1_SERIAL used
            z_n.program_n.read2_n.close_v();
            z_n.program_n.write1_n.close_v();
            z_n.program_n.write2_n.close_v();
            if (null != z_n.program_n.serialport1_n) {
                z_n.program_n.serialport1_n.close_v(); //cannot share
                z_n.program_n.serialport1_n = null;
            }
            if (null != z_n.program_n.serialport2_n) {
                z_n.program_n.serialport2_n.close_v(); //cannot share
                z_n.program_n.serialport2_n = null;
            }
            a.RemoveAt(a.Count - 1);

            z_n.mouse_paint_n = null; //156.01.02
            z_n.socket_n.receive_cancel();
        }

        // Removing the only entry leaves program_n null.
        z_n.program_n = (0 < a.Count) ? (program_l)a[a.Count - 1] : null;
    }

    public void add_last_v()
    {
        // The new entry receives the previous last entry, or null when a is empty.
        z_n.program_n = new program_l(z_n, (0 < a.Count) ? (program_l)a[a.Count - 1] : null);
        a.Add(z_n.program_n); //add last
        z_n.mouse_paint_n = null; //156.01.02
        z_n.socket_n.receive_cancel();
    }
}
