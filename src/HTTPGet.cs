/*
 * Sends a request whose fields are URL-encoded into a query string, always at high priority, and
 * Start always passes skipQueue as true. With a session cookie it sends a placeholder form body so
 * that it can attach a cookie header. On completion it keeps the response text and raises a typed
 * event after the base completion.
 */
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//http://answers.unity3d.com/questions/553382/how-can-i-download-a-file-using-wwwform-example.html
public class HTTPGet : Download
{

	public delegate void CompleteHandler(HTTPGet sender, string response);
	public event CompleteHandler OnHTTPGetCompleted;
	
	class Field
	{
		string key;
		string value;
		public Field( string key, string value )
		{
			this.key = key;
			this.value = value;
		}
		public string GetString( )
		{
			// Both key and value are percent-escaped, so a value of a b&c becomes a%20b%26c.
			return System.Uri.EscapeDataString(key)+"="+System.Uri.EscapeDataString(value);
		}
	}
	
	private List<Field> fields = new List<Field>();
	
	private string text;
	public string Text { get { return text; } }
	
	private string sessionCookie;
		
	public HTTPGet(string path) : base(path, PriorityType.High)
	{
	}
	
	public HTTPGet(string path, string sessionCookie) : base(path, PriorityType.High)
	{
		this.sessionCookie = sessionCookie;
	}
	
	public void AddField( string fieldName, string value)
	{
		fields.Add(new Field(fieldName, value));
	}
	
	public override void Start(bool skipQueue = false)
	{
		base.Start(true);	//AutoStart does not work with WWW.post calls, so we need to do this
	}
	
	protected override void BuildWWW()
	{
		// The query is built on url each time, so a new start sends the same request.
		string requestUrl = url + "?" + string.Join( "&", fields.Select(f => f.GetString()).ToArray() );
		
		if( string.IsNullOrEmpty(sessionCookie) )
		{
			www = new WWW(requestUrl);
		}
		else	//send the sessionCookie
		{
			//http://answers.unity3d.com/questions/702902/using-wwwform-with-a-session-cookie.html
			
			WWWForm form = new WWWForm();
			form.AddField( "0", "0");	//needed to activate form.data
			
			Hashtable headers = form.headers;
			headers["COOKIE"] = sessionCookie; 
			
			
			// Passing a body makes WWW send a POST, and that is how the cookie header is carried;
			// the form's single placeholder field is the body.
			byte[] rawData = form.data;
			
			www = new WWW(requestUrl, rawData, headers);
		}
	}
	
	protected override void DownloadCompleted()
	{
		 text = www.text;
		
		base.DownloadCompleted();
        
        if (OnHTTPGetCompleted != null)
            OnHTTPGetCompleted(this, text); 
		
	}
	
	public override void Dispose()
	{
		base.Dispose();
		// After Dispose the cookie is cleared, so a later rebuild sends no cookie header.
		sessionCookie = null;
	}
	
	public override void Destroy()
	{
		OnHTTPGetCompleted = null;
		text = null;
		
		base.Destroy();
	}
}
