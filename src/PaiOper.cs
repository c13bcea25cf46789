/// <summary>
/// One tile operation; it travels as a byte in 4_21 and as an int in 4_20.
/// </summary>
public enum PaiOper : byte
{
    OPER_NULL = 0,      // 摸牌
    OPER_CHUPAI,        // 出牌
    OPER_CHI_L,         // 吃(牌在左)
    OPER_CHI_M,         // 吃(牌在中)
    OPER_CHI_R,         // 吃(牌在右)
    OPER_PENG,          // 碰
    OPER_MGANG,         // 明杠
    OPER_BGANG,         // 补杠
    OPER_AGANG,         // 暗杠
    OPER_PIZI,          // 痞子杠
    OPER_LAIZIG,        // 赖子杠
    OPER_BUHUA,         // 补花
    OPER_TING,          // 听
    OPER_HU,            // 胡
    OPER_ZHAHU,         // 诈胡
    OPER_JIABEI,        // 加倍
    OPER_HAIDILAO,      // 海底捞
    OPER_GUO,           // 过
}
