/*
 * Holds a level's index and online flag; a nonzero index also takes its winning-line color from
 * that episode's definition.
 */
using UnityEngine;

public class Level
{
	public WinningLine.Color WinningLineColor;

	public Level()
	{
	}

	public Level(int index, bool online = false)
	{
		Index = index;
		Online = online;
		if (index != 0)
		{
			WinningLineColor = Constants.episodeDefinition[index].winningLineColor;
		}
	}
	public int Index { get; private set; }
	public bool Online { get; private set; }
}
