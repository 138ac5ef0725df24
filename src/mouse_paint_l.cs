/// <summary>MOUSE_PAINT_L:ﾏｳｽで描く状態(z_n.mouse_paint_n、ﾌﾟﾛｸﾞﾗﾑが変われば null)</summary>
public class mouse_paint_l
{
}
