/// <summary>
/// Tile tints set through PaiArr.ChangeColor.
/// </summary>
public enum MjColor
{
    normal,
    active,
    select,
    unclick,
}
