/*
 * Loads an XML string table from the assigned English text asset once and returns entries by tag
 * or as a random tip. The object survives scene loads, so later scenes can reuse the parsed
 * document.
 */
using UnityEngine;
using System.Xml;

public class Language : MonoBehaviour
{
    private XmlDocument doc;
    private XmlNodeList nodeList;
    private XmlNode node;
    private string language;
    public TextAsset english;

    void Awake()
    {
        DontDestroyOnLoad(this);
        doc = new XmlDocument();
        doc.LoadXml(english.text);
    }

    public string getFromTag(string tag)
    {
        string result = string.Empty;

        if (doc == null)
        {
            Debug.Log("Doc==NULL");
        }
        node = doc.SelectSingleNode("/Language/"+tag);
        result = node.InnerText;

        return result;
    }

    public string getRandomTip()
    {
        System.Random random = new System.Random();
        string result = "-";
        nodeList = doc.SelectNodes("/Language/tips/tip");
        int numNodes= nodeList.Count;
        // The upper bound of Next is exclusive, so the index falls in 0 to Count-1.
        int nodeNum = random.Next(0, numNodes);
        result = nodeList[nodeNum].InnerText;
        return result;
    }
}
