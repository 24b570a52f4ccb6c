/*
 * Static utilities shared across scenes: loading TextAsset resources as raw or BPE-decoded bytes,
 * finding a sprite by name, lowercase hex MD5 hashing, logging a type's field tree, moving a
 * RectTransform's anchors to show or hide UI, destroying tagged objects and building a fixed
 * maintenance JSON. The string properties return fixed key and file names.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using System.Security.Cryptography;
using System.Text;

public class Helper {
	public static MD5 md5;
	public static float DEFAULT_DIALOG_POSX = 64f;

	public static string filename {
		get { return "p.bytes"; }
	}
	public static string tagUsername {
		get { return "u4c4b06b"; }
	}
	public static string tagPassword {
		get { return "pf4dcc3b"; }
	}
	public static string tagNickname {
		get { return "nickname"; }
	}
	public static string tagHandover {
		get { return "handover"; }
	}
	public static string tagTutorial {
		get { return "tutorial"; }
	}
	public static string tagVideoAdHistory {
		get { return "videoad"; }
	}
	public static string tagResourceVersion {
		get { return "resourceVersion"; }
	}
	public static string tagFishingResultSaving {
		get { return "fishingResultSaving"; }
	}
	public static string optSavePass {
		get { return "SAVE_PASSWORD_PLACEHOLDER"; }
	}

	/// <summary>
	/// A missing resource gives an empty array, not null, so the BPE path below always receives an
	/// array.
	/// </summary>
	public static byte[] LoadMasterDataAsByteArray(string name) {
		TextAsset txt = Resources.Load<TextAsset>(name);
		if (txt != null) {
			return txt.bytes;
		}

		return new byte[0];
	}

	public static byte[] LoadCompressedMasterDataAsByteArray(string name) {
		BPE bpe = new BPE();
		return bpe.decode(LoadMasterDataAsByteArray(name));
	}

	/// <summary>
	/// Linear search that returns the first sprite with exactly this name; a null sheet or no match
	/// gives null.
	/// </summary>
	public static Sprite LookupSpriteByName(Sprite[] spriteSheet, string name) {
		if (spriteSheet != null) {
			foreach (Sprite entry in spriteSheet) {
				if (name.Equals(entry.name)) {
					return entry;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// PHP言語側のmd5関数と同じ結果になるように実装しています。（小文字）
	/// </summary>
	/// <param name="str">ハッシュ化を行うテキストです。</param>
	/// <returns>32文字の16進数文字列です。</returns>
	public static string HashString(string str){
		// The MD5 instance is made on first use and kept in the shared static field; each of its
		// 16 hash bytes becomes two lowercase hex digits.
		md5 = md5 ?? MD5.Create();
		byte[] hashBytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(str));

		StringBuilder stringBuilder = new StringBuilder();
		foreach (byte hashByte in hashBytes) {
			stringBuilder.Append(hashByte.ToString("x2"));
		}

		return stringBuilder.ToString();
	}

	// A class already open on the path is not entered again, so a type that holds itself ends.
	public static void WriteFields(Type type, int indent, System.Collections.Generic.List<Type> path = null){
		path = path ?? new System.Collections.Generic.List<Type>();
		path.Add(type);
		foreach (System.Reflection.FieldInfo fi in type.GetFields(
			System.Reflection.BindingFlags.NonPublic |
			System.Reflection.BindingFlags.Instance |
			System.Reflection.BindingFlags.Public)){
			Debug.Log(string.Empty + new string('\t',indent) + 
				":" + fi.FieldType.Name + "  " + fi.Name);
			if(fi.FieldType.IsClass && !path.Contains(fi.FieldType)){
				WriteFields(fi.FieldType,indent+1,path);
			}
		}
		// The type is pushed before its fields are walked and popped after, so only the current
		// chain is checked; a class with two fields of the same class type still lists that
		// class's fields under both.
		path.RemoveAt(path.Count - 1);
	}

	public static void ShowContent(GameObject go){
		RectTransform rt = go.GetComponent<RectTransform>();
		rt.anchorMin = new Vector2(0,0);
		rt.anchorMax = new Vector2(1,1);
	}
	public static void HideContent(GameObject go){
		RectTransform rt = go.GetComponent<RectTransform>();
		// Anchors from 1 to 2 put the rect one parent height above the parent, out of view.
		rt.anchorMin = new Vector2(0, 1);
		rt.anchorMax = new Vector2(1, 2);
	}
	public static void HideInGameTarget(GameObject go){
		RectTransform rt = go.GetComponent<RectTransform>();
		// Anchors spanning x 1 to 2 at y 0.5 put it just past the parent's right edge, vertically
		// centered.
		rt.anchorMin = new Vector2(1, 0.5f);
		rt.anchorMax = new Vector2(2, 0.5f);
	}

	public static void RemovePreviousItems(string tag){
		GameObject[] prev = GameObject.FindGameObjectsWithTag(tag);
		foreach(GameObject obj in prev){
			if (obj.activeSelf){
				UnityEngine.Object.Destroy(obj);
			}
		}
	}
	public static string GetMaintenanceMessageAsJsonText(){
		var m = new MaintenanceMessage();
		m.code = 901;
		m.message = "サーバーとの接続が確認できませんでした";

		return JsonUtility.ToJson(m);
	}

	[Serializable]
	private class MaintenanceMessage {
		public int code;
		public string message;
	}
}
