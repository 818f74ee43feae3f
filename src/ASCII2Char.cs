/*
 * Builds character strings for logging and saving. Start logs the printable ASCII range, and
 * GetText gathers each distinct character from the listed text assets, in the order first seen,
 * and writes them to one file.
 */
using System.Collections.Generic;
using UnityEngine;

public class ASCII2Char : MonoBehaviour
{
    public List<TextAsset> textList;
    // Start is called before the first frame update
    void Start()
    {
        var str = string.Empty;
        // The loop runs from 1 to 255, but Chr returns empty outside 33 to 126, so only those 94
        // characters reach the string.
        for (int i = 1; i != 256; i++)
        {
            str += Chr(i);
        }
        Debug.Log(str);
    }
    [ContextMenu("GetText")]
    public void GetText()
    {
        HashSet<string> allTextHash = new HashSet<string>();
        var str = string.Empty;
        foreach(var textAsset in textList)
        {
            foreach(char c in textAsset.text)
            {
                // The set holds one-character strings, so a character that repeats within or
                // across assets is appended only the first time; for example, "abca" yields "abc".
                if(!allTextHash.Contains(c.ToString()))
                {
                    allTextHash.Add(c.ToString());
                    str += c;
                }
            }
        }
        Debug.Log(str);
        // The relative path resolves against the current working directory, and each run
        // overwrites the file.
        System.IO.File.WriteAllText("Assets/Editor/AllText.txt", str);//填入文件路径和你要写入文件的字符串
    }
    public static string Chr(int asciiCode)
    {
        // Codes 33 to 126 are the visible ASCII characters; space (32) and the control codes give
        // an empty string.
        if (asciiCode >= 33 && asciiCode <= 126)
        {
            //参数asciiCode级是刚刚我们获得的Ascll编码
            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            byte[] byteArray = new byte[] { (byte)asciiCode };
            //将一个byte类型按照ASCII方式进行编码
            string strCharacter=asciiEncoding.GetString(byteArray);
            //将ASCII对象编码的数据进行解码存储到strCharacter对象中
            Debug.Log(strCharacter);
            return strCharacter;
        }
        else
        {
            return string.Empty;
        }
    }
}
