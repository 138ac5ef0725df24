/*
 * Keeps the text pieces to draw on the main screen, each at a 1-based line and column. add_v first
 * drops any piece on the same line whose columns overlap the new one, remove_v clears a whole
 * line, and the Graphics overload of on_paint_v turns lines and columns into pixels through the
 * program's scroll offsets.
 */
using System;
using System.Collections;
using System.Drawing;

/// <summary>PAINT_LIST_L:画面に描く文字の一覧(行,桁は1から)</summary>
public class paint_list_l
{
	/// <summary>a:描く文字(paint_l)</summary>
	private ArrayList a = new ArrayList();

	/// <summary>PAINT_L:1つの文字列</summary>
	private class paint_l
	{
		public string text_s;
		public int line, column, length;
		public Font Font_n;
		public Brush Brush_n;
	}

	/// <summary>add_v():行,桁から長さ(桁数)の所に文字を(重なる前の文字は消す)</summary>
	public void add_v(string text_si, int line_ii, int column_ii, int length_ii, string font_si, Font Font_ni, Brush Brush_ni, z_l z_ni)
	{
		paint_l p;

		// Walks backward so RemoveAt never shifts an entry not yet checked. A zero length counts
		// as one column, e.g. an old piece at column 10 with length 5 (10..14) is removed by a new
		// one at column 12 with length 0.
		for (int i = a.Count - 1; 0 <= i; i--)
		{
			p = (paint_l)a[i];
			if (line_ii == p.line && column_ii < p.column + Math.Max(p.length, 1) && p.column < column_ii + Math.Max(length_ii, 1))
				a.RemoveAt(i);
		}
		p = new paint_l();
		p.text_s = text_si;
		p.line = line_ii;
		p.column = column_ii;
		p.length = length_ii;
		p.Font_n = null == Font_ni ? z_ni.Font_n : Font_ni;
		p.Brush_n = Brush_ni;
		a.Add(p);
	}

	/// <summary>remove_v():その行の文字を消す</summary>
	public void remove_v(int line_ii)
	{
		for (int i = a.Count - 1; 0 <= i; i--)
			if (line_ii == ((paint_l)a[i]).line)
				a.RemoveAt(i);
	}

	/// <summary>on_paint_v():主画面(z_n.sc_n)を描き直させる</summary>
	public void on_paint_v(z_l z_ni)
	{
		z_ni.sc_n.Invalidate();
	}

	/// <summary>on_paint_v():一覧を描く(1桁cell_x_ii,1行cell_y_ii ﾋﾟｸｾﾙ、ｽｸﾛｰﾙはprogram_n.offset_x_i/offset_y_i、上へ出た行は描かない)</summary>
	public void on_paint_v(Graphics g_ni, int cell_x_ii, int cell_y_ii, z_l z_ni)
	{
		int y;

		using (StringFormat format_n = new StringFormat(StringFormatFlags.NoWrap))
			foreach (paint_l p in a)
			{
				// y is the line after vertical scroll. A piece whose line moved and now sits above
				// scroll_y_line_top is skipped, while unscrolled lines draw as they are. For x,
				// column 5 with x offset 0 and 8-pixel cells gives 32.
				y = p.line - z_ni.program_n.offset_y_i(p.line, p.column);
				if ("" == p.text_s || null == p.Brush_n || (y != p.line && y < z_ni.program_n.scroll_y_line_top))
					continue;
				g_ni.DrawString(p.text_s, p.Font_n, p.Brush_n,
					new RectangleF((p.column - 1 - z_ni.program_n.offset_x_i(p.line)) * cell_x_ii, (y - 1) * cell_y_ii,
						(0 < p.length ? p.length : z_ni.form_length(p.text_s)) * cell_x_ii, cell_y_ii), format_n);
			}
	}
}
