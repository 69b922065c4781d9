// The typed commands: taps and drags through Lean touch, button presses, waiting, pause, and the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BrataRen.MenuSystem;
using Entitas;
using Entitas.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Commands
{
	const int SettleFrames = 20;  // a third of a second: menu transitions end, taps land

	public bool Quit { get; private set; }

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			EngineHost.Frame();
	}

	/// <summary>Runs one command line and returns what it prints.</summary>
	public string Run(string line)
	{
		var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return "";
		float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		string output = "";
		switch (words[0])
		{
			case "tap" when words.Length == 3:
				Lean.LeanTouch.Press(new Vector2(F(1), F(2)));
				EngineHost.Frame();
				Lean.LeanTouch.Release();
				break;
			case "drag" when words.Length == 5:
				var from = new Vector2(F(1), F(2));
				var to = new Vector2(F(3), F(4));
				Lean.LeanTouch.Press(from);
				for (int i = 1; i <= 10; i++)
				{
					EngineHost.Frame();
					Lean.LeanTouch.MoveTo(Vector2.Lerp(from, to, i / 10f));
				}
				EngineHost.Frame();
				Lean.LeanTouch.Release();
				break;
			case "press" when words.Length == 2:
				output = Press(words[1], 0);
				break;
			case "hold" when words.Length == 3:
				output = Press(words[1], F(2));
				break;
			case "wait" when words.Length == 2:
				Frames((int)Math.Round(F(1) * 60));
				break;
			case "pause":
				EngineHost.SetPaused(true);
				break;
			case "resume":
				EngineHost.SetPaused(false);
				break;
			case "show":
				return Show();
			case "quit":
				EngineHost.Quit();
				Quit = true;
				return "";
			default:
				return "commands: tap X Y | drag X1 Y1 X2 Y2 | press NAME | hold NAME SECONDS | wait SECONDS | pause | resume | show | quit\n";
		}
		Frames(SettleFrames);
		return output;
	}

	/// <summary>Clicks (or holds for seconds) the button whose address ends in name, as a finger on the screen would.</summary>
	string Press(string name, float seconds)
	{
		var matches = Buttons().Where(b => Matches(b.address, name)).ToList();
		if (matches.Count == 0)
			return $"no button {name}\n";
		string refusal = null;
		foreach (var (button, address, owner) in matches)
		{
			if (!button.gameObject.activeInHierarchy)
				refusal ??= $"{address}: not active";
			else if (!button.IsInteractable())
				refusal ??= $"{address}: not interactable";
			else if (CoveredBy(button, owner) is string cover)
				refusal ??= $"{address}: covered by {cover}";
			else
			{
				var pointer = new PointerEventData(EventSystem.current) { position = ScreenPoint(button.transform, owner) };
				foreach (var down in button.GetComponents<IPointerDownHandler>())
					down.OnPointerDown(pointer);
				Frames((int)Math.Round(seconds * 60));
				foreach (var up in button.GetComponents<IPointerUpHandler>())
					up.OnPointerUp(pointer);
				button.onClick.Invoke();
				return $"pressed {address}\n";
			}
		}
		return refusal + "\n";
	}

	/// <summary>The name's last part is the button's name; its other parts name objects above it, in order.</summary>
	static bool Matches(string address, string name)
	{
		var have = address.Split('/');
		var want = name.Split('/');
		if (have[have.Length - 1] != want[want.Length - 1])
			return false;
		int i = 0;
		foreach (var part in have.Take(have.Length - 1))
			if (i < want.Length - 1 && part == want[i])
				i++;
		return i == want.Length - 1;
	}

	/// <summary>The topmost raycast-blocking UI at the button's point, when it belongs to something drawn above the button.</summary>
	static string CoveredBy(Button button, Transform owner)
	{
		var hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = ScreenPoint(button.transform, owner) }, hits);
		if (hits.Count == 0 || owner != null && hits[0].gameObject.transform.IsChildOf(owner))
			return null;
		return Path(hits[0].gameObject.transform, null);
	}

	/// <summary>UI under the canvas is placed in screen pixels; world objects go through the camera.</summary>
	static Vector2 ScreenPoint(Transform t, Transform menu)
	{
		if (menu != null && menu.GetComponent<Menu>() != null)
			return t.position;
		return Camera.main.WorldToScreenPoint(t.position);
	}

	static MenuManager Manager => Main.Instance.menuManager;

	/// <summary>The open menus, top first: popups from the top down, then the current menu.</summary>
	public static List<Menu> OpenMenus()
	{
		var all = Manager.GetComponentsInChildren<Menu>(true);
		var open = Manager.GetAllActivePopupTypes().Select(t => all.First(m => m.GetType() == t)).Reverse().ToList();
		if (Manager.GetCurrentMenu() != null)
			open.Add(Manager.GetCurrentMenu());
		return open;
	}

	/// <summary>Entity views in the world, with what each is linked to.</summary>
	public static List<(GameObject view, GameEntity entity)> Views()
	{
		var container = EngineHost.RootObjects.FirstOrDefault(g => g != null && g.name == "GameContainer");
		var views = new List<(GameObject, GameEntity)>();
		if (container == null)
			return views;
		for (int i = 0; i < container.transform.childCount; i++)
		{
			var go = container.transform.GetChild(i).gameObject;
			var link = go.GetEntityLink();
			if (go.activeInHierarchy && link != null && link.entity != null)
				views.Add((go, (GameEntity)link.entity));
		}
		return views;
	}

	static string Id(GameEntity e) => e.hasId ? e.id.value : "#" + e.creationIndex;

	/// <summary>Buttons of the open menus and the world views, with the address press takes.</summary>
	List<(Button button, string address, Transform owner)> Buttons()
	{
		var list = new List<(Button, string, Transform)>();
		foreach (var menu in OpenMenus())
			foreach (var b in menu.GetComponentsInChildren<Button>(true))
				list.Add((b, menu.GetType().Name + "/" + Path(b.transform, menu.transform), menu.transform));
		foreach (var (view, entity) in Views())
			foreach (var b in view.GetComponentsInChildren<Button>(true))
				list.Add((b, Id(entity) + "/" + Path(b.transform, view.transform), view.transform));
		return list;
	}

	/// <summary>Path below root; a name shared by siblings gets #n.</summary>
	static string Path(Transform t, Transform root)
	{
		var parts = new List<string>();
		for (; t != null && t != root; t = t.parent)
		{
			string name = t.name.Replace("(Clone)", "");
			if (t.parent != null)
			{
				var same = Enumerable.Range(0, t.parent.childCount).Select(t.parent.GetChild).Where(c => c.name == t.name).ToList();
				if (same.Count > 1)
					name += "#" + (same.IndexOf(t) + 1);
			}
			parts.Insert(0, name);
		}
		return string.Join("/", parts);
	}

	/// <summary>The screen as text: open menus top-down with their texts and buttons, then the world views.</summary>
	public string Show()
	{
		var sb = new StringBuilder();
		var open = OpenMenus();
		var popups = Manager.GetAllActivePopupTypes();
		foreach (var menu in open)
		{
			sb.AppendLine((popups.Contains(menu.GetType()) ? "popup " : "menu ") + menu.GetType().Name);
			Contents(sb, menu.transform, menu.GetType().Name);
		}
		foreach (var menu in Manager.GetComponentsInChildren<Menu>(false).Where(m => !open.Contains(m)))
			sb.AppendLine("closing " + menu.GetType().Name);
		foreach (var toast in UnityEngine.Object.FindObjectsOfType<IngameNotificationUIObjectController>())
		{
			sb.AppendLine("toast");
			Contents(sb, toast.transform, "toast");
		}
		sb.AppendLine("world");
		foreach (var (view, entity) in Views())
		{
			var point = Camera.main.WorldToScreenPoint(view.transform.position);
			sb.AppendLine($"  {Id(entity)} {view.name.Replace("(Clone)", "")} tap {Math.Round(point.x)} {Math.Round(point.y)}: {Describe(entity)}");
			Contents(sb, view.transform, Id(entity));
		}
		return sb.ToString();
	}

	static void Contents(StringBuilder sb, Transform root, string prefix)
	{
		foreach (var t in root.GetComponentsInChildren<Transform>(false))
		{
			var text = t.GetComponent<TMP_Text>()?.text ?? t.GetComponent<Text>()?.text;
			if (!string.IsNullOrWhiteSpace(text))
				sb.AppendLine($"    {Path(t, root)}: {Plain(text)}");
			var button = t.GetComponent<Button>();
			if (button != null)
				sb.AppendLine($"    [{prefix}/{Path(t, root)}]" + (button.IsInteractable() ? "" : " (off)"));
		}
	}

	/// <summary>Rich text as plain text: sprites become [name], other tags go.</summary>
	static string Plain(string text)
	{
		text = Regex.Replace(text, "<sprite name=\"?([^\">]+)\"?\\s*>", "[$1]");
		text = Regex.Replace(text, "<sprite=(\\d+)\\s*>", "[sprite$1]");
		return Regex.Replace(Regex.Replace(text, "<[^>]*>", ""), "\\s+", " ").Trim();
	}

	/// <summary>The entity's components; one-value components with their value.</summary>
	static string Describe(GameEntity entity)
	{
		var parts = new List<string>();
		foreach (var index in entity.GetComponentIndices())
		{
			string name = entity.contextInfo.componentNames[index];
			if (name == "View" || name == "Id")
				continue;
			var component = entity.GetComponent(index);
			var fields = component.GetType().GetFields();
			if (fields.Length == 1 && (fields[0].FieldType.IsPrimitive || fields[0].FieldType == typeof(string)))
				name += "=" + Convert.ToString(fields[0].GetValue(component), CultureInfo.InvariantCulture);
			else if (component is CurrencyStorageComponent storage)
				name += "=" + string.Join(",", storage.currencies.Select(c => c.Key + ":" + CurrencyUtils.Minify(c.Value.value)));
			parts.Add(name);
		}
		return string.Join(" ", parts);
	}
}
