/// <summary>KEYBOARD_L:ﾌﾟﾛｸﾞﾗﾑのｷｰ入力(入力位置はprogram_lのkeyboard_cnt,keyboard_start_cnt)</summary>
public class keyboard_l
{
	/// <summary>z_n:共通情報</summary>
	private z_l z_n;

	/// <summary>
	/// The constructor only stores the shared object in z_n.
	/// </summary>
	public keyboard_l(z_l z_ni)
	{
		z_n = z_ni;
	}
}
