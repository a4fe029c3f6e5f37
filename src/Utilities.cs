/*
 * String scanners that advance a caller's index through text, plus recursive activation helpers
 * for a GameObject and all its descendants.
 */
using UnityEngine;

public static class Utilities 
{

	/// <summary>
	/// Returns text from start up to, not including, the first character in until, leaving start on
	/// that character; "ab,c" with ',' gives "ab" and start 2. A '\0' is included in the result,
	/// and reaching the end returns the rest.
	/// </summary>
	public static string ReadTill (string file, char[] until, ref int start)
	{
		int cruIndex = start; // current index
		
		while(start < file.Length)
		{
			if(file[start] == '\0')
			{
				return file.Substring(cruIndex, start - cruIndex + 1);
			}
			
			for(int i = 0; i < until.Length; ++i)
			{
				if(file[start] == until[i])
				{
					return file.Substring(cruIndex, start - cruIndex);
				}
			}
			
			start += 1;
		}
		
		
		if(start == file.Length)
		{
			return file.Substring(cruIndex, start - cruIndex);
		}
		
		
		return "fail till";
	}
	
	/// <summary>
	/// Returns the run of characters that appear in skip, leaving start on the first other
	/// character; a space, a tab, then "ab", with space and tab as skip, gives the two blanks and
	/// start 2. If the text ends inside the run, it returns "fail skip".
	/// </summary>
	public static string ReadSkip (string file, char[] skip, ref int start)
	{
		int cruIndex = start; // current index
		
		while(start < file.Length)
		{
			if(file[start] == '\0')
			{
				return file.Substring(cruIndex, start - cruIndex + 1);
			}
			
			for(int i = 0; i < skip.Length; ++i)
			{
				if(file[start] == skip[i])								
					break;
				
				if(file[start] != skip[i] && i < skip.Length-1)
					continue;
				
				return file.Substring(cruIndex, start - cruIndex);
			}
			
			start += 1;
		}
		
		return "fail skip";
	}

	public static void DeactivateChildren(GameObject go)
	{
		go.SetActive(false);

		for (int i = 0; i < go.transform.childCount; ++i)
		{
			DeactivateChildren(go.transform.GetChild(i).gameObject);
		}
	}

	public static void ActivateChildren(GameObject go)
	{
		go.SetActive(true);
		
		for (int i = 0; i < go.transform.childCount; ++i)
		{
			ActivateChildren(go.transform.GetChild(i).gameObject);
		}
	}
}
