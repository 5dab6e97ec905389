/*
 * Posts a WWWForm built from text and binary fields, always at high priority, and Start forces
 * skipQueue to true. When a session cookie is given, the form's headers and body are taken and
 * sent with a COOKIE header added. On completion it keeps the response text and raises a typed
 * event after the base completion.
 */
using System.Collections;
using System.Text;
using UnityEngine;

//http://answers.unity3d.com/questions/553382/how-can-i-download-a-file-using-wwwform-example.html
public class HTTPPost : Download
{

	public delegate void CompleteHandler(HTTPPost sender, string response);
	public event CompleteHandler OnHTTPPostCompleted;

	
	private string text;
	public string Text { get { return text; } }
	
	
	private WWWForm form = new WWWForm();
	private string sessionCookie;
		
	public HTTPPost(string path) : base(path, PriorityType.High)
	{
	}
	
	public HTTPPost(string path, string sessionCookie) : base(path, PriorityType.High)
	{
		this.sessionCookie = sessionCookie;
	}
	
	public void AddField( string fieldName, string value)
	{
		form.AddField(fieldName, value );
	}
	
	public void AddField( string fieldName, string value, Encoding e)
	{
		form.AddField(fieldName, value, e );
	}
	
	public void AddBinaryData( string fieldName, byte[] contents, string fileName = null, string mimeType = null)
	{
		form.AddBinaryData(fieldName, contents, fileName, mimeType );
	}
	
	public override void Start(bool skipQueue = false)
	{
		base.Start(true);	//AutoStart does not work with WWW.post calls, so we need to do this
	}
	
	protected override void BuildWWW()
	{
		// All fields must be added before the WWW is built, since the form body is read only at
		// that point.
		if( string.IsNullOrEmpty(sessionCookie) )
		{
			www = new WWW(url, form);
		}
		else	//send the sessionCookie
		{
			Hashtable headers = form.headers;
			headers["COOKIE"] = sessionCookie; 
			
			
			//http://answers.unity3d.com/questions/411604/wwwform-dataheaders-cookie-key-unchanging.html
			byte[] rawData = form.data;
			
			www = new WWW(url, rawData, headers);
		}
	}
	
	protected override void DownloadCompleted()
	{
		// Text is captured before the base completion runs, so it is already set when base
		// listeners fire.
		text = www.text;
		
		base.DownloadCompleted();
        
        if (OnHTTPPostCompleted != null)
            OnHTTPPostCompleted(this, text); 
		
	}
	
	public override void Dispose()
	{
		base.Dispose();
		form = null;
		sessionCookie = null;
	}
	
	public override void Destroy()
	{
		OnHTTPPostCompleted = null;
		text = null;
		
		base.Destroy();
	}
}
