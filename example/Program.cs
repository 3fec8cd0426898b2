// Does the engine's part for the menu: builds its scene, starts it and delivers the input (see README.md).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the menu scene in code and feeds it commands from a text stream, one command a line.
/// </summary>
public static class Program
{
	static void Main()
	{
		Run(Open(), Console.In);
	}

	/// <summary>
	/// Each call starts with Reset, so objects and pending clock calls from an earlier Open are
	/// gone. Fill gives each public field a child object. The lines after it add what Fill leaves
	/// empty: arrays, and components on objects Fill made as plain GameObjects. OnEnable and then
	/// Start are sent last, in Unity's order, once everything is wired.
	/// </summary>
	public static MainMenu Open()
	{
		GameClock.Reset();
		MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		Fill(menu);
		// Made before Start is sent below, so it is already in the scene at that point.
		new GameObject("TapdaqManager").AddComponent<TapdaqManager>();
		menu.StorePrefab.AddComponent<NewStoreScript>().itemLabels = Enumerable.Range(1, 4).Select(i => Child(menu.StorePrefab, "Item" + i).AddComponent<TextMesh>()).ToArray();
		Child(menu.StoreScreen, "ScrollArea").AddComponent<tk2dUIScrollableArea>();
		Fill(menu.IAPScreen.gameObject.AddComponent<IAPScreenManager>());
		Fill(menu.TopBar.AddComponent<TopBarManipulator>());
		Child(menu.player, "Door").AddComponent<EnterExitDoor>();
		menu.player.AddComponent<Controller3DExample1>();
		menu.levels.chapters = Enumerable.Range(1, 3).Select(i => Child(menu.levels.gameObject, "Chapter" + i)).ToArray();
		// Level i+1 goes under chapter i / 10. Levels 1 to 10 sit under Chapter1, and level 11 (i
		// = 10) under Chapter2.
		menu.levels.levelLocks = Enumerable.Range(0, 30).Select(i => Child(menu.levels.chapters[i / 10], "Lock" + (i + 1))).ToArray();
		menu.ModeObj.SetActive(false);
		menu.IAPScreen.GetComponent<IAPScreenManager>().cashPage.SetActive(false);
		menu.SendMessage("OnEnable");
		menu.SendMessage("Start");
		return menu;
	}

	/// <summary>
	/// The command "wait N" advances the game clock N seconds, running the coroutines and Invoke
	/// calls due by then. Any other non-blank line sends its first word as a message to the menu's
	/// components, with the second word as the argument; later words are dropped. Reading stops at
	/// end of input, or after the command that makes Application.Quit raise quitting.
	/// </summary>
	public static void Run(MainMenu menu, TextReader input)
	{
		bool quit = false;
		Application.quitting += () => quit = true;
		string line;
		while (!quit && (line = input.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// A "wait" whose argument is not a number makes float.Parse throw.
			if (words.Length == 2 && words[0] == "wait")
				GameClock.Advance(float.Parse(words[1]));
			else if (words.Length > 0)
				menu.SendMessage(words[0], words.Length > 1 ? words[1] : null);
		}
		PlayerPrefs.Save();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// Gives each object or component field of the game's own a child object, as the scene does; a
	// sliding panel starts off screen.
	static void Fill(Component component)
	{
		// DeclaredOnly means fields inherited from a base class are not filled.
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			Type type = field.FieldType;
			if (type == typeof(GameObject))
				field.SetValue(component, Child(component.gameObject, field.Name));
			else if (type == typeof(Transform))
				field.SetValue(component, Child(component.gameObject, field.Name).transform);
			else if (type.IsSubclassOf(typeof(Component)))
			{
				Component part = Child(component.gameObject, field.Name).AddComponent(type);
				field.SetValue(component, part);
				// Filling recurses, so a component made for a field gets its own fields filled as
				// well.
				Fill(part);
			}
		}
		AnimateTweenUsingPositionArray panel = component as AnimateTweenUsingPositionArray;
		if (panel != null)
		{
			// Index 0 is on screen at the origin and index 1 is 1000 units below. The panel starts
			// at index 1, and the tests treat a y of 0 as on screen.
			panel.positions = new[] { new Vector3(0, 0, 0), new Vector3(0, -1000, 0) };
			panel.transform.localPosition = panel.positions[1];
		}
	}
}
