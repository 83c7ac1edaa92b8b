using System.Xml.Serialization;
using System.Collections.Generic;

// A container to serialize and deserialize
[XmlRoot("stringresources")]
public class XMLLocalizedStringContainer
{
    // A string ID can have multiple translations
    [XmlArray("strings")]
    [XmlArrayItem("string")]
    public List<XMLLocalizedStringNode> xmlLocalizedStringNodes = new List<XMLLocalizedStringNode>();
}

// A string node to serialize and deserialize
public class XMLLocalizedStringNode
{
    // Id attribute
    [XmlAttribute("id")]
    public string id;

    public string en;
    public string sk;
    public string es;
    public string pt;
    public string it;
    public string de;
    public string fr;
    public string ru;
    public string chn;
    public string chns;
}
