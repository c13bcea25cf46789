/// <summary>
/// Desk states kept in DeskData.CurrGameState.
/// </summary>
public enum DeskOper
{
    DESK_WAITZG = 1,    // 等待
}
