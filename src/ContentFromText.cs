using System;
using UnityEngine;

/// <summary>
/// Loads a text file from Resources into lines; the Get* methods split lines on ',' and the *InCSV
/// ones on ';'.
/// </summary>
[System.Serializable]
public class ContentFromText{
	public TextAsset txt;
	public string currentPath;
	protected string text;
	protected string[] lines;
	public void SetFile(string fileToUse)
	{
		txt = Resources.Load("TextFiles/"+fileToUse) as TextAsset;
		currentPath = "TextFiles/"+fileToUse;
		text = txt.ToString();
		// SetFile splits on "\r\n" or '\n', so no '\r' stays at the end of a line; a final line
		// break makes no blank last line.
		lines = (text.TrimEnd('\r', '\n').Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None));
	}
	
	public void SetFilePath(string fileToUse)
	{
		txt = Resources.Load(fileToUse) as TextAsset;
		currentPath = fileToUse;
		text = txt.ToString();
		// Splitting on "\r\n" or '\n' treats each line break as a single break.
		lines = (text.TrimEnd('\r', '\n').Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None));
	}
	
	public int GetLineCount()
	{
		return (lines.Length);
	}
	
	public float GetFieldCountInCSV(int desiredLine)
	{
		float count = 0;

		string[] field = (lines[desiredLine].Split(';'));

		count = (field.Length);
		return count;
	}
	
	public float GetMin(int campo)
	{
		float min;
		string[] value = lines[0].Split(',');
		// Values are parsed with ToFloat("."); every line must have field campo, including blanks,
		// or the lookup throws.
		min = (value[campo].ToFloat("."));
		
		// lines[0] is compared again, so the first value only seeds the minimum.
		foreach(string s in lines)
		{ 
			string[] fields = (s.Split(','));
			if(fields[campo].ToFloat(".")<min)
			{
				min = fields[campo].ToFloat(".");
			}
		}
		return min;
	}
	public float GetMax(int campo)
	{
		float max;
		string[] value = lines[0].Split(',');
		max = (value[campo].ToFloat("."));
		
		foreach(string s in lines)
		{ 
			string[] fields = (s.Split(','));
			if(fields[campo].ToFloat(".")>max)
			{
				max = fields[campo].ToFloat(".");
			}
		}
		return max;	
	}
	public float GetMinInCSV(int campo)
	{
		float min;
		string[] value = lines[0].Split(';');
		min = (value[campo].ToFloat("."));
		
		foreach(string s in lines)
		{ 
			string[] fields = s.Split(';');
			if(fields[campo].ToFloat(".")<min)
			{
				min = fields[campo].ToFloat(".");
			}
		}
		return min;
	}
	
	/// <summary>
	/// Debug every content of specified line of a CSV file.
	/// </summary>
	/// <param name='desiredLine'>
	/// The line you want to debug.
	/// </param>
	public void DebugFieldContent(int desiredLine)
	{
		float field = 0;
		string[] fields = (lines[desiredLine].Split(';'));
		
		foreach(string s in fields)
		{ 
			field++;
			Debug.Log("field:" + field + " / Content:" + s);
		}
	}
	/// <summary>
	/// Debug every field count of every line of a CSV file.
	/// </summary>
	public void DebugFieldCount()
	{
		int lines = GetLineCount();
		int linePosition = 0;
		for(int i=0;i < lines;i++)
		{
			
			float fieldCount = GetFieldCountInCSV(i);
			Debug.Log("line: " + linePosition + " / Fields:" + fieldCount);
			Debug.Log("Line: "+ linePosition + " / Content: " + ReadWholeLine(i));
			linePosition++;
		}
	}
	
	/// <summary>
	/// Reads the whole line.
	/// </summary>
	public string ReadWholeLine(int desiredLine)
	{
		string lineContent = string.Empty;

		lineContent = (lines[desiredLine]);
		return lineContent;
	}
	
	public float GetMaxInCSV(int campo)
	{
		float max;
		string[] value = lines[0].Split(';');
		max = (value[campo].ToFloat("."));
		
		foreach(string s in lines)
		{ 
			string[] fields = (s.Split(';'));
			if(fields[campo].ToFloat(".")>max)
			{
				max = fields[campo].ToFloat(".");
			}
		}
		return max;	
	}
	
	public string GetTemplate(string filename)
	{
		TextAsset templateFile = Resources.Load("TextFiles/Templates/"+filename) as TextAsset;	
		return templateFile.ToString();
	}
	
	public string GetField(int linha, int campo)
	{
		// Read the lines and split them into the fields
		string[] fields = (lines[linha].Split(','));
		
		// Just return the line and field you want
		return fields[campo];
	}
	
	public int GetLine(string content)
	{
		for(int i = 0; i < lines.Length; i++)
		{
			string[] fields = lines[i].Split(',');
			foreach(string s in fields)
			{
				if (s == content)
				{
					return i;	
				}
			}
		}
		// Zero is returned both for a match on the first line and for no match at all.
		return 0;
	}
	
	public int GetLineInCSV(string content)
	{
		for(int i = 0; i < lines.Length; i++)
		{
			string[] fields = lines[i].Split(';');
			foreach(string s in fields)
			{
				if (s == content)
				{
					return i;	
				}
			}
		}
		return 0;
	}
	
	public string GetFieldInFile(string file, int linha, int campo)
	{
			// The file is reloaded only when the path changes from the last one loaded.
			if (file != currentPath)
				SetFilePath(file);
		
			
			return GetField(linha,campo);
	}
	
	public string ReadAsCSV(int linha, int campo)
	{
		string[] fields = (lines[linha].Split(';'));
		return fields[campo];
	}
	
	public int GetLineWithField(string content, int desiredField)
	{
		for(int i = 0; i < lines.Length; i++)
		{
			string[] fields = lines[i].Split(';');
			if (fields[desiredField] == content)
			{
				return i;	
			}
		}
		return 0;
	}
}
