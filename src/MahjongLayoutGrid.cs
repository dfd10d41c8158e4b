using System;

/// <summary>
/// A board layout, read from the text resource _mahjong/layouts/NAME: the numbers after the words
/// levels, width, height, twoStarsScore and threeStarsScore, in that order, then for each level its
/// rows (y from 0) of width cells. A cell is 0 when empty, else a marker that exactly two cells share.
/// </summary>
[Serializable]
public class MahjongLayoutGrid
{
    public int levels;
    public int width;
    public int height;
    public int[,,] grid;

    public int twoStarsScore;
    public int threeStarsScore;

    public MahjongLayoutGrid(string layoutName)
    {
        var asset = (UnityEngine.TextAsset) UnityEngine.Resources.Load("_mahjong/layouts/" + layoutName);
        var words = asset.text.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries);
        var numbers = Array.ConvertAll(Array.FindAll(words, w => char.IsDigit(w[0])), int.Parse);

        levels = numbers[0];
        width = numbers[1];
        height = numbers[2];
        twoStarsScore = numbers[3];
        threeStarsScore = numbers[4];

        grid = new int[levels, height, width];
        var next = 5;
        for (var level = 0; level < levels; level++)
        {
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    grid[level, y, x] = numbers[next++];
                }
            }
        }
    }
}
