/*
 * Holds one screen item or variable: its name, value, type code, digit limits, screen position,
 * font and brushes. The constructors that take z_l chain into one another, so each copies the
 * shared font and the "N" colour before it adds the name, the value and type, and then the layout.
 * set_i checks a candidate value against type1_s and length1/length2. On failure it returns 5 and,
 * for digit or length errors, writes the reason to z_ni.err_s. Only a value that passes is stored
 * in data_s. compare_save_b uses type-dependent rules to tell whether a value equals data_save_s.
 */
using System;
using System.Drawing;

/// <summary>DATA_L:項目(画面項目、変数)</summary>
public class data_l
{
	/// <summary>name_s:名前 data_s:値 type1_s:型1(" ":文字 "/":全角 "+","-":数値 "F":浮動 "D","E","T":日時 ..)</summary>
	public string name_s = "", data_s = "", type1_s = " ";
	/// <summary>data_save_s:取消用の値(@OLD) title_s:見出し alias_s:別名 mark3_s:比較(= &lt; &gt; &lt;= &gt;= &lt;&gt; L I E A C D) mark4_s:"G"</summary>
	public string data_save_s = "", title_s = "", alias_s = "", mark3_s = "", mark4_s = "";
	/// <summary>mark1_c:'K'ｷｰ,'*'  mark2_c:'O'出力のみ,'N'表示なし,'/','!','#'  type2_c:型2</summary>
	public char mark1_c = ' ', mark2_c = ' ', type2_c = ' ';
	/// <summary>length0:表示幅 length1:桁 length2:小数桁 filler:後の空き line,column:位置</summary>
	public int length0, length1, length2, filler, line, column;
	/// <summary>section1_s:{{区分}} section2_s:"="の行 check1_s,check2_s:CHECK1=,CHECK2= dictionary_*:辞書の検査</summary>
	public string section1_s = "", section2_s = "", check1_s = "", check2_s = "", message_s = "", click_s = "", select_s = "", where_s = "";
	public string dictionary_check_s = "", dictionary_table_s = "", dictionary_left_s = "";
	/// <summary>font_s,Font_n:文字  org_Brush_n:元の色 Brush_n:今の色 save_Brush_n:取消用の色</summary>
	public string font_s = "";
	public Font Font_n;
	public Brush Brush_n, org_Brush_n, save_Brush_n;

	public data_l()
	{
	}
	public data_l(z_l z_ni)
	{
		font_s = z_ni.font_s;
		Font_n = z_ni.Font_n;
		// Every item starts with colour code "N", so org_Brush_n and Brush_n are set from the
		// shared brush table before any caller recolours the item.
		org_color_v("N", z_ni);
	}
	public data_l(string name_si, z_l z_ni) : this(z_ni)
	{
		name_s = name_si;
	}
	public data_l(string name_si, string data_si, string type1_si, z_l z_ni) : this(name_si, z_ni)
	{
		data_s = data_si;
		// An empty type becomes " " because later code reads type1_s[0], which would throw on an
		// empty string.
		type1_s = "" == type1_si ? " " : type1_si;
	}
	public data_l(string name_si, string data_si, string type1_si, int line_ii, int column_ii, int length0_ii, int length1_ii, int length2_ii, z_l z_ni)
		: this(name_si, data_si, type1_si, z_ni)
	{
		line = line_ii;
		column = column_ii;
		length0 = length0_ii;
		length1 = length1_ii;
		length2 = length2_ii;
	}

	/// <summary>org_color_v():色記号(z_l.Brush_n)を元の色と今の色に</summary>
	public void org_color_v(string color_si, z_l z_ni)
	{
		org_Brush_n = z_ni.Brush_n(char.ToUpper(color_si[0]));
		// Brush_n is a clone, so changing the current colour leaves org_Brush_n untouched. An
		// unknown colour gives null for both.
		Brush_n = null == org_Brush_n ? null : (Brush)org_Brush_n.Clone();
	}

	/// <summary>compare_save_b():値がdata_save_sと同じか(数値は値、日時は数字、他は後の空白を除いて)</summary>
	public bool compare_save_b(string s_si, z_l z_ni)
	{
		decimal a = 0, b = 0;

		// Numeric types compare as decimals, so "1.0" equals " 1". Date and time types compare
		// only their digits, so "12/34" equals "1234". If either number fails to parse, the code
		// falls through to the text comparison that ignores trailing spaces.
		switch (type1_s[0])
		{
		case '+': case '-': case 'F':
			if (z_ni.to_decimal_b(ref a, s_si.Trim(), '-', 0) && z_ni.to_decimal_b(ref b, data_save_s.Trim(), '-', 0))
				return a == b;
			break;
		case 'D': case 'E': case 'T':
			return digit_s(s_si) == digit_s(data_save_s);
		}
		return s_si.TrimEnd() == data_save_s.TrimEnd();
	}

	/// <summary>set_i():型と桁を検査して値に(!名前はKEEPへ) 0:正常 5:誤り(err_s)</summary>
	public int set_i(string s_si, z_l z_ni)
	{
		decimal d = 0;
		double f = 0;
		int n = -1;

		if ("" != s_si)
		{
			switch (type1_s[0])
			{
			case '+': case '-':
				if (!z_ni.to_decimal_b(ref d, s_si.Trim(), type1_s[0], 1))
					return 5;
				// With length1 = 5 and length2 = 2, at most 3 integer digits are allowed. 123.45
				// passes. 1234.5 fails on its 4 integer digits. 1.234 fails because rounding it to
				// 2 places changes the value. An integer part of 0 counts as 0 digits.
				if ((0 < length1 && decimal.Truncate(Math.Abs(d)).ToString().TrimStart('0').Length > length1 - length2) || decimal.Round(d, length2) != d)
				{
					z_ni.err_s = "\"" + name_s + "\"=\"" + s_si + "\" is not right(" + length1 + "," + length2 + ")";
					return 5;
				}
				break;
			case 'F':
				if (!z_ni.to_double_b(ref f, s_si.Trim(), 1))
					return 5;
				break;
			case 'D': case 'E': case 'T':
				// n stays -1 for the numeric and float types, so the length test below applies
				// only to date/time and text types. Dates count digits only.
				n = digit_s(s_si).Length;
				break;
			default:
				// Types listed in TYPE1_NCHAR_S count characters. Other text types count the width
				// that z_ni.form_length reports.
				n = -1 != z_ni.TYPE1_NCHAR_S.IndexOf(type1_s[0]) ? s_si.Length : z_ni.form_length(s_si);
				break;
			}
			if (0 < length1 && n > length1)
			{
				z_ni.err_s = "\"" + name_s + "\" length(" + n + ")>" + length1;
				return 5;
			}
		}
		// The item at common_a[1] also has its value passed to the program's set_keep_b under its
		// name minus the first character. If that call fails, data_s keeps its old value.
		if (this == z_ni.common_a[1] && !z_ni.program_n.set_keep_b(name_s.Substring(1), s_si))
			return 5;
		// An empty input skips every type and length check and clears the value.
		data_s = s_si;
		return 0;
	}

	/// <summary>digit_s():数字だけ</summary>
	private static string digit_s(string s_si)
	{
		string s = "";
		foreach (char c in s_si)
			if ('0' <= c && '9' >= c)
				s += c;
		return s;
	}
}
