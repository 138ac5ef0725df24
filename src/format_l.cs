/*
 * Places a program's data items on screen when no form lines are given. format walks p.data_a from
 * index 1 and skips items marked 'N'. It creates a title entry in p.form_data_a for each item
 * whose edited title has width. Menu and "NOT" programs get one title and item per row, with items
 * aligned after the widest title. Other programs put titles in a header band and place items side
 * by side, wrapping at X_MAX. The row count then goes to list_v or not_v, which add the titles to
 * p.paint_list_n and set the height, scrolling and record counts. width_v widens the form as
 * columns grow.
 */
using System;

/// <summary>FORMAT_L:FORM行のないﾌﾟﾛｸﾞﾗﾑ(z_n.program_n)のDATA項目の配置</summary>
public static class format_l
{
	/// <summary>format():NOT,ﾒﾆｭｰは1行に見出しと1項目、OUTPUT,INPUTは見出し行の下に1件ずつ(X_MAXで折返し)</summary>
	public static void format(z_l z_ni)
	{
		program_l p = z_ni.program_n;
		bool list_b = 'M' != z_ni.program_c && "NOT" != p.program_s;
		// INPUT indents by 13 columns, OUTPUT by 2 when CONTROL_IX[C_0] is 1, and other programs
		// by 0. Columns are 1-based, so col starts at indent + 1.
		int indent = "INPUT" == p.program_s ? 13 : ("OUTPUT" == p.program_s && 1 == p.CONTROL_IX[p.C_0]) ? 2 : 0;
		int row = 0, col = indent + 1, title_max = 0, title_i;
		string title_s = "";
		data_l data_n, form_n;

		// The widest visible title, used only by the one-item-per-row layout.
		for (int i = 1; !list_b && i < p.data_a.Count; i++)
			if ('N' != ((data_l)p.data_a[i]).mark2_c)
				title_max = Math.Max(title_max, z_ni.form_length(((data_l)p.data_a[i]).title_s));
		for (int i = 1; i < p.data_a.Count; i++)
		{
			data_n = (data_l)p.data_a[i];
			if ('N' == data_n.mark2_c)
				continue;
			z_ni.edit_b(ref title_s, data_n.title_s);
			title_i = z_ni.form_length(title_s);
			// Each title becomes its own data_l so it carries the shared font and original colour.
			form_n = new data_l(z_ni);
			form_n.data_s = title_s;
			form_n.length0 = form_n.length1 = title_i;
			form_n.line = row;
			if (list_b)
			{
				// 見出しと項目の広い方を1桁空けて並べ、X_MAXを越えれば次の行へ
				if (0 == data_n.length0)
					data_n.length0 = data_n.length1 = Math.Max(1, z_ni.X_MAX - col + 1);
				// Wraps only when something already sits on this row. With X_MAX = 80, col = 71
				// and a width of 12, 71 + 12 - 1 = 82 > 80, so the item moves to the next row at
				// indent + 1.
				if (indent + 1 < col && z_ni.X_MAX < col + Math.Max(data_n.length0, title_i) - 1)
				{
					form_n.line = ++row;
					col = indent + 1;
				}
				form_n.column = col;
				data_n.column = col;
				// Advances by the wider of title and item, plus one blank column.
				col += Math.Max(data_n.length0, title_i) + 1;
				if (p.form_x_max < col - 1)
					width_v(p, z_ni, col - 1);
			}
			else
			{
				// 1桁目の見出しの後に項目、入らなければ項目は次の行の1桁目
				form_n.column = 1;
				// Items start two columns after the widest title, leaving one blank column. With
				// no titles they start at column 1.
				data_n.column = 0 == title_max ? 1 : title_max + 2;
				if (0 == data_n.length0)
					data_n.length0 = data_n.length1 = Math.Max(1, z_ni.X_MAX - data_n.column + 1);
				// An item too wide for the rest of the row moves to column 1 of the next row, and
				// its title stays alone on the current row.
				if (z_ni.X_MAX < data_n.column + data_n.length0 - 1)
				{
					row++;
					data_n.column = 1;
				}
			}
			data_n.line = row;
			if (0 < title_i)
				p.form_data_a.Add(form_n);
			if (!list_b)
				row++;
		}
		if (list_b)
			list_v(p, z_ni, row + 1);
		else
			not_v(p, z_ni, row);
	}

