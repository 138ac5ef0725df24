using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>SC_L:主画面 (z_n.sc_n) と起動</summary>
public class sc_l : Form
{
	/// <summary>z_n:共通情報</summary>
	private z_l z_n;
	/// <summary>xbar_n:横ｽｸﾛｰﾙﾊﾞｰ ybar_n:縦ｽｸﾛｰﾙﾊﾞｰ</summary>
	public HScrollBar xbar_n = new HScrollBar();
	public VScrollBar ybar_n = new VScrollBar();

	public sc_l(z_l z_ni)
	{
		z_n = z_ni;
		z_n.sc_n = this;
		Text = System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath);
		xbar_n.Dock = DockStyle.Bottom;
		ybar_n.Dock = DockStyle.Right;
		Controls.Add(xbar_n);
		Controls.Add(ybar_n);
		BackColor = Color.White;
		ClientSize = new Size(640, 400);
	}

	/// <summary>Main():起動</summary>
	[STAThread]
	public static int Main(string[] arg_sxi)
	{
		if (version_l.version_b(System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath).ToUpper(), arg_sxi)) return 0;
		Application.Run(new sc_l(new z_l()));
		return 0;
	}
}
