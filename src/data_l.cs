using System;

/// <summary>DATA_L:項目(画面項目、変数)</summary>
public class data_l
{
	/// <summary>name_s:名前 data_s:値 type1_s:型1</summary>
	public string name_s = "", data_s = "", type1_s = " ";

	public data_l(string name_si, string data_si, string type1_si, z_l z_ni)
	{
		name_s = name_si; data_s = data_si; type1_s = "" == type1_si ? " " : type1_si;
	}
}
