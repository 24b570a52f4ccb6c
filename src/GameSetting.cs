using UnityEngine;

/// <summary>
/// Fixed values of the game: directions, addresses, the product, the plate and the difficulty
/// tables that GlobalHelper reads by score.
/// </summary>
public class GameSetting {

	public enum ROOT_DIRECTION_TYPE
	{
		LEFT,
		RIGHT,
	}

	//URL: URL_PASSと同じ順番
	public enum URL_TYPE
	{
		FACEBOOK,
		APP_LIST,
		POLICY,
	}
	public readonly static string[] URL_PASS = {
		"https://apps.example/facebook",
		"https://apps.example/apps",
		"https://apps.example/policy",
	};

	//課金
	public enum PAY_TYPE
	{
		NO_ADS,
	}

	//円の中心
	public readonly static Vector3 CIRCLE_DEFAULT_POSITION = new Vector3(0, -100, 0);

	//振り子の速さ: 得点がしきい値に届くと次の速さ
	public readonly static int[] DIFFICULTY_SCORE_SPEED = { 0, 10, 20, 30, 50 };
	public readonly static int[] SWING_SPEED = { 60, 70, 80, 90, 100 };

	//円の色
	public readonly static int[] DIFFICULTY_SCORE = { 0, 5, 10, 20, 30 };
	public readonly static int[,] CIRCLE_COLOR = {
		{ 255, 120, 120 },
		{ 255, 190, 90 },
		{ 120, 210, 120 },
		{ 100, 170, 255 },
		{ 190, 120, 255 },
	};

	//背景の色
	public readonly static int[] DIFFICULTY_SCORE_BG = { 0, 10, 20, 40 };
	public readonly static int[,] BACKGROUND_COLOR = {
		{ 250, 245, 235 },
		{ 235, 245, 250 },
		{ 240, 235, 250 },
		{ 40, 40, 60 },
	};

	//背景画像: Resources/Sprites/
	public readonly static string[] BACKGROUND_NAME = { "bg01", "bg02", "bg03" };
}
