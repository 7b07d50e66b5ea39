/*
 * Outside the editor, drops the data path's last four characters and appends "Documents".
 */
using UnityEngine;

public static class iPhoneUtils
{
	public static string WritableDocumentsPath
	{
		get
		{
			string path = Application.dataPath;
			if (!Application.isEditor)
			{
				path = path.Substring(0, path.Length - 4) + "Documents";
			}
			return path;
		}
	}
}
