/*
 * Hosts the main form, which draws the current program_l's paint list on a grid of character cells
 * sized from z_n.Font_n. Keys, left clicks and scroll-bar moves go to that program's main_v, and
 * the form then repaints. resize_v sizes the window and both bars from the program's form and
 * scroll fields. Once the form is shown, a background thread waits on z_n.socket_n and replays
 * each received SEND as an Enter on the UI thread. Main builds z_l and this form, then runs
 * start_b, and either shows the form or, for a time job, ends the programs with no window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>SC_L:主画面 (z_n.sc_n) と起動。z_n.Font_nの文字の桁,行の画面(z_n.program_nのpaint_list_nを描く)</summary>
public class sc_l : Form
{
	/// <summary>z_n:共通情報</summary>
	private z_l z_n;
	/// <summary>xbar_n:横ｽｸﾛｰﾙﾊﾞｰ ybar_n:縦ｽｸﾛｰﾙﾊﾞｰ</summary>
	public HScrollBar xbar_n = new HScrollBar();
	public VScrollBar ybar_n = new VScrollBar();
	/// <summary>cell_x,cell_y:1桁,1行のﾋﾟｸｾﾙ</summary>
	private int cell_x = 8, cell_y = 16;

	public sc_l(z_l z_ni)
	{
		z_n = z_ni;
		z_n.sc_n = this;
		Text = System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath);
		DoubleBuffered = true;
		KeyPreview = true;
		xbar_n.Dock = DockStyle.Bottom;
		ybar_n.Dock = DockStyle.Right;
		xbar_n.TabStop = ybar_n.TabStop = false;
		xbar_n.Visible = ybar_n.Visible = false;
		xbar_n.Scroll += xbar_scroll_v;
		ybar_n.Scroll += ybar_scroll_v;
		Controls.Add(xbar_n);
		Controls.Add(ybar_n);
		BackColor = Color.White;
		cell_v();
		ClientSize = new Size(z_n.X_MAX * cell_x, z_n.Y_MAX * cell_y);
	}

	/// <summary>cell_v():z_n.Font_nの1桁(半角),1行のﾋﾟｸｾﾙ</summary>
	private void cell_v()
	{
		if (null == z_n.Font_n)
			return;
		// Measuring 20 and 10 zeros and dividing the difference by 10 cancels the fixed margin
		// MeasureString adds. For example, widths 172 and 92 give 80 / 10 = 8 pixels, and Math.Max
		// keeps the result at least 1.
		using (Graphics g = CreateGraphics())
			cell_x = Math.Max(1, (int)Math.Ceiling((g.MeasureString("".PadRight(20, '0'), z_n.Font_n).Width - g.MeasureString("".PadRight(10, '0'), z_n.Font_n).Width) / 10));
		cell_y = Math.Max(1, z_n.Font_n.Height);
	}

	/// <summary>resize_v():画面をprogram_nのform_x_max x form_y_max 桁にしてｽｸﾛｰﾙﾊﾞｰを設定</summary>
	/// <remarks>横:Maximum form_right_max、1頁form_x_max+1(scroll_x_page_down_v)  縦:y_maximum,y_largechange(sw_y_scroll 1:画面 2:明細)</remarks>
	public void resize_v(int sw_ii)
	{
		program_l p = z_n.program_n;

		cell_v();
		xbar_n.Visible = 1 == p.sw_x_scroll;
		ybar_n.Visible = 0 != p.sw_y_scroll;
		xbar_n.Maximum = Math.Max(0, p.form_right_max);
		// A WinForms scroll bar only reaches Maximum - LargeChange + 1. With form_right_max 120
		// and form_x_max 80, LargeChange is 81 and the thumb stops at 40.
		xbar_n.LargeChange = p.form_x_max + 1;
		xbar_n.Value = Math.Min(p.scroll_x_offset, xbar_n.Maximum);
		ybar_n.Maximum = Math.Max(0, p.y_maximum);
		ybar_n.LargeChange = Math.Max(1, p.y_largechange);
		ybar_n.Value = Math.Min(p.scroll_y_offset, ybar_n.Maximum);
		ClientSize = new Size(p.form_x_max * cell_x + (0 != p.sw_y_scroll ? ybar_n.Width : 0), p.form_y_max * cell_y + (1 == p.sw_x_scroll ? xbar_n.Height : 0));
		Invalidate();
	}

	/// <summary>xbar_scroll_v():横ｽｸﾛｰﾙﾊﾞｰからscroll_x_*</summary>
	private void xbar_scroll_v(object sender, ScrollEventArgs e)
	{
		program_l p = z_n.program_n;

		if (null == p)
			return;
		switch (e.Type)
		{
		case ScrollEventType.SmallIncrement: p.scroll_x_line_down_v(); break;
		case ScrollEventType.SmallDecrement: p.scroll_x_line_up_v(); break;
		case ScrollEventType.LargeIncrement: p.scroll_x_page_down_v(); break;
		case ScrollEventType.LargeDecrement: p.scroll_x_page_up_v(); break;
		case ScrollEventType.ThumbPosition: p.scroll_x_v(e.NewValue); break;
		default: return;
		}
		// Writing the bar's current Value back keeps the control from applying its own computed
		// position after the program_l call.
		e.NewValue = xbar_n.Value;
		Invalidate();
	}

	/// <summary>ybar_scroll_v():縦ｽｸﾛｰﾙﾊﾞｰからscroll_y_*(2:_STARTを離す)、入力位置を置き直す</summary>
	private void ybar_scroll_v(object sender, ScrollEventArgs e)
	{
		program_l p = z_n.program_n;

		if (null == p)
			return;
		switch (e.Type)
		{
		case ScrollEventType.SmallIncrement: p.scroll_y_line_down_v(2); break;
		case ScrollEventType.SmallDecrement: p.scroll_y_line_up_v(2); break;
		case ScrollEventType.LargeIncrement: p.scroll_y_page_down_v(2); break;
		case ScrollEventType.LargeDecrement: p.scroll_y_page_up_v(2); break;
		case ScrollEventType.ThumbPosition: p.scroll_y_v(e.NewValue + 1, 2); break;
		default: return;
		}
		e.NewValue = ybar_n.Value;
		// Keys.None runs main_v with no key, so the program can place the input position again,
		// and the form is repainted.
		key_v(Keys.None, false);
	}

	/// <summary>OnPaint():paint_list_nと入力位置(下線)</summary>
	protected override void OnPaint(PaintEventArgs e)
	{
		program_l p = z_n.program_n;
		int x, y;

		base.OnPaint(e);
		if (null == p)
			return;
		p.paint_list_n.on_paint_v(e.Graphics, cell_x, cell_y, z_n);
		x = p.caret_column;
		y = p.caret_line;
		// The underline is drawn only for a positive line when now_kind_b and scroll_set_b both
		// return true, and scroll_set_b may change x and y. It fills the bottom two pixels of cell
		// (x, y): with 8x16 cells, x 3 and y 2 give a rectangle at 16,30 sized 8x2.
		if (0 < y && p.now_kind_b() && p.scroll_set_b(ref x, ref y))
			using (Brush b = new SolidBrush(ForeColor))
				e.Graphics.FillRectangle(b, (x - 1) * cell_x, y * cell_y - 2, cell_x, 2);
	}

	/// <summary>ProcessCmdKey():移動,編集のｷｰをmain_vへ</summary>
	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		switch (keyData & Keys.KeyCode)
		{
		// Returning true stops WinForms from using these keys for focus or dialog handling, so
		// only main_v acts on them.
		case Keys.Tab: case Keys.Enter: case Keys.Escape: case Keys.Back: case Keys.Delete:
		case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down:
		case Keys.Home: case Keys.End: case Keys.PageUp: case Keys.PageDown:
			key_v(keyData, false);
			return true;
		}
		return base.ProcessCmdKey(ref msg, keyData);
	}

	/// <summary>OnKeyPress():入力文字をmain_v((Keys)文字,true,0)へ</summary>
	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		// Control characters are skipped, and printable ones reach main_v as their code cast to
		// Keys with char_bi true.
		if (!char.IsControl(e.KeyChar))
			key_v((Keys)e.KeyChar, true);
		e.Handled = true;
		base.OnKeyPress(e);
	}

	/// <summary>OnMouseDown():ﾏｳｽの桁,行をprogram_nに入れてmain_v(Keys.LButton)</summary>
	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		if (null == z_n.program_n || MouseButtons.Left != e.Button)
			return;
		// Pixels map to 1-based cells. For example, X 20 with 8-pixel cells is column 20 / 8 + 1 =
		// 3.
		z_n.program_n.click_column = e.X / cell_x + 1;
		z_n.program_n.click_line = e.Y / cell_y + 1;
		key_v(Keys.LButton, false);
	}

	/// <summary>key_v():ｷｰをz_n.program_n.main_vへ、描き直す</summary>
	private void key_v(Keys key_ki, bool char_bi)
	{
		if (null != z_n.program_n)
			z_n.program_n.main_v(key_ki, char_bi, 0);
		Invalidate();
	}

	/// <summary>OnFormClosing():残るﾌﾟﾛｸﾞﾗﾑのEND区分(end_v)</summary>
	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		end_v();
		base.OnFormClosing(e);
	}

	/// <summary>end_v():残るﾌﾟﾛｸﾞﾗﾑのEND区分(end_b)</summary>
	private void end_v()
	{
		// The loop ends only when del_last_v leaves program_list_n or program_n null, and each
		// remaining program gets end_b before it is removed.
		while (null != z_n.program_list_n && null != z_n.program_n)
		{
			z_n.program_n.end_b();
			z_n.program_list_n.del_last_v();
		}
	}

	/// <summary>OnShown():ｻｰﾊﾞからのSENDを待ち始める(receive_v)</summary>
	protected override void OnShown(EventArgs e)
	{
		base.OnShown(e);
		// IsBackground lets the process exit when Application.Run returns, even while receive is
		// still waiting with no time limit.
		new System.Threading.Thread(receive_v) { IsBackground = true }.Start();
	}

	/// <summary>receive_v():SENDを受けるたび画面のｽﾚｯﾄﾞでz_n.receive_*に入れて今の項目でEnter(RECEIVE_BEEPは音)、ﾌﾟﾛｸﾞﾗﾑが変わって切られたら待ち直す、誤りで終り</summary>
	private void receive_v()
	{
		int rc;
		string[] x_sx;

		try
		{
			// rc 2 (a cancelled wait) waits again, 0 hands the fields to the UI thread, and 1 ends
			// the loop. Any exception, such as from Invoke once the form is gone, ends the thread
			// without a message.
			while (1 != (rc = z_n.socket_n.receive(z_n, out x_sx)))
				if (0 == rc)
					Invoke((MethodInvoker)delegate
					{
						z_n.socket_n.receive_set_v(z_n, x_sx);
						if (2 == z_n.sw_beep)
							z_n.beep_v();
						if (null != z_n.program_n && "PASSWORD" != z_n.program_n.now_kind_s)
							key_v(Keys.Enter, false);
					});
		}
		catch (Exception)
		{
		}
	}

	/// <summary>time_job_i():時間業務('T')は画面もLOGINもなし、start_bがBEGIN区分を実行した後END区分で終える(LOGINで止まればENDもなし) 0:正常 1:誤り(標準ｴﾗｰへ)</summary>
	private int time_job_i()
	{
		string s = z_n.SW_OFF == z_n.sw_err ? "" : (z_n.err_s + " " + z_n.err2_s).Trim();

		// A program still at PASSWORD replaces the message and is not ended, while otherwise every
		// remaining program is ended. The result is 0 only for an empty message.
		if (null != z_n.program_n && "PASSWORD" == z_n.program_n.now_kind_s)
			s = "TIME JOB " + z_n.job_s + " asks LOGIN (ZZZZZZ_SECURITY is not 'X')";
		else
			end_v();
		if ("" == s)
			return 0;
		Console.Error.WriteLine(s);
		return 1;
	}

	/// <summary>Main():起動</summary>
	[STAThread]
	public static int Main(string[] arg_sxi)
	{
		if (version_l.version_b(System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath).ToUpper(), arg_sxi)) return 0;
		z_l z_n = new z_l();
		sc_l sc_n = new sc_l(z_n);

		if (!z_n.start_b(arg_sxi))
		{
			// Time jobs, and runs where GATEWAY_INTERFACE marks a CGI environment, write the error
			// to standard error instead of showing a box.
			if ('T' == z_n.program_c || null != Environment.GetEnvironmentVariable("GATEWAY_INTERFACE"))
				Console.Error.WriteLine(z_n.err_s);
			else
				MessageBox.Show(z_n.err_s, sc_n.Text);
			return 1;
		}
		if ('T' == z_n.program_c)
			return sc_n.time_job_i();
		Application.Run(sc_n);
		return 0;
	}
}
