using UnityEngine;

/// <summary>
/// Game settings: the game server's address (127.0.0.1 for runs and tests, which set the port)
/// and the game's name, id and advert picture places.
/// </summary>
public class GameConfig
{
    public static string ServerIP = "127.0.0.1";
    public static int ServerPort = 9100;
    public static int GameId = 1;
    public static string GameName = "Mahjong";
    public static string ImgDataPath = Application.persistentDataPath + "/img/";
    public static string URL_GameAdPic = "http://127.0.0.1/game/{0}/ad/{1}";   // {0} GameId，{1} 图片名
}
