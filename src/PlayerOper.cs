using System.Collections.Generic;

/// <summary>
/// One operation the local player may choose: the operation, its tile, and for a ting each
/// discard with the tiles it then waits on.
/// </summary>
public class PlayerOper
{
    public PaiOper Oper;
    public byte Pai;
    public Dictionary<byte, List<byte>> tingPaiDic = new Dictionary<byte, List<byte>>();
}
