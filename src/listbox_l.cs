/// <summary>LISTBOX_L:一覧選択(z_n.listbox_n)</summary>
public class listbox_l
{
	/// <summary>comment_s:選んだ行の説明(_LIST_BOX_COMMENT)</summary>
	public string comment_s = "";
}
