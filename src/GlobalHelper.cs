/*
 * Static helpers shared across scenes: a scene loader wrapped in a screen fade, random and
 * rounding wrappers, comma-separated text encoding for int, string and DateTime arrays,
 * score-threshold lookups into GameSetting tables for swing speed and colors, angle wrapping, and
 * background sprite loading into GlobalData. None of the methods keeps state of its own. The
 * threshold lookups scan GameSetting's score lists in order and stop at the first threshold above
 * the score.
 */
using UnityEngine;
using System;
using System.Linq;
//自作メソッド集を書くテンプレート
public class GlobalHelper : MonoBehaviour {

	//sceneの読み込み
	public static void LoadScene(GlobalData.GD_SCENE_NUMBER num){
		Debug.Log("Start fade in - scene: " + ((int)num));
        // Loads the scene by build index only after the fade-in reports completion, then starts
        // the fade-out. A false result logs an error and loads nothing.
        SingletonMono<ScreenFader>.Instance.FadeInScene((complete) =>
        {
            if (complete)
            {
                Debug.Log("Fade in done");
                UnityEngine.SceneManagement.SceneManager.LoadScene((int)num);
                Debug.Log("Start fade out");
                SingletonMono<ScreenFader>.Instance.FadeOutScene((ok) =>
                {
                    Debug.Log("Load scene done!");
                });
            }
            else
            {
                Debug.LogError("Image null");
            }
        });                
	}


	//時間計算
	public static DateTime GetNowTimeDateTime(){
		return DateTime.Now;
	}

	//乱数 0〜num num含まない
	public static int GetRandom(int num){		
		// Integer Range excludes the upper bound, so GetRandom(3) yields 0, 1 or 2.
		return UnityEngine.Random.Range(0,num);
	}

	//for(int i=0; i < 数字 ; i++){} の数字を生成するための関数
	public static int ChangeRoundToInt(float fnum){
		return Mathf.RoundToInt(fnum);
	}

	/// <summary>
	/// Rounds to two decimals: 3.14159 becomes 314.159, rounds to 314, then 3.14.
	/// </summary>
	public static float RoundToFloatString(float num){
		float tmp = Mathf.RoundToInt(num * 100);
		tmp /= 100;
		return tmp;
	}

	//文字列置き換え ここいじれば動的置換パターンの文字をn個まで置き換えられる
	public static string ReplaceString(string str,string[] arr){
		string tmp = str;
		string[] replaceStr = {"<A>","<B>","<C>","<D>","<E>","<F>"};
		for(int i = 0; i < arr.Length;i++){
			tmp = tmp.Replace(replaceStr[i],arr[i]);
		}
		return tmp;
	}

	//日付文署出力
	public static string EncodeDateString (DateTime tim){return tim.ToBinary().ToString();}
	public static DateTime DecodeDateString(string bin){return DateTime.FromBinary(Convert.ToInt64(bin));}

	//配列変換処理
	public static string ArrayIntToString(int[] arr){
		// Joins with commas and no trailing separator: {1,2,3} becomes "1,2,3", and an empty array
		// gives the empty string.
		string val = string.Empty;
		for(int i = 0; i < arr.Length;i ++){
			if(i > 0){val += ",";}
			val += arr[i].ToString();
		}
		return val;
	}
	public static int[] StringToArrayInt(string str){
		string[] array = StringToArrayString(str);
		// Each element must parse as an int.
		int[] value = array.Select(s => int.Parse(s)).ToArray();
		return value;
	}
	public static string ArrayStringToString(string[] arr){
		string val = string.Empty;
		for(int i = 0; i < arr.Length;i ++){
			if(i > 0){val += ",";}
			val += arr[i];
		}
		return val;
	}
	public static string[] StringToArrayString(string str){
		string[] val = str.Split(',');
		return val;
	}

	/// <summary>
	/// A zero-tick DateTime is written as "0" rather than encoded, and StringToArrayDate turns "0"
	/// back into DateTime(0).
	/// </summary>
	public static string ArrayDateToString(DateTime[] arr){
		string val = string.Empty;
		DateTime nullTim = new DateTime (0);
		for(int i = 0; i < arr.Length;i ++){
			if(i > 0){val += ",";}
			if(arr[i] == nullTim){
				val += "0";
			}else{
				val += EncodeDateString(arr[i]);
			}

		}
		return val;
	}

