using UnityEngine;
using System.IO;
using System.Xml;
using System.Text;

public class XmlDownload : Download
{

	public delegate void CompleteHandler(XmlDownload sender, XmlDocument doc);
	public event 	CompleteHandler OnXmlCompleted;
	
	private XmlDocument xml;
	public XmlDocument Xml { get { return xml; } }
	
	/// <summary>
	/// Is UTF8? If it is not and you have encoding problems (accented chars), use isUTF8 = false
	/// indicating that you want to create the memory stream directly from the byte array.
	/// </summary>
	private bool isUTF8;
	
	public XmlDownload (string path, bool isUTF8 = true, PriorityType priority = PriorityType.Normal) : base(path, priority)
	{
		this.isUTF8 = isUTF8;
	}
	
    protected override void DownloadCompleted()
    {
        xml = new XmlDocument();
        // With no resolver, the document will not fetch external DTDs or entities during Load.
        xml.XmlResolver = null;
		
		if(isUTF8)
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(www.text);
			xml.Load(new MemoryStream(bytes));
		}
        else 
			xml.Load(new MemoryStream(Bytes));
        
		base.DownloadCompleted();
        
        if (OnXmlCompleted != null)
            OnXmlCompleted(this, xml); 
    }
	
	public override void Destroy ()
	{
		OnXmlCompleted = null;
		xml = null;
		base.Destroy ();
	}
}
