/*
 * Fills one ranking row by finding its children under fixed names: RankSprite and ScoreSprite take
 * digits through FontSprite, UserName takes text, Thumbnail takes a sprite, tint and size, and
 * RankSprite/rankOver stands in for large rank numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingTile : MonoBehaviour
{
    public void SetRank(int setRank)
    {
        transform.FindChild("RankSprite").GetComponent<FontSprite>().SetFontObject(setRank.ToString());
    }
    public void SetScore(int setScore)
    {
        transform.FindChild("ScoreSprite").GetComponent<FontSprite>().SetFontObject(setScore.ToString());
    }
    public void SetUserName(string setName)
    {
        transform.FindChild("UserName").GetComponent<Text>().text = setName;
    }
    
    public void SetThumbnail(Sprite setSprite,Color setColor)
    {
        // The tint is set before the sprite; the world view passes black, the friends view white.
        transform.FindChild("Thumbnail").GetComponent<Image>().color = setColor;
        transform.FindChild("Thumbnail").GetComponent<Image>().sprite = setSprite;
    }

    public void SetSize(Vector2 setSize){
        transform.FindChild("Thumbnail").GetComponent<RectTransform>().sizeDelta = setSize;
    }

    public void SetActiveRankOverIcon(bool set){
        transform.FindChild("RankSprite/rankOver").gameObject.SetActive(set);
    }
}