	public static DateTime[] StringToArrayDate(string str){

		string[] array = str.Split(',');
		DateTime[] value = new DateTime[array.Length];

		for(int i = 0; i < array.Length; i++){
			if(array[i].Equals("0")){
				value[i] = new DateTime(0);
			}else{
				value[i] = DecodeDateString(array[i]);
			}
		}

		return value;
	}

	public static int FloorFloatToInt(float f){
		return Mathf.FloorToInt(f);
	}

    /// <summary>
    /// Keeps the index of the last threshold the score reaches and stops at the first one above it.
    /// With thresholds 0, 10, 20 and a score of 15, ret is 1. The index is clamped to the last
    /// speed entry.
    /// </summary>
    public static int GetNowSpeed(int num){
        int ret = 0;
        int [] scoreList = GameSetting.DIFFICULTY_SCORE_SPEED;
        for(int i = 0; i < scoreList.Length; i++){
            if(num >= scoreList[i]){
                ret = i;
            }else{
                break;
            }
        }

        int[] swingSpeed = GameSetting.SWING_SPEED;

        if(ret >= swingSpeed.Length){
            ret = swingSpeed.Length - 1;
        }
        return swingSpeed[ret];
    }
	//カラーの更新
	public static int[] GetNowColor(int num){
		int ret = 0;
        int[] scoreList = GameSetting.DIFFICULTY_SCORE;
        for (int i = 0; i < scoreList.Length;i++){
			if(num >= scoreList[i]){
				ret = i;
			}else{
				break;
			}
		}
		int[,] colors = GameSetting.CIRCLE_COLOR;

		if(ret >= colors.GetLength(0)){
			ret = colors.GetLength(0) - 1;
		}

		int[] retColors = { colors[ret, 0], colors[ret, 1], colors[ret, 2] };
		return retColors;
	}

    public static int[] GetNowBGColor(int num)
    {
        int ret = 0;
        int[] scoreList = GameSetting.DIFFICULTY_SCORE_BG;
        for (int i = 0; i < scoreList.Length; i++)
        {
            if (num >= scoreList[i])
            {
                ret = i;
            }
            else
            {
                break;
            }
        }
        int[,] colors = GameSetting.BACKGROUND_COLOR;

        if (ret >= colors.GetLength(0))
        {
            ret = colors.GetLength(0) - 1;
        }

        int[] retColors = { colors[ret, 0], colors[ret, 1], colors[ret, 2] };
        return retColors;
    }

    /// <summary>
    /// Shifts by 360 once, giving 0 to 360, -30 to 330 and 370 to 10; inputs from -359 to 720 land
    /// in 1 to 360.
    /// </summary>
    public static int CulAngle(int num)
    {
        int ret = num;
        if (ret <= 0)
        {
            ret += 360;
        }else if (ret > 360)
        {
            ret -= 360;
        }
        return ret;
    }

    public static float CulAngleFloat(float num)
    {
        float ret = num;
        if (num <= 0)
        {
            ret = num + 360;
        }
        else if (num > 360)
        {
            ret = num - 360;
        }
        return ret;
    }

    /// <summary>
    /// Loads each GameSetting background name from Resources under "Sprites/" and hands the array
    /// to GlobalData, which GetBgSpriteOne needs beforehand.
    /// </summary>
    public static void InitBGSprite()
    {
        string [] spriteName= GameSetting.BACKGROUND_NAME;
        Sprite[] sp = new Sprite[spriteName.Length];
        for (int i = 0; i < sp.Length; i++) {
            sp[i] = Resources.Load<Sprite>("Sprites/" + spriteName[i]);
        }
        GlobalData.SetBgSprite(sp);
    }

    public static int GetBGSpriteNum(int num)
    {
        string[] spriteName = GameSetting.BACKGROUND_NAME;
        // Each background covers 20 consecutive numbers and the sequence cycles: with 3
        // backgrounds, 45 gives 45 % 60 = 45, then 2, and 65 gives 5, then 0.
        int tmp = num % (spriteName.Length * 20);
        int ret = tmp / 20;

        return ret;
    }
}
