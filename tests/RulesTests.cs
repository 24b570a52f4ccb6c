/*
 * Checks the rules the game rests on by calling them directly: the byte-pair decoder on hand-built
 * blocks, score thresholds for speed and colours, the background sprite cycle, the field writer on
 * a type that refers to itself, and the shipped message file. The difficulty checks read their
 * expected values from GameSetting's tables.
 */
using System.Linq;
using System.Text;
using Xunit;

public class BpeTests
{
    /// <summary>
    /// Each int is narrowed to a byte before decoding, so test inputs keep to values from 0 to 255.
    /// </summary>
    private static byte[] Decode(params int[] input) { return new BPE().decode(input.Select(i => (byte)i).ToArray()); }

    [Fact]
    public void ExpandsNestedPairs()
    {
        // Pair table: codes 0 = "ab" and 1 = (0, "c"); skip to 130, which stays literal; skip to 256.
        int[] block = { 1, 'a', 'b', 0, 'c', 255, 130, 252, 0, 2, 1, 0 };
        Assert.Equal("abcab", Encoding.ASCII.GetString(Decode(block)));
    }

    [Fact]
    public void ReadsBlocksToTheEnd()
    {
        // The two blocks are joined end to end, and both must decode, so the decoder keeps reading
        // after the first block ends.
        int[] first = { 0, 'x', 'y', 255, 129, 253, 0, 2, 0, 0 };
        int[] second = { 255, 128, 254, 0, 2, 'h', 'i' };
        Assert.Equal("xyxyhi", Encoding.ASCII.GetString(Decode(first.Concat(second).ToArray())));
    }

    [Fact]
    public void LiteralFormAndEmptyInput()
    {
        Assert.Equal("ok", Encoding.ASCII.GetString(Decode(255, 128, 254, 0, 2, 'o', 'k')));
        // Empty input gives an empty result rather than an error.
        Assert.Empty(Decode());
    }
}

public class DifficultyTests
{
    [Fact]
    public void SpeedColourAndBackgroundFollowTheThresholdsAndClampAtTheLastRow()
    {
        int[] thresholds = GameSetting.DIFFICULTY_SCORE_SPEED;
        // One point below the second threshold still gives the first speed, and reaching it gives
        // the second, so each threshold is an inclusive lower bound.
        Assert.Equal(GameSetting.SWING_SPEED[0], GlobalHelper.GetNowSpeed(thresholds[1] - 1));
        Assert.Equal(GameSetting.SWING_SPEED[1], GlobalHelper.GetNowSpeed(thresholds[1]));
        Assert.Equal(GameSetting.SWING_SPEED.Last(), GlobalHelper.GetNowSpeed(100000));
        // Speeds must rise strictly from each row to the next.
        Assert.True(GameSetting.SWING_SPEED.Zip(GameSetting.SWING_SPEED.Skip(1), (a, b) => a < b).All(x => x));

        // A score far past every threshold takes the last colour row; the background follows its
        // own threshold table.
        int last = GameSetting.CIRCLE_COLOR.GetLength(0) - 1;
        Assert.Equal(new[] { GameSetting.CIRCLE_COLOR[1, 0], GameSetting.CIRCLE_COLOR[1, 1], GameSetting.CIRCLE_COLOR[1, 2] },
            GlobalHelper.GetNowColor(GameSetting.DIFFICULTY_SCORE[1]));
        Assert.Equal(new[] { GameSetting.CIRCLE_COLOR[last, 0], GameSetting.CIRCLE_COLOR[last, 1], GameSetting.CIRCLE_COLOR[last, 2] },
            GlobalHelper.GetNowColor(100000));
        int lastBg = GameSetting.BACKGROUND_COLOR.GetLength(0) - 1;
        Assert.Equal(new[] { GameSetting.BACKGROUND_COLOR[0, 0], GameSetting.BACKGROUND_COLOR[0, 1], GameSetting.BACKGROUND_COLOR[0, 2] },
            GlobalHelper.GetNowBGColor(GameSetting.DIFFICULTY_SCORE_BG[1] - 1));
        Assert.Equal(new[] { GameSetting.BACKGROUND_COLOR[lastBg, 0], GameSetting.BACKGROUND_COLOR[lastBg, 1], GameSetting.BACKGROUND_COLOR[lastBg, 2] },
            GlobalHelper.GetNowBGColor(100000));
    }

    [Fact]
    public void BackgroundSpriteCyclesEveryTwentyPointsPerName()
    {
        // The values fit score / 20 modulo 3: 59 / 20 = 2, while 60 / 20 = 3 wraps to 0.
        Assert.Equal(0, GlobalHelper.GetBGSpriteNum(19));
        Assert.Equal(1, GlobalHelper.GetBGSpriteNum(20));
        Assert.Equal(2, GlobalHelper.GetBGSpriteNum(59));
        Assert.Equal(0, GlobalHelper.GetBGSpriteNum(60));
    }
}

public class HelperTests
{
    private class Node { public Node next; }

    [Fact]
    public void WriteFieldsEndsOnATypeThatHoldsItself()
    {
        // Node has a field of its own type, so WriteFields must stop there instead of recursing,
        // and still print the field.
        Assert.Contains(":Node  next", Launch.Capture(() => Helper.WriteFields(typeof(Node), 0)));
    }
}

public class MessageTests
{
    [Fact]
    public void ShippedMessageFileGivesEnglishTexts()
    {
        Launch.Start();
        Assert.Equal("Accept", LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.Accept));
        Assert.Contains("{0}", LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.SNSShare));
        // The shipped file gives English texts, keeps a placeholder in the share text, and holds
        // fifteen entries.
        Assert.Equal(15, TextReader.GetMessageDatas().datas.Length);
    }
}
