/*
 * Carries a question-answer event's results as a table of named strings that can be flattened into
 * one line of text. The event constructor stores each set field under a fixed key, with nodes as
 * XML and exceptions as short type names. ToString writes key:Base64 pairs joined by semicolons,
 * FromString splits them back, and RetrieveQAEvent rebuilds an event from the table.
 */
using System;
using System.Text;
using System.Collections;
using Semantics.Base;
using Telvenex.Mind;

/// <summary>
/// 基于二进制传输的远程调用技术（较为节省带宽）
/// </summary>
[Serializable] //申明为可序列化的类型
public class RemoteQAParameter
{
	/// <summary>
	/// Holds every parameter under the fixed key names used below; values are strings, so a key
	/// that was never set reads back as null.
	/// </summary>
	Hashtable ParamHashs = new Hashtable();
	public RemoteQAParameter()
	{
	}
	public RemoteQAParameter(Pyramid.Brain.QuestionAnswer.QAEventArgs qa)
	{
		string xmlnode;
		if(qa.QNode!=null)
		{
			xmlnode = null; 
			xmlnode = (new XmlSemanticNode(qa.QNode)).ToXml();
			this["QNODE"] = xmlnode;
		}
		if(qa.AmbiguityNode!=null)
		{
			xmlnode = null; 
			xmlnode = (new XmlSemanticNode(qa.AmbiguityNode)).ToXml();
			this["AmbiguityNode"] = xmlnode;
		}
		this["SUCCESS"] = qa.Success.ToString();

		// A QId of -1 is left out, so RetrieveQAEvent finds no QID key and leaves QId at the new
		// event's default.
		if(qa.QId!=-1)
		this["QID"] = qa.QId.ToString();

		if(qa.Answer!=null)
		this["ANSWER"] = qa.Answer;

		// Only the short type name is kept: "NS.Outer+Inner" loses "NS." at the last dot, then
		// "Outer+" at the last plus, leaving "Inner". Hint is stored only when there is an
		// exception.
		if(qa.Exception!=null)
		{
			string exceptionname = qa.Exception.GetType().ToString();
			int lastdotIndex = exceptionname.LastIndexOf('.');
			if(lastdotIndex!=-1)
				exceptionname = exceptionname.Substring(lastdotIndex+1,exceptionname.Length-lastdotIndex-1);
			lastdotIndex = exceptionname.LastIndexOf('+');
			if(lastdotIndex!=-1)
				exceptionname = exceptionname.Substring(lastdotIndex+1,exceptionname.Length-lastdotIndex-1);
			this["EXCEPTION"] = exceptionname;
			if(qa.Hint!=null)this["HINT"] = qa.Hint;
		}
		this["TOTALSCORE"] = qa.TotalScore;
	}
	public Pyramid.Brain.QuestionAnswer.QAEventArgs RetrieveQAEvent()
	{
		Pyramid.Brain.QuestionAnswer.QAEventArgs qa = new Pyramid.Brain.QuestionAnswer.QAEventArgs();
		qa.Success = Convert.ToBoolean(this["SUCCESS"]);
		if(this["QID"]!=null)qa.QId = Convert.ToInt32(this["QID"]);
		if(this["AmbiguityNode"]!=null)qa.AmbiguityNode = XmlSemanticNode.FromXml(this["AmbiguityNode"]); 
		if(this["QNODE"]!=null)qa.QNode= XmlSemanticNode.FromXml(this["QNODE"]); 
		qa.Answer = this["ANSWER"]; 
		qa.ExceptionType = this["EXCEPTION"];
		qa.Hint = this["HINT"];
		qa.TotalScore= this["TOTALSCORE"];
		return qa;
	}

	public string this[string key]
	{
		get
		{
			return (string)ParamHashs[key];
		}
		set
		{
			ParamHashs[key] = value;
		}
	}
	//序列化对象的数据
	public override string ToString()
	{
		// Base64 output uses only letters, digits, +, / and =, so an encoded value can never
		// contain the ; or : that FromString splits on.
		IDictionaryEnumerator enu = ParamHashs.GetEnumerator();
		string s="";
		while(enu.MoveNext())
		{
			//添加分隔符
			if(s.Length>0)
				s+=";";

			//存储两项参数，采用“参数名:参数值”的格式
			s=s               //存储参数名
				+enu.Key+ ":"
				+Convert.ToBase64String(Encoding.Unicode.GetBytes(enu.Value.ToString()));  //存储参数值
		}
		return s;		
	}

	//反序列化该对象的数据
	public static RemoteQAParameter FromString(string s)
	{
		//按参数之间的分隔符分解参数
		char[] parameterSeparator = new char[]{';'};
		string[] paramterArray = s.Split(parameterSeparator);

		//按参数名和参数值之间的分隔符分解单个参数
		char[] nameValueSeparator = new char[]{':'};
		RemoteQAParameter rbfp=new RemoteQAParameter();
		for(int i=0;i<paramterArray.Length;i++)
		{
			string[] nameValueArray = paramterArray[i].Split(nameValueSeparator);
			rbfp[nameValueArray[0]]=Encoding.Unicode.GetString(Convert.FromBase64String(nameValueArray[1]));
		}
		return rbfp;
	}

}
