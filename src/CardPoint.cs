/// <summary>
/// Pairs a card point value with a colour value.
/// </summary>
public class CardPoint
{
    public int Point;
    public int Color;

}
