/// <summary>
/// The tile prefab's animation clips, played by Majiang.PlayAni.
/// </summary>
public enum MjAni
{
    mjStandAni,
    mjStandAni1,
    mjStandBigAni,
    mjTurnOverAni,
    mjNextAni,
    mjMoveBeg,
    mjMoveEnd,
    mjDaopai,
}