	/// <summary>list_v():見出しrows_ii行を上に、1件rows_ii行の明細を画面の高さまで(FORM0=の明細と同じ)</summary>
	private static void list_v(program_l p, z_l z_ni, int rows_ii)
	{
		int line_i;
		string s = "".PadRight(z_ni.X_MAX, '=');

		foreach (data_l data_n in p.data_a)
			data_n.line += rows_ii;
		((data_l)p.data_a[0]).line = rows_ii;
		p.sw_y_scroll = 2;
		p.sw_resize_b = true;
		p.y_largechange = 1;
		p.y_maximum = 0;
		p.form_occurs_start = p.line_offset = rows_ii;
		// line_start is 5, or click_set_bottom + 2 when click_set_bottom is at least 4.
		p.line_start = 4 > p.click_set_bottom ? 5 : p.click_set_bottom + 2;
		p.click_data_top = p.line_start - 1;
		// The available height comes from form_y_max when CONTROL_IX[C_HIGH] is set, otherwise
		// from the desktop height. Header lines are subtracted and the rest is divided by the
		// lines per record. For example, height 40, click_data_top 4 and rows_ii 2 give (40 - 4 -
		// 1 - 2) / 2 = 16 records. The count is then capped by a nonzero line_default and kept at
		// 1 or more.
		p.line_occurs = ((0 != p.CONTROL_IX[p.C_HIGH] ? p.form_y_max : z_ni.form_y_desktop) - p.click_data_top - 1 - p.form_occurs_start) / p.line_offset;
		if (0 != p.line_default && p.line_occurs > p.line_default)
			p.line_occurs = p.line_default;
		if (1 > p.line_occurs)
			p.line_occurs = 1;
		foreach (data_l form_n in p.form_data_a)
			p.paint_list_n.add_v(form_n.data_s, p.line_start + form_n.line, form_n.column, form_n.length0, form_n.font_s, form_n.Font_n, form_n.org_Brush_n, z_ni);
		p.paint_list_n.add_v(s, p.click_data_top, 1, z_ni.X_MAX, z_ni.font_s, z_ni.Font_n, z_ni.Brush_nx[z_ni.BACKCOLOR], z_ni);
		// The bottom separator goes just below the last record, and the form is one line taller
		// than that.
		line_i = p.line_start + p.line_occurs * p.line_offset + p.form_occurs_start;
		p.form_y_max = line_i + 1;
		p.click_data_bottom = line_i;
		p.paint_list_n.add_v(s, p.click_data_bottom, 1, z_ni.X_MAX, z_ni.font_s, z_ni.Font_n, z_ni.Brush_nx[z_ni.BACKCOLOR], z_ni);
		p.column_occurs = 1;
	}

	/// <summary>not_v():rows_ii行の1件の画面(FORM1=のNOTと同じ、高すぎればｽｸﾛｰﾙ)</summary>
	private static void not_v(program_l p, z_l z_ni, int rows_ii)
	{
		p.scroll_y_line_top = 4;
		foreach (data_l form_n in p.form_data_a)
			p.paint_list_n.add_v(form_n.data_s, p.line_offset + p.line_start - 1 + form_n.line, form_n.column, form_n.length0, form_n.font_s, form_n.Font_n, form_n.org_Brush_n, z_ni);
		p.line_max = p.line_start + rows_ii - 1;
		// Without a fixed height the form fits its content, but it is capped at the desktop height
		// with vertical scrolling when the content is taller than both. With a fixed height,
		// scrolling turns on only when the content exceeds it.
		if (0 == p.CONTROL_IX[p.C_HIGH])
		{
			p.sw_resize_b = true;
			if (p.line_max > p.form_y_max && p.line_max > z_ni.form_y_desktop)
			{
				p.form_y_max = z_ni.form_y_desktop;
				p.sw_y_scroll = 1;
			}
			else
				p.form_y_max = p.line_max;
		}
		else if (p.line_max > p.form_y_max)
			p.sw_y_scroll = 1;
		p.line_occurs = p.column_occurs = 1;
	}

	/// <summary>width_v():col_ii桁まで入る幅に(form_width_vと同じ)</summary>
	private static void width_v(program_l p, z_l z_ni, int col_ii)
	{
		// Without a fixed width the form grows to col_ii, up to the desktop width, and scrolls
		// beyond that. With a fixed width, horizontal scrolling is always switched on, and
		// form_right_max records col_ii.
		if (0 == p.CONTROL_IX[p.C_WIDTH])
		{
			p.sw_resize_b = true;
			if (z_ni.form_x_desktop >= col_ii)
			{
				p.form_x_max = col_ii;
				return;
			}
			p.form_x_max = z_ni.form_x_desktop;
		}
		p.sw_x_scroll = 1;
		p.form_right_max = col_ii;
	}
}
