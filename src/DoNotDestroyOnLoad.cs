using System;
using UnityEngine;

public class DoNotDestroyOnLoad : MonoBehaviour
{
	private static DoNotDestroyOnLoad instanceRef;

	private void Awake()
	{
		if (Application.loadedLevelName == "gameplay")
		{
			return;
		}
		if (instanceRef == null)
		{
			instanceRef = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
		else
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
	}
}
