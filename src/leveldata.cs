/// <summary>
/// One level's row: background, type, tile and award ids, three award box values, three star values
/// and three point and colour pairs.
/// </summary>
public class leveldata
{
    public int id;
    public string bg;
    public int level_Type;
    public int level_Tile;
    public int level_Award;
    public int Award_BOX_S;
    public int Award_BOX_M;
    public int Award_BOX_L;
    public int Star01;
    public int Star02;
    public int Star03;
    public int point_1;
    public int color_1;
    public int point_2;
    public int color_2;
    public int point_3;
    public int color_3;
}
