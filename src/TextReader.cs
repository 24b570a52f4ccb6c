using UnityEngine;
using System;
using System.IO;
using System.Text;
public class TextReader : MonoBehaviour {

	/// <summary>
	/// Path under a Resources folder, without the file extension.
	/// </summary>
	private const string PASS_MESSAGE  = "MakeData/message";

	/// <summary>
	/// jsonファイルを読み込んで、stringに変換して返します
	/// </summary>
	/// <returns>The json string.</returns>
	/// <param name="pass">ファイル名</param>
	public static string GetJsonString(string pass){
		// A missing file gives an empty array, which still goes through the decoder.
		byte[] raw = Helper.LoadMasterDataAsByteArray(pass);//ファイルをbyte[]で所得
		BPE bpe = new BPE();
		byte[] decoded = bpe.decode(raw);
		string jsonString = System.Text.Encoding.UTF8.GetString(decoded);
		//bytesをUTF8の文字列に変換
		return jsonString;
	}
	/// <summary>
	/// messageを返します
	/// </summary>
	/// <returns>The message datas.</returns>
	public static MessageData GetMessageDatas(){
		string json = GetJsonString(PASS_MESSAGE);
		//jsonを形に当てはめる

		return JsonUtility.FromJson<MessageData>(json);
	}
	[Serializable]
	public class MessageLanguageData{
		public string language;	//言語
		public string message;	//メッセージ
	}
	[Serializable]
	public class MessageOneSet{
		public int msgType;				//メッセージタイプ
		public MessageLanguageData[] msgList;	//各言語
	}
	[Serializable]
	public class MessageData{
		/// <summary>
		/// Field names must match the JSON keys, since JsonUtility maps them by name.
		/// </summary>
		public MessageOneSet[] datas;	//メッセージタイプ
	}
}
