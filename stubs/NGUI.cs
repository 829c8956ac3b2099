// Stand-in for NGUI, the UI kit the game's screens are made with, not the kit itself: widgets keep
// the state the game sets (sprite names, texts, depth, alpha), buttons run their EventDelegates
// when tapped, and NGUITools adds prefabs under a parent. Nothing is drawn; the host prints it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth;
	public float alpha = 1f;
	public Color color = Color.white;
	public void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color defaultColor = Color.white;
	string normal;

	/// <summary>The sprite shown while the button is idle; a UISprite on the same object shows it.</summary>
	public string normalSprite
	{
		get { return normal; }
		set
		{
			normal = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	/// <summary>Sent by the touch that taps the button.</summary>
	public void OnClick()
	{
		if (!enabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
	public Scaling scalingStyle;
	public int manualWidth = 1280, manualHeight = 720;
	public bool fitWidth, fitHeight = true;
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
	public void UpdatePosition() { }
}

public class UIGrid : MonoBehaviour { }

/// <summary>Fades a widget on the same object from one alpha to another; here it takes no time.</summary>
public class TweenAlpha : MonoBehaviour
{
	public float from = 0f, to = 1f;

	public void PlayForward()
	{
		enabled = true;
		SetAlpha(to);
	}

	public void ResetToBeginning() { SetAlpha(from); }

	void SetAlpha(float value)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = value;
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string selected;

	/// <summary>Choosing another item runs onChange with current set to this list.</summary>
	public string value
	{
		get { return selected; }
		set
		{
			if (selected == value) return;
			selected = value;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}

/// <summary>A call set up in the inspector: a method of a script by name, with its parameters, or
/// a delegate added in code.</summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public Parameter() { }
		public Parameter(UnityEngine.Object obj) { this.obj = obj; }
	}

	public MonoBehaviour target;
	public string methodName;
	public Parameter[] parameters;
	Callback callback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { callback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (callback != null) { callback(); return; }
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		object[] args = null;
		if (parameters != null)
		{
			args = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++) args[i] = parameters[i].obj;
		}
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m == null) throw new MissingMethodException(target.GetType().Name, methodName);
		try { m.Invoke(target, args); }
		catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) del.Execute();
	}
}

public static class NGUITools
{
	public static float soundVolume = 1f;

	/// <summary>Instantiates the prefab as a child of the parent, at its origin and on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}
