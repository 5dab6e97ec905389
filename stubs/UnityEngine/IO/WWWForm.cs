// Stand-in for UnityEngine's WWWForm (the engine is not rebuilt): builds url-encoded or multipart POST bodies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;

namespace UnityEngine {
	public class WWWForm {
		class Part {
			public string name, fileName, mimeType, text;
			public byte[] contents;
			public Encoding encoding;
		}

		readonly List<Part> parts = new List<Part>();
		readonly string boundary = Guid.NewGuid().ToString("N");
		bool multipart;

		public void AddField(string fieldName, string value) {
			AddField(fieldName, value, Encoding.UTF8);
		}

		public void AddField(string fieldName, string value, Encoding e) {
			parts.Add(new Part { name = fieldName, text = value, encoding = e, contents = e.GetBytes(value ?? "") });
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) {
			multipart = true;
			parts.Add(new Part { name = fieldName, contents = contents, fileName = fileName ?? "file.dat", mimeType = mimeType ?? "application/octet-stream" });
		}

		public Hashtable headers {
			get {
				var h = new Hashtable();
				h["Content-Type"] = multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data {
			get {
				if (!multipart) {
					var sb = new StringBuilder();
					foreach (Part p in parts) {
						if (sb.Length > 0) sb.Append('&');
						sb.Append(HttpUtility.UrlEncode(p.name, p.encoding)).Append('=').Append(HttpUtility.UrlEncode(p.text ?? "", p.encoding));
					}
					return Encoding.ASCII.GetBytes(sb.ToString());
				}
				var ms = new MemoryStream();
				foreach (Part p in parts) {
					string head = "--" + boundary + "\r\n";
					if (p.fileName == null) head += "Content-Type: text/plain; charset=\"" + p.encoding.WebName + "\"\r\nContent-Disposition: form-data; name=\"" + p.name + "\"\r\n\r\n";
					else head += "Content-Type: " + p.mimeType + "\r\nContent-Disposition: form-data; name=\"" + p.name + "\"; filename=\"" + p.fileName + "\"\r\n\r\n";
					Write(ms, head);
					ms.Write(p.contents, 0, p.contents.Length);
					Write(ms, "\r\n");
				}
				Write(ms, "--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}

		static void Write(MemoryStream ms, string s) {
			byte[] b = Encoding.UTF8.GetBytes(s);
			ms.Write(b, 0, b.Length);
		}
	}
}
