/*
 * Init loads the game/gameString text asset and deserializes its XML into static cnString.
 */
using System.Xml.Serialization;
using UnityEngine;


public class GameString
{
    public static CNString cnString;
    public static void Init()
    {
        TextAsset gametex = HallResHelper.LoadTexgAsset("game/gameString");
        cnString = XMlDesSer.XmlDeserialize<CNString>(gametex.text);
    }
}
