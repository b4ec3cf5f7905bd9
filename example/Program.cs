// The start: a console host that does the engine's part. It lays out what the scene would hold,
// runs the frames for three seconds and prints the pieces on offer as the screen would show them.
using System;
using CellConnect2;
using UnityEngine;

public static class Program
{
	/// <summary>Arguments: the mode, Classic (the default) or Extreme; then Tutorial, optionally.</summary>
	public static void Main(string[] args)
	{
		GamePlayModes mode = (args.Length > 0) ? (GamePlayModes)Enum.Parse(typeof(GamePlayModes), args[0]) : GamePlayModes.Classic;
		Program.LayOutScene(mode, args.Length > 1 && args[1] == "Tutorial");
		Host.RunFrames(3f);
		foreach (GameObject option in GamePlayScriptCellConnect2.Instance.GeneratedOptions)
		{
			OptionScript piece = option.GetComponent<OptionScript>();
			string numbers = "";
			for (int i = 0; i < 6; i++)
			{
				if (piece.ObjectsAtPositions[i] != null)
				{
					numbers += "  slot " + i + ": " + piece.ObjectsAtPositions[i].transform.GetChild(0).GetComponent<exSpriteFont>().text;
				}
			}
			Console.WriteLine(option.name + "  IndexOfPosition " + piece.IndexOfPosition + "  position " + option.transform.position + "  scale " + option.transform.localScale + numbers);
		}
	}

	/// <summary>Lays out, in a clean scene, what the game's scene would hold.</summary>
	public static void LayOutScene(GamePlayModes mode, bool tutorial)
	{
		Host.UnloadScene();
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		GUtilityForCellConnect2 utility = new GameObject("GUtility").AddComponent<GUtilityForCellConnect2>();
		utility.CurrentGamePlayMode = mode;
		utility.PProgress.IsTutorial = tutorial;
		GameObject sound = new GameObject("SFX");
		sound.AddComponent<AudioSource>();
		SFX sfx = sound.AddComponent<SFX>();
		sfx.Clips = new AudioClip[Enum.GetNames(typeof(SFXType)).Length];
		for (int i = 0; i < sfx.Clips.Length; i++)
		{
			// A blank placeholder for the clip's audio.
			sfx.Clips[i] = new AudioClip();
			sfx.Clips[i].name = ((SFXType)i).ToString();
		}
		// The prefabs, with blank placeholders for their art.
		GameObject cell = new GameObject("GamePlayCell");
		cell.AddComponent<SpriteRenderer>();
		cell.AddComponent<CircleCollider2D>();
		GameObject number = new GameObject("Number");
		number.transform.parent = cell.transform;
		number.AddComponent<exSpriteFont>();
		number.AddComponent<Renderer>();
		number.AddComponent<SetSortingOrder>();
		new GameObject("NumberShade").AddComponent<Renderer>().transform.parent = number.transform;
		GameObject ring = new GameObject("OptionRing");
		ring.AddComponent<SpriteRenderer>();
		DragAndMatchScript dragAndMatch = new GameObject("DragAndMatch").AddComponent<DragAndMatchScript>();
		dragAndMatch.ClassicOptionPositions = new Vector3[] { new Vector3(-2.5f, -5.9f, 0f), new Vector3(0f, -5.9f, 0f), new Vector3(2.5f, -5.9f, 0f) };
		dragAndMatch.ExtremeOptionPositions = new Vector3[] { new Vector3(-3.3f, -9.9f, 0f), new Vector3(0f, -9.9f, 0f), new Vector3(3.3f, -9.9f, 0f) };
		GamePlayScriptCellConnect2 game = new GameObject("GamePlay").AddComponent<GamePlayScriptCellConnect2>();
		game.GamePlayCell = cell;
		game.OptionRing = ring;
		game.GamePlayCellColors = new Color[] { new Color(1f, 0.3f, 0.3f), new Color(1f, 0.6f, 0.2f), new Color(1f, 0.9f, 0.2f), new Color(0.3f, 0.9f, 0.3f), new Color(0.2f, 0.8f, 0.9f), new Color(0.3f, 0.4f, 1f), new Color(0.7f, 0.3f, 0.9f) };
		game.GamePlayNumbers = new int[] { 1, 2, 3, 4, 5, 6, 7 };
		game.maxNumberOfOption = 7;
		game.GamePlayCamera = camera;
		// A small board of free cells, in rows at the spacing of a piece's cells.
		for (int row = 0; row < 3; row++)
		{
			for (int column = 0; column < 4; column++)
			{
				GameObject boardCell = new GameObject("BoardCell");
				boardCell.tag = "BoardCell";
				boardCell.transform.position = new Vector3(column * 0.768f + row % 2 * 0.384f, row * 0.6651076f, 0f);
			}
		}
		new GameObject("OptionsManager").AddComponent<OptionsManager>();
	}
}
