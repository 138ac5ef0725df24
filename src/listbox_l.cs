/*
 * Holds a list choice: values and their descriptions in parallel lists, the chosen row's
 * description, and cnt, which is -1 while no row is chosen.
 */
using System.Collections;

/// <summary>LISTBOX_L:一覧選択(z_n.listbox_n)</summary>
public class listbox_l
{
	/// <summary>comment_s:選んだ行の説明(_LIST_BOX_COMMENT)</summary>
	public string comment_s = "";
	/// <summary>data_n:一覧の項目(CHECK2) data_a,comment_a:値と説明 cnt:選んだ行(-1:なし)</summary>
	public data_l data_n;
	public ArrayList data_a = new ArrayList(), comment_a = new ArrayList();
	public int cnt = -1;
}
