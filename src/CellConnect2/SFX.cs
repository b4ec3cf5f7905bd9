using UnityEngine;

namespace CellConnect2
{
	public enum SFXType
	{
		NumberAppearOnBoard
	}

	/// <summary>
	/// Plays the sound effects on the AudioSource beside it.
	/// </summary>
	public class SFX : Singleton<SFX>
	{
		/// <summary>One clip a SFXType, in the enum's order.</summary>
		public AudioClip[] Clips;

		public void AudioPlaySFX(SFXType type, bool loop)
		{
			AudioSource source = base.GetComponent<AudioSource>();
			source.clip = this.Clips[(int)type];
			source.loop = loop;
			source.Play();
		}
	}
}
