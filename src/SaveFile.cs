/*
 * Writes a small settings file and reads it back, driven by the isSave and isLoad inspector flags
 * that Update services once and then clears. SaveXML builds a GameSettings root with key_bool,
 * key_float and key_int, each value stored in a value attribute. It then adds each saveArray
 * vector under KeysArray and an Info element with the engine version, company and product names,
 * at Application.dataPath/fileName.xml. LoadXML scans the same file and parses the scalars into
 * the load fields.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;


public class SaveFile : MonoBehaviour {	
	[Header ("Load")]
    public float     loadFloat;
	public int       loadInt;
	public bool      loadBool;
	
	public bool      isSave;
	public bool      isLoad;

	[Header ("Save")]
	public float saveFloat = 0.25f;
	public int saveInt = 7;
	public bool saveBool = true;

	public List<Vector3> saveArray      = new List<Vector3>();
	public List<Vector3> loadArray      = new List<Vector3>();

	[Header("Test")]
	public string             fileName  = "SaveData";
    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(isSave){
			SaveXML();
			isSave = false;
		}
		if(isLoad){
			LoadXML();
			isLoad = false;
		}
    }

	void SaveXML(){
			XmlDocument xmlDocument = new XmlDocument();
			XmlNode root            = xmlDocument.CreateElement ("GameSettings");

			xmlDocument.AppendChild(root);
			XmlElement new_key;
			new_key       = xmlDocument.CreateElement("key_bool");
			new_key.SetAttribute("value", saveBool.ToString());
			root.AppendChild(new_key);
			new_key       = xmlDocument.CreateElement("key_float");
			new_key.SetAttribute("value", saveFloat.ToString());
			root.AppendChild(new_key);
			new_key       = xmlDocument.CreateElement("key_int");
			new_key.SetAttribute("value", saveInt.ToString());
			root.AppendChild(new_key);

			XmlNode Keys  = xmlDocument.CreateElement ("KeysArray");
			for (int i = 0; i < saveArray.Count; i++ ){
			new_key       = xmlDocument.CreateElement("key");
			new_key.SetAttribute("value", saveArray[i].ToString());
			Keys.AppendChild(new_key);
			}
			root.AppendChild(Keys);

			
			XmlNode Info = xmlDocument.CreateElement("Info"); 
			XmlAttribute NameAttr = xmlDocument.CreateAttribute("Unity"); 
			NameAttr.Value = UnityEngine.Application.unityVersion; 
			Info.Attributes.Append(NameAttr); 
			Info.InnerText = "Company Name: " + Application.companyName + " :: Product Name: " + Application.productName; 
			root.AppendChild(Info);


			// Overwrites any existing file of that name.
			xmlDocument.Save(Application.dataPath +"/" + fileName + ".xml");
    }

	void LoadXML(){
		try {
			List<string> tmpLoadArray = new List<string>();

			XmlTextReader Reader = new XmlTextReader(Application.dataPath +"/" + fileName + ".xml");
			// With no resolver, external references in the file are not fetched while reading.
			Reader.XmlResolver = null;

			while (Reader.Read()){

				if (Reader.IsStartElement("key_int")){
					int tmpInt;
					// TryParse leaves loadInt unchanged when the attribute is missing or not a
					// number; the float and bool keys behave the same way.
					if (int.TryParse(Reader.GetAttribute("value"), out tmpInt)) loadInt   = tmpInt;
				}
				if (Reader.IsStartElement("key_float")){
					float tmpFloat;
					if (float.TryParse(Reader.GetAttribute("value"), out tmpFloat)) loadFloat   = tmpFloat;
				}
				if (Reader.IsStartElement("key_bool")){
					bool tmpBool;
					if (bool.TryParse(Reader.GetAttribute("value"), out tmpBool)) loadBool  = tmpBool;
				}
				if(Reader.IsStartElement("KeysArray")){
					// Reads forward to every later key element in the whole document, so anything
					// after KeysArray is consumed here; SaveXML writes the scalar keys first,
					// which keeps them readable. The values stay strings and are only logged.
					while(Reader.ReadToFollowing("key")){
						tmpLoadArray.Add(Reader.GetAttribute("value"));
						Debug.LogError("tmp = " +  tmpLoadArray[tmpLoadArray.Count - 1]); 
					}
				}
			}
			Reader.Close();
		}
		catch (System.Exception){
			Debug.Log("Ошибка чтения файла!");
		}
	}
}
