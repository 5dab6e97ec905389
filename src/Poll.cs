using System.Collections.Generic;
using System;
using System.Xml.Serialization;

[Serializable()]
[XmlRoot("poll")]
public class Poll {
	
	// the first question, answered once
	[XmlElement("ageQuestion")]
	public PollQuestion AgeQuestion {
		get;
		set;
	}
	
	// the rating questions
	[XmlArray("questions")]
	[XmlArrayItem("question")]
	public List<PollQuestion> Questions {
		get;
		set;
	}
}
