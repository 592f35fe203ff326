/*
 * Deserializes a Level from XML, either from a given TextAsset or from the Resources asset picked
 * by level id.
 */
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using UnityEngine;

namespace AssemblyCSharp
{
    public class LevelLoader
    {
        public static Level LoadLevel(TextAsset xmlFile)
        {
            StringReader reader = new StringReader(xmlFile.text);
            XmlReader xmlReader = XmlReader.Create(reader);
            XmlSerializer serializer = new XmlSerializer(typeof(Level));
            return (Level)serializer.Deserialize(xmlReader);
        }
        public static Level LoadLevel(int id)
        {
            // For id 3 this loads the resource path LevelWaves/Level3.
            TextAsset textAsset = (TextAsset)Resources.Load(
                string.Format("LevelWaves/Level{0}", id), typeof(TextAsset));
            return LoadLevel(textAsset);
        }
    }
}
