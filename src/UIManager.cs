/*
 * Switches UI panels that are children of this manager's own object, either one at a time or
 * stacked, and instantiates panel prefabs from Resources under parentTrans or under the scene's
 * CanvasTop node. Panels opened with closeAll false are pushed onto a list, and CheckPressBack
 * pops from the top of that list. Update calls CheckPressBack on the back key only after UIMessage
 * has had the chance to close a pop-up. Every static method goes through Instance, which Awake
 * sets, so nothing may be called before this object wakes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIManager : MonoBehaviour
{

	/// <summary>
	/// Set in Awake; any static call made before then dereferences null and throws.
	/// </summary>
	public static UIManager Instance;

	/// <summary>
	/// Back-key stack of panels opened with closeAll false, newest last; a panel opened twice is
	/// added twice.
	/// </summary>
	List<GameObject> uiGameObjects = new List<GameObject>();
	public Transform parentTrans;

	void Awake()
	{

		Instance = this;

	}

	void Start()
	{

	}


	/// <summary>
	/// 返回键: the top pop-up, else the top stacked panel, else the partner-app tip with the quit
	/// question. Energy comes back while the game runs.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !UIMessage.KeyPressBack() && CheckPressBack() == null)
		{
			ApkCom.CheckShowApkTip(true);
		}
		UserData.RestoreEnergy();
	}

	public static GameObject OpenUI(string uiName, bool closeAll = true)
	{

		GameObject obj = null;
		for (int a = 0; a < Instance.transform.childCount; a++)
		{
			var child = Instance.transform.GetChild(a);
			// Matches children by name only, and only direct children; if two children share the
			// name, both are activated and the later one is returned.
			if (child.name == uiName)
			{
				child.gameObject.SetActive(true);
				obj = child.gameObject;
			}
			else
			{
				if (closeAll)
				{
					child.gameObject.SetActive(false);
				}

			}
		}

		// PanelWin and PanelWinResult are never stacked, so the back key never closes them; with
		// closeAll true nothing is pushed.
		if ((!closeAll) && (obj != null) && (!obj.name.Equals("PanelWin")) && (!obj.name.Equals("PanelWinResult")))
		{
			Instance.uiGameObjects.Add(obj);
		}

		return obj;

	}

	public static void CloseUI(GameObject uiGameObject)
	{
		if (uiGameObject != null)
		{
			uiGameObject.SetActive(false);
			Debug.Log("CloseUI:" + uiGameObject.name);
		}

	}

	public static GameObject OpenUIPrefab(string uiName, bool closeAll = true)
	{
		GameObject obj = Instantiate(Resources.Load("Prefabs/UI/" + uiName), Instance.parentTrans) as GameObject;
		obj.SetActive(true);
		return obj;
	}


	public static GameObject OpenUIPrefabOnTopRoot(string uiName)
	{
		UnityEngine.Object prefab = Resources.Load("Prefabs/UI/" + uiName);
		GameObject parentNode = GameObject.Find("CanvasTop");
		if (parentNode != null && prefab != null)
		{
			GameObject obj = Instantiate(prefab, parentNode.transform) as GameObject;
			obj.SetActive(true);
			return obj;
		}
		return null;

	}

	public static GameObject CheckPressBack()
	{

		GameObject closeUIObj = null;

		// Walks from the newest entry down, hides the first one still active, and closes only that
		// one per key press.
		for (int a = Instance.uiGameObjects.Count - 1; a >= 0; a--)
		{
			GameObject gameObject = Instance.uiGameObjects[a];
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
				closeUIObj = gameObject;
				break;
			}
		}

		// Second pass drops every inactive entry, including ones hidden by their own close
		// buttons; e.g. stack [A, B] with B already hidden: the first loop skips B and hides A,
		// and this loop then removes both.
		for (int a = Instance.uiGameObjects.Count - 1; a >= 0; a--)
		{
			GameObject gameObject = Instance.uiGameObjects[a];
			if (!gameObject.activeSelf)
			{
				Instance.uiGameObjects.RemoveAt(a);
			}
		}

		return closeUIObj;

	}

	public static bool HasUIPanel(string uiName)
	{
		// Searches direct children by name, active or not; the Transform is turned into true or
		// false by Unity's implicit bool conversion.
		return Instance.transform.Find(uiName);
	}

}
