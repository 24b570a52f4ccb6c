/*
 * Looks up localized UI text by message ID in the decoded message data, using the device language
 * with English as fallback.
 */
using UnityEngine;
using System;

public class LanguageManager : MonoBehaviour
{
	public enum MESSAGE_ID{
		Tutorial_1,
		Tutorial_2,
		RemoveADS,
		Restore,
		Review,
		SNSShare,
		FBFirstConnect,
		NameRegistConfirm,
		ConnectError,
		TimeOutError,
		NotSupportEveryplay,
		TermNotice,
		Policy,
		Accept,
		Decline,
	}

	/// <summary>
	/// The data is parsed on every call. An entry matches when msgType equals the enum's integer,
	/// so the data must follow enum order (Tutorial_1 is 0). A French device with only Japanese and
	/// English gets English; with neither, scanning goes on and empty is returned.
	/// </summary>
	public static string GetMessage(MESSAGE_ID msgId){
		TextReader.MessageData datas = TextReader.GetMessageDatas();
		string language = GetLanguage();
		for (int i = 0; i < datas.datas.Length ; i++){
			if ( datas.datas[i].msgType == (int)msgId ){
				for (int j = 0 ; j < datas.datas[i].msgList.Length ; j++){
					if ( datas.datas[i].msgList[j].language.CompareTo(language) == 0 ){
						return datas.datas[i].msgList[j].message;
					}
				}
				print ("language not found");
				for (int j = 0 ; j < datas.datas[i].msgList.Length ; j++){
					if ( datas.datas[i].msgList[j].language == "English" ){
						return datas.datas[i].msgList[j].message;
					}
				}
			}
		}
		print ("messageID not found");
		return string.Empty;
	}

	public static string GetLanguage(){
		string language = Application.systemLanguage.ToString();
		return language;
	}
}
