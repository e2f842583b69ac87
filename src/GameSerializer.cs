/*
 * Converts a saved level record to and from a semicolon-separated string holding the name, filter
 * step, sound flag and completed flag, in that order.
 */
using UnityEngine;
using System;

public class GameSerializer
{

	public GameSerializer()
	{
	}

	public static string GetSplitStringFromSerializedLevel( SerializedLevel value)
	{
		string tmp = string.Empty;
		string[] items = new string[4];
		items[0] = value.Name.ToString();
		items[1] = value.FilterStep.ToString();
		items[2] = value.IsSoundOn.ToString();
		items[3] = value.IsCompleted.ToString();
		
		// For example, name X, filter step 3, sound on and not completed gives "X;3;True;False",
		// with no separator after the last item.
		for (int j = 0; j <= items.Length-1; j++ )
		{
			tmp = tmp + items[j];
			if (j != items.Length-1)
			{
	            tmp = tmp + ";";
	        }
		}
		
		return tmp;
	}

	public static SerializedLevel GetSerializedLevelFromSplitString( string value)
	{
		// The input needs at least four fields, and any extra ones are ignored. The enum parse
		// ignores case, and the boolean parse accepts the "True" and "False" that ToString writes.
		string[] items = value.Split(';');
		SerializedLevel s = new SerializedLevel();
		s.Name = (GameEnum.LevelEnum)Enum.Parse(typeof(GameEnum.LevelEnum), items[0], true);
		s.FilterStep = Convert.ToInt32(items[1]);
		s.IsSoundOn = Convert.ToBoolean( items[2]);
		s.IsCompleted = Convert.ToBoolean( items[3] );
		
		return s;
	}
}
