using UnityEngine;

public static class iPhoneUtils
{
	public static string WritableDocumentsPath
	{
		get
		{
			string text = Application.dataPath;
			if (!Application.isEditor)
			{
				text = text.Substring(0, text.Length - 4) + "Documents";
			}
			return text;
		}
	}
}
