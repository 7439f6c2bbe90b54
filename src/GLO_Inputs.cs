/*
 * Maps action names to keys. SetUpKeys must run before GetKeyCode, and GameManager.Start calls it.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GLO_Inputs
{
    public static Dictionary<string, KeyCode> InputDictionary;
    public static void SetUpKeys()
    {
        Dictionary<string, KeyCode> tempDic = new Dictionary<string, KeyCode>();

        tempDic.Add("Interact", KeyCode.E);
        tempDic.Add("Escape", KeyCode.Escape);
        

        InputDictionary = tempDic;
    }
    public static KeyCode GetKeyCode(string key)
    {
        KeyCode keyCode;
        // An unknown name leaves keyCode at its default, KeyCode.None.
        InputDictionary.TryGetValue(key, out keyCode);
        return keyCode;
    }
}
