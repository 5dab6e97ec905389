using System.Collections.Generic;
using System;
using System.Xml.Serialization;

[Serializable()]
[XmlTypeAttribute("question")]
public class PollQuestion {
	
	// the question if
	[XmlElement("id")]
	public string Id {
		get;
		set;
	}
	
	// the question text
	[XmlElement("text")]
	public I18nString Text {
		get;
		set;
	}
	
	// the possible answers
	[XmlArray("answers")]
	[XmlArrayItem("text")]
	public List<I18nString> AnswerTexts {
		get;
		set;
	}
	
	// the total points for this question
	[XmlIgnore()]
	public int points = 2;
	
}
