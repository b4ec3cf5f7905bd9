using System;
using System.Collections.Generic;

namespace CellConnect2
{
	public enum GamePlayModes
	{
		Classic,
		Extreme
	}

	public class GUtilityForCellConnect2 : Singleton<GUtilityForCellConnect2>
	{
		public GamePlayModes CurrentGamePlayMode;

		public PlayerProgress PProgress = new PlayerProgress();
	}

	/// <summary>
	/// The player's progress: whether the tutorial runs, and the pieces on offer saved for each mode.
	/// </summary>
	[Serializable]
	public class PlayerProgress
	{
		public bool IsTutorial;

		public List<OptionProperties> OptionsForClassic = new List<OptionProperties>();

		public List<OptionProperties> OptionsForExtreme = new List<OptionProperties>();
	}
}
